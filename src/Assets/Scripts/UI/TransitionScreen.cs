using System;
using UnityEngine;

/// <summary>
/// Script to handle loading screen.
/// </summary>
public class TransitionScreen : MonoBehaviour 
{
    /// <summary>
    /// Next instance that will be displayed after current one fades out.
    /// </summary>
    private static TransitionScreen nextInstance;

	private static TransitionScreen staticInstance = null; //Only uses one.

	public event Action OnShow;
	public event Action OnHide;

    private static bool subscribed = false;
        
    private bool showing = false;
    private bool hiding = false;
    
    [SerializeField]
    private UILabel transitionLoadingLabel;

    
    [SerializeField]
    private GameObject loadingModel;

    [SerializeField]
    private GameObject logo;

	public static TransitionScreen Instance 
    {
		get
		{
			return staticInstance ;
		}
	}
	
	void Awake()
	{

        DontDestroyOnLoad(this);

        if (!subscribed)
        {
            AnimationEvent showEvent = new AnimationEvent();
            showEvent.time = animation["Show"].clip.length;
            showEvent.functionName = "AnimationShowFinished";
            animation["Show"].clip.AddEvent(showEvent);

            AnimationEvent hideEvent = new AnimationEvent();
            hideEvent.time = animation["Hide"].clip.length;
            hideEvent.functionName = "AnimationHideFinished";
            animation["Hide"].clip.AddEvent(hideEvent);

            subscribed = true;
        }

        if(ApplicationManager.DeviceType == EDeviceType.Phone) {
            transitionLoadingLabel.fontSize = 40;
            loadingModel.transform.localPosition = new Vector3(0, 0, 2.6f);
            logo.transform.localPosition = new Vector3(0, 0, 2.5f);
        }
	}

	/// <summary>
	/// Show a Loading screen with actions to perform while loading and then when loading is done.
	/// </summary>
	/// <param name="loadingAction">Loading action will be performed when loading is completed.</param>
	public static void ShowAndHideAfter(Action loadingAction = null, Action hidingAction = null)
	{
		Show(() => { if(loadingAction != null) loadingAction(); Hide(hidingAction); });
	}

    /// <summary>
    /// Instantiate a TransitionScreen.
    /// </summary>
    /// <returns>A TransitionScreen fresh instance.</returns>
    public static TransitionScreen Instantiate()
    {
        return (Instantiate(Resources.Load("Prefabs/UI/Loading/TransitionScreen")) as GameObject).GetComponentInChildren<TransitionScreen>();
    }

    public static void Show(Action loadingAction)
    {

		if(null == staticInstance)
		{
            staticInstance = Instantiate();
            staticInstance.DoLoading();
		}
	
		if(staticInstance.hiding)
		{
            if(null == nextInstance)
            {
                nextInstance = Instantiate();
                nextInstance.gameObject.SetActive(false); //Disable it for now.
            }
            nextInstance.OnShow += loadingAction;
		}
        else if(staticInstance.showing)
        {
            staticInstance.OnShow += () => loadingAction();
        }
        else
        {
            loadingAction();
        }
    }

    /// <summary>
    /// Hide the current TransitionScreen.
    /// </summary>
    /// <param name="hidingAction">The hiding action. It will be executed after the screen is hidden.</param>
    public static void Hide(Action hidingAction = null)
    {
        if (null != staticInstance)
        {
            if (!staticInstance.showing && !staticInstance.hiding)  //Nothing should be going on right now.
            {
                staticInstance.HideAndDestroy();
            }
            // if it's currently showing then the opening animation is not done
            // so we wait for the show animation to finish before beginning the hide animation
            else if (staticInstance.showing)  
            {
                staticInstance.OnShow += () => Hide();
            }


            staticInstance.transitionLoadingLabel.gameObject.SetActive(false);
            staticInstance.OnHide += hidingAction;
        }   
    }
    
    public void DoLoading()
    {
		showing = true;
		animation.Play("Show");
        camera.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, camera.farClipPlane));
	}

    public void HideAndDestroy()
    {
        hiding = true;
        animation.Play("Hide");
        camera.ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, camera.farClipPlane));
    }

    private void AnimationShowFinished()
    {
        staticInstance.transitionLoadingLabel.gameObject.SetActive(true);
        showing = false;
        if (OnShow != null)
        {
            OnShow();
        }
        
    }

    private void AnimationHideFinished()
    {
        hiding = false;
		if (OnHide != null)
			OnHide();

		Destroy(gameObject);
        staticInstance = nextInstance;
        if(null != nextInstance)
        {
            staticInstance.gameObject.SetActive(true);
            staticInstance.DoLoading();
            nextInstance = null;
        }
    }
}
