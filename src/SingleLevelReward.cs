using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Kind of reward a single-player level gives.
/// </summary>
public enum SingleLevelReward
{
    Null = 0,
    Bullet,     //子弹
    Score,      //得分
    FengLi,      //风力
    NengLiang,     //能量
}
