/*
 * Switches a panel between two tabs, inbox content and ask/send content, driven by two toggles.
 * Each toggle's listener reacts only when its toggle turns on: it plays the toggle sound, shows
 * its own content and hides the other. OnEnable turns the ask/send toggle on. A Unity toggle fires
 * onValueChanged only when its value actually changes, so if that toggle was already on, the
 * panels stay as they were last left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GiftPlane : UIBaseWindow
{
    public static GiftPlane Instance = null;
    private Toggle _outBoxToggle;
    private Toggle _inBoxToggle;
    private Transform _inBoxContent;
    private Transform _outBoxContent;

    void Awake()
    {
        // Exposes the most recently awakened instance through the static field.
        Instance = this;

        _outBoxToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "Toggle_AskOSendGit");
        _inBoxToggle = GameUtility.FindDeepChild<Toggle>(gameObject, "Toggle_GiftEmail");
        _inBoxContent = GameUtility.FindDeepChild(gameObject, "InBox");
        _outBoxContent = GameUtility.FindDeepChild(gameObject, "AskOrSend");

        _inBoxToggle.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                OnInboxOn();
            }
        });

        _outBoxToggle.onValueChanged.AddListener((ison) =>
        {
            if (ison)
            {
                OnOutboxOn();
            }
        });
    }

    void OnEnable()
    {
        _outBoxToggle.isOn = true;
    }

    void Update()
    {
    }

    void OnInboxOn()
    {
        AudioManager.instance.PlayEffect(SoundType.Sound_ToggleOn);
        _inBoxContent.gameObject.SetActive(true);
        _outBoxContent.gameObject.SetActive(false);
    }

    void OnOutboxOn()
    {
        AudioManager.instance.PlayEffect(SoundType.Sound_ToggleOn);
        _inBoxContent.gameObject.SetActive(false);
        _outBoxContent.gameObject.SetActive(true);
    }
}
