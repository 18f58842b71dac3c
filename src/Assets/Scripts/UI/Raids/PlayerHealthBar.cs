/*
 * Mirrors the main raid character's health every frame: the progress bar gets HealthPoints divided
 * by HpMax, and the child label shows the raw points.
 */
using UnityEngine;

public class PlayerHealthBar : MonoBehaviour
{
		public PlayerHealthBar()
		{
		}
		
		private void Start()
		{
				progressBar = GetComponent<ATProgressBar>();
				label = GetComponentInChildren<UILabel>();
		}
		
		private void Update()
		{
				MelroLor.RaidCharacterState character = RaidClient.Instance.Context.SteeringRegistry.MainCharacter;
				if (character != null && character.ObjectType != MelroLor.EDungeonObjectType.Unknown)
				{
						float fraction = (float)character.HealthPoints / (float)character.HpMax;
						progressBar.Value = fraction;
						label.text = character.HealthPoints.ToString();
				}
				else
				{
						// With no character, or one of Unknown type, the bar stays full and the
						// label reads 0.
						progressBar.Value = 1f;
						label.text = "0";
				}
		}
		
		private ATProgressBar progressBar;
		private UILabel label;
}
