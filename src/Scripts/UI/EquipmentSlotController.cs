/*
 * Turns an equipment item into a UI slot image. It loads the item's model prefab, poses it for its
 * slot type and renders it once with the shared TextureRenderCamera into a new 256x256
 * RenderTexture, then destroys the model. Assigning Item sets the skill icon and hides the empty
 * placeholder, and it tints the image white if the player can wear the item or red if not.
 * EmptyItem renders a greyed placeholder the same way. Each new assignment frees the previous
 * RenderTexture, and OnDestroy frees both textures and drops the level-up subscription.
 */
using UnityEngine;
using MelroLor;
using System;


public class EquipmentSlotController : MonoBehaviour {
	private const string EQUIPMENT_PATH = "Prefabs/Raid/Characters/Equipment/";
	private const string EQUIP_LAYER_NAME = "3DNGUI";

	/// <summary>
	/// Shared by every slot and set from outside this class; while it is null, GetObjectSnapshot
	/// logs an error and returns null, so slots get no image.
	/// </summary>
	public static Camera TextureRenderCamera = null;

	private GameObject lockedSprite;
	private GameObject newSprite;
	private UISprite skillSprite;
	private GameObject selectedSprite;
	
	private UITexture emptyTexture;
	private UITexture itemTexture;
	
	private EquipItem item;

	private bool selected = false;
	private bool locked = true;
	private bool isNew = false;

	public event Action<EquipmentSlotController> OnClick;

	public EquipItemInfo EmptyItem
	{
		set
		{
			if(null != emptyTexture)
			{
				// Frees the old snapshot first, because each non-null assignment renders a new
				// RenderTexture.
				ReleaseSnapshot(emptyTexture);
				if(null != value)
				{
					emptyTexture.mainTexture = SetupObjectAndSnapshot(value);
					emptyTexture.material = new Material(Shader.Find("Unlit/Transparent Colored Grayscale"));
					emptyTexture.color = new Color(0.3f, 0.3f, 0.3f, 0.7f);
				}
				else
				{
					emptyTexture.mainTexture = null;
				}
			}
		}
	}

	public Texture ItemTexture
	{
		get {return itemTexture.mainTexture; }
	}

	void Awake()
	{
		Transform lockedSpriteTransform = transform.FindChild("LockedSprite");
		if(lockedSpriteTransform)
			lockedSprite = lockedSpriteTransform.gameObject;

		Transform newSpriteTransform = transform.FindChild("NewSprite");
		if (newSpriteTransform)
		{
			newSprite = newSpriteTransform.gameObject;
			newSprite.SetActive(false);
		}

		Transform skillSpriteTransform = transform.FindChild("SkillSprite");
		if (skillSpriteTransform)
		{
			skillSprite = skillSpriteTransform.GetComponent<UISprite>();
			skillSprite.gameObject.SetActive(false);
		}

		Transform selectedSpriteTransform = transform.FindChild("SelectedSprite");
		if(selectedSpriteTransform)
		{
			selectedSprite = selectedSpriteTransform.gameObject;
			selectedSprite.SetActive(false);
		}
		
		Transform itemTextureTransform = transform.FindChild("Texture");
		if(itemTextureTransform)
		{
			itemTexture = itemTextureTransform.GetComponent<UITexture>();
		}

		Transform emptyTextureTransform = transform.FindChild("EmptyTexture");
		if(emptyTextureTransform)
		{
			emptyTexture = emptyTextureTransform.GetComponent<UITexture>();
		}

		UIEventListener.Get(gameObject).onClick += onClick;

		NetworkClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += onCharacterLevelUp;
	}

	/// <summary>
	/// Reassigning Item runs its setter again, so the CanWear tint is recomputed after an upgrade;
	/// this also renders the snapshot again.
	/// </summary>
	void onCharacterLevelUp()
	{
		//Update the isEnabled state.
		Item = Item;
	}

	void onClick(GameObject go)
	{
		if(OnClick != null)
			OnClick(this);
	}

	public EquipItem Item
	{
		get{ return item;}
		set
		{
			item = value;

			if(null != skillSprite)  //Null when the info is used for the All Equipment page.
				skillSprite.gameObject.SetActive( !( null == item ) );
			if(null != emptyTexture)
				emptyTexture.enabled = null == item;
			
			// The code below uses itemTexture without a null check, so a child named Texture must
			// exist whenever Item is set.
			ReleaseSnapshot(itemTexture);
			if(item != null)
			{
				itemTexture.mainTexture = SetupObjectAndSnapshot(item.Info);
				itemTexture.color = NetworkClient.Instance.Context.PlayerCharacter.InventoryManager.CanWear(item) ? Color.white : Color.red; //Red if can't wear.
				
				if(null != skillSprite)  //Null when the info is used for the All Equipment page.
				{
					SkillInfo info = ObjectsConfig.Instance.GetSkillInfo(EquipmentConfig.ModifierToSkillType(item.SetSkillType));
					skillSprite.spriteName = info.IconSpriteName;
				}
			}
			else
			{
				itemTexture.mainTexture = null;
			}
		}
	}

