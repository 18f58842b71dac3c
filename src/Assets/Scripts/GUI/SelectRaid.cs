/*
 * Builds a vertically scrolling level map: one button per bot level at alternating left and right
 * offsets, tiled background pieces behind them, and dotted curves linking consecutive buttons.
 * Init waits one frame, then fills the list, updates the star label, restores and scrolls to the
 * remembered level, and plays pop-in animations. The order matters: gainedStars is summed while
 * buttons are created, and the animation pass reads lastSelectedLevel. The selection lives in
 * selectedButton, changes through button click callbacks, and its level number is written to
 * PlayerPrefs on destroy and read back on the next Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelroLor;

public class SelectRaid:MonoBehaviour
{
	private const string dotSpriteName = "map_dot";

	[SerializeField]
	private UIPanel scrollablePanel;
	[SerializeField]
	private UIGrid backgroundsGrid;
	[SerializeField]
	private GameObject levelButtonPrefab;
	[SerializeField]
	private GameObject backgroundPrefab;
	[SerializeField]
	private UIAtlas dotAtlas;
	[SerializeField]
	private UILabel totalStarsLabel;

	private List<UIWidget> levelButtons = new List<UIWidget>();
	private GameObject selectedButton;
	private Transform scrollableTransform;

	/// <summary>
	/// Scale factor relative to a 508-unit reference panel width, e.g. a 762-wide panel gives 1.5;
	/// applied to button positions, scales and tween targets.
	/// </summary>
	private float koeff = 1.0f;
	public AnimationCurve SizeOfTime;
	public float AnimationInterval = 0.03f;
	public float ForwardAnimationSpeed = 0.15f;
	public float ReverseAnimationSpeed = 0.15f;
	
	private int lastSelectedLevel;
	private int buttonHeight;
	private int gainedStars;
	/// <summary>
	/// Incremented by every PlayObjectAnimation call and never reset, so each animation starts
	/// AnimationInterval later than the one before, e.g. the tenth waits 0.3 s at the default 0.03.
	/// </summary>
	private int animationCounter;

	private Transform dotsRoot;

	void Start()
	{
		StartCoroutine(Init());
	}
	private IEnumerator Init()
	{
		// Waits one frame before reading the panel width and clip region.
		yield return null;
		scrollableTransform = scrollablePanel.transform;
		koeff = scrollablePanel.width/508.0f;
		FillInList();
		UpdateStarsUI();
		SelectLastLevel();
		PlayAnimation();
	}
	private void UpdateStarsUI()
	{
		// Three stars per level, e.g. 12 levels give 36.
		int totalStars = BotsConfig.BotLevelsCount()*3;
		totalStarsLabel.text = string.Format("{0} / {1}",gainedStars,totalStars);
	}
	private void FillInList()
	{
		int numberOfBotLevels = BotsConfig.BotLevelsCount();
		// The first tile is added up front because its height is the measure for adding more
		// tiles.
		ExtendBackground();
		int backgroundHeight = backgroundsGrid.GetChild(0).GetComponent<UIWidget>().height;
		int heightOffset = 0;

		for (int i = 0; i < numberOfBotLevels; i++)
		{
			CreateLevelButton(i);
			if(buttonHeight == 0)
			{
				buttonHeight = levelButtons[i].height;
			}
			// heightOffset sums vertical gaps between consecutive buttons; when the gaps plus one
			// button height exceed a tile, a tile is added and the sum resets. E.g. tile 1000,
			// button 150, gaps 200: after five gaps 1000+150 > 1000 adds a tile.
			if(i>0)
			{
				heightOffset += Mathf.Abs(Mathf.CeilToInt(levelButtons[i].transform.localPosition.y - levelButtons[i-1].transform.localPosition.y));
			}
			if(heightOffset+buttonHeight > backgroundHeight)
			{
				ExtendBackground();
				heightOffset = 0;
			}
		}
		// Skips the final tile and AdjustGrid, which reads child 0, when the grid has no tiles.
		if(backgroundsGrid.GetChildList().Count == 0)
		{
			return;
		}
		// Adds one tile beyond the loop, then AdjustGrid finishes layout at the end of the frame.
		ExtendBackground();
		StartCoroutine(AdjustGrid());
	}
	private void SelectLastLevel()
	{
		// A missing or out-of-range saved level falls back to 0.
		lastSelectedLevel = PlayerPrefs.GetInt("lastBotLevel",0);
		if(lastSelectedLevel < 0 || lastSelectedLevel > levelButtons.Count-1)
		{
			lastSelectedLevel = 0;	
		}
		LevelButton lb = levelButtons[lastSelectedLevel].GetComponent<LevelButton>();
		// Buttons for levels without bot info are disabled; they are not selected or scrolled to,
		// and selectedButton stays null.
		if(!lb.isEnabled)
		{
			return;
		}
		selectedButton = lb.gameObject;
		if(!scrollablePanel.IsFullyVisible(selectedButton.GetComponent<UIWidget>()))
		{
			ScrollToSelected();
		}
	}
	private void ScrollToSelected()
	{
		float selectedY = selectedButton.transform.localPosition.y;
		int selectedHeight = selectedButton.GetComponent<UIWidget>().height;
		var scroll = scrollablePanel.GetComponent<UIScrollView>();
		// Moves content by minus the button's y plus two button heights, e.g. y -1200 and height
		// 150 move it by 1500.
		scroll.MoveRelative(new Vector3(0, -selectedY + selectedHeight*2, 0)); 
	}
	private void PlayAnimation()
	{
		for(var i = 0; i < levelButtons.Count; i++)
		{
			// Buttons already in view or past the remembered level are shrunk to zero and popped
			// in; the rest keep their scale.
			bool visible = scrollablePanel.IsVisible(levelButtons[i]) || i>lastSelectedLevel;
			if(visible)
			{
				levelButtons[i].transform.localScale = Vector3.zero;

				// The remembered level's animation presses its button when done, provided a
				// selection was made.
				if(lastSelectedLevel == i)
				{
					// Play last unlocked level animation
					StartCoroutine(PlayObjectAnimation(levelButtons[i].gameObject, new EventDelegate(() =>
						{
							if(null != selectedButton)
							{
								selectedButton.GetComponent<LevelButton>().IsPressed = true;
							}
						})));
				}
				else
				{
					// Play all other buttons animation
					StartCoroutine(PlayObjectAnimation(levelButtons[i].gameObject));
				}

				
			}
			if(i < levelButtons.Count-1)
			{
				// The curve to the next button animates only when this button does.
				DrawDottedLine(levelButtons[i].gameObject, levelButtons[i+1].gameObject, i, visible); 
			}
		}
	}
	private IEnumerator PlayObjectAnimation(GameObject animatedObject, EventDelegate animationFinished = null) 
	{
		animationCounter++;
		// The delay grows with the shared counter, staggering all buttons and dots.
		yield return new WaitForSeconds(AnimationInterval*animationCounter);
		var forwardTweener = animatedObject.AddComponent<TweenScale>();
		forwardTweener.enabled = false;
		forwardTweener.animationCurve = SizeOfTime;
		forwardTweener.from = Vector3.zero;
		// Two-stage pop: this tween grows from zero to 125% of the koeff scale, and on finish a
		// second TweenScale shrinks it back to koeff.
		forwardTweener.to = Vector3.one * koeff * 1.25f;
		forwardTweener.duration = ForwardAnimationSpeed;
		forwardTweener.enabled = true;
		forwardTweener.AddOnFinished(() =>
		                             {
			var reverseTweener = animatedObject.AddComponent<TweenScale>();
			reverseTweener.enabled = false;
			reverseTweener.animationCurve = SizeOfTime;
			reverseTweener.from = Vector3.one * koeff * 1.25f;
			reverseTweener.to = Vector3.one * koeff;
			reverseTweener.duration = ReverseAnimationSpeed;
			reverseTweener.enabled = true;
			reverseTweener.PlayForward();
			// The completion callback is attached only to the second tween, so it fires after the
			// full pop.
			if(animationFinished != null)
			{
				reverseTweener.AddOnFinished(animationFinished);
			}
		});
		forwardTweener.PlayForward();
	}
	private void ExtendBackground()
	{
		var newBackground = Instantiate(backgroundPrefab) as GameObject;
		var backTransform = newBackground.transform;
		backTransform.parent = backgroundsGrid.transform;
		backTransform.localScale = Vector3.one;
		var newBGWidget = newBackground.GetComponent<UIWidget>();
		// Tiles match the panel width rounded up.
		newBGWidget.width = Mathf.CeilToInt(scrollablePanel.width);
	}
	private IEnumerator AdjustGrid()
	{
		yield return new WaitForEndOfFrame();
		var defaultBG = backgroundsGrid.GetChild(0).GetComponent<UIWidget>();
		// Cell height is 6 less than a tile, so neighbouring tiles overlap by 6 units.
		backgroundsGrid.cellHeight = defaultBG.height-6;
		backgroundsGrid.Reposition();
		Transform topRestriction = scrollableTransform.FindChild("TopRestriction");
		// A copy of TopRestriction is placed one button height beyond the last button, the sign
		// following its y so a negative y goes further down, and anchored there as the bottom
		// marker for the scroll bounds.
		Transform bottomRestriction = Instantiate(topRestriction) as Transform;
		bottomRestriction.name = "BottomRestriction";
		bottomRestriction.parent = scrollableTransform;
		bottomRestriction.localScale = Vector3.one;
		Transform lastButton = levelButtons[levelButtons.Count-1].transform;
		Vector3 pos = lastButton.localPosition;
		pos.y += Mathf.Sign(pos.y)*buttonHeight;
		bottomRestriction.localPosition = pos;
		bottomRestriction.GetComponent<UIWidget>().SetAnchor(lastButton.gameObject, 0, 0, 0, -buttonHeight);
		// Backgrounds are switched off only around the ManualScrollView bound and position
		// updates.
		backgroundsGrid.gameObject.SetActive(false);
		scrollablePanel.GetComponent<ManualScrollView>().UpdateBounds();
		scrollablePanel.GetComponent<ManualScrollView>().UpdatePosition();
		backgroundsGrid.gameObject.SetActive(true);
	}
	private void CreateLevelButton(int levelNumber)
	{
		var levelButton = Instantiate(levelButtonPrefab) as GameObject;
		levelButton.name = "Level"+levelNumber;
		var newTransform = levelButton.transform;
		newTransform.parent = scrollableTransform;
		var newButtonWidget = levelButton.GetComponent<UIWidget>();
		float panelRight = scrollablePanel.finalClipRegion.x;
		float buttonWidth = newButtonWidget.width;
		// Even levels get x between 150*koeff left of the clip centre and half a button width left
		// of it; odd levels mirror this on the right. E.g. centre 0, width 200, koeff 1: even in
		// [-150,-100], odd in [100,150].
		float fromPanelRightToLeftBoundary = panelRight-150.0f * koeff;
		float leftBoundary = panelRight-buttonWidth/2;
		float rightBoundary = panelRight+buttonWidth/2;
		float fromPanelRightToRightBoundary = panelRight+150.0f * koeff;
		float xOffset = levelNumber%2 == 0 ? Random.Range(fromPanelRightToLeftBoundary, leftBoundary) : Random.Range(rightBoundary, fromPanelRightToRightBoundary);
		// y starts at 400 and drops 200*koeff per level, with ±40 jitter except level 0; e.g.
		// koeff 1, level 3 gives -200±40.
		float yOffset = 400-koeff*200*levelNumber + (levelNumber>0?Random.Range(-40.0f,40.0f):0);
		newTransform.localPosition = new Vector3(xOffset,yOffset,0);
		newTransform.localScale = Vector3.one * koeff;

		var buttonScript = levelButton.GetComponent<LevelButton>();
		// Odd levels sit on the right, so their info is flipped.
		if(levelNumber%2 > 0)
		{
			buttonScript.FlipInfo();
		}
		buttonScript.LevelNumber = levelNumber;
		buttonScript.OnButtonClicked += OnSelectedButtonChanged;

		var botInfo = FarmClient.Instance.Context.GetBotInfo(BotsConfig.GetDungeonByLevel(levelNumber));
		// A level counts as completed when the context holds bot info for its dungeon; only those
		// buttons are enabled and add their best stars.
		var isDungeonCompleted = botInfo != null;

		buttonScript.isEnabled = isDungeonCompleted;
		if(isDungeonCompleted)
		{
			var clearLevelInfo = botInfo as BotInfo;
			buttonScript.BotInfo = clearLevelInfo;
			gainedStars += clearLevelInfo.BestStars;
		}
		levelButtons.Add(newButtonWidget);
	}
	private void DrawDottedLine(GameObject start, GameObject end, int currentLevel, bool animate)
	{
		if(null == dotsRoot)
		{
			var drGO = new GameObject("DotsRoot");
			dotsRoot = drGO.transform;
			dotsRoot.parent = scrollableTransform;
			dotsRoot.localPosition = Vector3.zero;
			dotsRoot.localScale = Vector3.one;
			drGO.layer = scrollablePanel.gameObject.layer;
		}
		var startPoint = start.transform.localPosition;
		var endPoint = end.transform.localPosition;
		// Quadratic Bézier control point: the midpoint pushed 100 units right for odd indices and
		// left for even ones.
		var controlPoint = Vector3.Lerp(startPoint, endPoint, 0.5f) + new Vector3(100 * (currentLevel%2 > 0 ? 1 : -1),0,0);

		var numberOfDots = 10;
		for(var i = 0; i < numberOfDots; i++)
		{
			// t runs 0 to 1 in nine steps, so the first and last dots sit on the two button
			// centres.
			float t = (float)i/(float)(numberOfDots-1);
			float oneMinusT = (1.0f - t);
			var currentPos = oneMinusT*oneMinusT*startPoint + 2.0f*oneMinusT*t*controlPoint + t*t*endPoint;

			var newDot = new GameObject("dot");
			UISprite dotSprite = newDot.AddComponent<UISprite>();
			dotSprite.atlas = dotAtlas;
			dotSprite.spriteName = dotSpriteName;
			dotSprite.depth = 1;
			dotSprite.MakePixelPerfect();
			newDot.layer = scrollablePanel.gameObject.layer;
			newDot.transform.parent = dotsRoot;
			newDot.transform.localPosition = currentPos;
			// Animated dots start at zero and pop in on the shared stagger; the rest appear at
			// koeff scale.
			newDot.transform.localScale = animate ? Vector3.zero : Vector3.one*koeff;
			if(animate)
			{
				StartCoroutine(PlayObjectAnimation(newDot));
			}
		}
	}
	private void OnSelectedButtonChanged(GameObject go)
	{
		// Ignores release events (a non-null button not pressed) and re-clicks on the current
		// selection; otherwise unpresses the old button and stores the new one, which may be null.
		if((null != go && !go.GetComponent<LevelButton>().IsPressed) || selectedButton == go)
		{
			return;
		}
		if(null != selectedButton)
		{
			selectedButton.GetComponent<LevelButton>().IsPressed = false;
		}
		selectedButton = go;
	}
	private void OnDestroy()
	{
		if(null != selectedButton)
		{
			// The saved value is what SelectLastLevel reads on the next Init.
			PlayerPrefs.SetInt("lastBotLevel",selectedButton.GetComponent<LevelButton>().LevelNumber);
		}
	}
}
