using UnityEngine;

// One entry of the hero level-up popup's list of what the next level unlocks: the object's icon and name,
// with the upgrade badge when it unlocks an upgrade (research) rather than a new object.
public class UnlockItem : MonoBehaviour
{
	private UISprite objectIcon;
	private UILabel objectNameLabel;
	private GameObject upgradeBadge;

	public UIAtlas ObjectIconAtlas
	{
		set { objectIcon.atlas = value; }
	}

	public string ObjectIconSpriteName
	{
		set
		{
			int height = objectIcon.height;
			objectIcon.spriteName = value;
			ObjectPopupController.ScaleSprite(objectIcon, height, true);
		}
	}

	public string ObjectName
	{
		set { objectNameLabel.text = value; }
	}

	public bool UnlockUpgrade
	{
		set { upgradeBadge.SetActive(value); }
	}

	void Awake()
	{
		objectIcon = transform.FindChild("ObjectIcon").GetComponent<UISprite>();
		objectNameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
		upgradeBadge = transform.FindChild("UpgradeBadge").gameObject;
	}
}
