/*
 * Keeps a stack of UI overlay windows under OverlaysRoot. Each shown window is appended to the
 * Overlays linked list, and AlignOverlays renumbers every UIPanel depth in list order, so later
 * windows draw on top. Prefabs are registered per EAction through AddWindow and can be
 * pre-instantiated and kept inactive for reuse. RequestAction and the animated popup methods
 * switch on a shared input-blocker collider and switch it off in animation-finished callbacks.
 * Hiding waits for an AnimatedOverlay hide animation if one is present, then unlinks, realigns,
 * and either deactivates or destroys the window. The class also plays 3D popups through a separate
 * off-screen camera and builds resource and gem popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NetworkStructures;
using MelroLor;

/// <summary>
/// UIStack manager.
/// Used by all classes, to manage UI.
/// </summary>
public class UIStackManager : MonoBehaviour
{
    /// <summary>
    /// Keys both the registered prefabs and the cached instances. Close is ShowWindow's default
    /// action, so a plain ShowWindow call only reuses a cached window if one was cached under
    /// Close.
    /// </summary>
    public enum EAction
    {
        Close,
        Info,
        FadeInFadeOut,
        Upgrade,
        Collect,
        Boost,
        Craft,
        Settings,
        FinishNowProduction,
        FinishUpgradeNow,
        BuildRoomsMenu,
        BuildMonstersMenu,
        BuildSkillsMenu,
        ShowYouAreLocked,
        StartEditMode,
        AbortEditMode,
        SaveEditMode,
        UpgradePlayerCharacter,
        PlayerStats,
        FinishNowPlayerUpgrade,
        LevelEnd,
        Shred,
        GoToRaid,
        RaidSurrender,
        ExitRaid,
        SelectRaid,
        CommitAttack,
        FindNextEnemy,
        TestDungeon,
        RemoveObstacle,
        SaveWarningPopup,
        TutorialUIBlocker,
        TutorialUIHighlighter,
        TutorialMessagePopup,
        OpenStore,
        UpgradeCharacterInfoPopup,
        UpgradeDungeonObjectInfoPopup,
        ShowLevelUpPopup,
        CancelCharacterUpgrade,
		ShowBrewPotionsPopup,
        CheckConditionsBeforeRaid,
        ResetGame,
        TreasureMenu,
        BattleLog,
        ResearchMonsters,
        ResearchSkills,
        BuildGuardRoomsMenu,
        ShowGameResultPopup,
        ShowRefillPopup,
        FinishNowResearch,
        UpgradeInstantly,
        CardInfo,
        Leaderboard,
        GoToBotDungeon,
        DailyReward,
		QuestsPopup,
		ShowClearSurplusPopup,
    }

    /// <summary>
    /// Receives the window that RequestAction creates once a fade transition has finished.
    /// </summary>
    public delegate void WindowInstantiated(GameObject window);

    /// <summary>
    /// One collider is shared by every request. Whichever completion callback switches it off first
    /// unblocks input for all pending requests.
    /// </summary>
    protected GameObject inputBlockerCollider = null;

    // The root of UI instances
    public GameObject OverlaysRoot;

    //animated popups
    public Transform AnimatedPopupsRoot;
    /// <summary>
    /// Enabled by Show3DPopup and disabled only when the current 3D popup's coroutine ends.
    /// </summary>
    protected Camera AnimatedPopupsCamera;
    /// <summary>
    /// Loaded in Awake, so any value assigned in the inspector is replaced.
    /// </summary>
    public GameObject UITexturePrefab;
    /// <summary>
    /// To hold same prefab for different actions
    /// </summary>
    private Dictionary<EAction, GameObject> windowPrefabs;

    //to make link to ui camera
    protected Camera cachedUiCamera;
    /// <summary>
    /// Used with cachedUiCamera by RepositionInterfaceObject to map world points onto the UI.
    /// </summary>
    protected Camera cachedGameCamera;

    // Holds overlay instances
    public LinkedList<GameObject> Overlays = new LinkedList<GameObject>();

    // Holds preblocked window instances
    protected Dictionary<EAction, GameObject> cachedWindows = new Dictionary<EAction, GameObject>();


    // Singleton
    private static UIStackManager instance = null;

    /// <summary>
    /// The scene is searched lazily, and FindObjectOfType also returns derived managers. While none
    /// exists it returns null and searches again on every access.
    /// </summary>
    public static UIStackManager Instance // Property accessor
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType<UIStackManager>() as UIStackManager;
            }

            return instance;
        }
    }

    private TutorialUIActivator uiActivator;
    /// <summary>
    /// Created on first access and never cleared, so it is never null after that.
    /// </summary>
    public TutorialUIActivator UIActivator
    {
        get
        {
            if (null == uiActivator)
            {
                uiActivator = new TutorialUIActivator();
            }
            return uiActivator;
        }
    }

    public GameObject MessagePopup;
    public GameObject LackOfResourcesPopup;
    public GameObject SpendGemsPopupObject;
    public GameObject TutorialUIBlocker = null;
    public GameObject TutorialUIHighlighter = null;
    public GameObject TutorialMessagePopup = null;

    //temp switch to prevent switching game without hiding tutorial ui popup and fix tutorial ui crash                 
    private GameObject uiTexture;
    /// <summary>
    /// Holds the most recent 3D popup. popupCoroutine compares against it to tell whether a
    /// finishing popup is still the current one.
    /// </summary>
    private GameObject go3D;
    /// <summary>
    /// Stays true from Show3DPopup until the coroutine of the latest popup completes.
    /// </summary>
    [NonSerialized]
    public bool popupIsPlaying = false;

    /// <summary>
    /// Instantiates the popup renderer at (5000, 5000, 5000), far from the scene. Its child camera
    /// and "target" transform are where Show3DPopup places 3D content.
    /// </summary>
    protected virtual void Awake()
    {
        windowPrefabs = new Dictionary<EAction, GameObject>();

        cachedUiCamera = UICamera.mainCamera.camera;
        cachedGameCamera = Camera.main;

        UITexturePrefab = Resources.Load<GameObject>("UI/3D/UITexture");
        //animated UI 
        GameObject popupRenderer = Resources.Load<GameObject>("UI/3D/PopupRenderer");
        GameObject popupRendererInstance = Instantiate(popupRenderer, Vector3.one * 5000f, Quaternion.identity) as GameObject;
        AnimatedPopupsRoot = popupRendererInstance.transform.FindChildWithName("target");
        AnimatedPopupsCamera = popupRendererInstance.GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// Registers the prefab with Dictionary.Add, so registering the same action twice throws. With
    /// cache set and no instance cached yet, it builds one under OverlaysRoot and returns it. It
    /// returns null otherwise. The new instance stays active for one frame before DeactivateWindow
    /// turns it off.
    /// </summary>
    protected virtual GameObject AddWindow(EAction windowType, GameObject windowPrefab, bool cache = false)
    {
        windowPrefabs.Add(windowType, windowPrefab);
        //cache instance of window
        if (cache && !cachedWindows.ContainsKey(windowType))
        {
            GameObject instance = Instantiate(windowPrefab) as GameObject;

            instance.transform.parent = OverlaysRoot.transform;            
            instance.gameObject.transform.localScale = Vector3.one;

            cachedWindows.Add(windowType, instance);

            StartCoroutine(DeactivateWindow(instance));
            return instance;
        }
        return null;
    }

    public IEnumerator DeactivateWindow(GameObject cachedWindow) {
        // Waits a single frame before deactivating.
        yield return null;//wait
        cachedWindow.SetActive(false);
    }

    /// <summary>
    /// Requires an active object named InputBlockerCollider and OverlaysRoot to be set. Windows
    /// already under OverlaysRoot become the bottom of the stack in name order. For example,
    /// children "B_Hud" and "A_Back" end up as A_Back then B_Hud, so A_Back gets the lower depths.
    /// </summary>
    protected virtual void Start()
    {
        inputBlockerCollider = GameObject.Find("InputBlockerCollider");
		inputBlockerCollider.SetActive(false);

		//sort by name
		List<GameObject> sortedByName = new List<GameObject>();
		for (int i = 0; i < OverlaysRoot.transform.childCount; i++) {
			sortedByName.Add(OverlaysRoot.transform.GetChild(i).gameObject);
		}
		sortedByName.Sort((x,y) => x.name.CompareTo(y.name));

		foreach (var overlay in sortedByName)
		{
			Overlays.AddLast(overlay);
		}
		AlignOverlays();


        // These actions are registered without caching, so every request for them instantiates a
        // fresh copy.
        AddWindow(EAction.TutorialUIBlocker, TutorialUIBlocker);
        AddWindow(EAction.TutorialUIHighlighter, TutorialUIHighlighter);
        AddWindow(EAction.TutorialMessagePopup, TutorialMessagePopup);
    }

	protected virtual void Update() {

		if (UIActivator != null)
		{
			UIActivator.Update();
		}
	}

    /// <summary>
    /// A cached instance is reactivated and receives InitBeforeDisplaying; otherwise a new copy of
    /// the prefab is made. Scale comes from the prefab, not from the cached instance. If the window
    /// has no AnimatedOverlay, the callback fires at once with (true, null).
    /// </summary>
    public virtual GameObject ShowWindow(GameObject windowPrefab, EAction action = EAction.Close, AnimatedOverlay.AnimationFinished callback = null, bool storeInStack = true)
    {
        GameObject instance = null;

        //show cached by action window
        //cache only for particular action
        if (cachedWindows.ContainsKey(action) )
        {
            instance = cachedWindows[action];
            instance.SetActive(true);            
            instance.BroadcastMessage("InitBeforeDisplaying", SendMessageOptions.DontRequireReceiver); //notify ui animation        
        }
        else
        {
            instance = Instantiate(windowPrefab) as GameObject;
        }

        instance.transform.parent = OverlaysRoot.transform;        
        instance.transform.localScale = windowPrefab.transform.localScale;
        instance.transform.localPosition = Vector3.zero;        

        Overlays.AddLast(instance);

        AlignOverlays();

		// The window is realigned first, so it gets the topmost depths, and is then dropped from
		// the list. HideLastWindow never reaches it, and later alignments hand out depths without
		// counting it.
		if (!storeInStack)
		{
			Overlays.RemoveLast();
		}
        
        AnimatedOverlay animationScript = instance.GetComponent<AnimatedOverlay>();
        if (animationScript != null)
        {
            animationScript.ShowWithDelay(callback);
        }
        //just call callback
        else if (callback != null) {
            callback(true, null);
        }
				
		// Points every UIAnchor of the new window at the camera found under OverlaysRoot, if there
		// is one.
		Camera camera = OverlaysRoot.GetComponentInChildren<Camera>();
        if (null != camera) {
			//hotfix to several cameras in rogue
            UIAnchor[] anchors = instance.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor anchor in anchors) {
                anchor.uiCamera = camera;
            }
        }

		return instance;
    }

    public virtual void HideLastWindow(AnimatedOverlay.AnimationFinished callback = null)
    {
		// Does nothing on an empty stack, and the callback is not invoked.
		if (Overlays.Count == 0) 
		{
			return;
		}

		HideWindow(Overlays.Last.Value, callback);
    }

	/// <summary>
	/// With an AnimatedOverlay, removal waits until the hide animation finishes, and the callback
	/// gets that animation's arguments. Without one, removal is immediate and the callback gets
	/// (false, null).
	/// </summary>
	public virtual void HideWindow(GameObject window, AnimatedOverlay.AnimationFinished callback = null)
	{
        AnimatedOverlay animationScript = window.GetComponent<AnimatedOverlay>();
        if (animationScript != null)
        {
            animationScript.Hide(
				delegate (bool shown, AnimatedOverlay overlay) {

					RemoveWindowAndReposition(window);

					if (callback != null)
					{
						callback(shown, overlay);
					}
				});
        }
		else
		{
			RemoveWindowAndReposition(window);
            if (callback != null) {
                callback(false, null);
            }
		}		
	}

    private void RemoveWindowAndReposition(GameObject window) {

        // LinkedList.Remove does nothing if the window was never stored, for example one shown
        // with storeInStack false.
        Overlays.Remove(window);

		AlignOverlays();

		// A cached window is notified and deactivated so ShowWindow can reuse it; every other
		// window is destroyed.
		if (cachedWindows.ContainsValue(window)) {
			window.BroadcastMessage("CleanupBeforeHiding", SendMessageOptions.DontRequireReceiver); //notify ui animation
			window.SetActive(false);
		}
		else {
			Destroy(window);		
		}
    }

	public void AlignOverlays()
	{
		// The counter runs across the whole stack. For example, windows with 2 and 1 panels get
		// depths 1, 2 and 3.
		int depth = 1;
        // Handle Overlays overdrawing.
        foreach (GameObject window in Overlays)
		{
			UIPanel[] panels = window.GetComponentsInChildren<UIPanel>();
			foreach (UIPanel panel in panels)
			{
				panel.depth = depth++;
			}
		}
	}

    /// <summary>
    /// Interface for objects to show new UI. All logic regarding how windows are shown
    /// is managed through this interface.
    /// </summary>
    /// <param name="caller">Caller.</param>
    /// <param name="requestedAction">Requested action.</param>
    /// <param name="withTransition">If set to <c>true</c> with transition.</param>
    /// <param name="blockInput">If set to <c>true</c> block input.</param>
    public GameObject RequestAction(GameObject caller, EAction requestedAction, bool withTransition = false, bool blockInput = true, WindowInstantiated callback = null)
    {
        // The blocker is only ever switched on here, so an already active blocker stays on even
        // when blockInput is false.
        if (!inputBlockerCollider.activeSelf) {
            inputBlockerCollider.SetActive(blockInput);
        }

		// The blocker is released when the requested window's show animation finishes, but only if
		// this request asked for blocking.
		AnimatedOverlay.AnimationFinished animationCallback =
			delegate (bool shown, AnimatedOverlay animatedOverlay) {
                if (blockInput) {
                    inputBlockerCollider.SetActive(false);
                }
			};

        GameObject window = null;
        GameObject fadeScreen = null;

        // The fade window is shown outside the stack. When its show animation ends, it is hidden
        // and the real window is shown, and only then does callback receive it.
        if (withTransition)
        {
            AnimatedOverlay.AnimationFinished transitionCallback = 
				delegate (bool shown, AnimatedOverlay animatedOverlay) {
                    // Hide fade screen
                    HideWindow(fadeScreen);
                    // Show window
                    window = HandleRequest(caller, requestedAction, animationCallback);
                    if (callback != null) {
                        callback(window);
                    }
				};

            fadeScreen = ShowWindow(windowPrefabs[EAction.FadeInFadeOut], EAction.FadeInFadeOut, transitionCallback, false);
        }
        else {
            window = HandleRequest(caller, requestedAction, animationCallback);
        }
        // On the transition path this is still null, because the window is assigned later inside
        // transitionCallback. The callback argument is only invoked on that path.
        return window;
    }

    /// <summary>
    /// Two-way animated popup
    /// </summary>
    /// <param name="requestedAction">Requested action.</param>
	public GameObject ShowHideAnimatedPopup(EAction requestedAction, Action hiddenCallback = null)
	{
		// Shows the popup in the stack and hides it as soon as its show animation completes. The
		// blocker is released and hiddenCallback runs after the hide finishes.
		inputBlockerCollider.SetActive(true);

		AnimatedOverlay.AnimationFinished onAnimationFinished = delegate (bool shown, AnimatedOverlay animatedOverlay) {
			inputBlockerCollider.SetActive(false);
			if (hiddenCallback != null) {
				hiddenCallback();
			}
		};

		GameObject popup = ShowWindow(
			windowPrefabs[requestedAction], 
			requestedAction, 
			(bool shownFirst, AnimatedOverlay sender) => {
				// Relies on the sender being the popup's AnimatedOverlay.
				HideWindow(sender.gameObject, onAnimationFinished);
			}, true
			);

		return popup;
	}

	//show one way animated popup
	public GameObject ShowAnimatedPopup(EAction requestedAction, AnimatedOverlay.AnimationFinished shownCallback = null)
	{
		// The popup is kept out of the stack, so the caller must keep the returned object and pass
		// it to HideAnimatedPopup. Input is blocked only during the show animation.
		inputBlockerCollider.SetActive(true);

		AnimatedOverlay.AnimationFinished onAnimationFinished = delegate (bool shown, AnimatedOverlay animatedOverlay) {
			inputBlockerCollider.SetActive(false);
			if (shownCallback != null) {
				shownCallback(shown, animatedOverlay);
			}
		};

		GameObject popup = ShowWindow(
			windowPrefabs[requestedAction], 
			requestedAction, 
			onAnimationFinished,
			false
			);
		return popup;
	}

	public void HideAnimatedPopup(GameObject popup, AnimatedOverlay.AnimationFinished hiddenCallback = null)
	{
		// Blocks input for the length of the hide animation.
		inputBlockerCollider.SetActive(true);

		AnimatedOverlay.AnimationFinished onAnimationFinished = delegate(bool shown, AnimatedOverlay animatedOverlay) {
			inputBlockerCollider.SetActive(false);
			if (hiddenCallback != null) {
				hiddenCallback(shown, animatedOverlay);
			}
		};

		HideWindow(popup, onAnimationFinished);
	}

    /// <summary>
    /// Overridable hook used by RequestAction. The base version ignores the caller and shows the
    /// registered prefab in the stack.
    /// </summary>
    protected virtual GameObject HandleRequest(GameObject gameObject, EAction requestedAction, AnimatedOverlay.AnimationFinished callback)
    {
		GameObject window = ShowWindow(windowPrefabs[requestedAction], requestedAction, callback);
        return window;
    }

    public GameObject GetCurrentWindow() {
        // The stack must not be empty, because Last is null on an empty list.
        return Overlays.Last.Value;
    }

    public void ShowMessagePopup(string text, string btnTitle = "", Action onCloseAction = null)
    {
        // An empty or null title falls back to the localized "ok_button" string.
        btnTitle = (string.IsNullOrEmpty(btnTitle)) ? LocalizedStrings.Instance.GetString("ok_button") : btnTitle;
		GameObject popupObject = ShowWindow(MessagePopup, EAction.Close);
		MessagePopup popup = popupObject.GetComponent<MessagePopup>();
		popup.InfoText = text;
		popup.ButtonText = btnTitle;
        // With no close action given, closing the popup releases the input blocker.
        if (onCloseAction == null) {
            onCloseAction = () => inputBlockerCollider.SetActive(false);
        }
        popup.OnCloseAction = onCloseAction;

        // The blocker is released immediately so the message popup can receive clicks.
        if (inputBlockerCollider.activeSelf) {
            inputBlockerCollider.SetActive(false);
        }
    }

    /// <summary>
    /// Projects a world point through the game camera's viewport into the UI camera's world space.
    /// For example, a point at viewport (0.5, 0.5) lands at the centre of the UI camera's view. The
    /// object's own z is kept.
    /// </summary>
    public void RepositionInterfaceObject(Vector3 worldPosition, Transform interfaceObject) {

        Vector3 viewportPos = cachedGameCamera.WorldToViewportPoint(worldPosition);
        Vector3 newPosition = cachedUiCamera.ViewportToWorldPoint(viewportPos);
        //keep z position of object
        newPosition.z = interfaceObject.position.z;

        // Skips the write when the position has barely changed.
        if (!TransformUtils.AlmostEquals(newPosition, interfaceObject.position)) {
            interfaceObject.position = newPosition;
        }

    }

    /// <summary>
    /// Buying hides the top window and then requests TreasureMenu on a RogueUIManager, or ExitRaid
    /// on any other manager.
    /// </summary>
    public void ShowLackOfPremiumResPopup(int resourceAmount) {
		Action onBuyAction = delegate() {
			HideLastWindow((shown, animOverlay) => {
                EAction actionOverriding = (this is RogueUIManager) ? EAction.TreasureMenu : EAction.ExitRaid;
                RequestAction(gameObject, actionOverriding);
			});
		};

        // Clamped at zero. For example, needing 120 gold with 100 held gives 20, and with 150 held
        // gives 0.
        int lack = Mathf.Max(0, resourceAmount - NetworkClient.Instance.Context.Resources[EResourceType.Gold].CurValue);
        ShowLackResourcesPopup(EResourceType.Gold, lack, 0, onBuyAction);
    }

    /// <summary>
    /// Text is chosen in order: a gold shortage in a raid first, then the generic text when nothing
    /// blocks building. Otherwise it asks the player to complete the current monster or building,
    /// and to buy resources only when some amount is lacking. For example, blockers present,
    /// lacking 0 and a Monster kind gives "complete_current_monster".
    /// </summary>
    public void ShowLackResourcesPopup(EResourceType eResourceType, int lackingResourceAmount, int goldAmount, Action onBuyAction, bool hasBuildingBlockers = false, EObjectKind selectedObjectKind = EObjectKind.Unknown) {        
        GameObject popupObject = ShowWindow(LackOfResourcesPopup);
        LackOfResourcesPopup popup = popupObject.GetComponent<LackOfResourcesPopup>();
        popup.LackingResourceAmount = lackingResourceAmount;
        popup.ResourceType = eResourceType;

		string lackText = string.Empty;
        if (this is RaidUIManager && eResourceType == EResourceType.Gold) {
            lackText = LocalizedStrings.Instance.GetString("lack_of_resources_in_raid");
        }
		else if (!hasBuildingBlockers) {
			lackText = LocalizedStrings.Instance.GetString("lack_of_resources");
        }
        else if (lackingResourceAmount > 0) {            
            lackText = LocalizedStrings.Instance.GetString((selectedObjectKind == EObjectKind.Monster) ? 
                "complete_current_monster_and_buy_resources" : "complete_current_building_and_buy_resources");
        }
        else {            
            lackText = LocalizedStrings.Instance.GetString((selectedObjectKind == EObjectKind.Monster) ? 
                "complete_current_monster" : "complete_current_building");
		}


        popup.lackText = lackText;
        popup.goldAmount = goldAmount;
        // Subscribes with +=, so the action adds to any handlers the popup already has.
        popup.OnbuyAction += onBuyAction;
    }

    public void ShowSpendGemsConfirmation(SpendGemsPopup.EPopupType popupType, Action onSpendAction) {

        //bypass gems spend if we in tutorial to prevent overpriced speedup in case of bad luck :)
        if (null != TutorialController.Instance && 
            null != TutorialController.Instance.CurrentTutorial) {
            // While any tutorial is running, the confirmation is skipped and the spend action runs
            // immediately.
            onSpendAction();
            return;
        }

        GameObject popupObject = ShowWindow(SpendGemsPopupObject);
        SpendGemsPopup popup = popupObject.GetComponent<SpendGemsPopup>();
        popup.SetDataToUI(popupType);
        popup.OnSpendAction += onSpendAction;
    }

    /*
     * Simple wrapper to show animated popup 
     * override with custom logic if needed
    */    
    public void Show3DPopup(string prefabName, float relSize = 1f, float vertOffset = 0f, Action onFinished = null)
    {
        // Only one 3D popup and one UI texture are live at a time; starting a new one destroys the
        // previous pair.
        popupIsPlaying = true;

        AnimatedPopupsCamera.enabled = true;
        string prefabPath = "Prefabs/UI/3D/" + prefabName;

        // The replaced popup's coroutine still runs later, but it no longer sees itself as
        // current.
        if (null != go3D) {
            Destroy(go3D);
        }

        go3D = Instantiate(Resources.Load<GameObject>(prefabPath), AnimatedPopupsRoot.position, AnimatedPopupsRoot.rotation) as GameObject;
        //get animation
        Animation animation = go3D.GetComponentInChildren<Animation>();

        // The prefab must contain an Animation with a "Main" clip, whose length becomes the
        // display time.
        animation.Play("Main");

        if (null != uiTexture) {
            Destroy(uiTexture);
        }

        // The texture is placed under OverlaysRoot but not added to Overlays, so AlignOverlays
        // does not set its depth. vertOffset moves it down in local units.
        uiTexture = Instantiate(UITexturePrefab) as GameObject;
        uiTexture.transform.parent = OverlaysRoot.transform;
        uiTexture.transform.localScale = Vector3.one * relSize;
        uiTexture.transform.localPosition = Vector3.zero + Vector3.down * vertOffset;

        StartCoroutine(popupCoroutine(animation["Main"].length, go3D, uiTexture, onFinished));
    }    

    private IEnumerator popupCoroutine(float delay, GameObject popup, GameObject uiTexture, Action onFinished = null)
    {
        yield return new WaitForSeconds(delay);

        // The camera and flag are shared state, so only the latest popup resets them. For example,
        // if popup A is replaced by B after 0.5 s, A's coroutine leaves the camera enabled until B
        // finishes.
        bool isCurrentPopup = (popup == go3D);

        Destroy(popup);
        Destroy(uiTexture);

        if (isCurrentPopup) {
            AnimatedPopupsCamera.enabled = false;
        }
        
        // onFinished runs for every popup, including one that was replaced.
        if (null != onFinished) {
            onFinished();
        }

        if (isCurrentPopup) {
            popupIsPlaying = false;
        }
    }
}
