/*
 * Drives the upgrade feedback for one dungeon object: an upgrade box in its children, particle
 * effects, and a floating progress bar. The bar is created from a prefab under the UI overlays
 * root and told to follow the object's model. Start looks up the sibling FarmDungeonObject, sets
 * the box's first state, subscribes to the object's upgrade-started and upgrade-finished events,
 * creates the bar and starts a polling coroutine. Every half second the coroutine shows the bar
 * only while the object is upgrading outside edit mode, and feeds it the upgrade process's percent
 * and time left. Each frame, Update eases the bar's scale toward full size when the object is
 * selected, or toward a zoom-dependent minimum otherwise.
 */
using UnityEngine;
using System.Collections;
using MelroLor;

public class DungeonObjectUpgradeUI : MonoBehaviour {
    protected UpgradeBoxController upgradeBox;
    protected UpgradeProgressBar upgradeProgressBar;
    protected OffsetScaler progressbarOffset;
    protected DraggableCamera draggableCamera;
    private RoomVisualsController roomVisuals;
    /// <summary>
    /// Looks up the sibling RoomVisualsController lazily; while none is found the lookup repeats on
    /// each access and returns null.
    /// </summary>
    private RoomVisualsController RoomVisuals
    {
        get
        {
            if (null == roomVisuals)
            {
                roomVisuals = this.GetComponent<RoomVisualsController>();
            }
            return roomVisuals;
        }
    }
    /// <summary>
    /// Serialized, but Start overwrites it with the first UpgradeParticlesController found in the
    /// children.
    /// </summary>
    [SerializeField]
    protected UpgradeParticlesController upgradeParticlesController;

    private FarmDungeonObject farmDungeonObject;

	public void Start ()
	{
		draggableCamera = FindObjectOfType<DraggableCamera>();
        upgradeParticlesController = this.GetComponentInChildren<UpgradeParticlesController>();
		farmDungeonObject = this.GetComponent(typeof (FarmDungeonObject)) as FarmDungeonObject;
        if (null == farmDungeonObject)
        {
            Debug.LogError("Cannot find farm dungeon object!");
        }
        upgradeBox = GetComponentInChildren<UpgradeBoxController>();

        // Matches the box to whether an upgrade is already running when this component starts.
        if (null != upgradeBox)
        {
            if (farmDungeonObject.IsUpgrading())
            {
                upgradeBox.Show(true);
            }
            else
            {
                upgradeBox.Hide(true);
            }
        }

        farmDungeonObject.StateOfObject.OnUpgradeStarted += () =>
        {
            if (null != upgradeBox)
            {
                upgradeBox.Show(!TownManager.Instance.IsDungeonLoaded);
            }
            // Start particles are skipped at level 0, when the object is being built rather than
            // upgraded, which matches the Building case in readjustProgressBar.
            if (farmDungeonObject.StateOfObject.ObjectLevel != 0)
            {
                upgradeParticlesController.PlayUpgradeStartParticles();
            }
            if (null != RoomVisuals)
            {
                RoomVisuals.EnableParticles(false);
            }
            // Recomputes the offset and process type, because the object's kind or level may
            // differ from when Start ran.
            readjustProgressBar();
        };

        farmDungeonObject.StateOfObject.OnUpgradeFinished += () =>
        {
            upgradeParticlesController.PlayUpgradeFinishedParticles();
            if (null != upgradeBox)
            {
                upgradeBox.Hide(false);
            }
        };
        // The bar is parented under the overlays root rather than under this object, so Cleanup
        // has to destroy its GameObject explicitly.
        GameObject progressbar = Instantiate(Resources.Load("Prefabs/UI/UpgradeProgressbar", typeof (GameObject))) as GameObject;
		progressbar.transform.parent = farmDungeonObject.UIManager.OverlaysRoot.transform;

		progressbarOffset = progressbar.GetComponent<OffsetScaler>();
        progressbarOffset.ObjectToFollow = farmDungeonObject.Model;
		upgradeProgressBar = progressbar.GetComponent<UpgradeProgressBar>();

        // The bar is positioned first and then hidden; from here on the coroutine decides its
        // visibility.
        readjustProgressBar();

		upgradeProgressBar.gameObject.SetActive(false);
		StartCoroutine(UpdateCoroutine());
	}

	public virtual void Update()
	{
		if (null != upgradeProgressBar)
		{
			// Zoom is the lerp factor: Zoom 0 gives minSize 1, Zoom 1 gives 0.45, and Zoom 0.5
			// gives 0.725.
			float minSize = Mathf.Lerp(1f, .45f, draggableCamera.Zoom);
            // Closes 10 * deltaTime of the remaining gap each frame, about 17% at 60 fps, so the
            // scale eases in rather than snapping.
            progressbarOffset.ObjectScale = Mathf.Lerp(progressbarOffset.ObjectScale, farmDungeonObject.IsSelected ? 1f : minSize, 10 * Time.deltaTime);
		}
	}

    public virtual IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            if (null != upgradeProgressBar)
            {
                // Calls SetActive only when the wanted state differs from the current one.
                bool visibleProgressBar = farmDungeonObject.IsUpgrading() && !TownManager.Instance.IsInEditMode;
                if (visibleProgressBar != upgradeProgressBar.gameObject.activeSelf)
                {
                    upgradeProgressBar.gameObject.SetActive(visibleProgressBar);
                }

                // Progress is pushed whenever an upgrade process exists, even on a tick where the
                // bar is being hidden.
                if (farmDungeonObject.UpgradeProcess != null && !TownManager.Instance.IsInEditMode)
                {
                    MelroLor.LastingProcess.ProgressInfo info = farmDungeonObject.UpgradeProcess.GetProgress();
                    upgradeProgressBar.UpdateData(info.PercentOfCurrentItem, info.TimeLeft);
                }
            }

            // Polls every half second; the loop has no exit and ends only when the coroutine is
            // stopped with its owner.
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Destroys the bar's GameObject, which lives under the overlays root and would otherwise
    /// outlive this object.
    /// </summary>
    public void Cleanup()
    {
        if (null != upgradeProgressBar)
        {
            Destroy(upgradeProgressBar.gameObject);
        }
    }

    private void readjustProgressBar()
    {
        // Does nothing until a state with a known object type exists. Monsters then get a fixed
        // upward offset of 3 plus a scalable offset of 2; all other objects get a fixed 7 and no
        // scalable part.
        if (farmDungeonObject.StateOfObject != null && farmDungeonObject.StateOfObject.ObjectType != MelroLor.EDungeonObjectType.Unknown)
        {
            progressbarOffset.ConstantOffset = Vector3.up * ((farmDungeonObject.StateOfObject.ObjectKind == MelroLor.EObjectKind.Monster ? 3f : 7f));
            progressbarOffset.ScalableOffset = Vector3.up * ((farmDungeonObject.StateOfObject.ObjectKind == MelroLor.EObjectKind.Monster ? 2f : 0f));
            // Monsters always show Summon; other objects show Building at level 0 and Upgrade at
            // any higher level.
            upgradeProgressBar.ProcessType = (UpgradeProgressBar.EProcessType)((farmDungeonObject.StateOfObject.ObjectKind == MelroLor.EObjectKind.Monster ? (int)UpgradeProgressBar.EProcessType.Summon : farmDungeonObject.StateOfObject.ObjectLevel == 0 ? (int)UpgradeProgressBar.EProcessType.Building : (int)UpgradeProgressBar.EProcessType.Upgrade));
        }
    }

    protected void OnDestroy()
    {
        Destroy(upgradeProgressBar);
        upgradeProgressBar = null;
    }
}
