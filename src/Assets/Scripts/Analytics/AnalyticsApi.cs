/*
 * Sends game analytics to two backends, Facebook app events and Flurry. Init starts the Facebook
 * SDK, which reports back through a callback, and starts the Flurry session directly. Facebook
 * receives events only after that callback has fired, while Flurry receives every logged event.
 * Raid events are also filtered by game state before they reach LogEvent.
 */
using System.Collections.Generic;
using MelroLor;
using UnityEngine;

public class AnalyticsApi
{
    /// <summary>
    /// Set only by the Facebook init callback; until then LogEvent skips Facebook and logs a
    /// warning.
    /// </summary>
    bool fbInitialized = false;

    public void Init()
    {
        FB.Init(onFacebookInitComplete,
                ApplicationConfig.Instance.FacebookAppId,
                true, true, true, false, true, onHideUnity);

        string protocolVersion = ApplicationConfig.Instance.ProtocolVersion;

        FlurryAgent.SetAppVersion(protocolVersion);
        FlurryAgent.StartSession (ApplicationConfig.Instance.FlurryAppKeyAndroid);
    }

    public void LogEvent(string eventName, Dictionary<string, object> eventParams = null)
    {
        if (fbInitialized)
        {
            FB.AppEvents.LogEvent(eventName, null, eventParams);
        }
        else 
        {
            Debug.LogWarning("Trying to send event while FB is uninitialized: " + eventName);
        }
        FlurryAgent.LogEvent (eventName, eventParams);
    }

    /// <summary>
    /// Drops the event while a tutorial is active or when there is no raid client. Dungeon test
    /// raids get a "Test " prefix, so they are reported under separate event names.
    /// </summary>
    public void LogRaidEvent(string eventName, Dictionary<string, object> eventParams = null)
    {
        if (null == TutorialController.Instance && null != RaidClient.Instance)
        {
            if (RaidClient.Instance.IsDungeonTest)
            {
                LogEvent("Test " + eventName, eventParams);
            }
            else
            {
                LogEvent(eventName, eventParams);
            }
        }
    }

    public void LogTimedEvent(string eventName, bool timed, Dictionary<string, object> eventParams = null)
    {
        FlurryAgent.LogTimedEvent(eventName, timed, eventParams);
    }

    private void onFacebookInitComplete()
    {
        FB.ActivateApp();
        fbInitialized = true;
    }
     
    private void onHideUnity(bool isGameShown)
    {
        
    }
    
    ~AnalyticsApi()
    {
        FlurryAgent.Dispose();
    }
}
