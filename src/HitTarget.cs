using UnityEngine;
using System.Collections.Generic;


public class HitTarget : MonoBehaviour {

    public static HitTarget instance = null;                                
    //hit point position
    public Vector3 hitPoint = new Vector3(0, 0, 0);                        
    public bool _isBlingTrans;                                             
    public float _middleTime;
    float _blingMColorTime = 0.15f;
    public Transform _blingTransform;                                       //bling thing
    public Transform targetParent;
    public Color oldColor;
    public List<Texture> _targetMaterial = new List<Texture>(); 

    [HideInInspector]
    public bool isCircleTarget = false;
    public HitTagetModelType _hitModelType;
    public Transform BattleMiddlePosition;                                 //the target's middle position from battle mode in shooting round
    int _hitRingNum;                                                       //the ring number                                                         
    public Vector3 HitPoint {
        set {
            // Setting this runs DealHitted, which reads HitRingNum, so set HitRingNum first or the
            // previous ring is scored.
            hitPoint = value;
            DealHitted();
        }
        get {
            return hitPoint;
        }
    }
    public int HitRingNum {
        set { _hitRingNum = value; }
        get { return _hitRingNum; }

    }

    public virtual void Awake() {
        instance = this;
    }
    //hit target
    public virtual void DealHitted() {
        // Battle rounds add no ring score here; other states add the ring right away.
        if (GameManager.Instance != null && GameManager.Instance.CurrentGameState != GameState.BattleRound) {
            GameManager.Instance.AddHittedRingNumber(HitRingNum, true, false);        //dealing with calculating the scores in normal mode
        }
        if (_hitModelType != HitTagetModelType.Ballon) {
            SetStartBling();                                                  //change the color
        }
    }
    //joystick eliminate inputError
    public float GetDistance(Vector3 v3) {
        return Vector3.Distance(hitPoint, v3);
    }
    
    //clear this target bling thing
    public void ClearBlingThing() {
        _isBlingTrans = false;
        if (_blingTransform != null) {
            _blingTransform.GetComponent<Renderer>().material.color = oldColor;
        }
        _blingTransform = null;
    }

    //set start bling
    public void SetStartBling() {
        _isBlingTrans = true;
        _middleTime = Time.time;
    }

    
    //set the new target's distance
    public void SetDistance(float disTance) {
        targetParent = GameManager.Instance.targetModelRootTransform;
        // The cast truncates toward zero, so each full 20 units beyond 30 moves the root 9.8
        // further. Distance 70 gives 16.8 + 9.8 * 2 = 36.4, and anything from 11 to 49 gives 16.8.
        float newZ = 16.8f + 9.8f * (int)((disTance - 30) / 20);
        targetParent.position = new Vector3(targetParent.position.x, targetParent.position.y, newZ);
        if (gameObject.transform.GetComponent<MeshCollider>() != null) {
            gameObject.transform.GetComponentInChildren<MeshCollider>().gameObject.tag = "SniperTarget";
        }

        //after resetting the target,restart Running Target's track
        if(gameObject.GetComponentInParent<SWS.splineMove>()) {
            GameManager.Instance._splineMove = gameObject.GetComponentInParent<SWS.splineMove>();
            gameObject.GetComponentInParent<SWS.splineMove>().enabled = true;
        }

        //equidistant shooting round,reset the LandMark
        if (LandMarks.instace != null) {
            LandMarks.instace.UpdateLandMarksState((int)disTance);
        }

        //save it for checking the battle minigame
        GameManager.Instance.oldTargetModelPosition = targetParent.transform.position;  //save the position for checking the battle mode
    }

    //the method of calculating score for the animal shooting round
    public int HittedEquidistantTargetRingNum(float distance, float circleRadius, List<float> distanceList, int totalRingNum = 10) {
        int hitedRingNum = 0;
        // distanceList needs at least totalRingNum entries. A distance beyond entry totalRingNum -
        // 1 scores 0.
        if (distance > distanceList[totalRingNum - 1]) {
            hitedRingNum = 0;       //miss
        }
        else {
            for (int i = 0; i < distanceList.Count; i++) {
                if (distance <= distanceList[i]) {
                    // The first entry at or above the distance sets the ring, so entry 0 scores 10
                    // and entry 1 scores 9 whatever totalRingNum is.
                    hitedRingNum = 10 - i;       //hitted
                    break;
                }
            }
        }
        return hitedRingNum;
    }

