/*
 * Shows or hides distance markers on the left and right sides, each keyed by the number in its
 * object name. It can also switch the whole object between its starting uniform scale and a
 * version with the depth halved.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandMarks : MonoBehaviour
{
    public static LandMarks instace = null;
    Dictionary<int, Transform> _leftLandMarks = new Dictionary<int, Transform>();
    Dictionary<int, Transform> _rightLandMarks = new Dictionary<int, Transform>();
    float scaleValue;

    void Awake()
    {
        instace = this;
        // Each child's name must parse as an integer and be unique within its side, or int.Parse
        // or Dictionary.Add throws.
        Transform leftLandMarkRoot = GameUtility.FindDeepChild(this.gameObject, "LeftLandMark");
        foreach(Transform landMark in leftLandMarkRoot)
        {
            _leftLandMarks.Add(int.Parse(landMark.name), landMark);
        }

        Transform rightLandMarkRoot = GameUtility.FindDeepChild(this.gameObject, "RightLandMark");
        foreach (Transform landMark in rightLandMarkRoot)
        {
            _rightLandMarks.Add(int.Parse(landMark.name), landMark);
        }
        // The starting depth scale is the reference for both modes of UpdateScale.
        scaleValue = transform.localScale.z;
        
    }


    public void UpdateLandMarksState(int distance)
    {
        foreach (var item in _leftLandMarks)
        {
            // Shows only markers at or below the given distance; with distance 25, markers 10 and
            // 20 are shown and 30 is hidden.
            item.Value.gameObject.SetActive(item.Key <= distance);
        }

        foreach (var item in _rightLandMarks)
        {
            item.Value.gameObject.SetActive(item.Key <= distance);
        }
    }

    public void UpdateScale(bool isBig)
    {
        if (isBig)
        {
            // The large mode keeps x and y at the stored value and halves z.
            transform.localScale =  new Vector3(scaleValue, scaleValue, scaleValue/ 2);
        }
        else 
        {
            transform.localScale = Vector3.one * scaleValue;
        }
    }
    // Update is called once per frame
    void Update()
    {


    }

}
