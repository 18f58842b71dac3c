/*
 * Shows a floating damage or heal number over an object.
 */
using UnityEngine;

public class FXDmgMarker : FXMarker
{
	[SerializeField] UILabel dmgLabel;
	[SerializeField] Color healColor = Color.cyan;

	public void Play(GameObject objectToFollow, bool playersHP, int number)
	{
		base.Play(objectToFollow);
        // Positive numbers show as +N in the heal color; zero or less prints as is, red when
        // playersHP is set and white otherwise.
        if (number > 0)
        {
           	dmgLabel.text = "+" + number;
	        dmgLabel.color = healColor;
        }
        else
        {
        	dmgLabel.text = number.ToString();
	        dmgLabel.color = playersHP ? Color.red : Color.white;
        }
	}
}
