using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{
    private ParticleSystem _particle;

    private float _deltaTime;
    private float _timeAtLastFrame;
    
    private void Awake()
    {
        _particle = GetComponent<ParticleSystem>();
    }

    private void OnEnable()
    {
        // The real time is measured from now, not from startup or from when it was disabled.
        _timeAtLastFrame = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    private void Update()
    {
        if( _particle == null )
        {
            return;
        }

        // Real time is measured here because Time.deltaTime is zero while the game is paused.
        _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
        _timeAtLastFrame = Time.realtimeSinceStartup;

        // Manual simulation only runs when timeScale is effectively zero. Otherwise the particle
        // system advances on its own.
        if( Mathf.Abs( Time.timeScale ) < 0.000001f)
        {
            // Simulate with restart false moves the effect forward by the real frame time. Play
            // then keeps it marked as playing.
            _particle.Simulate( _deltaTime, false, false );
            _particle.Play();
        }
    }
}
