/*
 * Each frame undoes the parent's local yaw, zeroes X and keeps Z.
 */
using UnityEngine;
public class CannotChangeDirectTarget : MonoBehaviour {

    void Update() {
        transform.localEulerAngles = new Vector3(0, -transform.parent.localEulerAngles.y, transform.localEulerAngles.z);
    }

}
