/*
 * Drives the raid screen on top of the UIStackManager window stack. It registers the fade,
 * level-end and result windows, routes raid actions (surrender, find next, commit, exit) through
 * HandleRequest, and reacts to RaidClient events for progress, stars and find-next approval. Each
 * raid starts from OnShowRaidActions. Test and bot dungeons go straight to CommitAttackLocally
 * behind the transition screen. Other raids show the matching popup and commit once NetworkClient
 * initializes. The commitPressed and committed flags let each commit step run at most once per
 * instance, and findNextCounter feeds the bucket logged when the raid starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaidUIManager : UIStackManager
{
		public RaidUIManager()
		{
		}
		
		protected override void Start()
		{
				base.Start();
				// Player buttons start hidden. The surrender button appears once RaidManager
				// raises OnJumpedOut, and never during a tutorial.
				EnablePlayerButtons(false);
				RaidManager.Instance.OnJumpedOut += () => EnablePlayerButtons(true);
				progressLabel.text = MelroLor.LocalizedStrings.Instance.GetFormatString("raid_progress_format", new object[] { "0" });
				AddWindow(UIStackManager.EAction.FadeInFadeOut, FadeInFadeOutObject, false);
				AddWindow(UIStackManager.EAction.LevelEnd, EndLevelObject, false);
				AddWindow(UIStackManager.EAction.ShowGameResultPopup, GameResultPopup, false);
				RaidClient.Instance.OnShowRaidActions += (int paperAmount, int paintAmount, int medalsWinAmount, int medalsLoseAmount, bool isDungeonTest, bool isBotDungeon, Dictionary<MelroLor.EDungeonObjectType, int[]> monsters) =>
				{
						RaidClient.Instance.OnNetworkInitialized += () =>
						{
								PreparePreviewCamera();
								ShowSkillsHUD();
								RaidManager.Instance.FoldUpBeforeRaid();
						};
						// Test and bot dungeons skip matchmaking: input is turned off and the
						// attack is committed locally as soon as the transition screen has hidden.
						// Other raids show the matching popup and wait for NetworkClient to
						// initialize.
						if (isDungeonTest || isBotDungeon)
						{
								RaidClient.Instance.OnNetworkInitialized += () =>
								{
										UnityEngine.Object.FindObjectOfType<AdventureTouchController>().EnableInput(false);
										TransitionScreen.Hide(() =>
										{
												CommitAttackLocally();
												StartCoroutine(RaidManager.Instance.AppearingAnimation());
										});
								};
						}
						else
						{
								// The popup is kept so CloseMatchingPopup can hide it after a
								// commit or a find-next.
								matchingPopup = ShowWindow(MatchingObject, UIStackManager.EAction.Close, null, true);
								// hideLoadingAndCommitAttack detaches itself, so this subscription
								// fires once.
								NetworkClient.Instance.OnNetworkInitialized += hideLoadingAndCommitAttack;
						}
				};
				RaidClient.Instance.OnProgressUpdated += UpdateProgress;
				RaidClient.Instance.OnFindNextApproved += FindNextApproved;
				SoundManager.Instance.PlayMusic("Raid/582382_Over-the-Hills", true);
		}
		
		/// <summary>
		/// Returns a GameObject only for the result popup and for actions passed to the base class;
		/// the raid actions handled here return null.
		/// </summary>
		protected override UnityEngine.GameObject HandleRequest(UnityEngine.GameObject gameObject, UIStackManager.EAction requestedAction, AnimatedOverlay.AnimationFinished callback)
		{
				GameObject result = null;
				switch (requestedAction)
				{
				case UIStackManager.EAction.Close:
						HideLastWindow(callback);
						break;
				case UIStackManager.EAction.RaidSurrender:
				{
						Dictionary<string, object> parameters = new Dictionary<string, object>();
						// LatestStars is logged and then decides the sound: any star plays the
						// victory sound, none plays the fail sound.
						parameters.Add("Stars amount", RaidClient.Instance.LatestStars);
						ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid surrender", parameters);
						MelroLor.Rpc.Api.GlobalRpcApi.SendRaidSurrender(PNetU.Net.Peer);
						SurrenderLocally();
						if (RaidClient.Instance.LatestStars > 0)
						{
								SoundManager.Instance.PlaySound("Raid/Events/vicotry", 0f, null, false, 0f);
						}
						else
						{
								SoundManager.Instance.PlaySound("Raid/Events/fail", 0f, null, false, 0f);
						}
						break;
				}
				case UIStackManager.EAction.FindNextEnemy:
						FindNext();
						break;
				case UIStackManager.EAction.CommitAttack:
						// The input blocker goes up before committing; hideLoadingAndCommitAttack
						// takes it down again once the network is ready.
						inputBlockerCollider.SetActive(true);
						CommitAttack();
						break;
				case UIStackManager.EAction.ExitRaid:
						inputBlockerCollider.SetActive(true);
						MelroLor.Rpc.Api.GlobalRpcApi.SendGoToFarm(PNetU.Net.Peer);
						TransitionScreen.Show(() => MelroLor.Rpc.Api.GlobalRpcApi.SendGoToFarm(PNetU.Net.Peer));
						break;
				case UIStackManager.EAction.ShowGameResultPopup:
						result = ShowHideAnimatedPopup(UIStackManager.EAction.ShowGameResultPopup, null);
						break;
				default:
						result = base.HandleRequest(gameObject, requestedAction, callback);
						break;
				}
				return result;
		}
		
		/// <summary>
		/// commitPressed makes repeated presses do nothing. The commit RPC is sent only from the
		/// callback, after the transition screen is fully shown, with the timer stopped and touch
		/// input off.
		/// </summary>
		public void CommitAttack()
		{
				if (!commitPressed)
				{
						commitPressed = true;
						RaidManager.Instance.StopRaidTimer();
						UnityEngine.Object.FindObjectOfType<AdventureTouchController>().EnableInput(false);
						TransitionScreen.Show(() => MelroLor.Rpc.Api.GlobalRpcApi.SendCommitAttack(PNetU.Net.Peer));
				}
		}
		
		/// <summary>
		/// Runs once per matchmade raid: it closes the matching popup, commits locally after the
		/// transition screen hides, and lowers the input blocker.
		/// </summary>
		private void hideLoadingAndCommitAttack()
		{
				NetworkClient.Instance.OnNetworkInitialized -= hideLoadingAndCommitAttack;
				CloseMatchingPopup();
				TransitionScreen.Hide(CommitAttackLocally);
				inputBlockerCollider.SetActive(false);
		}
		
		public void CommitAttackLocally()
		{
				// committed keeps the start event and the appearing animation from running twice,
				// whichever path reaches here first.
				if (!committed)
				{
						LogStartRaidEvent();
						committed = true;
						if (!RaidManager.Instance.RaidTimerIsOn)
						{
								RaidManager.Instance.StopRaidTimer();
						}
						StartCoroutine(RaidManager.Instance.AppearingAnimation());
				}
		}
		
		private void LogStartRaidEvent()
		{
				// XP counts as full when its resource has no capacity left.
				bool fullXp = 0 == NetworkClient.Instance.Context.Resources[MelroLor.EResourceType.XP].AvailableCapacity;
				int heroLevel = NetworkClient.Instance.Context.PlayerCharacter.CharacterLevel;
				if (fullXp)
				{
						Dictionary<string, object> fullXpParameters = new Dictionary<string, object>();
						fullXpParameters.Add("Hero level", heroLevel);
						ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid started with full XP", fullXpParameters);
				}
				Dictionary<string, object> parameters = new Dictionary<string, object>();
				parameters.Add("Hero level", heroLevel);
				parameters.Add("Full Xp", fullXp);
				parameters.Add("Find Next number", GetCounterInterval(findNextCounter));
				ApplicationManager.Instance.AnalyticsApi.LogRaidEvent("Raid started", parameters);
		}
		
		/// <summary>
		/// Buckets the find-next count for analytics. For example, 6 gives "5-7", 50 gives "41-50",
		/// 51 gives "50+", and 0 or any negative value gives "0".
		/// </summary>
		private string GetCounterInterval(int value)
		{
				if (value > 0 && value <= 2)
				{
						return "1-2";
				}
				if (value > 2 && value <= 4)
				{
						return "3-4";
				}
				if (value > 4 && value <= 7)
				{
						return "5-7";
				}
				if (value > 7 && value <= 10)
				{
						return "8-10";
				}
				if (value > 10 && value <= 15)
				{
						return "11-15";
				}
				if (value > 15 && value <= 20)
				{
						return "16-20";
				}
				if (value > 20 && value <= 30)
				{
						return "21-30";
				}
				if (value > 30 && value <= 40)
				{
						return "31-40";
				}
				if (value > 40 && value <= 50)
				{
						return "41-50";
				}
				if (value > 50)
				{
						return "50+";
				}
				return "0";
		}
		
		/// <summary>
		/// Stops the timer and the raid, then flags the surrender so RaidManager can tell it apart
		/// from other endings.
		/// </summary>
		public void SurrenderLocally()
		{
				RaidManager.Instance.StopRaidTimer();
				RaidManager.Instance.StopRaid();
				RaidManager.Instance.HasSurrenderedLocally = true;
		}
		
		/// <summary>
		/// Compares the find-next cost with the player's resource. If the player is short, only the
		/// shortfall is converted to premium: for example, cost 500 with 300 held converts 200. The
		/// popup's confirm checks gold against that price. allowFindNextForPremium records which
		/// path was taken so FindNextApproved can pass it back to the server.
		/// </summary>
		public void FindNext()
		{
				int cost = RaidClient.Instance.Context.GetFindNextCost();
				if (cost > RaidClient.Instance.Context.Resources[MelroLor.UserContext.FIND_NEXT_RESOURCE].CurValue)
				{
						int missing = cost - RaidClient.Instance.Context.Resources[MelroLor.UserContext.FIND_NEXT_RESOURCE].CurValue;
						int goldAmount = MelroLor.ConversionUtils.ConvertResourceToPremium(missing);
						ShowLackResourcesPopup(MelroLor.UserContext.FIND_NEXT_RESOURCE, missing, goldAmount, () =>
						{
								HideLastWindow(null);
								if (RaidClient.Instance.Context.Resources[MelroLor.EResourceType.Gold].CurValue >= goldAmount)
								{
										Dictionary<string, object> premiumParameters = new Dictionary<string, object>();
										premiumParameters.Add("level", RaidClient.Instance.Context.PlayerCharacter.CharacterLevel);
										premiumParameters.Add("premium", true);
										ApplicationManager.Instance.AnalyticsApi.LogEvent("Find next enemy", premiumParameters);
										MelroLor.Rpc.Api.GlobalRpcApi.SendFindNextEnemy(PNetU.Net.Peer, true);
										allowFindNextForPremium = true;
								}
								else
								{
										// Not enough gold either, so the premium shortage popup
										// replaces the request.
										ShowLackOfPremiumResPopup(goldAmount);
								}
						}, false, MelroLor.EObjectKind.Unknown);
				}
				else
				{
						Dictionary<string, object> parameters = new Dictionary<string, object>();
						parameters.Add("level", RaidClient.Instance.Context.PlayerCharacter.CharacterLevel);
						parameters.Add("premium", false);
						ApplicationManager.Instance.AnalyticsApi.LogEvent("Find next enemy", parameters);
						MelroLor.Rpc.Api.GlobalRpcApi.SendFindNextEnemy(PNetU.Net.Peer, false);
						allowFindNextForPremium = false;
				}
		}
		
		/// <summary>
		/// Runs when the server approves a find-next. Each approval raises findNextCounter, and the
		/// resume RPC and popup close wait until the transition screen is shown.
		/// </summary>
		private void FindNextApproved()
		{
				findNextCounter++;
				RaidManager.Instance.StopRaidTimer();
				TransitionScreen.Show(() =>
				{
						MelroLor.Rpc.Api.GlobalRpcApi.SendFindNextResume(PNetU.Net.Peer, allowFindNextForPremium);
						CloseMatchingPopup();
				});
		}
		
		/// <summary>
		/// After the matching popup finishes hiding, OnShowRaidUI fires if anything subscribed. Any
		/// open lack-of-resources popup is hidden as well, but only when a matching popup exists.
		/// </summary>
		private void CloseMatchingPopup()
		{
				if (matchingPopup != null)
				{
						AnimatedOverlay.AnimationFinished onHidden = (bool shown, AnimatedOverlay animatedOverlay) =>
						{
								if (RaidClient.Instance.OnShowRaidUI != null)
								{
										RaidClient.Instance.OnShowRaidUI();
								}
						};
						HideWindow(matchingPopup, onHidden);
						LackOfResourcesPopup lackPopup = GetComponentInChildren<LackOfResourcesPopup>();
						if (lackPopup)
						{
								HideWindow(lackPopup.gameObject, null);
						}
				}
		}
		
		/// <summary>
		/// Puts the camera in preview mode with zoom limited to 0.05 to 1, starting at the lowest
		/// end.
		/// </summary>
		private void PreparePreviewCamera()
		{
				AdventureTouchController touchController = UnityEngine.Object.FindObjectOfType<AdventureTouchController>();
				touchController.CameraState = AdventureTouchController.EState.Preview;
				touchController.CameraToDrag.CameraZoomRange = new Vector2(0.05f, 1f);
				touchController.CameraToDrag.Zoom = 0.05f;
		}
		
		private void ShowHidePlayersButtons(TweenPosition tweener, UnityEngine.Vector3 start, UnityEngine.Vector3 end)
		{
				tweener.duration = 0.15f;
				tweener.from = start;
				tweener.to = end;
				tweener.ResetToBeginning();
				tweener.PlayForward();
		}
		
		private void EnablePlayerButtons(bool enable)
		{
				surrenderButton.gameObject.SetActive(enable && TutorialController.Instance == null);
		}
		
		/// <summary>
		/// Detaches itself from OnNetworkInitialized, creates the HUD window only on the first
		/// call, and makes the current main character the owner of its skills.
		/// </summary>
		private void ShowSkillsHUD()
		{
				RaidClient.Instance.OnNetworkInitialized -= ShowSkillsHUD;
				if (skillHUDObject == null)
				{
						skillHUDObject = ShowWindow(SkillsHUD, UIStackManager.EAction.Close, null, true);
				}
				SkillManagerComponent skillManager = skillHUDObject.GetComponentInChildren<SkillManagerComponent>();
				if (skillManager != null)
				{
						skillManager.Owner = RaidClient.Instance.Context.SteeringRegistry.MainCharacter;
				}
		}
		
		private void HideSkillsHUD()
		{
				HideWindow(skillHUDObject, null);
		}
		
		/// <summary>
		/// Restarts every tweener on the highlight object so the full-XP effect replays from the
		/// start.
		/// </summary>
		public void PlayXPBarFull()
		{
				UITweener[] tweeners = xpBarHighlight.GetComponents<UITweener>();
				foreach (UITweener tweener in tweeners)
				{
						FXUtils.RestartTweener(tweener);
				}
		}
		
		/// <summary>
		/// progress fills the label. Stars are checked across three slots, and only slots not yet
		/// active and below the new count animate: for example, stars = 2 with slot 0 already lit
		/// animates only slot 1. Any star turns the surrender button into the end-raid button in
		/// all states. A progress of exactly 100 plays the win effect and sound.
		/// </summary>
		private void UpdateProgress(int progress, int stars)
		{
				progressLabel.text = MelroLor.LocalizedStrings.Instance.GetFormatString("raid_progress_format", new object[] { progress });
				for (int i = 0; i < 3; i++)
				{
						if (!activeStars[i].enabled && i < stars)
						{
								playStarAnimation(i);
						}
				}
				if (stars > 0)
				{
						surrenderButton.GetComponent<UISprite>().spriteName = END_RAID_BUTTON;
						surrenderButton.normalSprite = END_RAID_BUTTON;
						surrenderButton.hoverSprite = END_RAID_BUTTON;
						surrenderButton.pressedSprite = END_RAID_BUTTON;
						surrenderButton.disabledSprite = END_RAID_BUTTON;
						if (TutorialController.Instance == null)
						{
								// The end-raid label is replaced only outside the tutorial.
								surrenderButton.GetComponentInChildren<UILabel>().text = MelroLor.LocalizedStrings.Instance.GetString("end_raid_button", MelroLor.LocalizedStrings.ELocale.None);
						}
				}
				if (progress == 100)
				{
						RaidCharacterComponent character = UnityEngine.Object.FindObjectOfType(typeof(RaidCharacterComponent)) as RaidCharacterComponent;
						character.GetComponent<WarriorFXController>().PlayLevelWin();
						SoundManager.Instance.PlaySound("Raid/Events/vicotry", 0f, null, false, 0f);
				}
		}
		
		/// <summary>
		/// The tween is kept disabled while its curve, range and duration are set, then started. It
		/// grows the active star from 0 to 0.25 over 0.45 seconds and hides the matching Stars
		/// sprite.
		/// </summary>
		private void playStarAnimation(int i)
		{
				activeStars[i].enabled = true;
				Stars[i].enabled = false;
				TweenScale tweener = activeStars[i].gameObject.AddComponent<TweenScale>();
				tweener.enabled = false;
				tweener.animationCurve = SizeOfTime;
				tweener.from = Vector3.zero;
				tweener.to = new Vector3(0.25f, 0.25f, 0.25f);
				tweener.duration = 0.45f;
				tweener.enabled = true;
				tweener.PlayForward();
		}
		
		public UnityEngine.GameObject FadeInFadeOutObject;
		public UnityEngine.GameObject EndLevelObject;
		public UnityEngine.GameObject MatchingObject;
		public UnityEngine.GameObject TimerPanel;
		public UnityEngine.GameObject SkillsHUD;
		public UnityEngine.GameObject GameResultPopup;
		public UnityEngine.GameObject LevelUpAvailable;
		private UnityEngine.GameObject matchingPopup;
		private UnityEngine.GameObject skillHUDObject;
		[UnityEngine.SerializeField]
		private UIButton surrenderButton;
		public UnityEngine.Collider SkillButtonsBlocker;
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject xpBarHighlight;
		/// <summary>
		/// commitPressed guards the network commit and committed guards the local start.
		/// CommitAttackLocally can run without CommitAttack in test and bot dungeons.
		/// </summary>
		private bool commitPressed;
		private bool committed;
		private bool allowFindNextForPremium;
		private int findNextCounter;
		public UnityEngine.AnimationCurve SizeOfTime;
		private const string STAR_EMPTY = "star_empty";
		private const string STAR_FULL = "star_full";
		private const string END_RAID_BUTTON = "retreat_button";
		[UnityEngine.SerializeField]
		private UISprite[] activeStars;
		[UnityEngine.SerializeField]
		private UILabel progressLabel;
		/// <summary>
		/// Indexed in step with activeStars; UpdateProgress reads three entries from each.
		/// </summary>
		public UISprite[] Stars = new UISprite[3];
}
