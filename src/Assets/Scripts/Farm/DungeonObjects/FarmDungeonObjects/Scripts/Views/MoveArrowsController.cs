/*
 * Shows or hides the arrows by toggling this component's own GameObject.
 */
using UnityEngine;

public class MoveArrowsController : MonoBehaviour
{
    public void Awake()
	{

    }
	
	public void ShowArrows()
	{
		gameObject.SetActive(true);
	}

    public void HideArrows()
    {
		gameObject.SetActive(false);
    }
}
