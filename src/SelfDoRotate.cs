/*
 * Swings the object back and forth around its local up axis, and flips the speed when the Y angle
 * goes above maxDegree or below minDegree. Start sets the speed to normalRotateSpeed, or to a
 * random value in the given range, and SetIsRotate pauses or resumes the swing.
 */
using UnityEngine;

public class SelfDoRotate : MonoBehaviour {
    public bool isRandomRotateSpeed = false;
    private bool _isRotate = false;
    [Header("不用修改，不会保存")]
    [SerializeField]
    private float _rotateSpeed = 0;
    private bool _isToMax = false, _isToMin = false;
    public float maxDegree = 30;
    public float minDegree = -30;
    public float normalRotateSpeed = 3;
    public float minRandomSpeed = 1;
    public float maxRandomSpeed = 4;
    // Use this for initialization
    void Start()
    {
        _isRotate = true;
        _rotateSpeed = normalRotateSpeed;
        if (isRandomRotateSpeed)
        {
            _rotateSpeed = Random.Range(minRandomSpeed, maxRandomSpeed);
        }
    }
    public void SetIsRotate(bool isRotate) {
        _isRotate = isRotate;
    }
    // Update is called once per frame
    void Update() {
        if (_isRotate)
        {
            //上下摆动
            transform.Rotate(Vector3.up * _rotateSpeed * Time.deltaTime);
            // Unity reports Y between 0 and 360, so angles under 180 count as positive swings and
            // are checked against maxDegree.
            if (transform.localEulerAngles.y < 180)
            {
                if (transform.localEulerAngles.y > maxDegree && !_isToMin)
                {
                    _rotateSpeed = -_rotateSpeed;
                    _isToMin = true;
                    _isToMax = false;
                }
            }
            if (transform.localEulerAngles.y > 180)
            {
                // Above 180 the angle is shifted down by 360 to compare with the negative
                // minDegree, e.g. 335 becomes -25; the flags stop repeated flips.
                if (ClampAngle(transform.localEulerAngles.y) < minDegree && !_isToMax)
                {
                    _rotateSpeed = -_rotateSpeed;
                    _isToMax = true;
                    _isToMin = false;
                }
            }
        }
    }

    private float ClampAngle(float angel)
    {
        return angel - 360;
    }
}
