/*
 * Turns a hero object from pointer drags. The first pointer pressed is claimed, and only its drag
 * deltas are added into a horizontal and a vertical turn speed, each clamped to
 * minRotateSpeed..maxRotateSpeed. Every frame Update yaws the hero and pitches its first child by
 * those speeds, times a multiplier that the input field can change. It then clamps yaw to
 * minImumy..maxImumY and pitch to minImumX..maxImumX. The speeds are not cleared when a drag or
 * press ends, so turning continues until DisableSelf resets them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragTest : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler,IPointerDownHandler,IPointerUpHandler
{

    public GameObject hero;
    private float _oldTime ;

    public float maxImumX = 70.0f;
    public float minImumX = -70.0f;

    public float maxImumY =60.0f;
    public float minImumy = -60.0f;

    public static DragTest Instance = null;
    public float maxRotateSpeed = 30f;
    public float minRotateSpeed = -30f;

    private bool _isFirstDrag;
    private float speeds = 0.25f;
    public Text valueT;
    private float rotateSpeedX = 0;
    private float rotateSpeedY = 0;
    public int fingerId = -1;

    private Vector2 vect = new Vector2(0, 0);
    private Vector2 oldVect = new Vector2(0, 0);

    public InputField ip;

    // Use this for initialization
    void Start()
    {
        // Assigned in Start, so Instance stays null until this component's first frame.
        Instance = this;
        // Text that does not parse as a float leaves the multiplier unchanged.
        ip.onValueChanged.AddListener((string value) => 
        {
            float parsed;
            if (float.TryParse(value, out parsed))
            {
                speeds = parsed;
            }
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
       
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // -1 means no pointer is claimed. Other pointers are ignored by OnDrag until the claimed
        // one is released.
        if(fingerId == -1)
        {
            fingerId = eventData.pointerId;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(fingerId == eventData.pointerId)
        {
            fingerId = -1;
        }
    }
    public void OnDrag (PointerEventData eventData )
    {
        if (fingerId != eventData.pointerId)
        {
            return;
        }
        
        vect = eventData.delta;
       
        if (eventData.delta.x > 0)
        {
            if (eventData.delta.x < -0.052f)
            {
                rotateSpeedX = 0;
            }
            // Deltas accumulate: a speed of 20 plus a delta of 15 becomes 35, which the clamp
            // below then cuts to 30.
            rotateSpeedX += eventData.delta.x;
        }

        if (eventData.delta.x < 0)
        {
            if (eventData.delta.x > 0.052f)
            {
                rotateSpeedX = 0;
            }
            rotateSpeedX += eventData.delta.x;
        }

        if (eventData.delta.y > 0)
        {
            if (eventData.delta.y < -0.052f)
            {
                rotateSpeedY = 0;
            }
            rotateSpeedY += eventData.delta.y;

        }

        if (eventData.delta.y < 0)
        {
            if (eventData.delta.y > 0.052f)
            {
                rotateSpeedY = 0;
            }
            rotateSpeedY += eventData.delta.y;
        }
        rotateSpeedX = rotateSpeedX > maxRotateSpeed ? maxRotateSpeed : rotateSpeedX < minRotateSpeed ? minRotateSpeed : rotateSpeedX;
        rotateSpeedY = rotateSpeedY > maxRotateSpeed ? maxRotateSpeed : rotateSpeedY < minRotateSpeed ? minRotateSpeed : rotateSpeedY;
    }

    public void OnEndDrag(PointerEventData eventData)
    {       
    }

    /// <summary>
    /// Clears the accumulated speeds before disabling, so turning does not resume at the old speed
    /// if the component is enabled again.
    /// </summary>
    public void DisableSelf()
    {
        vect = Vector2.zero;
        rotateSpeedX = 0f;
        rotateSpeedY = 0f;
        this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if ( rotateSpeedX != 0)
        {
            // The turn rate in degrees per second is rotateSpeedX * speeds. For example, 30 * 0.25 = 7.5.
            hero.transform.Rotate(Vector3.up * (Time.deltaTime * rotateSpeedX * speeds));
        }
        if ( rotateSpeedY != 0)
        {
            // Pitch turns the first child around Vector3.left in its local space, so a positive
            // vertical speed gives a negative turn about local x.
            hero.transform.GetChild(0).transform.Rotate(Vector3.left * (Time.deltaTime * rotateSpeedY * speeds));
        }
        //左右旋转
        if (hero.transform.eulerAngles.y < 180)
        {
            // Angles under 180 are treated as positive turns. A yaw of 75 is above maxImumY 60 and
            // is reset to 60, and the reset also sets the hero's x and z angles to 0.
            if (hero.transform.eulerAngles.y > maxImumY)
            {
                hero.transform.eulerAngles = new Vector3(0, maxImumY, 0);
            }
        }

        if (hero.transform.eulerAngles.y > 180)
        {
            // Euler angles read back in 0 to 360, so angles above 180 are made negative by
            // subtracting 360. For example, 290 reads as -70, which is below minImumy -60, so yaw
            // is set to -60.
            if (hero.transform.eulerAngles.y - 360 < minImumy)
            {
                hero.transform.eulerAngles = new Vector3(0, minImumy, 0);
            }
        }

        //上下旋转
        if (hero.transform.GetChild(0).transform.localEulerAngles.x < 180)
        {
            if (hero.transform.GetChild(0).transform.localEulerAngles.x > maxImumX)
            {
                hero.transform.GetChild(0).transform.localEulerAngles = new Vector3(maxImumX, 0, 0);
            }
        }

        if (hero.transform.GetChild(0).transform.localEulerAngles.x > 180)
        {
            // The same unwrapping applies to pitch: a local x of 285 reads as -75, which is below
            // minImumX -70, so pitch is set to -70.
            if (hero.transform.GetChild(0).transform.localEulerAngles.x - 360 < minImumX)
            {
                hero.transform.GetChild(0).transform.localEulerAngles = new Vector3(minImumX, 0, 0);
            }
        }

    }

    void LateUpdate()
    {

    }
}
