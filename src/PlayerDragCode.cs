/*
 * Turns the local player's gun by touch drag. The first pointer pressed while dragging is enabled
 * is claimed, and its drag deltas build up clamped rotation rates. Each frame, Update applies
 * those rates to yaw the gun transform and pitch its first child, then clamps both angles. Start
 * registers the instance with GameManager and needs
 * GameManager.Instance.selfPlayer.gunFireInstance to be set already. SetCanDrag and SetCannotDrag
 * reset the claim and the rates, and every press is also passed to GameManager.PointDownAction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerDragCode : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// The X limits bound the child's local pitch and the Y limits bound the gun's yaw, both as
    /// signed angles in degrees.
    /// </summary>
    public float maxImumX = 70;
    public float minImumX = -70;
    public float maxImumY = 60;
    public  float minImumy = -60;
    /// <summary>
    /// Start overwrites both rate limits with 320 and -320.
    /// </summary>
    public float maxRotateSpeed = 30f;
    public float minRotateSpeed = -30f;
    private float rotateSpeedX = 0;
    private float rotateSpeedY = 0;
    Transform localPlayer;
    private float speeds = 0.02f;
    public static PlayerDragCode Instance = null;
    /// <summary>
    /// -10 marks that no pointer is claimed; Unity uses -1 to -3 for mouse buttons and 0 upward for
    /// touches, so it never matches a real pointer.
    /// </summary>
    private int currentFingerId = -10;
    int withOutDragIdNum = -10;
    private bool isCanDragged= false;
    
    public Text valueT;
    private int addTimesX = 0;
    private int reduceTimesX = 0;
    private int addTimesY = 0;
    private int reduceTimesY = 0;
    void Start()
    {
        Instance = this;
        localPlayer = GameManager.Instance.selfPlayer.gunFireInstance.gameObject.transform;
        maxRotateSpeed = 320f;
        minRotateSpeed = -maxRotateSpeed;
       
        GameManager.Instance._dragCode = this;
        currentFingerId = withOutDragIdNum;
    }
    // Update is called once per frame
    void Update()
    {
        if (isCanDragged)
        {
            // rotateSpeedX and rotateSpeedY are signed rotation rates built up from drag deltas. At
            // the start rate of 320, yaw turns by 320 * 0.02 = 6.4 degrees per second.
            if (rotateSpeedX != 0)
            {
                localPlayer.transform.Rotate(Vector3.up * (Time.deltaTime * rotateSpeedX * speeds));
            }
            if (rotateSpeedY != 0)
            {
                localPlayer.transform.GetChild(0).transform.Rotate(Vector3.left * (Time.deltaTime * rotateSpeedY * speeds));
            }

            // eulerAngles reads 0 to 360, so values under 180 are positive turns; a yaw of 65
            // exceeds 60 and snaps to 60, which also zeroes x and z.
            if (localPlayer.transform.eulerAngles.y < 180)
            {
                if (localPlayer.transform.eulerAngles.y > maxImumY )
                {
                    localPlayer.transform.eulerAngles = new Vector3(0f, maxImumY, 0f);
                }
            }

            if (localPlayer.transform.eulerAngles.y > 180)
            {
                // Above 180, the angle minus 360 gives the negative turn: 290 gives -70, which is
                // below -60, so the yaw becomes -60.
                if (localPlayer.transform.eulerAngles.y - 360 < minImumy)
                {
                    localPlayer.transform.eulerAngles = new Vector3(0f, minImumy, 0f);
                }
            }

            // The same wrap applies to pitch on the child's local x: 75 snaps to 70, and 285 (-75)
            // snaps to -70.
            if (localPlayer.transform.GetChild(0).transform.localEulerAngles.x < 180)
            {
                if (localPlayer.transform.GetChild(0).transform.localEulerAngles.x > maxImumX)
                {
                    localPlayer.transform.GetChild(0).transform.localEulerAngles = new Vector3(maxImumX, 0f, 0f);
                }
            }

            if (localPlayer.transform.GetChild(0).transform.localEulerAngles.x > 180)
            {
                if (localPlayer.transform.GetChild(0).transform.localEulerAngles.x - 360 < minImumX)
                {
                    localPlayer.transform.GetChild(0).transform.localEulerAngles = new Vector3(minImumX, 0f, 0f);
                }
            }
        }
    }
    /// <summary>
    /// Stops rotation and frees the claimed pointer without calling PlayerStateChange.
    /// </summary>
    public void SetCannotDrag()
    {
        isCanDragged = false;
        this.currentFingerId = withOutDragIdNum;
        rotateSpeedX = 0;
        rotateSpeedY = 0;
    }
    public void SetCanDrag()
    {
        Debug.Log("SetCanDrag    ");
        isCanDragged = true;
        this.currentFingerId = withOutDragIdNum;
        rotateSpeedX = 0;
        rotateSpeedY = 0;
    }
    public bool GetIsCanDrage()
    {
        return isCanDragged;
    }

    #region UI事件系统接口
    public void OnBeginDrag(PointerEventData eventData)
    {

    }
    
    /// <summary>
    /// 获取触摸点的状态
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {

        Debug.Log($"{currentFingerId}   currentFingerId {eventData.pointerId}  {isCanDragged}");
        // Only the first pointer is claimed; later fingers are ignored until it lifts.
        if (currentFingerId == withOutDragIdNum && isCanDragged)
        {
            currentFingerId = eventData.pointerId;
            GameManager.Instance.PlayerStateChange(true);
        }

        // Runs for every press, whether claimed or not.
        GameManager.Instance.PointDownAction(eventData.pointerPressRaycast.screenPosition);
    }
    /// <summary>
    /// 手指离开屏幕
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        // The rates are not reset here, so Update keeps turning at the last rate until a drag,
        // SetCanDrag or SetCannotDrag changes it.
        if (currentFingerId == eventData.pointerId && isCanDragged)
        {
            currentFingerId = withOutDragIdNum;
            GameManager.Instance.PlayerStateChange(false);
        }
    }
    /// <summary>
    /// 拖动事件处理
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (currentFingerId != eventData.pointerId || !isCanDragged)
            return;

        // Deltas add to the rate rather than replace it: a rate of 300 plus a delta of 40 gives
        // 340, which is then clamped to 320.
        rotateSpeedX += eventData.delta.x;
        rotateSpeedY += eventData.delta.y;
        rotateSpeedX = rotateSpeedX > maxRotateSpeed ? maxRotateSpeed : (rotateSpeedX < minRotateSpeed ? minRotateSpeed : rotateSpeedX);
        rotateSpeedY = rotateSpeedY > maxRotateSpeed ? maxRotateSpeed : (rotateSpeedY < minRotateSpeed ? minRotateSpeed : rotateSpeedY);

    }
    public void OnEndDrag(PointerEventData eventData)
    {

    }
    #endregion



}
