/*
 * A one-button message popup. Awake finds the info label, the OK button and its label by child
 * name, and the text properties read and write those labels directly, so they work only after
 * Awake. Clicking OK asks the UIStackManager to hide the top window, and once that completes it
 * runs OnCloseAction if one is set.
 */
using UnityEngine;
using MelroLor;
using System;

public class MessagePopup : MonoBehaviour {

    private UILabel InfoLabel;
    private UIButton okButton;
    private UILabel ButtonLabel;
    private UIStackManager uiManager;

    public Action OnCloseAction;

    public string InfoText
    {
        get
        {
            return InfoLabel.text;
        }
        set
        {
            InfoLabel.text = value;
        }
    }

    public string ButtonText
    {
        get
        {
            return ButtonLabel.text;
        }
        set
        {
            ButtonLabel.text = value;
        }
    }

    public void Awake()
    {
        uiManager = FindObjectOfType<UIStackManager>();
        InfoLabel = transform.FindChild("InfoLabel").GetComponent<UILabel>();
        okButton = transform.FindChild("OkButton").GetComponent<UIButton>();
        ButtonLabel = okButton.transform.FindChild("Label").GetComponent<UILabel>();
    }

    public void Start()
    {
        UIEventListener.Get(okButton.gameObject).onClick += (GameObject go) =>
        {
            // Closes whichever window is last on the stack. OnCloseAction runs in the completion
            // callback, after the hide finishes.
            uiManager.HideLastWindow((bool shown, AnimatedOverlay animOverlay) =>
            {
                if (null != OnCloseAction)
                {
                    OnCloseAction();
                }
            });
        };    
    }
}
