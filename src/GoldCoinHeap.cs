/*
 * Fades the child images of this object in or out one at a time, in random order. InCoinHeap and
 * OutCoinHeap set the direction and reload the children into animationList. They set every child
 * to the starting alpha and start DoAnimation repeating every 0.05 seconds. Each call takes one
 * random remaining child out of the list and starts a 0.4-second linear fade. The repetition is
 * cancelled once the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GoldCoinHeap : MonoBehaviour
{
    bool isIn = false;
    float duration = 0.4f;
    float delayTime = 0.2f;
    float repeatRate = 0.2f;

    List<GameObject> animationList = new List<GameObject>();

    void Awake()
    { }

    public void InCoinHeap()
    {
        isIn = true;
        delayTime = 0.05f;
        repeatRate = 0.05f;
        animationList.Clear();
        AddItemToAnimationList();
        foreach(GameObject coin in animationList)
        {
            coin.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }

        InvokeRepeating("DoAnimation", delayTime, repeatRate);
    }

    public void OutCoinHeap()
    {
        isIn = false;
        delayTime = 0.05f;
        repeatRate = 0.05f;
        animationList.Clear();
        AddItemToAnimationList();
        foreach(GameObject coin in animationList)
        {
            coin.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        InvokeRepeating("DoAnimation", delayTime, repeatRate);
    }

    void DoAnimation()
    {
        // The int overload of Random.Range excludes the maximum, so with 5 coins left the index is
        // 0 to 4, and with 4 left it is 0 to 3.
        int index = UnityEngine.Random.Range(0, animationList.Count);
        GameObject coin = animationList[index];
        animationList.Remove(coin);
        var tween = coin.GetComponent<Image>().DOFade(isIn ? 1 : 0, duration);
        tween.SetEase(Ease.Linear);
        // Cancelling after the last coin is removed stops later calls from indexing an empty list.
        if(animationList.Count < 1)
        {
            CancelInvoke();
            return;
        }
    }

    void AddItemToAnimationList()
    {
        foreach(Transform child in transform)
        {
            animationList.Add(child.gameObject);
        }
    }


    // Update is called once per frame
    void Update()
    { }
}
