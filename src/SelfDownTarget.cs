/*
 * Keeps up to maxNum targets on screen by cloning a child "Model" object into a list of local
 * positions in turn. The first check runs 0.2 seconds after the component is enabled, then one
 * runs every 3 seconds until the game-end event arrives. Other code lowers the live count through
 * AddTargetNum so that new targets can appear again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelfDownTarget : MonoBehaviour
{
    public static SelfDownTarget instance = null;
    GameObject _targetPrefab;
    public int targetNum;
    public bool isGameEnd;
    public Vector3 middleVector = Vector3.zero;
    public float maxCanChangeX = 10f;
    public float maxCanChangeY = 10f;
    public int maxNum = 3;
    int positionIndex;
    public List<Vector3> targetPosition = new List<Vector3>();
    private void Awake()
    {
        instance = this;
        _targetPrefab = GameUtility.FindDeepChild(this.gameObject, "Model").gameObject;
        middleVector = _targetPrefab.transform.localPosition;
    }
    private void Start()
    {
        // The template is hidden so that only clones show; each clone is switched on after
        // Instantiate.
        _targetPrefab.gameObject.SetActive(false);
    }
    

    void OnEnable()
    {
        CreateTargetByTime(0.2f);
        // The listener is removed again in OnDisable, so the two calls stay paired.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener("On_Game_End", OnGameEnd);
    }

    void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener("On_Game_End", OnGameEnd);
    }

    private void OnGameEnd()
    {
        isGameEnd = true;
    }

    private void CreateTargetByTime(float time)
    {
        // Checked only when the next wait is scheduled, so a callback that is already waiting
        // still runs once after the game ends.
        if (!isGameEnd)
        {
            StartCoroutine(DelayTimeCallBack(time, () =>
            {
                // While the count is at maxNum, this tick creates nothing but the 3-second loop
                // keeps running.
                if (targetNum < maxNum)
                {
                    CreateDownTarget();
                }
                CreateTargetByTime(3f);
            }));
        }
    }

    /// <summary>
    /// Creates the down target.
    /// </summary>
    private void CreateDownTarget()
    {
        // Wraps the position index, so three positions are used in the order 0, 1, 2, 0, and so
        // on.
        positionIndex = positionIndex >= targetPosition.Count ? 0 : positionIndex;
        GameObject newTarget = Instantiate(_targetPrefab, transform);
        newTarget.gameObject.SetActive(true);
        newTarget.transform.localPosition = targetPosition[positionIndex];
        AddTargetNum(true);
        positionIndex += 1;
    }

    public void AddTargetNum(bool isAdd)
    {
        // Calling with false lowers the count, which lets the next tick spawn again.
        targetNum = isAdd ? targetNum + 1 : targetNum - 1;
    }

    IEnumerator DelayTimeCallBack(float time, Action callBack)
    {
        yield return new WaitForSeconds(time);
        callBack.Invoke();
    }

    void Update()
    {

    }
}
