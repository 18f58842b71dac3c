/*
 * Coordinates the town scene as a singleton: it tracks placed dungeon objects and the special
 * factory and laboratory buildings, the selected object, and an edit mode that decides whether
 * taps move buildings or act on them. Edit sessions snapshot every registry shape on entry so
 * AbortEditing can restore them, while FinishEditing sends new coordinates to the server only when
 * no object is wrongly placed. Building runs in stages: StartBuildMode spawns a local mock,
 * FindPlaceFor positions it, the building UI button calls OnFinishBuildButtonClick, and
 * FinishBuildMode sends the build request and keeps the mock until SwapMockObjectWithNew is called
 * with its key. It also counts new and researchable items, records built-skill and lab-visit flags
 * in PlayerPrefs, reports idle input to the server and tracks a lockout timer.
 */
using UnityEngine;
using System.Collections.Generic;
using MelroLor.Rpc.Api;
using System;
using MelroLor;


public class TownManager : BaseEventManager
{

    /// <summary>
    /// Signature for selection changes; either argument is null when nothing was selected before or
    /// nothing is selected after.
    /// </summary>
    public delegate void  OnSelectedObjectChangedDelegate ( GameObject previous, GameObject next );

    /// <summary>
    /// Starts as an empty delegate so the SelectedObject setter and ReselectObject can raise it
    /// without a null check; OnDestroy clears it.
    /// </summary>
    public event OnSelectedObjectChangedDelegate OnSelectedObjectChanged =
        delegate( GameObject previous, GameObject next )
        {
        };

    /// <summary>
    /// Plain events raised only through the wrapper methods below, each of which checks for
    /// subscribers first.
    /// </summary>
    public event System.Action OnMonsterDragStart;
    public event System.Action OnMonsterDragEnd;
    public event System.Action NewItemsChanged;
    public event System.Action UpgradeProcessStatusChanged;

    /// <summary>
    /// Prefix for PlayerPrefs keys written by SetBuiltObjectPrefs; the stored int is a limit, 1 by
    /// default.
    /// </summary>
    public const string BUILT_OBJECTS_PREFIX = "previousLimit/";
    /// <summary>
    /// PlayerPrefs key holding a character level, which ResearchMenuVisited compares with the
    /// current level.
    /// </summary>
    public const string LAB_VISITED_CHAR_LEVEL_PREF = "labVisited";

    /// <summary>
    /// IsInEditMode treats every value except ENone as an edit mode.
    /// </summary>
    enum EEditModeType
    {
        EGlobal = 0,                // edit mode: when you're moving all the buildings around
        ESingleBuilding,            // edit mode: when editing single building
        ENone,                      // no edit mode - game is treating taps as game actions
        EAuto                       // edit mode: invoked automatically (before upgrade, buy building etc.)
    }

    /// <summary>
    /// Starts in ENone so taps act as game actions until an edit or build mode begins; change it
    /// through SetEditMode so the selection camera's clear flags follow.
    /// </summary>
    private EEditModeType editMode = EEditModeType.ENone;
    /// <summary>
    /// End of the lockout set by StartDelayTimer, on the same clock as TimeManager.CurrentUtcTime;
    /// StopDelayTimer sets it to 0.
    /// </summary>
    private long delayFinishTime;
    /// <summary>
    /// Restore point for AbortEditing, keyed by registry key and filled on entering edit mode; null
    /// outside an edit session.
    /// </summary>
    private Dictionary< int, MelroLor.GridObjectState.Shape > originalShapes;
    private FarmTouchController farmTouchController;
    private RogueUIManager rogueUIManager;
    private Camera selectionCamera;
    /// <summary>
    /// Committed build mocks keyed by the ObjectKey sent with the build request, held until
    /// SwapMockObjectWithNew destroys them.
    /// </summary>
    private Dictionary< int, BaseDungeonObject > mockObjects = new Dictionary<int, BaseDungeonObject>();
    /// <summary>
    /// These three references are set by AddDungeonObject and cleared by RemoveDungeonObject; null
    /// until such a building registers, which GetNewItemsCount and GetOpenResearchItems use as a
    /// gate.
    /// </summary>
    private RoomSkillFactory skillFactory;
    private RoomUnitFactory monsterFactory;
    private RoomLaboratory laboratory;
    /// <summary>
    /// Set by the network-initialised callback from Awake; Update sends idle notifications only
    /// after that.
    /// </summary>
    private bool isDungeonLoaded = false;
    /// <summary>
    /// Filled lazily by the Instance getter and cleared in OnDestroy only by the object it points
    /// at.
    /// </summary>
    private static TownManager instance;
    /// <summary>
    /// Idle threshold compared with farmTouchController.TimeSinceLastTouch; Awake replaces it with
    /// the configured touch timeout.
    /// </summary>
    private float lastTouchTimeOut = 300f;

    private List< FarmDungeonObject > dungeonObjects = new List<FarmDungeonObject>();

    /// <summary>
    /// Backing field of SelectedObject; assign through the property so events and effects run,
    /// except where ReselectObject restores it directly.
    /// </summary>
    InteractiveObject selectedObject;

    /// <summary>
    /// Number of UI overlays present when Start ran, exposed through DefaultOverlaysCount.
    /// </summary>
    int defaultOverlaysCount;

    public void MonsterDragStart()
    {
        if ( OnMonsterDragStart != null )
        {
            OnMonsterDragStart();
        }
    }

    public void MonsterDragEnd()
    {
        if ( OnMonsterDragEnd != null )
        {
            OnMonsterDragEnd();
        }
    }

    /// <summary>
    /// The selection camera clears depth only while something is moving (any edit mode, or a
    /// selected monster) and clears nothing otherwise; calling it with the current mode just
    /// refreshes the flags, as the SelectedObject setter does.
    /// </summary>
    private void SetEditMode( EEditModeType newEditMode )
    {
        editMode = newEditMode;
        selectionCamera.clearFlags = IsMovingSomething
            ? CameraClearFlags.Depth
            : CameraClearFlags.Nothing;
    }

