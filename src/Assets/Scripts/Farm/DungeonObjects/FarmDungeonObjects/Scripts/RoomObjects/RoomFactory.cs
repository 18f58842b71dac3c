/*
 * Extends the collectable room with a production process whose output is moved into the
 * collectable container every frame while no upgrade is running. Boosting, finishing and
 * cancelling production change local state first and then send the matching RPC to the server,
 * whereas AddProduction only changes local state. A boost effect controller is bound to the
 * production process and played on each boost.
 */
using UnityEngine;
using MelroLor;
using MelroLor.Rpc.Api;
using Lidgren.Network;
using PNet;

public class RoomFactory : RoomCollectable
{
	BoostFXController boostFX;

    /// <summary>
    /// Hides the base property and reads the same stateOfObject field, so it depends on
    /// CreateStateOfObject below returning a RoomFactoryState.
    /// </summary>
    public RoomFactoryState StateOfObject
    {
        get { return stateOfObject as RoomFactoryState; }
        protected set { stateOfObject = value; }
    }
    protected override GridObjectState CreateStateOfObject(int id)
    {
        return new RoomFactoryState(id, FarmClient.Instance.Context);
    }

    public LastingProcessBoostable ProductionProcess
    {
		get { return StateOfObject.ProductionProcess; }
    }

	public override void Awake()
	{
		base.Awake();

		if(null == boostFX)
		{
			boostFX = GetComponentInChildren<BoostFXController>();
			// If no effect controller is found among the children, the prefab is instantiated,
			// parented here and placed at the local origin with unit scale.
			if(null == boostFX)
			{
				GameObject FXInstance = Instantiate(Resources.Load("Prefabs/Farm/FX/BoostFX", typeof(GameObject))) as GameObject;
				boostFX = FXInstance.GetComponent<BoostFXController>();
				FXInstance.transform.parent = transform;
				FXInstance.transform.localPosition = Vector3.zero;
				FXInstance.transform.localScale = Vector3.one;
			}
		}
	}

    public override void Update()
    {
        // While an upgrade runs, products are not moved to the output; otherwise the effect
        // controller is rebound to the current process every frame.
        if (null != ProductionProcess && null == UpgradeProcess)
        {
            boostFX.BoostableProcess = ProductionProcess;
			StateOfObject.MoveProductToOutput();
        }

		base.Update();
    }

	/// <summary>
	/// Determines whether the production is possible to speed up.
	/// </summary>
	/// <returns><c>true</c> if generator is possible to speed up; otherwise, <c>false</c>.</returns>
	public virtual bool CanBoostProduction()
	{
		return StateOfObject.CanBoostProduction();
	}

	/// <summary>
	/// Speed up the production.
	/// </summary>
	public virtual void BoostProduction()
	{
		StateOfObject.BoostProduction();
		boostFX.Play();

		ObjectsRpcApi.SendBoostProduction(netView, RPCMode.Server);
	}

	public void FinishProductionNow()
	{
		StateOfObject.FinishProductionNow();

		ObjectsRpcApi.SendFinishNowProduction(netView, RPCMode.Server);
	}

	/// <summary>
	/// Cancels the production.
	/// </summary>
	public virtual void CancelProduction()
	{
		StateOfObject.CancelProduction();
		ObjectsRpcApi.SendCancelProduction(netView, RPCMode.Server);
	}

	public virtual void AddProduction(uint amount)
	{
		StateOfObject.AddProduction(amount);
	}
}
