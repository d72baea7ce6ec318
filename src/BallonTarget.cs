/*
 * Moves a falling target down each frame in world space. Movement depends on a flag, which the
 * "On_PlayerFiredOrCanStartNextFire" event sets to the opposite of its argument, on SelfDownTarget
 * existing, and on its game not being over. The miss check runs before the move in each Update.
 */
using UnityEngine;

/// <summary>
/// Falls while no shot is in flight. It is destroyed once its local y drops below
/// minTargetYPosition, counting as a miss.
/// </summary>
public class BallonTarget : MonoBehaviour {

    public float minTargetYPosition = -100f;
    public float moveSpeed = 4f;

    /// <summary>
    /// Starts true, so the target falls before any fire event has arrived.
    /// </summary>
    bool _ismoveDown = true;

    void Start()
    {

    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed target stops reacting
        // to fire events.
        EventDispatcher.GetInstance().GetEventManagerInstance.AddEventListener<bool>("On_PlayerFiredOrCanStartNextFire", OnPlayerFired);
    }


    void OnPlayerFired(bool isFired)
    {
        _ismoveDown = !isFired;
    }

    private void OnDisable()
    {
        EventDispatcher.GetInstance().GetEventManagerInstance.RemoveEventListener<bool>("On_PlayerFiredOrCanStartNextFire", OnPlayerFired);
    }

    void Update()
    {
        if (this.transform.localPosition.y < minTargetYPosition)
        {
            if (SelfDownTarget.instance != null)
            {
                SelfDownTarget.instance.AddTargetNum(false);
            }
            Destroy(this.gameObject);
        }

        if (_ismoveDown && SelfDownTarget.instance != null && !SelfDownTarget.instance.isGameEnd)
        {
            // The move is scaled by Time.deltaTime, so at moveSpeed 4 the target drops 4 world
            // units per second.
            this.transform.Translate(Vector3.down * moveSpeed * Time.deltaTime, Space.World);
        }
    }
}
