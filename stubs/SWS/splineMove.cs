// Stand-in for Simple Waypoint System's splineMove (Unity asset, not available here): while enabled,
// moves its object at `speed` (units a second) along `waypoints` (local positions in its parent's
// space), from waypoint to waypoint in straight lines; Pause/Resume hold and continue the movement.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
    public enum LoopType { none, loop, pingPong }

    public class splineMove : MonoBehaviour
    {
        public List<Vector3> waypoints = new List<Vector3>();
        public float speed = 5f;
        public LoopType loopType = LoopType.none;

        int next, direction = 1;
        float pausedUntil = -1f;

        // seconds <= 0 pauses until Resume.
        public void Pause(float seconds = 0) => pausedUntil = seconds > 0 ? Time.time + seconds : float.MaxValue;
        public void Resume() => pausedUntil = -1f;

        void Update()
        {
            if (Time.time < pausedUntil || next < 0 || next >= waypoints.Count) return;
            Vector3 position = transform.localPosition, target = waypoints[next];
            float distance = Vector3.Distance(position, target), step = speed * Time.deltaTime;
            if (distance > step) { transform.localPosition = position + (target - position) * (step / distance); return; }
            transform.localPosition = target;
            next += direction;
            if (next >= 0 && next < waypoints.Count) return;
            if (loopType == LoopType.loop) next = 0;
            else if (loopType == LoopType.pingPong && waypoints.Count > 1) { direction = -direction; next += 2 * direction; }
            else next = -1;
        }
    }
}
