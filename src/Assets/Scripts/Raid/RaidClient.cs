/*
 * Runs the raid-mode network client. It registers handlers that decode server messages for loot,
 * progress, timers, steering data, raid actions and defender equipment. Decoded values are kept in
 * properties and handed to the UI through public delegate fields. A lazily created RaidContext
 * holds the steering registry that most handlers read, and ResetContext swaps it for a fresh one.
 * At raid end the client either defers to OnRaidFinished, or reads the result payload, logs
 * analytics and chains the result popup into the level-end dialog; InitStartSkills has to run
 * first, because skill usage is measured against its snapshot.
 */
using System;
using System.Collections.Generic;
using Lidgren.Network;
using MelroLor;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;
using PNet;
using PNetC;
using PNetU;
using UnityEngine;

public class RaidClient : NetworkClient
{
    public static RaidClient Instance
    {
        get
        {
            // The base class stores the shared instance, so this cast yields null when that
            // instance is not a RaidClient.
            return instance as RaidClient;
        }
    }

    /// <summary>
    /// Unlike the delegate fields below, this is an event, so outside code can only subscribe to it
    /// or unsubscribe from it.
    /// </summary>
    public event Action OnContextReset;
    public delegate void OnShowRaidActionsDelegate(int paperAmount, int paintAmount, int medalsWinAmount, int medalsLoseAmount, bool isDungeonTest, bool isBotDungeon, Dictionary<EDungeonObjectType, int[]> monsters);
    public OnShowRaidActionsDelegate OnShowRaidActions;
    public delegate void OnLootUpdatedDelegate(int paperAmount, int paintAmount);
    public OnLootUpdatedDelegate OnLootUpdated;
    public delegate void OnChangeRaidDungeonDelegate(string defenderName);
    public OnChangeRaidDungeonDelegate OnChangeRaidDungeon;
    public Action OnFindNextApproved;
    public Action OnRaidFinished;
    public Action OnShowRaidUI;
    public delegate void OnProgressUpdatedDelegate(int progress, int stars);
    public OnProgressUpdatedDelegate OnProgressUpdated;
    public Action OnSteeringDataUpdated;

    public RaidContext Context
    {
        get
        {
            // The context is built lazily, so the next read after ResetContext clears it gets a
            // new, empty RaidContext.
            if (context == null)
            {
                context = new RaidContext();
            }
            return context as RaidContext;
        }
    }

    public void ResetContext()
    {
        // Clearing the field first makes the Context read on the next line create a fresh context,
        // and that new context is what the grid root is built for.
        context = null;
        GridUtils.CreateRoot(Instance.Context);
        if (OnContextReset != null)
        {
            OnContextReset();
        }
    }

    protected override string ConfigKey
    {
        get { return "Raid"; }
    }

    protected override void InitializeMessageHandlers()
    {
        // Base handlers are registered before the raid-specific ones; the ResetContext entry is
        // wrapped in a lambda because that method takes no message.
        base.InitializeMessageHandlers();
        MessageHandlers.Add(GlobalRpc.AllSteeringDataUpdated, AllSteeringDataUpdated);
        MessageHandlers.Add(GlobalRpc.RaidFinished, RaidFinished);
        MessageHandlers.Add(GlobalRpc.TimerStarted, TimerStarted);
        MessageHandlers.Add(GlobalRpc.GoToFarm, GoToFarm);
        MessageHandlers.Add(GlobalRpc.FindNextResume, FindNextResume);
        MessageHandlers.Add(GlobalRpc.ResetContext, (msg) => ResetContext());
        MessageHandlers.Add(GlobalRpc.ShowAvailableRaidActions, ShowAvailableRaidActions);
        MessageHandlers.Add(GlobalRpc.LootUpdated, LootUpdated);
        MessageHandlers.Add(GlobalRpc.ProgressUpdated, ProgressUpdated);
        MessageHandlers.Add(GlobalRpc.UpdateDefenderEquipment, UpdateDefenderEquipment);
    }

    private void LootUpdated(NetIncomingMessage msg)
    {
        // Paper is read before paint, so the sender must write the two Int32 values in that order.
        int newAmountOfPaper = msg.ReadInt32();
        int newAmountOfPaint = msg.ReadInt32();
        OnLootUpdated(newAmountOfPaper, newAmountOfPaint);
    }

    public int LatestStars { get; private set; }

    private void ProgressUpdated(NetIncomingMessage msg)
    {
        // Progress and stars are each sent as a single byte here, which limits both to 0–255.
        int progress = msg.ReadByte();
        LatestStars = msg.ReadByte();
        OnProgressUpdated(progress, LatestStars);
    }

    private void GoToFarm(NetIncomingMessage msg)
    {
        // The game state is set to Farm before the Adventure scene loads, and the client then
        // stops listening for network events.
        ApplicationManager.Instance.GameState = EGameState.Farm;
        Application.LoadLevel("Adventure");
        Instance.UnsubscribeFromNetEvents();
    }

