using UnityEngine;

/// <summary>
/// Shakes this camera's local position for shakeTime seconds. Only the offset of the last frame is
/// taken back each frame, so moves made by other scripts meanwhile are kept.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeTime = 0.3f;
    public float shakeRange = 0.05f;

    private float _timeLeft;
    private Vector3 _offset = Vector3.zero;

    public void ToShake()
    {
        _timeLeft = shakeTime;
    }

    void Update()
    {
        if (_timeLeft <= 0 && _offset == Vector3.zero)
        {
            return;
        }
        _timeLeft -= Time.deltaTime;
        transform.localPosition -= _offset;
        _offset = _timeLeft > 0 ? new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeRange : Vector3.zero;
        transform.localPosition += _offset;
    }
}
