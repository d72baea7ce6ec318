/*
 * A HitTarget whose HitRingNum is a hit count multiplied by a per-model score read from
 * GamePlayData.
 */
using UnityEngine;

public class BalloonTarget : HitTarget
{
    int _ballonHittedNum;

    /// <summary>
    /// Setting the count recomputes HitRingNum at once. For example, 3 hits on a Ballon model with
    /// ballonAddScore 5 give 15.
    /// </summary>
    public int BallonHittedNum
    {
        get
        {
            return _ballonHittedNum;
        }
        set
        {
            _ballonHittedNum = value;
            HitRingNum = _ballonHittedNum * Score();
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void DealHitted()
    {
        base.DealHitted();
    }

    /// <summary>
    /// Any model type other than Ballon or Saucer falls back to the Saucer_Circle score.
    /// </summary>
    int Score()
    {
        switch (_hitModelType)
        {
            case HitTagetModelType.Ballon:
                return GamePlayData.Instance.ballonAddScore;
            case HitTagetModelType.Saucer:
                return GamePlayData.Instance.sacuerAddScoree;
            case HitTagetModelType.Saucer_Circle:
                return GamePlayData.Instance.sacuerAddScore_Circle;
            default:
                return GamePlayData.Instance.sacuerAddScore_Circle;
        }
    }
    public override void Update()
    {

    }
}
