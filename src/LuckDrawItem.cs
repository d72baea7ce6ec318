/*
 * Shows one prize cell of a luck-draw grid. Awake caches the count text, the icon and the frame
 * image, and Init fills them from a LuckDrawInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckDrawItem : MonoBehaviour
{
	private Text _numTxt;

	private Image _typeImg;

	private Image _frameImg;

	void Awake ()
	{
		_frameImg = gameObject.GetComponent<Image> ();
		_numTxt = GameUtility.FindDeepChild<Text>(gameObject,"Text_Num");
		_typeImg = GameUtility.FindDeepChild<Image>(gameObject,"Image_Type");
	}

	public void Init(LuckDrawInfo li,int index,LuckDrawType type)
	{
		_numTxt.text = li.num + string.Empty;
		_typeImg.sprite = ResourceManager.GetInstance ().GetLuckDrawIcon (li._itemType);
		// The frame sprite alternates by index parity: even cells pass 0 and odd cells pass 1,
		// along with the draw type.
		_frameImg.sprite = ResourceManager.GetInstance().GetLuckDrawFrame (index%2,type);
	}

	void Update ()
	{
	}
}
