/*
 * Shows a floating "+N" experience label over the given object.
 */
using UnityEngine;

public class FXExpMarker : FXMarker
{
    [SerializeField] UILabel expLabel;

    public void Play(GameObject playerGO, int expGained)
    {
        base.Play(playerGO);
        expLabel.text = "+" + expGained;
    }
}
