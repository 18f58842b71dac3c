using UnityEngine;

// The animated popup that opens the raid result (RaidClient): shows how many of the three stars were won.
public class GameResultPopup : MonoBehaviour
{
	private const string STAR_EMPTY = "star_empty";
	private const string STAR_FULL = "star_full";

	private UISprite[] stars;

	public int Stars
	{
		set
		{
			for (int i = 0; i < stars.Length; i++)
			{
				// Star i is full when i is below value, so 2 fills Star1 and Star2 and leaves
				// Star3 empty; 0 or less empties all three.
				stars[i].spriteName = i < value ? STAR_FULL : STAR_EMPTY;
			}
		}
	}

	private void Awake()
	{
		stars = new UISprite[]
		{
			transform.FindChild("Star1").GetComponent<UISprite>(),
			transform.FindChild("Star2").GetComponent<UISprite>(),
			transform.FindChild("Star3").GetComponent<UISprite>()
		};
	}
}
