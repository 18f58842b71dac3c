// Stand-in for PNetU's NetBehaviour: a MonoBehaviour that reaches its object's network view and hears when the
// network instantiation of its object is finished.
using UnityEngine;

public class NetBehaviour : MonoBehaviour
{
	public PNetU.NetworkView netView
	{
		get { return GetComponent<PNetU.NetworkView>(); }
	}

	protected virtual void OnFinishedCreating()
	{
	}

	internal void FinishCreating()
	{
		OnFinishedCreating();
	}
}
