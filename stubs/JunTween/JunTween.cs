// Stand-in for the Jun Tween asset's Jun_TweenRuntime, Jun_Tween and Jun_PositionTween (Unity asset,
// not available here). Play runs the tween over `animationTime` seconds of game time, stepped in Update
// (so a disabled component holds still).
using System;
using System.Collections.Generic;
using UnityEngine;

// One tween of a Jun_TweenRuntime: what it changes on the runtime's object and between which values.
[Serializable]
public class Jun_Tween
{
    public enum TweenType { Position, Rotation, Scale, FieldOfView }

    public TweenType tweenType;
    public Vector3 fromVector, toVector;   // local position, local euler angles or local scale
    public float fromValue, toValue;       // the camera's field of view

    internal void Apply(GameObject target, float t)
    {
        Vector3 v = fromVector + (toVector - fromVector) * t;
        switch (tweenType)
        {
            case TweenType.Position: target.transform.localPosition = v; break;
            case TweenType.Rotation: target.transform.localEulerAngles = v; break;
            case TweenType.Scale: target.transform.localScale = v; break;
            case TweenType.FieldOfView: target.GetComponent<Camera>().fieldOfView = fromValue + (toValue - fromValue) * t; break;
        }
    }
}

// Plays its tweens together on its own object.
public class Jun_TweenRuntime : MonoBehaviour
{
    public float animationTime = 1f;
    public List<Jun_Tween> tweens = new List<Jun_Tween>();

    float elapsed;
    bool playing;

    public Jun_Tween firstTween => tweens.Count > 0 ? tweens[0] : null;

    public void SetFirstTweenValue(float from, float to)
    {
        firstTween.fromValue = from;
        firstTween.toValue = to;
    }

    public void Play()
    {
        elapsed = 0f;
        playing = true;
        Step(0f);
    }

    void Update()
    {
        if (playing) Step(Time.deltaTime);
    }

    void Step(float dt)
    {
        elapsed += dt;
        float t = animationTime > 0 ? Math.Min(elapsed / animationTime, 1f) : 1f;
        foreach (var tween in tweens) tween.Apply(gameObject, t);
        if (t >= 1f) playing = false;
    }
}

public class Jun_PositionTween : MonoBehaviour { }
