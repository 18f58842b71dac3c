// Stand-in for PNetC's NetworkViewManager: the network views of one peer, by id.
using System.Collections.Generic;
using NetworkView = PNetU.NetworkView;

namespace PNetC
{
	public class NetworkViewManager
	{
		readonly Dictionary<ushort, NetworkView> views = new Dictionary<ushort, NetworkView>();

		public bool Find(NetworkViewId viewId, out NetworkView view)
		{
			if (views.TryGetValue(viewId.guid, out view) && view != null)
				return true;
			view = null;
			return false;
		}

		internal void Add(NetworkView view)
		{
			views[view.viewID.guid] = view;
		}

		internal void Remove(NetworkView view)
		{
			NetworkView known;
			if (views.TryGetValue(view.viewID.guid, out known) && ReferenceEquals(known, view))
				views.Remove(view.viewID.guid);
		}
	}
}
