using UnityEngine;

// The glue between a button and the UI manager: a click asks UIStackManager for the button's action
// (set on the prefab, or by code as ButtonsPanel does), which opens the window or runs the action.
public class UIButtonsHandler : MonoBehaviour
{
    public UIStackManager.EAction RequestedAction = UIStackManager.EAction.Close;

    private void OnClick()
    {
        UIStackManager.Instance.RequestAction(gameObject, RequestedAction);
    }
}
