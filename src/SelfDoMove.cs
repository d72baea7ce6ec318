/*
 * Slides the object along its own left axis each frame while movement is enabled, and reverses
 * direction once local X passes either bound. SelfIsMove pauses or resumes the motion.
 */
using UnityEngine;

public class SelfDoMove : MonoBehaviour {
    public float _moveSpeed = 15;//速度
    private bool _isToMax = false, _isToMin = false;
    public float maxMovePosition = 30;
    public float minMovePosition = -30;
    private bool _isMove = true;//能否移动
    // Use this for initialization
    void Start() {

    }
    public void SelfIsMove(bool isMove)
    {
        _isMove = isMove;
    }
    // Update is called once per frame
    void Update() {
        if (_isMove)
        {
            transform.Translate(Vector3.left * _moveSpeed * Time.deltaTime);
            // The flags let each bound reverse the speed only once until the opposite bound is
            // reached, so frames spent past a bound don't flip it back again.
            if (transform.localPosition.x > maxMovePosition && !_isToMin)
            {
                _moveSpeed = -_moveSpeed;
                _isToMin = true;
                _isToMax = false;
            }

            if (transform.localPosition.x < minMovePosition && !_isToMax)
            {
                _moveSpeed = -_moveSpeed;
                _isToMax = true;
                _isToMin = false;
            }
        }
        
    }
}