    private void FindNextResume(NetIncomingMessage obj)
    {
        if (OnFindNextApproved == null)
        {
            return;
        }
        OnFindNextApproved();
    }

    private void RaidFinished(NetIncomingMessage msg)
    {
        // When a listener is attached, the result payload is not read at all; only the analytics
        // event is logged and the listener runs.
        if (OnRaidFinished != null)
        {
            ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid finished");

            OnRaidFinished();
        }
        else
        {
            // The payload is read in a fixed order: an Int64 time, then seven Int32 values, then
            // an equipment array. Any change on the sender must keep this order.
            long spentTime = msg.ReadInt64();
            int lootedPaper = msg.ReadInt32();
            int lootedPaint = msg.ReadInt32();
            // In this message stars arrive as an Int32, unlike the byte used in ProgressUpdated.
            LatestStars = msg.ReadInt32();
            int medals = msg.ReadInt32();
            int progress = msg.ReadInt32();
            int xp = msg.ReadInt32();
            int totalDamageGot = msg.ReadInt32();
            ObjectArraySerializer<EquipItem> itemSerializer = new ObjectArraySerializer<EquipItem>();
            itemSerializer.OnDeserialize(msg);

            List<EquipItem> itemsList = new List<EquipItem>(itemSerializer.items);

            int tapping = FindObjectOfType<AdventureTouchController>().TappingAmount;
            LogRaidFinishedEvent(progress, spentTime, LatestStars, medals, xp, totalDamageGot, tapping);
            LogKilledMonstersEvent();
            LogUsedPotionsEvent();

            UIStackManager manager = FindObjectOfType<UIStackManager>();

            // This runs when the popup animation ends. It opens the level-end dialog with its
            // result label hidden and fills in the reward, then shows the label again only after
            // the popup has finished hiding. The values read above are captured by this closure.
            AnimatedOverlay.AnimationFinished animationFinished = (bool shown, AnimatedOverlay animatedOverlay) =>
            {
                GameObject go = manager.RequestAction(this.gameObject, UIStackManager.EAction.LevelEnd, false, true);
                LevelEndDialogController lvlEnd = go.GetComponent<LevelEndDialogController>();
                lvlEnd.RaidResultLabel.gameObject.SetActive(false);
                lvlEnd.SetReward(spentTime, lootedPaper, lootedPaint, LatestStars, medals, progress, xp, CalcUsedSkills(), itemsList);

                manager.HideAnimatedPopup(animatedOverlay.gameObject, (_shown, _animatedOverlay) =>
                    {
                        lvlEnd.RaidResultLabel.gameObject.SetActive(true);
                    });
            };

            GameObject go2 = manager.ShowAnimatedPopup(UIStackManager.EAction.ShowGameResultPopup, animationFinished);
            GameResultPopup popup = go2.GetComponent<GameResultPopup>();
            popup.Stars = LatestStars;

            // The sound plays only when at least one star was earned and the main character's
            // state reports IsDead.
            if (LatestStars > 0 && Context.SteeringRegistry.MainCharacter.IsDead)
            {
                SoundManager.Instance.PlaySound("Raid/Events/vicotry");
            }
        }

        // Stopping the raid happens in both branches, after the listener or popup setup.
        RaidManager.Instance.StopRaid();
    }

    private void LogRaidFinishedEvent(int progress, long spentTime, int stars, int medals, int xp, int totalDamageGot, int tapping)
    {
        // Only lootable objects that are not the Entrance count as rooms, so these three counters
        // all share that filter.
        int allRoomsAmount = 0;
        int allOpenedRoomsAmount = 0;
        int destructedCounter = 0;
        foreach (KeyValuePair<int, RaidBaseState> obj in Context.SteeringRegistry)
        {
            LootableObjectState lootObject = obj.Value as LootableObjectState;

            if (lootObject != null && lootObject.FarmRoom.ObjectType != EDungeonObjectType.Entrance)
            {
                allRoomsAmount++;
                allOpenedRoomsAmount += lootObject.UnfoldingState == EUnfoldingState.Unfolded ? 1 : 0;
                destructedCounter += lootObject.IsDead ? 1 : 0;
            }
        }

        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("Percent of success", AnalyticsHelper.RangeProgress(progress));
        properties.Add("Buildings destructed", destructedCounter);
        // Opened rooms as a whole percentage, e.g. 3 unfolded out of 4 rooms gives (int)(0.75 ×
        // 100) = 75 before range bucketing.
        properties.Add("Rooms opened percent", AnalyticsHelper.RangeRoomsOpened((int)((float)allOpenedRoomsAmount / (float)allRoomsAmount * 100)));
        // The medal value is signed and split in two: for example −12 logs 0 gained and 12 lost,
        // while +5 logs 5 gained and 0 lost.
        properties.Add("Medals gained", medals > 0 ? medals : 0);
        properties.Add("Medals lost", medals < 0 ? Math.Abs(medals) : 0);
        // spentTime is divided by 1000 before bucketing, e.g. 95000 becomes 95.
        properties.Add("Time spent", AnalyticsHelper.RangeRaidTime((int)(spentTime / 1000)));
        properties.Add("XP gained", xp);
        // Damage is taken as an absolute value relative to max HP, e.g. 150 damage against 600
        // HpMax gives 25.
        int totalDmgPercent = (int)((float)Math.Abs(totalDamageGot) / (float)Context.SteeringRegistry.MainCharacter.HpMax * 100);
        properties.Add("Hero received damage", AnalyticsHelper.RangeDamage(totalDmgPercent));
        // Values from 0 to 8 are logged as their number, and 9 or more as the single label "8+".
        properties.Add("Tapping", tapping < 9 ? tapping.ToString() : "8+");

        ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid finished", properties);
    }

