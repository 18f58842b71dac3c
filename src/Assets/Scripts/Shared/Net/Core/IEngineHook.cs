/*
 * Engine-side hook for the network client: an update event, plus instantiating or attaching
 * network views.
 */
using System;
using UnityEngine;
using NetworkView = PNetU.NetworkView;

namespace PNetC
{
	public interface IEngineHook
	{
		event Action EngineUpdate;
		
		void Instantiate(string path, NetworkView newView, Vector3 location, Quaternion rotation);
		void AddNetworkView(NetworkView view, NetworkView newView, string customFunction);
	}
}
