using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Lidgren.Network;
using MelroLor;
using MelroLor.Analytics;
using MelroLor.InventoryEquip;
using MelroLor.Rpc;
using MelroLor.Rpc.Api;
using PNet;
using PNetC;
using PNetC.Transport.Lidgren;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class NetworkClient : MonoBehaviour
{
    protected static NetworkClient instance = null;
    public static NetworkClient Instance { get { return instance; } }

    protected abstract string ConfigKey { get; }
    protected UserContext context;
    public UserContext Context { get { return context ?? ( context = new UserContext() ); } }

    public bool Initialized { get; private set; }

    protected Dictionary<GlobalRpc, Action<NetIncomingMessage>> MessageHandlers = new Dictionary<GlobalRpc, Action<NetIncomingMessage>>();
    public Action OnNetworkInitialized;
    public Action OnUserInitialized;

    public ClientNetConfig Config;

    private void Awake()
    {
        if (null != instance)
        {
            Debug.LogError("Do not put more than one NetworkClient into one scene!");
            Destroy(instance);
        }

        instance = this;
        
        SubscribeToNetEvents();

        InitializeMessageHandlers();
    }

    private System.Collections.IEnumerator Start()
    {
        InitializeConfig();

        // HACK: There was a NullReferenceException in LocalRect property because
        //       EventSystems.Current wasn't initialized.
        //       There's supposedly also a race condition if both GUIs and
        //       server RPCs are coded to expect each other
        yield return new WaitForSeconds (0.3f);

        Debug.Log(String.Format("{0} connecting to {1}:{2}", Config.AppId, Config.Ip, Config.Port));
#if !UNITY_METRO
        PNetU.Net.Connect((ClientConfiguration)Config);
#endif
    }

    protected virtual void OnDestroy()
    {
        UnsubscribeFromNetEvents();
        if (instance == this)
        {
            instance = null;
        }
    }

    protected void InitializeConfig()
    {
        Config = ApplicationConfig.Instance.Networks[ConfigKey];
        var configHolder = FindObjectOfType<ConfigHolder>();
        if(configHolder != null)
        {
            Config.Ip = configHolder.ServerIp;
            Config.Port = configHolder.ServerPort;
            PlayerPrefs.SetInt("userid", configHolder.PlayerId);
        }
    }
        
    protected virtual void SubscribeToNetEvents()
    {
#if !UNITY_METRO
        PNetU.Net.OnFailedToConnect += OnFailedToConnectToServer;
        PNetU.Net.OnFailedToConnect += ApplicationManager.Instance.OnFailedToConnectToServer;
        PNetU.Net.OnConnectedToServer += OnConnectedToServer;
        PNetU.Net.OnRoomChange += OnRoomChange;
        PNetU.Net.OnDisconnectedFromServer += OnServerDisconnected;
        PNetU.Net.WriteHailMessage = WriteHailMessage;
        PNetU.Net.ProcessRPC += ProcessRpc;
#endif
    }

    protected virtual void UnsubscribeFromNetEvents()
    {
#if !UNITY_METRO
        if (instance == this && PNetU.Net.Peer != null)
        {
            PNetU.Net.OnFailedToConnect -= OnFailedToConnectToServer;
            PNetU.Net.OnFailedToConnect -= ApplicationManager.Instance.OnFailedToConnectToServer;
            PNetU.Net.OnConnectedToServer -= OnConnectedToServer;
            PNetU.Net.OnRoomChange -= OnRoomChange;
            PNetU.Net.OnDisconnectedFromServer -= OnServerDisconnected;
            PNetU.Net.OnDisconnectedFromServer -= ApplicationManager.Instance.OnDisconnect;
            PNetU.Net.WriteHailMessage = null;
            PNetU.Net.ProcessRPC -= ProcessRpc;
            PNetU.Net.Disconnect();
        }
#endif
    }

    protected virtual void OnConnectedToServer()
    {
        Debug.Log("Connected to server as " + PNetU.Net.PlayerId);
        PNetU.Net.OnDisconnectedFromServer += ApplicationManager.Instance.OnDisconnect;
    }

    protected virtual void OnServerDisconnected(string s)
    {
        var str = LocalizedStrings.Instance.GetString(s, LocalizedStrings.ELocale.None);
        str = String.IsNullOrEmpty(str) ? s : str;
        Debug.Log("Disconnected from server : " + str);
        if (String.Compare(s, "disconnecting") != 0)
        {
            if (ApplicationManager.Instance.GameState == EGameState.Raid)
            {
                RaidManager.Instance.StopRaidTimer();
                RaidClient.Instance.Context.SteeringRegistry.StopGame();
                RaidClient.Instance.Context.SteeringRegistry.Clear();
            }
            GridUtils.RemoveAllCorridors(Context);
            Context.Registry.Clear();
            UnsubscribeFromNetEvents();
        }
    }

    protected virtual void OnRoomChange(string s)
    {
        Debug.Log("server switched us to room " + s);
        PNetU.Net.FinishedRoomChange();
        var files = ConfigFilesManager.FilesHashes;
        GlobalRpcApi.SendSendConfigFile(PNetU.Net.Peer, files);
    }

    protected virtual void OnFailedToConnectToServer(string s)
    {
        UnsubscribeFromNetEvents();
    }

    protected virtual void WriteHailMessage(NetOutgoingMessage netOutgoingMessage)
    {
        netOutgoingMessage.Write(ApplicationConfig.Instance.ProtocolVersion);
    }

    protected virtual void ProcessRpc(byte b, NetIncomingMessage msg)
    {
        var rpc = (GlobalRpc)b;
        if(MessageHandlers.ContainsKey(rpc))
        {
            if(MessageHandlers[rpc] != null)
            {
                MessageHandlers[rpc](msg);
            }
            else
            {
                Debug.LogWarning("networkClient Global RPC '" + rpc + "' is known but hasn't any receiver");
            }
        }
        else
        {
            Debug.LogWarning("networkClient Unknown global RPC " + rpc);
        }
    }

    protected virtual void InitializeMessageHandlers()
    {
        MessageHandlers.Add(GlobalRpc.UserInitialization, UserInitialization);
        MessageHandlers.Add(GlobalRpc.NetworkInitialized, NetworkInitialized);
        MessageHandlers.Add(GlobalRpc.UpdateCharacterState, UpdateCharacterState);
        MessageHandlers.Add(GlobalRpc.UpdateResources, UpdateResources);
        MessageHandlers.Add(GlobalRpc.UpdateLevelTypes, UpdateLevelTypes);
        MessageHandlers.Add(GlobalRpc.ShowMessageBox, ShowMessageBox);
        MessageHandlers.Add(GlobalRpc.SendConfigFile, AcceptConfigFile);
        MessageHandlers.Add(GlobalRpc.StartTutorial, StartTutorial);
        MessageHandlers.Add(GlobalRpc.PurchaseCurrencyFailed, PurchaseCurrencyFailed);
        MessageHandlers.Add(GlobalRpc.UpdateEquipment, UpdateEquipment);
    }

    // USERS
    protected virtual void UserInitialization(NetIncomingMessage msg)
    {
        var tmp1 = msg.ReadInt16();
        var tmp2 = msg.ReadInt16();
        var ticks = msg.ReadInt64();
        TimeManager.CurrentServerTime = ticks + (long)TimeSpan.FromSeconds(PNetU.Net.Latency).TotalMilliseconds;
        Context.UserName = msg.ReadString();
        if (OnUserInitialized != null)
        {
            OnUserInitialized();
        }
    }

    protected virtual void ShowMessageBox(NetIncomingMessage msg)
    {
        if (null != TransitionScreen.Instance)
        {
            TransitionScreen.Hide(null);
        }
        else
        {
            LoadingScreen.Hide(null);
        }
        var key = msg.ReadString();
        var uiStackManager = FindObjectOfType<UIStackManager>();
        uiStackManager.ShowMessagePopup(LocalizedStrings.Instance.GetString(key, LocalizedStrings.ELocale.None), string.Empty, null);
    }

    // NETWORK
    protected virtual void NetworkInitialized(NetIncomingMessage msg)
    {
        Initialized = true;
        if(OnNetworkInitialized != null)
        {
            OnNetworkInitialized();
        }
    }

    // CHARACTER
    protected virtual void UpdateCharacterState(NetIncomingMessage msg)
    {
#if !UNITY_METRO
        Context.PlayerCharacter.OnDeserialize(msg);
#endif
    }

    // RESOURCE
    protected virtual void UpdateResources(NetIncomingMessage msg)
    {
#if !UNITY_METRO
        Context.Resources.OnDeserialize(msg);
#endif
    }

    // LEVELS
    protected virtual void UpdateLevelTypes(NetIncomingMessage msg)
    {
#if !UNITY_METRO
        var serializer = new DictionarySerializer<byte, byte>();
        serializer.OnDeserialize(msg);
        Context.TypeLevels = new Dictionary<EResearchType, byte>();
        foreach (var pair in serializer.dictionary)
        {
            Context.TypeLevels.Add((EResearchType)pair.Key, pair.Value);
        }
#endif
    }

    protected virtual void UpdateEquipment(NetIncomingMessage msg)
    {
        var serializer = new ObjectArraySerializer<EquipItem>();
        serializer.OnDeserialize(msg);
        foreach (var item in serializer.items)
        {
            Context.PlayerCharacter.InventoryManager.AddEquipItem(item.Id, item);
        }
    }

    public void ReconnectToFarm()
    {
        ApplicationManager.Instance.GameState = EGameState.Farm;
        Application.LoadLevel("Adventure");
    }

    //CONFIGS
    protected void AcceptConfigFile(NetIncomingMessage message)
    {
        var container = new ObjectArraySerializer<ConfigsInfo>();
        container.OnDeserialize(message);
        foreach (var info in container.items)
        {
            var fileName = info.FileName;
            var data = info.FileBytes;
            if (string.IsNullOrEmpty(fileName) || Path.IsPathRooted(fileName))
            {
                Debug.LogWarning("Config file skipped, invalid name: " + fileName);
                continue;
            }
            fileName = Application.persistentDataPath + Path.DirectorySeparatorChar + fileName;
            if (!IsInsideFolder(Application.persistentDataPath, fileName))
            {
                Debug.LogWarning("Config file skipped, outside of data folder: " + info.FileName);
                continue;
            }
            var directory = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(directory))
            {
                Debug.Log("create dir: " + directory);
                Directory.CreateDirectory(directory);
            }
            File.Delete(fileName);
            File.WriteAllBytes(fileName, data);
            Debug.Log(fileName + " downloaded");
            if ("Configs/strings.xml" == info.FileName)
            {
                using (var reader = ConfigFilesManager.GetConfigReader("Configs/strings.xml"))
                {
                    LocalizedStrings.Instance.InitFromXML(reader);
                }
            }
        }
        Debug.Log("Configs update - finished");
            
        var playerId = SystemInfo.deviceUniqueIdentifier;
        if(PlayerPrefs.HasKey("deviceid"))
        {
            var id = PlayerPrefs.GetString("deviceid");
            if(playerId != id)
            {
                var lastReportedId = PlayerPrefs.GetString("lastReportedId", string.Empty);
                if(lastReportedId != playerId)
                {
                    Debug.LogError("Player id unexpectedly changed");
                    ApplicationManager.Instance.AnalyticsApi.LogEvent("Device id changed", new Dictionary<string, object>
                        {
                            { "id", id }
                        });
                    PlayerPrefs.SetString("lastReportedId", playerId);
                }
                playerId = id;
            }
        }
        else
        {
            PlayerPrefs.SetString("deviceid", playerId);
        }
        var configHolder = FindObjectOfType<ConfigHolder>();
        if(configHolder != null)
        {
            playerId = configHolder.PlayerId + "@" + playerId;
        }
        Debug.Log("Logging as " + playerId);
        GlobalRpcApi.SendUserInitialization(PNetU.Net.Peer, playerId, TutorialController.Instance != null, ApplicationManager.Instance.FirstConnection);
        ApplicationManager.Instance.FirstConnection = false;
        ConfigFilesManager.RecalculateMD5s();
    }

    private static bool IsInsideFolder(string baseFolder, string path)
    {
        var root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }
        
    protected void StartTutorial(NetIncomingMessage msg)
    {
        var b = msg.ReadBoolean();
        if(b)
        {
            TutorialController.Init();
            TutorialController.Instance.StartTutorial(ApplicationManager.Instance.DisconnectedByNet);
            ApplicationManager.Instance.DisconnectedByNet = false;
        }
        TownManager.Instance.GetComponent<Reminders>().StartReminders();
    }
        
    protected void PurchaseCurrencyFailed(NetIncomingMessage msg)
    {
        var message = new StringSerializer();
        message.OnDeserialize(msg);
        Debug.LogError("Receipt validation failed with message: " + message.Value);
        var uiStackManager = FindObjectOfType<UIStackManager>();
        uiStackManager.ShowMessagePopup(LocalizedStrings.Instance.GetFormatString("receipt_failed", new object[]{ message.Value }), string.Empty, null);
    }
}
