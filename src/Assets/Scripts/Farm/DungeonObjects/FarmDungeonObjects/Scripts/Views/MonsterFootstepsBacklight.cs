using UnityEngine;

public class MonsterFootstepsBacklight : MonoBehaviour
{
	private Vector3 initialScale;
	private TweenScale tweenerOnSelect;
	private TweenScale tweenerOnDeselect;
	
	public MelroLor.DungeonObjectState ParentRoom;
	
	public virtual void Awake()
	{
		initialScale = transform.localScale;
		transform.localScale = Vector3.zero;
		
		TweenScale[] scaleTweens = GetComponents<TweenScale>();
		tweenerOnSelect = scaleTweens[0];
		tweenerOnDeselect = scaleTweens[1];
		
		tweenerOnSelect.from = Vector3.zero;
		tweenerOnSelect.to = initialScale;
		tweenerOnSelect.enabled = false;
		
		tweenerOnDeselect.to = Vector3.zero;
		tweenerOnDeselect.from = initialScale;
		tweenerOnDeselect.enabled = false;
		
		transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
		
		TownManager.Instance.OnMonsterDragStart += OnMonsterDragStartHandler;
		TownManager.Instance.OnMonsterDragEnd += OnMonsterDragEndHandler;
	}
	
	/// <summary>
	/// Fired in case of monster drag start
	/// </summary>
	private void OnMonsterDragStartHandler()
	{
		// Play scale to interpolation
		tweenerOnSelect.ResetToBeginning();
		tweenerOnSelect.enabled = true;
	}
	
	/// <summary>
	/// Fired in case of monster drag end
	/// </summary>
	private void OnMonsterDragEndHandler()
	{
		if (ParentRoom.ObjectLevel > 0)
		{
			// Play scale from interpolation
			tweenerOnDeselect.ResetToBeginning();
			tweenerOnDeselect.enabled = true;
		}
	}
	
	/// <summary>
	/// Unity callback
	/// </summary>
	private void OnDestroy()
	{
		if (null != TownManager.Instance)
		{
			// Unhook from delegates
			TownManager.Instance.OnMonsterDragStart -= OnMonsterDragStartHandler;
			TownManager.Instance.OnMonsterDragEnd -= OnMonsterDragEndHandler;
		}
	}
}
