using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adapt The UI according to the different screen resolution.
/// </summary>
public class UIAdaptation : MonoBehaviour
{
    public static UIAdaptation defaultManager = null;
    
    void Start()
    {
        //Get Aspect Ratio of device
        float aspectRatio = (float)Screen.width / Screen.height;

        // This runs once in Start, so a later change of screen shape is not re-applied.
        CanvasScaler canvasScaler = transform.GetComponent<CanvasScaler>();//scaler component

        //Check whether device ratio is greater than standard ratio OR not
        canvasScaler.matchWidthOrHeight = aspectRatio > GameConfig.standard_aspect ? 1 : 0;
        
    }
    private void OnEnable()
    {
        // The last enabled instance wins, and disabling any instance clears the reference.
        defaultManager = this;
    }

    private void OnDisable()
    {
        defaultManager = null;
    }

    #region UIManager Utility

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    public static float Width { get { return defaultManager.transform.GetComponent<RectTransform>().sizeDelta.x; } }
    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <value>The height.</value>
    public static float Height { get { return defaultManager.transform.GetComponent<RectTransform>().sizeDelta.y; } }
    /// <summary>
    /// Gets the scale factor.
    /// </summary>
    /// <value>The scale factor.</value>
    public static float ScaleFactor { get { return defaultManager.transform.GetComponent<Canvas>().scaleFactor; } }

    #endregion
}
