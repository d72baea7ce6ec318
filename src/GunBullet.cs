/*
 * Flies a bullet through the raycast hits it is handed, one hit point at a time. SetHittedMessage
 * must run right after spawning and before the first Update, because movement reads the first hit.
 * Each frame the bullet faces its current target and steps forward by realSpeed, which eases from
 * minSpeed toward maxSpeed. On reaching a target's z it notifies any SniperBallon there and moves
 * on. After the last hit, or when the next hit is tagged "OutSideWall", it reports to GameManager
 * and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class GunBullet : MonoBehaviour
{
    [Header("BulletSetting")]
    Jun_PositionTween tween;
    List<RaycastHit> _hits = new List<RaycastHit>();
    public List<Transform> _hitTransforms = new List<Transform>();
    Vector3 _startPos;
    RaycastHit hit;

    /// <summary>
    /// Index into _hits of the target the bullet is currently flying to.
    /// </summary>
    int _shootTargetId = 0;


    public AnimationCurve _curve;
    float moveSpeed = 1.0f;
    /// <summary>
    /// Velocity state that SmoothDamp carries from one frame to the next.
    /// </summary>
    float moveSpeed_Ref = 1.0f;

    int nextFps = 1;

    GunFireControl gunControl;

    Vector3 targetPosition;

    public float minSpeed = 0.1f;
    public float maxSpeed = 0.8f;
    public float minToMaxCostTime = 1.2f;
    public float realSpeed = 0.1f;

    public float _bulletMoveSpeed = 1f;
    public float moveTime = 0.25f;
    void Awake()
    {
        tween = GetComponent<Jun_PositionTween>();
    }

    public void SetHittedMessage(Vector3 startPos, RaycastHit[] rayHits, float speed, GunFireControl guncontrol)
    {
        realSpeed = minSpeed;

        gunControl = guncontrol;
        moveSpeed = speed;
        foreach (RaycastHit hit in rayHits)
        {
            _hits.Add(hit);
            _hitTransforms.Add(hit.transform);
        }

        // rayHits must hold at least one hit; both firing methods call this only when their
        // raycast found something.
        hit = _hits[0];
        _startPos = startPos;
        targetPosition = _hits[0].point;
    }

    void OnHitTarget(string from)
    {
        Debug.Log(from);

        if (GameManager.Instance)
        {
            GameManager.Instance.CanNextFire();
            bool isBigTarget = hit.transform.gameObject.tag == "SniperTarget";
            GameManager.Instance.ShoottedTarget(isBigTarget, hit);
        }

        GameManager.Instance.currentFireBullet = null;

        Destroy(this.gameObject);
    }

    void Update()
    {
     
        this.transform.LookAt(targetPosition);
        this.transform.Translate(Vector3.forward * realSpeed);

        // Only z is compared, which relies on the hits being ordered by increasing z, as the
        // firing code sorts them.
        if (this.transform.position.z >= targetPosition.z)
        {

            Debug.LogWarning("Position      ");
            hit = _hits[_shootTargetId];
            if (_hits[_shootTargetId].transform.GetComponent<SniperBallon>() != null)
            {
                _hits[_shootTargetId].transform.GetComponent<SniperBallon>().OnHitted();
            }
            _shootTargetId++;
            // When the index reaches Count, short-circuit evaluation skips the tag test, so
            // nothing is read past the end. A wall as the next hit ends the flight at the current
            // hit.
            if (_hits.Count == _shootTargetId || _hits[_shootTargetId].transform.tag == "OutSideWall")
            {
                OnHitTarget("FinishMoving");
                return;
            }

            targetPosition = _hits[_shootTargetId].point;

        }

        // With a smooth time of 1.2 seconds, SmoothDamp moves realSpeed from 0.1 to near 0.8 over
        // roughly that long.
        realSpeed = Mathf.SmoothDamp(realSpeed,maxSpeed,ref moveSpeed_Ref,minToMaxCostTime);
    }

    IEnumerator DelayTimeCallBack(float time, System.Action callback)
    {
        // WaitForSeconds uses scaled time, so a lowered Time.timeScale stretches the wait.
        yield return new WaitForSeconds(time);
        callback();
    }
}
