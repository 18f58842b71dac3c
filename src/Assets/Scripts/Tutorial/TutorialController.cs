/*
 * Keeps one persistent object that drives the tutorial. Init creates it. StartTutorial either
 * begins a fresh BuyMonsterTutorial or finishes a pending defence or raid tutorial. FinishTutorial
 * reports a username to the server, turns scene input back on and destroys the object. While a
 * tutorial runs, OnLevelWasLoaded finds the scene's UI stack and touch controller again and
 * switches touch input off.
 */
using UnityEngine;
using System;
using System.Collections;
using MelroLor;
using MelroLor.Rpc.Api;

public class TutorialController : MonoBehaviour
{
    private static TutorialController instance = null;
    protected TutorialBase currentTutorial;

    public UIStackManager UIManager;

    public PPTouchController SceneTouchController;

    public static TutorialController Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Creates the object only once, and later calls keep the existing instance, so Instance stays
    /// null until Init has run.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("TutorialController");
            instance = go.AddComponent<TutorialController>();
        }
    }

    public TutorialBase CurrentTutorial
    {
        get
        {
            return currentTutorial;
        }
        // Assigning a new tutorial destroys the previous tutorial component at once, so only the
        // latest one stays on the object.
        set
        {
            if (currentTutorial != null)
            {
                DestroyImmediate(currentTutorial);
            }
            currentTutorial = value;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    #region Tutorial main functions

    public void StartTutorial(bool reset = false)
    {
        if (currentTutorial == null || reset)
        {
            //Start new tutorial.
            StartNewTutorial();
        }
        else
        {
            ContinueTutorial();
        }

    }

    private void StartNewTutorial()
    {
        // Clears the saved quest state before any new run, the skip path included.
        PlayerPrefs.SetString(FarmClient.PREF_QUESTS_KEY, string.Empty);

        ConfigHolder config = GameObject.FindObjectOfType<ConfigHolder>();
        if (config != null && config.SkipTutorial)
        {
            OnLevelWasLoaded(Application.loadedLevel);
            // On the skip path, Range(0, 999) on ints gives 0 to 998, padded to three digits, so 7
            // gives Skipper007.
            FinishTutorial(string.Format("Skipper{0:D3}", UnityEngine.Random.Range(0, 999)));
        }
        else
        {
            LogTutorialEvent("start");
            CurrentTutorial = gameObject.AddComponent<BuyMonsterTutorial>();
            // Called directly because the current scene is already loaded, so touch input is
            // switched off for the first scene as well.
            OnLevelWasLoaded(Application.loadedLevel);
        }
    }

    private void ContinueTutorial()
    {
        if (currentTutorial is DefenceTutorial)
        {
            (currentTutorial as DefenceTutorial).FinishTutorial();
        }
        else if (currentTutorial is RaidTutorial)
        {
            (currentTutorial as RaidTutorial).FinishTutorial();
        }
    }

    public void FinishTutorial(string username)
    {
        // Cleared without destroying the component, unlike assigning through CurrentTutorial.
        currentTutorial = null;

        GlobalRpcApi.SendFinishTutorial(PNetU.Net.Peer, username);
        if (SceneTouchController != null)
        {
            SceneTouchController.EnableInput(true);
        }
        
        DestroyImmediate(gameObject);

        PlayerPrefs.SetString("first_launch", DateTime.Now.ToString());

        LogTutorialEvent("finish");

        FarmCamera.Instance.FlyToTheEntranceRoom(.3f);

        NetworkClient.Instance.StartCoroutine(RegisterForRemoteNotificationCoroutine());
    }

    private static IEnumerator RegisterForRemoteNotificationCoroutine()
    {
        yield return new WaitForSeconds(3f);
    }

    #endregion

    #region Helpers
    /// <summary>
    /// Unity calls this after each scene load, so the UI references always point at the newly
    /// loaded scene and its input starts disabled.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        UIManager = GameObject.FindObjectOfType<UIStackManager>();
        SceneTouchController = GameObject.FindObjectOfType<PPTouchController>();
        if (SceneTouchController != null)
        {
            SceneTouchController.EnableInput(false);
        }
    }

    public void LogTutorialEvent(string eventNameEnding)
    {
        string eventName = "Tutorial " + eventNameEnding;
        ApplicationManager.Instance.AnalyticsApi.LogEvent(eventName, null);
    }
    #endregion
}
