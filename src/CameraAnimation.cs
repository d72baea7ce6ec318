using UnityEngine;

/// <summary>
/// Sits on the player root beside GunFireControl; puts the scene camera's zoom back after a shot.
/// </summary>
public class CameraAnimation : MonoBehaviour
{
    public void ResumeSceneCameraFov()
    {
        GetComponent<GunFireControl>()._sceneCamera.fieldOfView = GameConfig.sceneCameraFOV;
    }
}
