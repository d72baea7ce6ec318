/*
 * Public methods snap the local Euler rotation to fixed presets; Start and Update are empty, so
 * nothing changes between calls.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour {

    // Use this for initialization
    void Start() {
        
    }
    public void SelfRotateTo0()
    {
        transform.localEulerAngles = Vector3.zero;
    }
    public void SelfRotateTo90()
    {
        transform.localEulerAngles = new Vector3(0, 0, 90);
    }

    public void SelfRotateToNegative90()
    {
        transform.localEulerAngles = new Vector3(0, 0, -90);
    }

    /// <summary>
    /// This method and SelfRotateTo120 also set Y and Z to -90, not only X.
    /// </summary>
    public void SelfRotateTo30()
    {
        transform.localEulerAngles = new Vector3(30, -90, -90);
    }
    public void SelfRotateTo120()
    {
        transform.localEulerAngles = new Vector3(120, -90, -90);
    }
    public void SelfRotateTo90_X()
    {
        transform.localEulerAngles = new Vector3(90, 0, 0);
    }
    // Update is called once per frame
    void Update() {

    }

}