    public RoomSkillFactory SkillFactory
    {
        get { return skillFactory; }
    }

    public RoomUnitFactory MonsterFactory
    {
        get { return monsterFactory; }
    }

    public RoomLaboratory Laboratory
    {
        get { return laboratory; }
    }

    public bool IsDungeonLoaded
    {
        get { return isDungeonLoaded; }
    }

    public bool IsInEditMode
    {
        get
        {
            return EEditModeType.EGlobal == editMode ||
                   EEditModeType.ESingleBuilding == editMode ||
                   EEditModeType.EAuto == editMode;
        }
    }

    public bool IsMovingSomething
    {
        get
        {
            // A selected monster counts as moving even outside edit mode, which switches the
            // selection camera to depth clearing.
            return IsInEditMode
            || ( SelectedObject != null && selectedObject.DungeonObject is FarmMonsterObject );
        }
    }

    public bool IsInGlobalEditMode 
	{
        get { return EEditModeType.EGlobal == editMode; }
    }

    public bool IsInAutomaticEditMode
    {
        get { return EEditModeType.EAuto == editMode; }
    }

    /// <summary>
    /// True outside every edit mode, when taps are treated as game actions.
    /// </summary>
    public bool DoNothing
    {
        get { return EEditModeType.ENone == editMode; }
    }

    public bool IsInSingleRoomEditMode
    {
        get { return EEditModeType.ESingleBuilding == editMode; }
    }

    public static TownManager Instance
    {
        // Finds the scene's TownManager on first access and caches it; while none exists it
        // returns null and searches again on the next call.
        get { return instance ?? ( instance = FindObjectOfType( typeof ( TownManager ) ) as TownManager ); }
    }

    public List< FarmDungeonObject > DungeonObjects
    {
        get { return dungeonObjects; }
    }

    /// <summary>
    /// Registers two FarmClient callbacks: user initialisation creates the grid root from the
    /// context, and network initialisation marks the dungeon loaded, lets every registry entry
    /// re-evaluate its hierarchy, then records built skills in PlayerPrefs.
    /// </summary>
    public void Awake()
    {
        FarmClient.Instance.OnUserInitialized += () => { GridUtils.CreateRoot( FarmClient.Instance.Context ); };

        FarmClient.Instance.OnNetworkInitialized += () =>
                                                    {
                                                        isDungeonLoaded = true;

                                                        // check if all walls are at their proper places
                                                        foreach ( var entry in FarmClient.Instance.Context.Registry )
                                                        {
                                                            entry.Value.ReconsiderHierarchy();
                                                        }

                                                        // Run on network initialisation because it reads
                                                        // current skill resource amounts from the context.
                                                        UpdateBuiltItemsPrefs();
                                                    };

        // Scene collaborators are looked up here so Start and later calls can use them; the
        // selection camera is found by its object name.
        farmTouchController = FindObjectOfType< FarmTouchController >();
        rogueUIManager = FindObjectOfType< RogueUIManager >();
        selectionCamera = GameObject.Find( "Selection Camera" ).GetComponent< Camera >();
        lastTouchTimeOut = ApplicationConfig.Instance.TouchTimeout;
    }

    public int DefaultOverlaysCount
    {
        get { return defaultOverlaysCount; }
    }

    public override void Start()
    {
        // Reads rogueUIManager, which Awake on this same object has already set.
        defaultOverlaysCount = rogueUIManager.Overlays.Count;
        base.Start();
    }

    public void OnDestroy()
    {
        // Only the cached instance clears the static field, so destroying a second TownManager
        // leaves the cached one in place.
        if ( instance == this )
        {
            instance = null;
        }

        if ( OnSelectedObjectChanged != null )
        {
            // Drops all selection subscribers together with the empty default delegate.
            OnSelectedObjectChanged = null;
        }
    }

    /// <summary>
    /// Remembers the object also as skill factory, unit factory or laboratory when it is of that
    /// type, a later one of the same type replacing the earlier reference; the list ignores
    /// duplicates.
    /// </summary>
    public void AddDungeonObject( FarmDungeonObject obj )
    {
        if ( obj is RoomSkillFactory )
        {
            skillFactory = obj as RoomSkillFactory;
        }

        if ( obj is RoomUnitFactory )
        {
            monsterFactory = obj as RoomUnitFactory;
        }

        if ( obj is RoomLaboratory )
        {
            laboratory = obj as RoomLaboratory;
        }

        if ( dungeonObjects.IndexOf( obj ) == -1 )
        {
            dungeonObjects.Add( obj );
        }
    }

    /// <summary>
    /// Clears a special reference only when it points at this exact object, then removes the object
    /// from the list if it is there.
    /// </summary>
    public void RemoveDungeonObject( FarmDungeonObject obj )
    {
        if ( skillFactory == obj )
        {
            skillFactory = null;
        }

        if ( monsterFactory == obj )
        {
            monsterFactory = null;
        }

        if ( laboratory == obj )
        {
            laboratory = null;
        }

        if ( dungeonObjects.IndexOf( obj ) != -1 )
        {
            dungeonObjects.Remove( obj );
        }
    }

