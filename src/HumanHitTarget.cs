/*
 * Scores a shot on a human-shaped target by measuring how far the hit point is from a chest centre
 * and a head centre. A chest hit gets its ring from the base class using a fixed list of ring
 * distances. A head hit is sorted into three bands from two radii that are read off the circle
 * objects' scales in Awake. Each case also picks which circle transform to highlight and records
 * its current colour before handing off to the base hit handling.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using System.Collections.Generic;
public class HumanHitTarget : HitTarget
{
    public Transform[] circleTransform;
    public List<Transform> _littleCircleTrans = new List<Transform>();
    public float _heartCircleRadius = 0.27274f;
    public float _headBigCircleRadius = 0.08202f;
    public float _headLittleCircleRadius = 0.0309f;


    /// <summary>
    /// Ring boundary distances for the chest, in ascending order; the last value is also the
    /// chest's outer radius set in Awake.
    /// </summary>
    private List<float> _eachDistance = new List<float>() { 0.0925f, 0.2041f, 0.3198f, 0.4544f, 0.5776f, 0.7088f, 0.8284f, 0.948f, 1.0752f, 1.1983f};


    public override void Awake()
    {
        base.Awake();
        _hitModelType = HitTagetModelType.Human;
        // Replaces the inspector value with the outermost chest boundary, the last entry of
        // _eachDistance.
        _heartCircleRadius = 1.1983f;
        //升序排列，规定小圈在前面
        _headBigCircleRadius = _littleCircleTrans[11].lossyScale.x / 10000f;
        _headLittleCircleRadius = _littleCircleTrans[13].lossyScale.x / 10000f;

        for (int i = 0; i < _littleCircleTrans.Count; i++)
        {
            // Later circles in the list draw on top of earlier ones, so smaller circles stay
            // visible over larger ones.
            _littleCircleTrans[i].GetComponent<Renderer>().sortingOrder = i + 1;
        }
        BattleMiddlePosition = circleTransform[1].transform;
        Debug.Log("_heartCircleRadius  "+ _heartCircleRadius);
    }

    public override void DealHitted()
    {
        int ringNum = 0;
        float toHeartDistance = Vector3.Distance(circleTransform[0].transform.position, HitPoint);
        float toHeadDistance = Vector3.Distance(circleTransform[1].transform.position, HitPoint);
        Debug.Log("toHeartDistance" + toHeartDistance + "   toHeadDistance    " + toHeadDistance);
        // The chest test runs first, so a point inside both areas scores as a chest hit.
        if (toHeartDistance <= _heartCircleRadius)
        {
            //chest
            ringNum = base.HittedEquidistantTargetRingNum(toHeartDistance, _heartCircleRadius, _eachDistance, 10);
            Debug.Log("打到了胸部的靶子");
            // The returned ring number is used directly as a list index, so chest rings must line
            // up with the first entries of _littleCircleTrans.
            _blingTransform = _littleCircleTrans[ringNum];
        }
        else if (toHeadDistance <= _headBigCircleRadius)
        {
            ringNum = HittedNotEquidistantTargetRingNum(toHeadDistance, 2);
            Debug.Log("打到了头部的靶子");
            // Maps head scores to the last three circles: 12 to Count-1, 3 to Count-2, 1 to
            // Count-3; with 14 circles that gives 13, 12 and 11.
            int ringIndex = ringNum == 3 ? _littleCircleTrans.Count-2 : (ringNum == 1? _littleCircleTrans.Count - 3 : _littleCircleTrans.Count-1);
            _blingTransform = _littleCircleTrans[ringIndex];
        }
        else
        {
            Debug.Log("脱靶 但是打在了道具上面");
            ringNum = 0;
            _blingTransform = _littleCircleTrans[0];
        }
        // Records the highlighted circle's colour before the base handling runs.
        oldColor = _blingTransform.GetComponent<Renderer>().material.color;
        HitRingNum = ringNum;
        base.DealHitted();
        Debug.Log(ringNum);
    }

    public int HittedNotEquidistantTargetRingNum(float distance,int totalRingNum = 2)
    {
        int ringNum = 0;

        // The band between the two head radii is split evenly; with radii 0.08 and 0.03 and two
        // rings, each band is 0.025 wide.
        float eachDistance = (_headBigCircleRadius - _headLittleCircleRadius) / totalRingNum;
        // There is no outer-radius check here; the caller only calls this within
        // _headBigCircleRadius. In the example above, 0.02 scores 12, 0.04 scores 3 and 0.07
        // scores 1.
        if (distance <= _headLittleCircleRadius)
        {
            ringNum = 12;
        }
        else if (distance <= _headLittleCircleRadius + eachDistance)
        {
            ringNum = 3;
        }
        else 
        {
            ringNum = 1;
        }
        return ringNum;
    }


    public override void Update()
    {
        base.Update();
    }
}
