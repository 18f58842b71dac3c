/*
 * Connects the farm scene to the server and turns the server's messages into client state and
 * scene actions. InitializeMessageHandlers maps each RPC id to a handler. Handlers fill the
 * leaderboard, the battle log, the daily reward level and the bot dungeon list, or start and stop
 * the town's raid delay timer. Quest messages merge progress into dictionaries and fire the update
 * delegates. A coroutine then shows a popup for each newly finished quest and keeps their keys in
 * PlayerPrefs. NetworkInitialized sets up the camera, queues the daily reward and hides the
 * loading or transition screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelroLor.Api;
using PNet;
using MelroLor;
using Lidgren.Network;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;

public class FarmClient : NetworkClient {
	/// <summary>
	/// Invoked with availableQuests at the end of every UpdateQuests call.
	/// </summary>
	public delegate void OnQuestsUpdateDelegate( Dictionary<string, int> quests );
	public OnQuestsUpdateDelegate OnQuestsUpdated;

    public class QuestData {
        public int Progress;
        public long EndTime;
    }

    /// <summary>
    /// Invoked with the rebuilt time-limited set first and the snapshot taken before the rebuild
    /// second.
    /// </summary>
    public delegate void OnTLQuestsUpdateDelegate( Dictionary<string, QuestData> newQuests, Dictionary<string, QuestData> oldQuests);
    public OnTLQuestsUpdateDelegate OnTLQuestsUpdated;
    
	/// <summary>
	/// The PlayerPrefs string under this key is a list of quest keys, each followed by a comma,
	/// appended by CheckQuestsCompletion.
	/// </summary>
	public static string PREF_QUESTS_KEY = "CompletedQuests";

	private List<BattleLogEntry> battleLogs = new List<BattleLogEntry>();
	public List<BattleLogEntry> BattleLogs
	{
		get { return battleLogs; }
	}
	private List<LeaderboardEntry> leaderboard = new List<LeaderboardEntry>();
	public List<LeaderboardEntry> Leaderboard
	{
		get { return leaderboard; }
	}

    /// <summary>
    /// Stays -1 until a DailyRewardInfo message arrives; NetworkInitialized only queues the daily
    /// reward popup when it is 0 or more.
    /// </summary>
    [NonSerialized]
    public int DailyLevel = -1;

	private Dictionary<string, int> availableQuests = new Dictionary<string, int>();
	private Dictionary<string, QuestData> availableTLQuests = new Dictionary<string, QuestData>();
	
	public Dictionary<string, int> AvailableQuests 
	{
		get {return availableQuests;}
	}
	
	public Dictionary<string, QuestData> AvailableTLQuests 
	{
		get {return availableTLQuests;}
	}

	protected override string ConfigKey
	{
		get { return ClientNetConfig.FARM_SERVER_CONFIG; }
	}

	public static FarmClient Instance
	{
		// Casts the base class's instance with as, so this is null when that instance is not a
		// FarmClient.
		get { return instance as FarmClient; }
	}
	
	protected override void InitializeMessageHandlers() {
		base.InitializeMessageHandlers ();
		MessageHandlers.Add (GlobalRpc.GoToRaid, GoToRaid);
		MessageHandlers.Add (GlobalRpc.DelayLoad, DelayLoad);
		MessageHandlers.Add (GlobalRpc.DelayRaidingFinished, DelayRaidingFinished);
		MessageHandlers.Add (GlobalRpc.AddBattleLogItem, AddBattleLogItem);
		MessageHandlers.Add (GlobalRpc.LeaderboardList, PopulateLeaderboard );
		MessageHandlers.Add (GlobalRpc.UpdateBotDungeonsInfo, UpdateBotDungeonsInfo);
        MessageHandlers.Add (GlobalRpc.DailyRewardInfo, ShowDailyReward);
        MessageHandlers.Add(GlobalRpc.UpdateQuests, UpdateQuests);
        MessageHandlers.Add(GlobalRpc.UpdateTLQuests, UpdateTimeLimitedQuests);
    }

	private void PopulateLeaderboard (NetIncomingMessage msg)
	{
		ObjectArraySerializer<LeaderboardEntry> domainOut = new ObjectArraySerializer<LeaderboardEntry> ();
		domainOut.OnDeserialize (msg);
		// Replaces the list object rather than filling it, so a list obtained earlier from
		// Leaderboard keeps the old entries.
		leaderboard = new List<LeaderboardEntry> (domainOut.items);
	}

	private void AddBattleLogItem (NetIncomingMessage msg)
	{
		BattleLogEntry arg = new BattleLogEntry ();
		arg.OnDeserialize (msg);
		// Entries only accumulate here; nothing in this class clears battleLogs.
		battleLogs.Add (arg);
	}

    private void ShowDailyReward(NetIncomingMessage msg) {
        DailyLevel = msg.ReadInt32();
    }

	protected virtual void GoToRaid (NetIncomingMessage msg) {
        ApplicationManager.Instance.GameState = EGameState.Raid;
        Application.LoadLevel("Raid");
        // The game state is set before the level load, and the client then unsubscribes from net
        // events.
        UnsubscribeFromNetEvents();
    }
	
	private void DelayLoad(NetIncomingMessage msg) {
        long delay = msg.ReadInt64();
        // Lidgren reports the roundtrip in seconds; half of it approximates one-way latency,
        // converted to milliseconds. With delay 5000 and a 0.08 s roundtrip, the timer starts at
        // 5000 + 40 = 5040.
        long ping = (long) (msg.SenderConnection.AverageRoundtripTime / 2.0 * 1000);
        TownManager.Instance.StartDelayTimer(delay + ping);
	}
	
	private void DelayRaidingFinished(NetIncomingMessage msg) {
		TownManager.Instance.StopDelayTimer ();
	}

	protected virtual void UpdateBotDungeonsInfo(NetIncomingMessage msg) {
		ObjectArraySerializer<BotInfo> domainOut = new ObjectArraySerializer<BotInfo> ();
		domainOut.OnDeserialize (msg);
		// A fresh list replaces Context.BotDungeons, so bots missing from this message disappear.
		Context.BotDungeons = new List<BotInfo> ();
		foreach( BotInfo info in domainOut.items )
		{
			Context.BotDungeons.Add( info );
		}
	}
	
	protected void UpdateQuests(NetIncomingMessage msg) {
		StringDictionarySerializer holder = new StringDictionarySerializer ();
		holder.OnDeserialize(msg);
		
		foreach( KeyValuePair<string,string> kvp in holder.dictionary )
		{
			if( !availableQuests.ContainsKey( kvp.Key ) )
			{
				// A new key is seeded with 0, then overwritten on the next line; keys absent from
				// the message keep their old progress. A non-numeric value makes int.Parse throw,
				// which skips the coroutine and the delegate.
				availableQuests.Add(kvp.Key, 0 );
			}
			availableQuests[kvp.Key] = int.Parse(kvp.Value);
		}
		StartCoroutine (CheckQuestsCompletion ());
		if( null != OnQuestsUpdated )
		{
			OnQuestsUpdated(availableQuests);
		}
	}

    protected void UpdateTimeLimitedQuests(NetIncomingMessage msg) {
        StringListSerializer holder = new StringListSerializer();
        holder.OnDeserialize(msg);
        var quests = holder.list;
        var newQuest = RemoveExpiredTLQuests();
        // The list is flat triples of key, progress and end time: ["a","2","500"] gives quest "a"
        // Progress 2 and EndTime 500. A count that is not a multiple of 3 indexes past the end.
        for( int i = 0, icount = quests.Count; i < icount; i+=3 )
        {
            if (!availableTLQuests.ContainsKey(quests[i]))
            {
                availableTLQuests.Add(quests[i], new QuestData());
            }
            availableTLQuests[quests[i]].Progress = int.Parse(quests[i+1]);
            availableTLQuests[quests[i]].EndTime = long.Parse(quests[i+2]);
        }
        if (null != OnTLQuestsUpdated)
        {
            OnTLQuestsUpdated(availableTLQuests, newQuest);
        }
    }

    /// <summary>
    /// Copies every current entry into the returned snapshot, sharing the same QuestData objects.
    /// It removes those keys from availableQuests and then empties availableTLQuests, so each
    /// message fully replaces the time-limited set.
    /// </summary>
    private Dictionary<string, QuestData> RemoveExpiredTLQuests() {
        var res = new Dictionary<string, QuestData>();
        foreach(var kvp in availableTLQuests) {
            res.Add(kvp.Key, kvp.Value);
            if (availableQuests.ContainsKey(kvp.Key)) {
                availableQuests.Remove(kvp.Key);
            }
        }
        availableTLQuests.Clear();
        return res;
    }

	public IEnumerator CheckQuestsCompletion () {
		if (Initialized) {
			yield return new WaitForSeconds(1f);
			string completedQuests = PlayerPrefs.GetString (PREF_QUESTS_KEY);
			// Iterates a copy because the dictionary can change during the yields. That is also
			// why the key is checked again before its progress is read.
			foreach( KeyValuePair<string,int> quest in new List<KeyValuePair<string,int>>( availableQuests ) ) {
				if (availableQuests.ContainsKey(quest.Key)
				    && availableQuests[quest.Key] >= QuestsConfig.Instance.GetQuestInfo(quest.Key).completionCount
				    && !completedQuests.Contains(quest.Key) ) {
					// Polls every half second so the completion popup is not stacked on one
					// already playing.
					while( UIStackManager.Instance.popupIsPlaying ){
						yield return new WaitForSeconds(0.5f);
					}
					QuestFinishedPopup.Present();
					completedQuests = completedQuests + quest.Key + ",";
					LogQuestCompletion(quest.Key);
				}
			}
			// Saved only after the loop, so keys appended during the loop are lost if the
			// coroutine stops before reaching this line.
			PlayerPrefs.SetString (PREF_QUESTS_KEY, completedQuests);
		}
	}
	public void ClaimReward( string questKey ) {
		// The claim is sent first, then the quest is dropped locally from both dictionaries
		// without waiting for a reply.
		GlobalRpcApi.SendClaimReward( Net.Peer, questKey );
		availableQuests.Remove (questKey);
        if (availableTLQuests.ContainsKey(questKey)) {
            availableTLQuests.Remove(questKey);
        }
	}
	
	protected override void NetworkInitialized(NetIncomingMessage msg) {
		base.NetworkInitialized(msg);
        
        RoomObjectBase[] objects = FindObjectsOfType<RoomObjectBase>();
        
        // Without a tutorial the camera just zooms to 1. With a tutorial it focuses on every
        // RoomObjectBase in the scene.
        if (null == TutorialController.Instance) {
            FarmCamera.Instance.Zoom = 1;
        } else{
            FarmCamera.Instance.ForceFocusOnObjects(objects, new Vector2(0.1f, 1));            
        }

        Action action = null;
        if (FarmClient.Instance.DailyLevel >= 0) {
            UIStackManager.Instance.RequestAction(gameObject, UIStackManager.EAction.DailyReward, false, true);
        } else {
            // When the daily reward popup is queued no action is set. Otherwise the camera flies
            // to the entrance once the screen hides, with the tutorial check made at that moment.
            action = () => { if (null == TutorialController.Instance) { FarmCamera.Instance.FlyToTheEntranceRoom(0.1f); } };
        }
        if( null == TransitionScreen.Instance ) {
            LoadingScreen.Hide(action);
        } else {
            TransitionScreen.Hide(action);
        }

        GridController.Instance.UpdateGrid(null);
    }

    public void ScheduleObjectNotifications() {
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        ScheduleObjectNotifications();
    }

	protected override void OnServerDisconnected (string reason) {
		base.OnServerDisconnected (reason);
		GridController.Instance.ClearCoridorVisuals ();
	}

	private void LogQuestCompletion(string questKey) {
		// The analytics event name depends on whether the key belongs to the configured
		// time-limited quests.
		string questKind = QuestsConfig.Instance.TimeLimitedQuests.ContainsQuest (questKey) ? 
			"Daily quest completed" : "Quest completed";
		ApplicationManager.Instance.AnalyticsApi.LogEvent (questKind, 
		                                                   new SerializableDictionary<string, object>{
			{"Quest name", questKey}
		});
	}
}