    private void LogKilledMonstersEvent()
    {
        // Each monster type found in the registry becomes one property, including types with zero
        // kills.
        Dictionary<EDungeonObjectType, int> monsters = KilledMonsters();
        Dictionary<string, object> properties = new Dictionary<string, object>();
        foreach (KeyValuePair<EDungeonObjectType, int> obj in monsters)
        {
            properties.Add(obj.Key.ToString(), obj.Value);
        }

        ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid monsters killed", properties);
    }

    private void LogUsedPotionsEvent()
    {
        // "Potions used" is "yes" when any skill amount differs from the snapshot taken by
        // InitStartSkills.
        Dictionary<ESkillType, int> usedSkills = CalcUsedSkills();
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("Potions used", usedSkills.Count > 0 ? "yes" : "no");
        foreach (KeyValuePair<ESkillType, int> obj in usedSkills)
        {
            properties.Add(obj.Key.ToString(), obj.Value);
        }

        ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid potions used", properties);
    }

    private void TimerStarted(NetIncomingMessage msg)
    {
        long countDownStartTime = msg.ReadInt64();
        bool startPhase = msg.ReadBoolean();
        // Lidgren reports the average roundtrip in seconds. Half of it is converted to
        // milliseconds, e.g. 0.12 s adds 60, so the countdown start is shifted by the estimated
        // one-way delay.
        long roundTripTime = (long)((msg.SenderConnection.AverageRoundtripTime / 2) * 1000);
        RaidManager.Instance.StartRaidTimer(countDownStartTime + roundTripTime, startPhase);
        FXEnvironment.Instance.UpdateSmallObjectsVisibility();
    }

    public int LootDefenceResource { get; private set; }
    public int LootAttackResource { get; private set; }
    public int MedalsWin { get; private set; }
    public int MedalsLose { get; private set; }
    public bool IsDungeonTest { get; private set; }
    public bool IsBotDungeon { get; private set; }
    public string DefenderName { get; private set; }
    /// <summary>
    /// This is the only one of these properties with a public setter.
    /// </summary>
    public Dictionary<EDungeonObjectType, int[]> MonstersData { get; set; }

    private void ShowAvailableRaidActions(NetIncomingMessage msg)
    {
        // The read order is fixed: four ints, two bools, a string, then an int array. It must
        // match the server's write order.
        LootDefenceResource = ASerializable<IntSerializer, int>.Deserialize(msg);
        LootAttackResource = ASerializable<IntSerializer, int>.Deserialize(msg);
        MedalsWin = ASerializable<IntSerializer, int>.Deserialize(msg);
        MedalsLose = ASerializable<IntSerializer, int>.Deserialize(msg);
        IsDungeonTest = ASerializable<BoolSerializer, bool>.Deserialize(msg);
        IsBotDungeon = ASerializable<BoolSerializer, bool>.Deserialize(msg);
        DefenderName = ASerializable<StringSerializer, string>.Deserialize(msg);

        ObjectArraySerializer<IntSerializer> monstersArray = new ObjectArraySerializer<IntSerializer>();
        monstersArray.OnDeserialize(msg);
        MonstersData = new Dictionary<EDungeonObjectType, int[]>();
        // The array is read as triples of type, value and value, so its length is expected to be a
        // multiple of three; e.g. [5, 2, 7] stores {2, 7} under type 5.
        for (int i = 0, size = monstersArray.items.Length; i < size; i += 3)
        {
            // The type is cast through byte first, and a repeated type overwrites its earlier
            // entry.
            MonstersData[(EDungeonObjectType)(byte)monstersArray.items[i].Value] = new int[] { monstersArray.items[i + 1].Value, monstersArray.items[i + 2].Value };
        }

        if (OnShowRaidActions != null)
        {
            OnShowRaidActions(LootDefenceResource, LootAttackResource, MedalsWin, MedalsLose, IsDungeonTest, IsBotDungeon, MonstersData);
        }

        if (OnChangeRaidDungeon != null)
        {
            OnChangeRaidDungeon(DefenderName);
        }

        // Bot and test dungeons reply to the server at once; other dungeons reply only after the
        // transition screen has finished hiding.
        if (IsBotDungeon || IsDungeonTest)
        {
            GlobalRpcApi.SendNetworkInitialized(Net.Peer);
        }
        else
        {
            TransitionScreen.Hide(() =>
            {
                GlobalRpcApi.SendNetworkInitialized(Net.Peer);
            });
        }
    }