    public virtual void Update() {
        //bling effect
        if (_isBlingTrans && _blingTransform != null) {
            // This toggles every 0.15 seconds. A colour that is neither red nor oldColor turns red
            // first.
            if (Time.time >= _middleTime + _blingMColorTime) {
                _middleTime = Time.time;
                Color tempColor = _blingTransform.GetComponent<Renderer>().material.color;
                _blingTransform.GetComponent<Renderer>().material.color = (tempColor == oldColor ? Color.red : oldColor);
            }
        }
    }

    //get the accurate shooting point for the AI when the AI target horizontal  circular target  run target
    public Vector3 GetAIFireTarget() {
        HumanHitTarget curTarget = gameObject.GetComponent<HumanHitTarget>();
        int ringNum = GetAIRingNum();

        // Each ring gets a band of width 0.091 per axis. Ring 8 gives an offset of 0.182 to 0.273
        // from the centre.
        float minJitterDis = (10 - ringNum) * 0.091f;
        float maxJitterDis = (11 - ringNum) * 0.091f;
        Vector3 middlePoint = curTarget._littleCircleTrans[1].transform.position;
        // Rings above 10 aim at circle 13 with a band centred on zero, narrower in battle rounds.
        if (ringNum > 10) {
            minJitterDis = (GameManager.Instance.CurrentGameState == GameState.BattleRound) ? -0.1f : -0.24f;
            maxJitterDis = (GameManager.Instance.CurrentGameState == GameState.BattleRound) ? 0.1f : 0.24f;
            middlePoint = curTarget._littleCircleTrans[13].transform.position;
        }

        // The integer Random.Range excludes its upper bound, so these values run from 1 to 99.
        // Parity then picks the sign of each axis.
        int negativeRandom1 = Random.Range(1, 100);
        int negativeRandom2 = Random.Range(1, 100);

        float xPos = Random.Range(minJitterDis, maxJitterDis) * (negativeRandom1 % 2 == 0 ? 1 : -1);
        float yPos = Random.Range(minJitterDis, maxJitterDis) * (negativeRandom2 % 2 == 0 ? 1 : -1);


        return middlePoint + new Vector3(xPos, yPos);
    }


    //get random number for the AI shooting target according the probability
    public int GetAIRingNum() {
        int tempRingNum = 8;
        if (GameManager.Instance.CurrentGameState == GameState.BattleRound) {
            return 12;
        }
        else {
            if (GamePlayData.Instance.SelfOneBulletShootScore == 12) {
                // Rolls from 21 to 90 give 12 with the head-shot flag, and rolls above 90 give 10.
                // A roll of 20 or less falls through to the checks below.
                int headShotRoll = Random.Range(1, 100);
                if (headShotRoll > 20) {
                    if (headShotRoll > 90) {
                        return 10;
                    }
                    GameManager.Instance.networkPlayer.isHeadShoot = true;
                    return 12;
                }
            }
        }

        //if both players have shot at least two times and the AI is 10 to 14 points behind, it will be boosting up its shot
        if (GameManager.Instance._selfShootTimes >=2 && GameManager.Instance._networkPlayerShootTimes >= 2 && GamePlayData.Instance.SelfCurrentRoundScore - GamePlayData.Instance.OtherCurrentRoundScore >= 10 && GamePlayData.Instance.SelfCurrentRoundScore - GamePlayData.Instance.OtherCurrentRoundScore <= 14) {
            int headShotRoll = Random.Range(1, 100);
            if (headShotRoll > 20) {
                GameManager.Instance.networkPlayer.isHeadShoot = true;
                return 12;
            }
        }

        List<int> roundNumPro = GamePlayData.Instance.currentClassicLevelInfo.AIRoundNumProbability;
        int probabilityCount = 0;

        for (int i = 0; i < roundNumPro.Count; i++) {
            probabilityCount += roundNumPro[i];
        }

        // The roll runs from 0 to the total weight minus one and is matched against the running
        // sum. With an empty list the ring stays 8.
        int weightRoll = Random.Range(0, probabilityCount);
        int runningWeight = 0;

        //get the ring number by random
        for (int i = 0; i < roundNumPro.Count; i++) {
            runningWeight += roundNumPro[i];
            if (weightRoll < runningWeight) {
                tempRingNum = (i + 1);

                //this condition is special,10 score AI is used to offsets,so it need to consider whether it will shoot 12 second time.
                GameManager.Instance.networkPlayer.isHeadShoot = (i == 10);
                break;
            }
        }
        return tempRingNum;
    }
}