    /// <summary>
    /// Each frame while loaded, connected, with no tutorial running and idle past the timeout, an
    /// input-timed-out RPC is sent; it goes out again on every frame for as long as that holds.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // send notification about idling
        if ( isDungeonLoaded &&
             PNetU.Net.Peer.Status == Lidgren.Network.NetConnectionStatus.Connected &&
             farmTouchController.TimeSinceLastTouch > lastTouchTimeOut &&
             null == TutorialController.Instance )
        {
            GlobalRpcApi.SendInputTimedOut( PNetU.Net.Peer );
        }
    }

    /// <summary>
    /// Base logic runs first, then the player character's own logic step.
    /// </summary>
    public override void UpdateLogic()
    {
        base.UpdateLogic();

        // update player character logics
        FarmClient.Instance.Context.PlayerCharacter.UpdateLogic();
    }



    /// <summary>
    /// Refreshes both highlight controllers of every tracked object, skipping any it lacks; called
    /// after selection and mode changes so cell overlays match the current state.
    /// </summary>
    public void UpdateHighlightCells()
    {

        foreach ( FarmDungeonObject fdo in DungeonObjects )
        {
            if ( null != fdo.BacklightController )
            {
                fdo.BacklightController.UpdateCellsVisibility();
            }
            if ( null != fdo.BacklightroomController )
            {
                fdo.BacklightroomController.UpdateCellsVisibility();
            }
        }
    }

    /// <summary>
    /// Applies shapes by registry key, ignoring keys that are no longer registered, moves each
    /// object's transform to its new shape, then rebuilds the grid once for all of them.
    /// </summary>
    public void SwitchShapes( Dictionary< int, MelroLor.GridObjectState.Shape > shapes )
    {
        foreach ( var entry in shapes )
        {
            if ( FarmClient.Instance.Context.Registry.ContainsKey( entry.Key ) )
            {
                FarmClient.Instance.Context.Registry[ entry.Key ].ShapeOfObject = entry.Value;
                FarmClient.Instance.Context.Registry[ entry.Key ].ShapeOfObject.UpdateTransformPosition();
            }
        }

        GridController.Instance.UpdateGrid( null );
    }


    /// <summary>
    /// Only global mode switches the camera to orthographic and hands OnEditModeSwitched to that
    /// switch; automatic mode skips the camera and calls the callback itself at the end, after
    /// deselection and the highlight refresh.
    /// </summary>
    public void SwitchToEditMode( bool isAuto, Action OnEditModeSwitched = null )
    {
        SetEditMode( isAuto ? EEditModeType.EAuto : EEditModeType.EGlobal );

        // save original field state
        originalShapes = new Dictionary< int, MelroLor.GridObjectState.Shape >();
        foreach ( var entry in FarmClient.Instance.Context.Registry )
        {
            // A new Shape is built from each current one as the restore point that AbortEditing
            // applies.
            originalShapes.Add( entry.Key, new MelroLor.GridObjectState.Shape( entry.Value.ShapeOfObject ) );
        }

        if ( editMode != EEditModeType.EAuto )
        {
            FarmCamera.Instance.SwitchProjection( FarmCamera.EProjectionState.Orthographic, OnEditModeSwitched );
        }

        DeselectObject();

        UpdateHighlightCells();

        if ( editMode == EEditModeType.EAuto && OnEditModeSwitched != null )
        {
            OnEditModeSwitched();
        }
    }

    /// <summary>
    /// The mode is read into wasAuto before SetEditMode resets it, so the method still knows
    /// whether to call the callback itself instead of passing it to the camera switch.
    /// </summary>
    public void AbortEditing( Action OnEditModeSwitched = null )
    {
        if ( originalShapes == null )
        {
            Debug.LogError( "Can't restore field state. Switch to edit mode first." );
        }

        bool wasAuto = editMode == EEditModeType.EAuto;

        if ( editMode != EEditModeType.EAuto )
        {
            FarmCamera.Instance.SwitchProjection(
                FarmCamera.EProjectionState.Perspective,
                OnEditModeSwitched
                );
        }

        SetEditMode( EEditModeType.ENone );

        // Puts every object back where it was when the edit began and rebuilds the grid.
        SwitchShapes( originalShapes );

        DeselectObject();

        UpdateHighlightCells();

        originalShapes = null;
        
        if ( wasAuto && OnEditModeSwitched != null )
        {
            OnEditModeSwitched();
        }
    }

    /// <summary>
    /// With manual true the attempt is logged to analytics whether it succeeds or not. If any
    /// object is wrongly placed it logs an error and returns, leaving the mode and snapshot
    /// unchanged.
    /// </summary>
    public void FinishEditing( bool manual = false, Action OnEditModeSwitched = null )
    {
        bool wrongPlacement = GridUtils.AreThereWronglyPlacedObject( FarmClient.Instance.Context );
        if ( manual )
        {
            LogFinishEditingEvent( !wrongPlacement );
        }

        if ( wrongPlacement )
        {
            Debug.LogError( "Trying to end editing when some objects are still remaining in wrong position!" );
            return;
        }

        bool wasAuto = editMode == EEditModeType.EAuto;

        if ( editMode == EEditModeType.EGlobal || editMode == EEditModeType.EAuto )
        {
            // Global and automatic sessions may have moved anything, so all registry states are
            // sent; UpdateCoordinates keeps only monsters and rooms.
            UpdateCoordinates(new List<MelroLor.GridObjectState>(FarmClient.Instance.Context.Registry.Values).ToArray());

            if ( editMode != EEditModeType.EAuto )
            {
                FarmCamera.Instance.SwitchProjection(
                    FarmCamera.EProjectionState.Perspective,
                    OnEditModeSwitched
                    );
            }
        }
        else if ( editMode == EEditModeType.ESingleBuilding )
        {
            // Single-building mode sends only the selected object's position, so a selection must
            // exist at this point.
            UpdateCoordinates(SelectedObject.DungeonObject.StateOfObject);
        }

        // Only global mode deselects; single-building and automatic sessions keep the current
        // selection.
        if ( editMode == EEditModeType.EGlobal )
        {
            DeselectObject();
        }

        SetEditMode( EEditModeType.ENone );

        UpdateHighlightCells();

        originalShapes = null;

        if ( wasAuto && OnEditModeSwitched != null )
        {
            OnEditModeSwitched();
        }
    }

    /// <summary>
    /// Sends a Finish editing analytics event with one Valid arrangement flag.
    /// </summary>
    private void LogFinishEditingEvent( bool validArrangement )
    {
        Dictionary< string, object > eventParameters = new Dictionary<string, object>();
        eventParameters.Add("Valid arrangement", validArrangement);
        ApplicationManager.Instance.AnalyticsApi.LogEvent("Finish editing", eventParameters);
    }

    /// <summary>
    /// Collects key and grid X/Y of each monster or room among the given states and sends them in
    /// one RPC; other kinds are dropped, and the RPC is sent even when the list ends up empty.
    /// </summary>
    public void UpdateCoordinates( params MelroLor.GridObjectState[] gridobjects )
    {
        List< ObjectCoordinatesInfo > coords = new List<ObjectCoordinatesInfo>();
        foreach( MelroLor.GridObjectState gridObject in gridobjects)
        {
            if ( gridObject.ObjectKind == EObjectKind.Monster || gridObject.ObjectKind == EObjectKind.Room )
            {
                coords.Add( new ObjectCoordinatesInfo
                {
                    ObjectKey = gridObject.ObjectKey,
                    X = gridObject.ShapeOfObject.X,
                    Y = gridObject.ShapeOfObject.Y
                } );
            }
        }

        GlobalRpcApi.SendUpdatePositions( PNetU.Net.Peer, coords );
    }

    /// <summary>
    /// Moves the camera to a wrongly placed room: the selected object when it is one of them,
    /// otherwise the one nearest the point under the screen centre. Wrongly placed monsters are
    /// ignored, and nothing happens when no room is wrong.
    /// </summary>
    public void PointAtInvalidRoom()
    {
        List< MelroLor.GridObjectState > wrongObjects = new List<MelroLor.GridObjectState>();
        foreach ( MelroLor.GridObjectState gridObject in GridUtils.WronglyPlacedObjects( FarmClient.Instance.Context ) )
        {
            if ( gridObject.ObjectKind == EObjectKind.Room )
            {
                wrongObjects.Add( gridObject );
            }
        }

        if ( wrongObjects.Count == 0 )
        {
            return;
        }

        if ( SelectedDungeonObject != null )
        {
            MelroLor.GridObjectState selectedObjectState = null;
            foreach ( MelroLor.GridObjectState gridObject in wrongObjects )
            {
                if ( SelectedDungeonObject.StateOfObject == gridObject )
                {
                    selectedObjectState = gridObject;
                    break;
                }
            }

            if ( selectedObjectState != null )
            {
                FarmCamera.Instance.MoveCameraToObject(
                    selectedObjectState.ShapeOfObject.UnityCenter,
                    null
                    );

                return;
            }
        }

        // Projects the screen centre onto the touch collider to get the world point distances are
        // measured from.
        var worldCameraCenter = TouchCollider.Instance.GetTouchColliderPoint(
            new Vector2( Screen.width / 2, Screen.height / 2 )
            );
        // Squared distance orders the same as distance without a square root: centres 3 and 4
        // units away compare as 9 and 16, so index 0 is the nearest.
        wrongObjects.Sort( ( x, y ) =>
                            (x.ShapeOfObject.UnityCenter - worldCameraCenter).sqrMagnitude.CompareTo(
                                ( y.ShapeOfObject.UnityCenter - worldCameraCenter ).sqrMagnitude
                                )
            );

        var invalidObject = wrongObjects[ 0 ];
        FarmCamera.Instance.MoveCameraToObject( invalidObject.ShapeOfObject.UnityCenter, null );
    }

    /// <summary>
    /// Linear scan of the tracked list; 0 when no object has the type.
    /// </summary>
    public int GetDungeonObjectsCountByType( EDungeonObjectType objectType )
    {
        int count = 0;
        foreach ( var dungeonObject in DungeonObjects )
        {
            if ( dungeonObject.StateOfObject.ObjectType == objectType )
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// The callback is invoked with false and null before any check, whatever follows. The
    /// shortfall is cost minus the held amount of the upgrade resource: cost 500 with 350 held
    /// gives 150, which is converted to gold and offered in a popup; a shortfall of 0 or less
    /// starts the upgrade without gold.
    /// </summary>
    public void StartUpgradePlayerCharacter( AnimatedOverlay.AnimationFinished callback )
    {
        if ( callback != null )
        {
            callback( false, null );
        }

        EResourceType res = FarmClient.Instance.Context.PlayerCharacter.ObjectInfo.UpgradeResource;
        int resNeeded = FarmClient.Instance.Context.PlayerCharacter.ObjectLevelInfo.UpgradeCost -
                        FarmClient.Instance.Context.Resources[ res ].CurValue;

        // we don't have enough resource 
        if ( resNeeded > 0 )
        {
            int goldNeeded = ConversionUtils.ConvertResourceToPremium( resNeeded );
            rogueUIManager.ShowLackResourcesPopup(
                res,
                resNeeded,
                goldNeeded,
                delegate
                {
                    // verify if we have enough gold and the purchase is OK
                    // if so, just run the upgrade
                    if (FarmClient.Instance.Context.Resources[EResourceType.Gold] >= goldNeeded)
                    {
                        FarmClient.Instance.Context.PlayerCharacter.StartUpgrade(true);
                        rogueUIManager.HideLastWindow();
                    }
                    else
                    {
                        rogueUIManager.ShowLackOfPremiumResPopup( goldNeeded );
                    }
                },
                false,
                EObjectKind.Unknown
                );
        }
        else
        {
            FarmClient.Instance.Context.PlayerCharacter.StartUpgrade(false);
        }
    }

    /// <summary>
    /// Non-monsters switch to buy mode while monsters only zoom the drag camera; then a mock is
    /// built from the type's prefab with a fresh local id, placed, selected and made draggable, and
    /// a BuildingModeUI is spawned whose button calls OnFinishBuildButtonClick.
    /// </summary>
    public void StartBuildMode( EDungeonObjectType objectType, EObjectKind objectKind )
    {
        if ( objectKind != EObjectKind.Monster )
        {
            BuyModeFadeController.Instance.SwitchToBuyMode();
        }
        else
        {
            farmTouchController.CameraToDrag.Zoom = 0.1f;
        }

        // Set before the mock is selected so the SelectedObject setter sees edit mode and does not
        // collect from it.
        SetEditMode( EEditModeType.ESingleBuilding );

        var objectPrefabPath = ( ObjectsConfig.Instance.GetObjectInfo( objectType ) as ObjectInfo ).ObjectPrefabPath;
        GameObject buildingObject = Instantiate( Resources.Load( objectPrefabPath ) ) as GameObject;

        InteractiveObject interactiveObject = buildingObject.GetComponentInChildren< InteractiveObject >();

        // destroy buy fader as it's built object no more
        Destroy( interactiveObject.GetComponent< BuyModeFadeComponent >() );

        // create default state
        interactiveObject.DungeonObject.CreateDefaultObjectState( FarmClient.Instance.Context.Registry.GenerateUniqueLocalId() );
        // Type and kind are filled into the default state before InitObject runs.
        interactiveObject.DungeonObject.StateOfObject.ObjectType = objectType;
        interactiveObject.DungeonObject.StateOfObject.ObjectKind = objectKind;
        interactiveObject.DungeonObject.InitObject();

        // find place for new object
        FindPlaceFor( interactiveObject.DungeonObject.StateOfObject );

        interactiveObject.GetComponent< BaseDungeonObject >().Model.SetActive(true);
        WallsVisibilityController wallsController =
            interactiveObject.GetComponent< WallsVisibilityController >();

        if ( wallsController )
        {
            wallsController.Init();
        }

        // The instance stays a mock until AbortBuildMode or SwapMockObjectWithNew destroys it.
        interactiveObject.name = "_MockObject";

        if ( objectKind != EObjectKind.Monster )
        {
            RoomVisualsController roomVisualsController =
                interactiveObject.gameObject.AddComponent< RoomVisualsController >();
            // Rooms get a visuals controller flagged as a mock.
            roomVisualsController.IsMock = true;
        }

        // Clears the previous selection first so its Selected(false) runs before the mock becomes
        // selected.
        DeselectObject();

        UpdateHighlightCells();

        SelectedObject = interactiveObject;
        farmTouchController.ObjectToDrag = interactiveObject.GetComponentInChildren<CellSnappedDraggableObject>();

        // Rebuilds the grid with the mock's state passed in.
        GridController.Instance.UpdateGrid( interactiveObject.DungeonObject.StateOfObject );

        BuildingModeUIController buildingModeUIController =
            ( Instantiate( Resources.Load( "Prefabs/UI/BuildingModeUI" ) ) as GameObject ).GetComponent<BuildingModeUIController>();
        buildingModeUIController.DungeonObjectReference = interactiveObject.DungeonObject;
        buildingModeUIController.GetComponent< OffsetScaler >().ObjectToFollow = interactiveObject.gameObject;
        buildingModeUIController.ButtonClicked += OnFinishBuildButtonClick;
    }

    /// <summary>
    /// Monsters try room monster cells nearest the screen centre until one passes IsInWrongPlace;
    /// rooms search square rings around the camera's grid cell for a spot free of rooms and
    /// corridors that leaves no room unreachable. Failing both, the object goes around the
    /// screen-centre cell. Every outcome ends nested under the root with the camera moved to it.
    /// </summary>
    private void FindPlaceFor( DungeonObjectState objToPlace )
    {
        MelroLor.GridObjectState.ValuePair< int > initialPos =
            FarmCamera.Instance.RootCoordinatesAtScreenCenter;
        Vector3 worldCameraCenter =
            TouchCollider.Instance.GetTouchColliderPoint(
                new Vector2( Screen.width / 2, Screen.height / 2 )
                );
        bool foundPlace = false;

        if ( objToPlace.ObjectKind == EObjectKind.Monster )
        {
            // selected unused zones
            List< MelroLor.GridObjectState.Shape > rooms = new List<MelroLor.GridObjectState.Shape>();
            foreach ( var entry in FarmClient.Instance.Context.Registry )
            {
                if ( entry.Value.ObjectKind == EObjectKind.Room )
                {
                    rooms.Add( entry.Value.ShapeOfObject );
                }
            }

            List< MelroLor.GridObjectState.Shape > unusedZones = new List<MelroLor.GridObjectState.Shape>();
            // Breadth-first walk of each room's zone tree, collecting every zone at any depth
            // whose category mask has the RoomMonsterCell bit.
            Queue< MelroLor.GridObjectState.Shape > roomsToInspect =
                new Queue<MelroLor.GridObjectState.Shape>();
            MelroLor.GridObjectState.Shape current = null;
            foreach ( var room in rooms )
            {
                roomsToInspect.Enqueue( room );
                while ( roomsToInspect.Count != 0 )
                {
                    current = roomsToInspect.Dequeue();
                    foreach ( var zone in current.Zones )
                    {
                        roomsToInspect.Enqueue( zone );
                    }

                    if ( ( (int)current.CategoryMask & (int)MelroLor.GridObjectState.EShape.RoomMonsterCell ) > 0 )
                    {
                        unusedZones.Add( current );
                    }
                }
            }

            // Nearest to the screen centre first, so the first zone that passes is also the
            // closest.
            unusedZones.Sort( ( x, y ) =>
                              (x.UnityCenter - worldCameraCenter).sqrMagnitude.CompareTo(
                                  ( y.UnityCenter - worldCameraCenter ).sqrMagnitude
                                  )
                );

            // try all unused zones as it will trigger recalculations on monster state.
            // this makes us sure that monster is not on a wrong place if it is acceptable
            foreach ( MelroLor.GridObjectState.Shape nextZone in unusedZones )
            {
                // Each try moves the state, so after a pass with no valid zone the object sits at
                // the last zone until the fallback below overwrites X and Y.
                objToPlace.MoveToPoint( nextZone.X, nextZone.Y );
                if ( !( (BasicMonsterState)objToPlace ).IsInWrongPlace() )
                {
                    foundPlace = true;
                    break;
                }
            }
        }

        // it's a room
        if ( objToPlace.ObjectKind == EObjectKind.Room )
        {
            // check if it can fit into the viewport
            MelroLor.GridObjectState rootObj = FarmClient.Instance.Context.Registry.Root;
            MelroLor.GameMap groundMap =
                MelroLor.GridUtils.GenerateMap( rootObj, new MelroLor.GridObjectState[] {objToPlace} );

            // find center of camera in grid coordinates
            int cameraX = (int)( worldCameraCenter.x / GridObjectState.CELL_WIDTH );
            // Division truncates: a world x of 7.9 cell widths gives cell 7, and negative values
            // truncate toward zero.
            int cameraY = (int)( worldCameraCenter.z / GridObjectState.CELL_WIDTH );

            // Ring radius runs up to the root's width; radius 0 tests only the camera cell, radius
            // 1 the 8 cells around it, radius 2 the 16 around those, so nearer spots are tried
            // first.
            for ( int i = 0; !foundPlace && i < rootObj.ShapeOfObject.Width; ++i )
            {
                // only try coordinates at square's borders
                for ( int x = cameraX - i; !foundPlace && x <= cameraX + i; ++x )
                {
                    for ( int y = cameraY - i; !foundPlace && y <= cameraY + i; ++y )
                    {
                        // Skips interior cells, which a smaller radius already tested, keeping
                        // only the ring's edge.
                        if ( x != cameraX - i && x != cameraX + i && y != cameraY - i && y != cameraY + i )
                        {
                            continue;
                        }

                        if ( !groundMap.IsIntersect(
                            objToPlace.ShapeOfObject,
                            x, 
                            y, 
                            MelroLor.GridObjectState.EShape.Room | MelroLor.GridObjectState.EShape.Corridor
                            )
                            )
                        {
                            // A non-overlapping spot is still tentative: the object is nested and
                            // corridors generated, and it is accepted only when UnreachableRooms
                            // yields nothing; otherwise the search continues from that state.
                            objToPlace.MoveToPoint( x, y );
                            FarmClient.Instance.Context.Registry.Root.NestObject( objToPlace );
                            MelroLor.GridUtils.GenerateCorridors( FarmClient.Instance.Context, objToPlace );
                            if ( !objToPlace.UnreachableRooms().GetEnumerator().MoveNext() )
                            {
                                objToPlace.ShapeOfObject.UpdateTransformPosition();
                                foundPlace = true;
                            }
                        }
                    }
                }
            }
        }

        // no place is found. they will be moved
        if ( !foundPlace )
        {
            // Fallback around the screen-centre cell: root coordinates (20, 30) and a 4 by 6 shape
            // give X = 20 - 2 + 1 = 19 and Y = 30 - 3 - 1 = 26.
            objToPlace.ShapeOfObject.X =
                initialPos.x - (int)( objToPlace.ShapeOfObject.Width / 2 ) + 1;
            objToPlace.ShapeOfObject.Y =
                initialPos.y - (int) ( objToPlace.ShapeOfObject.Height / 2 ) - 1;
        }

        // update object position
        FarmClient.Instance.Context.Registry.Root.NestObject( objToPlace );
        // Nesting and transform update run for every outcome, including rooms already nested
        // during the search.
        objToPlace.ShapeOfObject.UpdateTransformPosition();

        FarmCamera.Instance.MoveCameraToObject( objToPlace.ShapeOfObject.UnityCenter, null );
    }

    /// <summary>
    /// Ok with no wrongly placed object either finishes at once, when the resource suffices and
    /// nothing blocks, or offers a gold payment for the resource shortfall plus the boost cost of
    /// every blocking object. Ok while something is misplaced does nothing and keeps the UI; any
    /// other button aborts the build.
    /// </summary>
    private void OnFinishBuildButtonClick( BuildingModeUIController.EButtonType buttonType, GameObject sender )
    {
        if ( buttonType == BuildingModeUIController.EButtonType.Ok )
        {
            if ( !GridUtils.AreThereWronglyPlacedObject( FarmClient.Instance.Context ) )
            {
                DungeonObjectState state = SelectedObject.DungeonObject.StateOfObject;
                var blockingObjects = FarmClient.Instance.Context.BuildManager.GetBlockingObjects( state );

                var res = state.ObjectInfo.UpgradeResource;
                int resCost = state.ObjectLevelInfo.UpgradeCost;
                // Clamped at zero so a surplus never lowers the gold price: cost 300 with 500 held
                // gives 0, cost 300 with 120 held gives 180.
                int resNeeded = Mathf.Max( 0, resCost - FarmClient.Instance.Context.Resources[ res ].CurValue );

                if ( resNeeded <= 0 && ( blockingObjects == null || !blockingObjects.GetEnumerator().MoveNext() ) )
                {
                    FinishBuildMode();
                    Destroy( sender );
                    return;
                }

                int blockingObjectsBoostCost = 0;
                if ( blockingObjects != null )
                {
                    foreach ( var dungeonObjectState in blockingObjects )
                    {
                        blockingObjectsBoostCost += dungeonObjectState.UpgradeBoostCost();
                    }
                }

                // If 180 converted to 18 gold and two blocking objects cost 5 and 7 to boost, the
                // popup would ask 30 gold.
                int goldAmount = ConversionUtils.ConvertResourceToPremium( resNeeded ) + blockingObjectsBoostCost;

                rogueUIManager.ShowLackResourcesPopup(
                    res,
                    resNeeded,
                    goldAmount,
                    delegate
                    {
                        // verify if we have enough gold and the purchase is OK
                        // if so, finish building
                        if ( FarmClient.Instance.Context.Resources[ EResourceType.Gold ] >= goldAmount )
                        {
                            FinishBuildMode( true );
                            Destroy( sender );
                            rogueUIManager.HideLastWindow();
                        }
                        else
                        {
                            rogueUIManager.ShowLackOfPremiumResPopup( goldAmount );
                        }
                    },
                    blockingObjects != null && blockingObjects.GetEnumerator().MoveNext(),
                    state.ObjectKind
                    );
            }
        }
        else
        {
            AbortBuildMode();
            Destroy( sender );
        }
    }

    /// <summary>
    /// Leaves edit mode, destroys the mock's state when it has one and its GameObject, rebuilds the
    /// grid, clears the selection and leaves buy mode; SelectedObject must still be the mock when
    /// this runs.
    /// </summary>
    public void AbortBuildMode()
    {
        SetEditMode( EEditModeType.ENone );

        if ( SelectedObject.HasDungeonObject )
        {
            SelectedObject.DungeonObject.StateOfObject.Destroy();
        }
        Destroy( SelectedObject.gameObject );
        GridController.Instance.UpdateGrid( null );
        DeselectObject();

        UpdateHighlightCells();

        BuyModeFadeController.Instance.LeaveBuyMode();
    }

    /// <summary>
    /// Sends the build RPC with the mock's type, grid position, gold flag and local key, finishes
    /// blocking upgrades locally when paying with gold, and files the mock under that key for
    /// SwapMockObjectWithNew. The selection is not cleared here.
    /// </summary>
    public void FinishBuildMode( bool canUseGoldInsteadResource = false )
    {
        DungeonObjectState state = SelectedObject.DungeonObject.StateOfObject;

        if ( state.CanUpgrade( canUseGoldInsteadResource, false ) && GridUtils.AreThereWronglyPlacedObject( FarmClient.Instance.Context ) )
        {
            Debug.LogError( "You are not allowed to build here!" );
            return;
        }

        SetEditMode( EEditModeType.ENone );

        GlobalRpcApi.SendBuildRoom(
            PNetU.Net.Peer,
            (byte)state.ObjectType,
            state.ShapeOfObject.X,
            state.ShapeOfObject.Y,
            canUseGoldInsteadResource,
            state.ObjectKey
            );

        var blockingObjects = state.Context.BuildManager.GetBlockingObjects( state );
        if (blockingObjects != null && canUseGoldInsteadResource)
        {
            foreach ( var dungeonObjectState in blockingObjects )
            {
                dungeonObjectState.FinishNowUpgrade();
            }
        }

        // Dictionary.Add throws when the key is already pending, so each mock key can be committed
        // only once.
        mockObjects.Add( state.ObjectKey, (BaseDungeonObject)SelectedObject.DungeonObject );

        UpdateHighlightCells();

        BuyModeFadeController.Instance.LeaveBuyMode();
    }

    /// <summary>
    /// Destroys the corridor states connected to the mock, telling the grid about each, then the
    /// mock's own state and GameObject; an unknown key only logs an error.
    /// </summary>
    public void SwapMockObjectWithNew(int mockObjectKey, DungeonObjectState realState)
    {
        if (mockObjects.ContainsKey(mockObjectKey))
        {
            BaseDungeonObject dungeonObject = mockObjects[mockObjectKey];

            // hack:
            // clone the corridors list cause they are marked for removal after destroying this object
            // and the list will be changed in unpredictable way while we will be iterating it
            List<MelroLor.GridObjectState> corridors = new List<MelroLor.GridObjectState>( dungeonObject.StateOfObject.ConnectedObjects );
            foreach ( var connectedObject in corridors )
            {
                if ( connectedObject is MelroLor.CorridorState )
                {
                    connectedObject.Destroy();
                    GridController.Instance.CorridorRemoved( (MelroLor.CorridorState)connectedObject );
                }
            }

            mockObjects.Remove(mockObjectKey);

            dungeonObject.StateOfObject.Destroy();
            Destroy(dungeonObject.gameObject);
        }
        else
        {
            Debug.LogError(string.Format("There is no mockObject with key {0} ", mockObjectKey));
        }
    }

    /// <summary>
    /// Counts shop entries that report themselves new. Rooms always give 0, and skills or monsters
    /// give 0 until their factory building is registered.
    /// </summary>
    public int GetNewItemsCount( EBuildTarget targetType )
    {
        int count = 0;
        // Checking for monsters only if InstantiateObjects has been called on server
        // Checking for skills only if InstantiateObjects has been called on server
        if ( targetType == EBuildTarget.Room ||
            (targetType == EBuildTarget.Skill && null == Instance.SkillFactory) ||
            (targetType == EBuildTarget.Monster && null == Instance.MonsterFactory)
            )
        {
            return count;
        }

        foreach ( ObjectToBuild objectToBuild in BuildTypes.Instance[ targetType ].ObjectsList )
        {
            ShopViewAdapter buildObject = new ShopViewAdapter( objectToBuild );
            if ( buildObject.IsNew() )
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Counts monster and skill research entries that are unlocked, below max level and
    /// researchable in the lab; 0 when there is no laboratory or it is upgrading.
    /// </summary>
    public int GetOpenResearchItems()
    {
        int count = 0;
        if ( null != Instance.Laboratory &&
             !Instance.Laboratory.IsUpgrading() )
        {
            EBuildTarget[] buildTargets = new[]
                                          {
                                              EBuildTarget.Monster,
                                              EBuildTarget.Skill
                                          };

            foreach (EBuildTarget buildTarget in buildTargets)
            {
                foreach (ObjectToBuild objectToBuild in BuildTypes.Instance[buildTarget].ObjectsList)
                {
                    ResearchViewAdapter researchObject = new ResearchViewAdapter(objectToBuild);

                    if ( researchObject.Unlocked &&
                         !researchObject.ReachedMaxLevel &&
                         Laboratory.CanResearch( researchObject.ResearchType )
                        )
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Stored level 5 with character level 5 counts as visited, but level 6 does not; with nothing
    /// stored the answer is false.
    /// </summary>
    public bool ResearchMenuVisited()
    {
        if ( !PlayerPrefs.HasKey(LAB_VISITED_CHAR_LEVEL_PREF) )
        {
            return false;
        }

        // check if the current character level is greater than the one in the prefs
        return !(PlayerPrefs.GetInt(LAB_VISITED_CHAR_LEVEL_PREF)
            < FarmClient.Instance.Context.PlayerCharacter.CharacterLevel);
    }

    public void InvokeNewItemsChanged()
    {
        if ( NewItemsChanged != null )
        {
            NewItemsChanged();
        }
    }

    public void InvokeUpgradeProcessStatusChanged()
    {
        if ( UpgradeProcessStatusChanged != null )
        {
            UpgradeProcessStatusChanged();        
        }
    }

    // update the amount of set objects
    public void SetBuiltObjectPrefs( string key, int limit = 1 )
    {
        // The key is the prefix plus the given key, so a key Fire becomes previousLimit/Fire;
        // listeners of NewItemsChanged are told after each write.
        PlayerPrefs.SetInt( BUILT_OBJECTS_PREFIX + key, limit );

        if ( NewItemsChanged != null )
        {
            NewItemsChanged();
        }
    }

    /// <summary>
    /// Marks each skill whose linked resource amount is above zero as built with the default limit
    /// 1, raising NewItemsChanged once per such skill.
    /// </summary>
    private void UpdateBuiltItemsPrefs()
    {
        foreach ( SkillToBuild skillToBuild in BuildTypes.Instance[ EBuildTarget.Skill ].ObjectsList )
        {
            var skillResource = ResourcesManager.SkillToResourceType( skillToBuild.Type );
            int skillResourceAmount = FarmClient.Instance.Context.Resources[skillResource].CurValue;
            if ( skillResourceAmount > 0 )
            {
                SetBuiltObjectPrefs( skillToBuild.Type.ToString() );
            }
        }
    }

    /// <summary>
    /// Hides the transition screen when it exists, else the loading screen, stores the lockout end
    /// and asks the UI to show the locked window.
    /// </summary>
    public void StartDelayTimer( long endTime )
    {
        if ( TransitionScreen.Instance != null )
        {
            TransitionScreen.Hide();
        }
        else
        {
            LoadingScreen.Hide();
        }

        delayFinishTime = endTime;

        rogueUIManager.RequestAction(
            gameObject,
            UIStackManager.EAction.ShowYouAreLocked
            );
    }

    /// <summary>
    /// Remaining lockout time, clamped at 0 once the end has passed or after StopDelayTimer.
    /// </summary>
    public long TimeLeftToDelayFinish()
    {
        long time = (delayFinishTime - TimeManager.CurrentUtcTime);

        if (time < 0)
        {
            return 0;
        }

        return time;
    }

    public void StopDelayTimer()
    {
        delayFinishTime = 0;

        rogueUIManager.HideLastWindow();
    }

    public InteractiveObject SelectedObject
    {
        get
        {
            return selectedObject;
        }

        // The event fires on every assignment, even an unchanged one; Selected and touch effects
        // run only on a real change and only for objects with a dungeon object. Highlights always
        // refresh, wrong rooms are highlighted in edit mode, and for a non-null selection the
        // clear flags refresh and, outside edit mode, a collectable that can collect is collected.
        set
        {
            OnSelectedObjectChanged(
                selectedObject != null ? selectedObject.gameObject : null,
                value != null ? value.gameObject : null
                );

            if ( selectedObject != value )
            {
                if ( selectedObject != null )
                {
                    selectedObject.Selected( false );
                }
                selectedObject = value;

                if ( value != null && value.HasDungeonObject )
                {
                    value.Selected( true );

                    BurstController touchFX = value.GetComponent< FarmDungeonObject >().touchFX;
                    if ( touchFX != null )
                    {
                        touchFX.Play();
                    }
                }
            }

            UpdateHighlightCells();

            if ( IsInEditMode )
            {
                GridController.Instance.HighlightWrongRooms();
            }

            if ( selectedObject == null )
            {
                return;
            }

            // Reapplying the current mode recomputes the clear flags, since a selected monster
            // counts as moving.
            SetEditMode( editMode );

            if ( !IsInEditMode &&
                 selectedObject.HasDungeonObject &&
                 selectedObject.DungeonObject is ICollectable &&
                 ( selectedObject.DungeonObject as ICollectable ).CanCollect() )
            {
                ( selectedObject.DungeonObject as ICollectable ).Collect();
            }
        }
    }

    /// <summary>
    /// Assigning null deselects and fires the event, then a second event reports a change from null
    /// back to the old object, its Selected(true) and touch effect are replayed, and the field is
    /// restored directly so the setter's collection step does not run.
    /// </summary>
    public void ReselectObject()
    {
        var oldSelected = selectedObject;
        SelectedObject = null;
        OnSelectedObjectChanged(
            selectedObject != null ? selectedObject.gameObject : null,
            oldSelected != null ? oldSelected.gameObject : null
            );
        if ( oldSelected != null && oldSelected.HasDungeonObject )
        {
            oldSelected.Selected( true );

            BurstController touchFX = oldSelected.GetComponent< FarmDungeonObject >().touchFX;
            if ( touchFX != null )
            {
                touchFX.Play();
            }
        }
        selectedObject = oldSelected;

        UpdateHighlightCells();
    }

    public void DeselectObject()
    {
        SelectedObject = null;
    }

    /// <summary>
    /// Null unless the selected dungeon object is a FarmMonsterObject.
    /// </summary>
    public FarmMonsterObject SelectedMonster
    {
        get
        {
            return SelectedDungeonObject as FarmMonsterObject;
        }
    }

    /// <summary>
    /// Null when nothing is selected or the selected object has no FarmDungeonObject component.
    /// </summary>
    public FarmDungeonObject SelectedDungeonObject
    {
        get
        {
            var selected = selectedObject;
            return null == selected
                       ? null
                       : selected.GetComponent< FarmDungeonObject >();
        }
    }
}
