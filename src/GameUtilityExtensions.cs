using UnityEngine;

/// <summary>
/// gameObject.FindDeepChild&lt;T&gt;(name): the same search as GameUtility.FindDeepChild&lt;T&gt;, as an
/// extension (GameUtility itself is a MonoBehaviour, so it cannot hold one).
/// </summary>
public static class GameUtilityExtensions
{
    public static T FindDeepChild<T>(this GameObject target_parent, string childName) where T : Component
    {
        return GameUtility.FindDeepChild<T>(target_parent, childName);
    }
}
