/*
 * Abstract base for UI windows: InitUI stores the window's UIType and owning panel, and subclasses
 * override the empty enable, disable, enter and exit hooks.
 */
using UnityEngine;

public abstract class UIBaseWindow : MonoBehaviour
{
	protected UIType selfUIType;

	public UIWindowPanel uiWindowPanel;

	public UIType UIType
	{
		get
		{
			return selfUIType;
		}
	}

	public void InitUI(UIType uiType, UIWindowPanel windowPanel)
	{
		selfUIType = uiType;
		uiWindowPanel = windowPanel;
	}

	public virtual void OnWindowEnable()
	{
	}

	public virtual void OnWindwoDisable()
	{
	}

	public virtual void OnWindowEnter()
	{
	}

	public virtual void OnWindowExit()
	{
	}
}
