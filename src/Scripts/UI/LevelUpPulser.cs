/*
 * Pulses this object's scale while the player can level up. That means XP is at its maximum, the
 * character has resources for an upgrade and is not already upgrading, no tutorial is running, and
 * no blocking reminder is shown. Once clicked, or when it sits under a popup whose target is not a
 * character, it stops pulsing for good, because disabled only ever turns true.
 */
using UnityEngine;
using MelroLor;

[RequireComponent(typeof(TweenScale))]
public class LevelUpPulser : MonoBehaviour
{
    private TweenScale scaler;
    private bool disabled = false;
    private ObjectPopupTemplate parentPopup;

    public void Start()
    {
        scaler = GetComponent<TweenScale>();
        UIEventListener.Get(gameObject).onClick += OnButtonClick;
        parentPopup = GetComponentInParent<ObjectPopupTemplate>();
    }


    public void Update()
    {
        // Sticky: once disabled becomes true it stays true.
        disabled = disabled || (null != parentPopup && !(ObjectPopupTemplate.ETargetType.ECharacter == parentPopup.PopupTargetType));

        UserContext uc = FarmClient.Instance.Context;
        if (FarmClient.Instance.Initialized)
        {
            if (uc.Resources[EResourceType.XP].MaxValue == uc.Resources[EResourceType.XP].CurValue
                && uc.PlayerCharacter.IsEnoughResourceForUpgrade()
                && !uc.PlayerCharacter.IsUpgrading()
                && null == TutorialController.Instance
                && !TownManager.Instance.GetComponent<Reminders>().HasBlockingReminder && !disabled)
            {
                // Sets up and starts the tween only when it is idle, so a running ping-pong is not
                // restarted every frame.
                if (!scaler.enabled)
                {
                    scaler.style = UITweener.Style.PingPong;
                    // Pulses to 110% of the start scale, for example from 1 to 1.1, over 0.3
                    // seconds each way.
                    scaler.to = scaler.from + scaler.from * 0.1f;
                    scaler.duration = 0.3f;
                    scaler.PlayForward();
                }
            }
            else
            {
                if (scaler.enabled)
                {
                    // Resets to the base scale before stopping so the object is not left
                    // mid-pulse.
                    transform.localScale = scaler.from;
                    scaler.enabled = false;
                }
            }
        }
    }

    private void OnButtonClick(GameObject go)
    {
        disabled = true;
    }
}
