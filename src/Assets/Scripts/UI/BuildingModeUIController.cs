/*
 * Holds an Ok/Cancel button pair. On Start it moves itself under the UIStackManager's overlays
 * root at unit scale and forwards each button's click to ButtonClicked, passing its own GameObject
 * as sender.
 */
using UnityEngine;
using MelroLor;

public class BuildingModeUIController : MonoBehaviour
{
    public enum EButtonType 
    {
        Ok,
        Cancel
    }

    public delegate void ButtonClickedDelegate(EButtonType buttonType, GameObject sender);
    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers does nothing instead of
    /// throwing.
    /// </summary>
    public event ButtonClickedDelegate ButtonClicked = (EButtonType, GameObject) => {};

    public FarmDungeonObject DungeonObjectReference;

    [SerializeField]
    private UIButton okButton;
    [SerializeField]
    private UIButton cancelButton;

    private void Start()
    {
        var uiManager = FindObjectOfType(typeof(UIStackManager)) as UIStackManager;
        transform.parent = uiManager.OverlaysRoot.transform;
        transform.localScale = new Vector3(1f,1f,1f);

        UIEventListener.Get(okButton.gameObject).onClick += (go) => 
        {
            ButtonClicked(EButtonType.Ok, gameObject);
        };

        UIEventListener.Get(cancelButton.gameObject).onClick += (go) => 
        {
            ButtonClicked(EButtonType.Cancel, gameObject);
        };
    }  
}
