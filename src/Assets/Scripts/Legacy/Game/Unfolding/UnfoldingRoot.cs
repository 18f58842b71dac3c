/*
 * Splits a root object into unfolding panels and plays their animation from the panel nearest a
 * point. BuildStructure adds a panel component to each direct child once, then links every panel
 * back to this root and lets it find its siblings. StartAnimation starts the panel nearest the
 * character and stores the finish callback. The panel side is expected to call AnimationCompleted,
 * which clears the links and pivots before it invokes that callback.
 */
using UnityEngine;
using System;

public class UnfoldingRoot : MonoBehaviour
{
	public float Speed = 0.5f;
	public AnimationCurve Curve;
	
	//	Toggles automatic intialization.
	public bool AutomaticIntialization = true;
	
	//	Delay between each panel unfolding.
	public float DelayBetweenPanels;
	
	public GameObject UnfoldingPanelsRoot;
	
	[NonSerialized]
	public UnfoldingPanel[] PanelsInTheGroup;
	
	//	Approximate size of a single panel.
	[NonSerialized]
	public float AproximatePanelSize;
	
	
	public virtual void Awake () 
	{
		// Any inspector value is replaced, so the panels are always this object's own children.
		UnfoldingPanelsRoot = gameObject;
		
		if (AutomaticIntialization) 
		{
			BuildStructure<UnfoldingPanel>();
		}
	}
	
	public void BuildStructure< T >() where T : UnfoldingPanel
	{
		// The null check makes repeat calls a no-op, so panels are built only once per root.
		if (PanelsInTheGroup == null) 
		{
			var count = UnfoldingPanelsRoot.transform.childCount;
			PanelsInTheGroup = new UnfoldingPanel[count];
			for (int i = 0; i < count; i++) 
			{
				PanelsInTheGroup[i] = UnfoldingPanelsRoot.transform.GetChild (i).gameObject.AddComponent<T>();
			}
			
			if (PanelsInTheGroup.Length >= 1) 
			{
				// Siblings are looked up only after every child has its component, so each panel
				// can see all the others.
				foreach (UnfoldingPanel panel in PanelsInTheGroup) 
				{
					panel.UnfoldingRoot = this;
					panel.FindSiblings();
				}
			}
		}
	}
	
	
	/// <summary>
	/// Linear search that returns null when there are no panels; on equal distances the earlier
	/// child wins.
	/// </summary>
	public UnfoldingPanel ClosestPanel(Vector3 worldPoint)
	{
		UnfoldingPanel result = null;
		
		if(PanelsInTheGroup != null && PanelsInTheGroup.Length >= 1)
		{
			float closestDist = Vector3.Distance(worldPoint, PanelsInTheGroup[0].transform.position);
			result = PanelsInTheGroup[0];
			
			foreach(var panel in PanelsInTheGroup)
			{
				var newDist = Vector3.Distance(worldPoint, panel.transform.position);
				
				if (newDist < closestDist )
				{
					closestDist = newDist;
					result = panel;
				}
			}
		}
		
		return result;
	}
	
	
	/// <summary>
	/// Requires at least one built panel, since the nearest panel is used without a null check.
	/// </summary>
	public void StartAnimation(Vector3 characterWorldPosition, bool unfold, Action finishCallback)
	{
		var panel = ClosestPanel(characterWorldPosition);
		panel.StartAnimation(unfold);
		animationFinishedCallback = finishCallback;
	}
	
 	public void AnimationCompleted()
	{
		// The structure is cleaned up before the callback, so the callback sees panels back under
		// the root.
		CleanupStructure();
		if (null != animationFinishedCallback)
		{
			animationFinishedCallback();
		}
	}
	
	public void CleanupStructure()
	{
		foreach(var panel in PanelsInTheGroup)
		{
			panel.Neighbours.Clear();
			panel.transform.parent = UnfoldingPanelsRoot.transform;
		}
		
		// Panels are reparented in the first pass. If a panel sat under a pivot, destroying the
		// pivot first would destroy that panel too, since Unity destroys children with their
		// parent.
		foreach(var panel in PanelsInTheGroup)
		{
			if(panel.Pivot != null)
			{
				Destroy(panel.Pivot.gameObject);
			}
		}
	}
	
	private System.Action animationFinishedCallback;
}
