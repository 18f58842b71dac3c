/*
 * Makes a factory room boostable through IBoostable and shows its gather button only once enough
 * output has accumulated.
 */
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;
using Lidgren.Network;
using PNet;

public class RoomGenerator : RoomFactory, IBoostable
{
	bool IBoostable.CanBoost()
	{
		return CanBoostProduction();
	}
	
	void IBoostable.Boost()
	{
		BoostProduction();
	}
	
	int IBoostable.GetBoostPrice()
	{
		return StateOfObject.BoostProductionCost();
	}

	/// <summary>
	/// Fraction of the output capacity: with a maximum of 4000 the button appears once the current
	/// value exceeds 10.
	/// </summary>
	public const float BUTTON_VISIBLE_THRESHOLD = 0.0025f;

    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new RoomGeneratorState(id, FarmClient.Instance.Context);
    }

	public override void Update()
	{
		base.Update();
		
		if (null != gatherButton)
		{
			// The second argument is true while the player's storage for this resource still has
			// room.
			gatherButton.UpdateObjectWithOverlay(StateOfObject.OutputContainer.CurValue > (StateOfObject.OutputContainer.MaxValue * BUTTON_VISIBLE_THRESHOLD) && !IsUpgrading() && !TownManager.Instance.IsInEditMode, (FarmClient.Instance.Context.Resources[Resource].AvailableCapacity > 0));
		}
    }

    /// <summary>
    /// Busy while the output container is not yet full.
    /// </summary>
    public override bool IsBusy()
    {
        return 0 != OutputContainer.AvailableCapacity;
    }
}
