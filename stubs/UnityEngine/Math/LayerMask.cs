// Stand-in for UnityEngine.LayerMask: an int of layer bits; layer names come from a table (Unity's built-in
// layers, then each new name the game asks for takes the next user layer from 8, as the project's settings would).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static readonly List<string> s_Names = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
		};

		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			lock (s_Names)
			{
				int layer = s_Names.IndexOf(layerName);
				if (layer >= 0)
					return layer;
				if (s_Names.Count >= 32)
					return -1;
				// Unknown names become new layers here; Unity returns -1 instead.
				s_Names.Add(layerName);
				return s_Names.Count - 1;
			}
		}
	}
}