	private Texture SetupObjectAndSnapshot(EquipItemInfo info)
	{
		GameObject modelInstance = Instantiate(Resources.Load(EQUIPMENT_PATH+info.VisualModel)) as GameObject;

		TransformUtils.SetLayerRecursively(modelInstance, LayerMask.NameToLayer(EQUIP_LAYER_NAME));


		Texture snapshotTexture;

		// Each slot type gets its own pose and orthographic size. The size is half the visible
		// height in world units, so the sword's 0.4 frames 0.8 units while armor's 0.3 frames 0.6.
		switch(info.SlotType)
		{
		case EEquipSlotType.Helm:
			Transform hairTransform = modelInstance.transform.FindChild("Hair");
			if(null != hairTransform)
				hairTransform.renderer.enabled = false; //Don't show the player's hair behind the helmet.
			modelInstance.transform.position = new Vector3(0, 0.15f, 0);
			modelInstance.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
			snapshotTexture = GetObjectSnapshot(0.32f);
			break;
		case EEquipSlotType.Sword:
			modelInstance.transform.position = new Vector3(-0.17f, -0.2f, 0);
			modelInstance.transform.rotation = Quaternion.Euler(new Vector3(-45, 90, -90));
			snapshotTexture = GetObjectSnapshot(0.4f);
			break;
		case EEquipSlotType.Armor:
			modelInstance.transform.position = new Vector3(0, -0.57f, 0);
			modelInstance.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));
			snapshotTexture = GetObjectSnapshot(0.3f);
			break;
		case EEquipSlotType.Shield:
			modelInstance.transform.position = new Vector3(0, 0, 0);
			modelInstance.transform.rotation = Quaternion.Euler(new Vector3(-90, -110, 90));
			snapshotTexture = GetObjectSnapshot(0.38f);
			break;
		default:
			modelInstance.transform.position = Vector3.zero;
			modelInstance.transform.rotation = Quaternion.identity;
			snapshotTexture = GetObjectSnapshot(0.3f);
			break;
		}

		// The model must be gone at once, not at the end of the frame; otherwise a later slot
		// snapshotted in the same frame would render this model too.
		DestroyImmediate(modelInstance); //Destroy it, we don't need it around.

		return snapshotTexture;
	}
	
	private void ReleaseSnapshot(UITexture uiTexture)
	{
		if(null == uiTexture)
			return;
		// Only RenderTextures are released; any other texture assigned to the widget is left
		// alone.
		RenderTexture oldTexture = uiTexture.mainTexture as RenderTexture;
		if(null != oldTexture)
		{
			// The widget drops its reference before the texture is released and destroyed, so it
			// never points at a destroyed texture.
			uiTexture.mainTexture = null;
			oldTexture.Release();
			Destroy(oldTexture);
		}
	}

	private Texture GetObjectSnapshot(float cameraSize = 0.3f)
	{
		if(null == TextureRenderCamera)
		{
			Debug.LogError("TextureRenderCamera not set!");
			return null;
		}
		TextureRenderCamera.orthographicSize = cameraSize;
		// The texture has a 24-bit depth buffer. The camera keeps it as its target after
		// rendering, and ownership passes to the UITexture that receives it, where ReleaseSnapshot
		// later frees it.
		RenderTexture renderTexture = new RenderTexture(256, 256, 24);
		TextureRenderCamera.targetTexture = renderTexture;
		TextureRenderCamera.Render();
		return TextureRenderCamera.targetTexture;
	}

	public bool Locked
	{
		get {return locked;}
		set
		{
			// The sprite only changes when the value changes. Because locked starts true,
			// assigning true first leaves lockedSprite as the prefab set it.
			if(value != locked)
			{
				locked = value;

				if(null != lockedSprite)
					lockedSprite.SetActive(locked);
			}
		}
	}

	public bool Selected
	{
		get {return selected;}
		set
		{
			if(value != selected)
			{
				selected = value;
				// Unlike Locked, this setter and IsNew do not check for null, so their child
				// sprites must exist.
				selectedSprite.SetActive(selected);
			}
		}
	}
	
	public bool IsNew
	{
		get {return isNew;}
		set
		{
			if(value != isNew)
			{
				isNew = value;
				newSprite.SetActive(isNew);
			}
		}
	}

	void OnDestroy()
	{
		ReleaseSnapshot(itemTexture);
		ReleaseSnapshot(emptyTexture);
		// The subscription from Awake is removed only while a NetworkClient instance still exists.
		if(null != NetworkClient.Instance)
		{
			NetworkClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= onCharacterLevelUp;
		}
	}
}
