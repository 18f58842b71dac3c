/*
 * Progress bar that exposes a label's text as LabelText and a sprite's fill amount as Value. In
 * Awake it logs an error when the label is unassigned.
 */
using UnityEngine;

public class ATProgressBar : MonoBehaviour
{
	[SerializeField]
	private UILabel 	textLabel = null;
	[SerializeField]
	private UISprite 	sliderSprite = null;
	
	public string LabelText
	{
		get{ return textLabel.text; }
		set{ textLabel.text = value; }
	} 
	public float Value
	{
		get{ return sliderSprite.fillAmount; }
		set{ sliderSprite.fillAmount = value; }
	}
	
	void Awake()
	{
		if(null == textLabel)
			Debug.LogError("Text label is not setted up", this.gameObject);
	}
}
