/*
 * Forwards a click on one rating star to the open RatePlane, passing this button's starNum, which
 * is set per button in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;

public class RateButton : MonoBehaviour {

	private Button btn;
	/// <summary>
	/// Number of stars to light, counted from the first.
	/// </summary>
	public int starNum = 1;
	
	// Use this for initialization
	void Start () {
		
		btn = gameObject.GetComponent<Button>();
		
		EventTriggerListener.OnClickAddListener(btn, delegate()
		{
			if(RatePlane.instance != null)
			{
										
				RatePlane.instance.UpdateStarNumState(starNum);
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
