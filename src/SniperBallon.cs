using UnityEngine;

public class SniperBallon : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    public void OnHitted()
    {
        // Needs a BalloonTarget on this object or a parent.
        transform.GetComponentInParent<BalloonTarget>().BallonHittedNum++;
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
