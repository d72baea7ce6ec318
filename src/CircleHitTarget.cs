/*
 * A ring target that scores a hit by its distance from circleTransform's position. It marks the
 * matching ring piece so the base hit handling can use it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircleHitTarget : HitTarget
{
    public Transform circleTransform;

    float _heartCircleRadius = 0.27274f;
    public List<Transform> _littleCircleTrans = new List<Transform>();
    List<float> _eachDistance = new List<float>()
    {
        0.0925f,
        0.2041f,
        0.3198f,
        0.4544f,
        0.5776f,
        0.7088f,
        0.8284f,
        0.948f,
        1.0752f,
        1.1983f
    };

    public override void Awake()
    {
        base.Awake();
        _hitModelType = HitTagetModelType.Circle;
        // Replaces the initial radius with the last entry of the ring distance table, 1.1983.
        _heartCircleRadius = _eachDistance[_eachDistance.Count - 1];
        isCircleTarget = true;
        BattleMiddlePosition = circleTransform.transform;
    }

    public override void DealHitted()
    {
        float hittedDistance = Vector3.Distance(circleTransform.transform.position, this.HitPoint);

        int ringNum = 0;

        // The distance is passed to the base class's ring lookup, together with the ring distance
        // table and a count of 10.
        ringNum = HittedEquidistantTargetRingNum(hittedDistance, _heartCircleRadius, _eachDistance, 10);

        HitRingNum = ringNum;

        // The ring piece and its current color are stored before base.DealHitted runs.
        // _littleCircleTrans needs an entry for each ring number of 1 or more that the lookup can
        // return, with ring 1 at index 0.
        if(ringNum>=1)
        {
            _blingTransform = _littleCircleTrans[ringNum - 1];
            oldColor = _blingTransform.GetComponent<Renderer>().material.color;
        }

        base.DealHitted();
    }

    public override void Update()
    {
        base.Update();


    }
}
