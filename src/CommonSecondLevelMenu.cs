/*
 * Reusable confirmation dialog: a caller pushes it, fetches the window and calls Init with a
 * title, text and an optional sure action. Either button closes it through whichever UI controller
 * exists, and the sure button then runs the stored action.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CommonSecondLevelMenu : UIBaseWindow
{
    private Text _txt_Title;
    private Text _txt_Content;
    private Button _sureBtn;
    private Button _quitBtn;

    private Action _sureCallBack;

    [SerializeField]
    private float _sureBtnXPos = 120;

    private void Awake()
    {
        _txt_Title = GameUtility.FindDeepChild<Text>(gameObject, "Text_Title");
        _txt_Content = GameUtility.FindDeepChild<Text>(gameObject, "Text_Content");
        _sureBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Sure");
        _quitBtn = GameUtility.FindDeepChild<Button>(gameObject, "Button_Quit");
        EventTriggerListener.OnClickAddListener(_sureBtn, OnClickSureBtn, true);
        EventTriggerListener.OnClickAddListener(_quitBtn, OnClickQuitBtn, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(Action callBack, string title, string content, bool isOnlySureBtn = false)
    {
        _txt_Content.text = content;
        _txt_Title.text = title;
        _sureCallBack = callBack;
        _quitBtn.gameObject.SetActive(!isOnlySureBtn);
        // The sure button sits at x 0 when it is alone and at _sureBtnXPos otherwise; with the
        // default 120 and a y of 40 the position becomes (120, 40). The y value is never changed.
        _sureBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(isOnlySureBtn ? 0 : _sureBtnXPos, _sureBtn.GetComponent<RectTransform>().anchoredPosition.y);
    }
    public void Init<T>(Action<T> callBack, string title, string content)
    {
        _txt_Content.text = content;
        _txt_Title.text = title;
    }

    private void OnClickSureBtn()
    {
        // The dialog is popped before the stored action runs, so the action executes with the
        // dialog already off the stack.
        OnClickQuitBtn();
        if (_sureCallBack != null)
        {
            _sureCallBack();
        }
    }

    private void OnClickQuitBtn()
    {
        // The main-menu controller takes precedence, and the in-game controller is used only when
        // no main controller exists; with neither, nothing closes.
        if (UIMainController.GetInstance() != null)
        {
            UIMainController.GetInstance().HttpPop();
        }
        else if (UIGameController.GetInstance() != null)
        {
            UIGameController.GetInstance().Pop();
        }
    }
}
