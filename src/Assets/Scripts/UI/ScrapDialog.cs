/*
 * Shows a confirmation for shredding an equipment item. It fills in the item's name in its rarity
 * colour and the refund text, and the shred button calls OnDialogFinished. The dialog reports its
 * opening and closing to the parent RogueUIManager. The item must be assigned before Start runs.
 */
using UnityEngine;
using MelroLor;
using PNetC;

public class ScrapDialog : MonoBehaviour
{

    [SerializeField]
    private UILabel NameLabel;
    [SerializeField]

    private UILabel InfoLabel;

    RogueUIManager uiManager;
    public System.Action OnDialogFinished;
    [System.NonSerialized]
    public EquipItem item;

    // Use this for initialization
    void Start()
    {
        this.uiManager = NGUITools.FindInParents<RogueUIManager>(gameObject);
        this.uiManager.RaiseShowPopupEvent(true);

        if (null != NameLabel)
        {
            NameLabel.text = LocalizedStrings.Instance.GetFormatString("scrap_title", item.Info.GetName());
            NameLabel.color = EquipmentConfig.RarityToColor(item.Info.Rarity);
        }

        if (null != InfoLabel)
        {
            InfoLabel.text = LocalizedStrings.Instance.GetFormatString("info_shred_refund", item.Info.ScrapValue, Constants.GetResourceSpriteName(item.Info.ScrapResource));
        }

     
        UIEventListener.Get(transform.FindChild("ShredButton").gameObject).onClick += delegate(GameObject go) {
            if (OnDialogFinished != null)
            {
                OnDialogFinished();
            }
        };
    }
    void OnDestroy()
    {
        this.uiManager.RaiseShowPopupEvent(false);
    }

}
