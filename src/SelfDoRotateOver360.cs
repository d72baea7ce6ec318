/*
 * Spins the object continuously around its up axis at rotateSpeed degrees per second until it is
 * stopped.
 */
using UnityEngine;

public class SelfDoRotateOver360 : MonoBehaviour {
    [Tooltip("当射击到的时候要不要改变旋转方向")]
    public bool isChangeRotateDirectionWhileShootted = true;
    public float rotateSpeed = 20;
    private bool _isRotate = true;
    // Use this for initialization
    void Start() {
        
    }

    public void SetIsRotate(bool isRotate) {
        _isRotate = isRotate;
        // When the flag is set, every call, whether it stops or starts the spin, negates the
        // speed, so two such calls restore the original direction.
        rotateSpeed = isChangeRotateDirectionWhileShootted ? -rotateSpeed : rotateSpeed;
    }

    // Update is called once per frame
    void Update() {
        if (_isRotate)
        {
            transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
        }
    }
}
