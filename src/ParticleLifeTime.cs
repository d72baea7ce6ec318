/*
 * Destroys its game object after waitTime seconds, or after the attached ParticleSystem's duration
 * when waitTime is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleLifeTime : MonoBehaviour
{
    public float waitTime;
   
    void Awake()
    {
        float lifeTime = waitTime == 0? GetComponent<ParticleSystem>().main.duration : waitTime;
        Debug.Log("TimeScale  ParticleLifeTime.cs  "+Time.timeScale);
        StartCoroutine(DelayTime(lifeTime));
    }

    IEnumerator DelayTime(float delayTime)
    {
        // WaitForSeconds counts scaled time, so a zero timeScale stalls the destroy.
        yield return new WaitForSeconds(delayTime);
        Destroy(gameObject);
    }
   
}