    protected virtual void AllSteeringDataUpdated(NetIncomingMessage msg)
    {
        // Deserializing the ongoing data returns a die time, which is then used to extrapolate the
        // registry toward the server's current state.
        long dieTime = Context.SteeringRegistry.OnDeserializeOngoingData(msg);
        Context.SteeringRegistry.PredictServerState(dieTime);

        if (OnSteeringDataUpdated != null)
        {
            OnSteeringDataUpdated();
        }
    }

    protected override void NetworkInitialized(NetIncomingMessage msg)
    {
        // The message holds a count, then a view id for each instance; each view that is found
        // then reads its own data from the same message through RPC 0.
        int instancesCount = msg.ReadInt32();

        for (int i = 0; i < instancesCount; i++)
        {
            NetworkViewId viewId = new NetworkViewId();

            viewId.OnDeserialize(msg);
            NetworkView view;

            if (Net.Peer.NetworkViewManager.Find(viewId, out view))
            {
                //0 for IOD
                view.CallRPC(0, msg);
            }
        }

        // Base handling runs only after the views have consumed their data. The steering registry
        // is then initialised before the server is told that the client is ready.
        base.NetworkInitialized(msg);

        Context.SteeringRegistry.Init();

        TransitionScreen.Hide(() =>
        {
            GlobalRpcApi.SendNetworkInitialized(Net.Peer);
        });
    }

    private Dictionary<ESkillType, int> startSkillsAmount;

    public void InitStartSkills()
    {
        // The snapshot is rebuilt from scratch on each call and keeps only skills with a positive
        // amount.
        startSkillsAmount = new Dictionary<ESkillType, int>();

        foreach (KeyValuePair<ESkillType, SkillManager.SkillAmount> skill in Context.SteeringRegistry.MainCharacter.SkillManager.Skills)
        {
            if (skill.Value.Amount > 0)
            {
                startSkillsAmount.Add(skill.Key, (int)skill.Value.Amount);
            }
        }
    }

    private Dictionary<ESkillType, int> CalcUsedSkills()
    {
        Dictionary<ESkillType, int> skillsUsed = new Dictionary<ESkillType, int>();
        foreach (KeyValuePair<ESkillType, SkillManager.SkillAmount> skill in Context.SteeringRegistry.MainCharacter.SkillManager.Skills)
        {
            // Skills missing from the snapshot are ignored. Usage is start minus current, e.g.
            // starting with 3 and now holding 1 records 2.
            if (startSkillsAmount.ContainsKey(skill.Key) && skill.Value.Amount != startSkillsAmount[skill.Key])
            {
                skillsUsed.Add(skill.Key, startSkillsAmount[skill.Key] - skill.Value.Amount);
            }
        }

        return skillsUsed;
    }

    private Dictionary<EDungeonObjectType, int> KilledMonsters()
    {
        // Every monster type gets an entry at 0, and only dead monsters add to its count.
        Dictionary<EDungeonObjectType, int> monters = new Dictionary<EDungeonObjectType, int>();

        foreach (KeyValuePair<int, RaidBaseState> obj in Context.SteeringRegistry)
        {
            RaidMonsterState monsterState = obj.Value as RaidMonsterState;

            if (monsterState != null)
            {
                if (!monters.ContainsKey(monsterState.ObjectType))
                {
                    monters.Add(monsterState.ObjectType, 0);
                }

                monters[monsterState.ObjectType] += monsterState.IsDead ? 1 : 0;
            }
        }

        return monters;
    }

    private void MonsterDropItem(NetIncomingMessage msg)
    {
    }

    protected virtual void UpdateDefenderEquipment(NetIncomingMessage msg)
    {
        // Each received item is added to the defender's inventory under its own Id.
        ObjectArraySerializer<EquipItem> itemSerializer = new ObjectArraySerializer<EquipItem>();
        itemSerializer.OnDeserialize(msg);

        foreach (EquipItem item in itemSerializer.items)
        {
            this.Context.DefenderContext.PlayerCharacter.InventoryManager.AddEquipItem(item.Id, item);
        }
    }
}
