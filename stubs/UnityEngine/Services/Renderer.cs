// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer and TrailRenderer: an enabled flag and
// materials; draws nothing. Bounds are an empty box at the object's position (there is no mesh).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials;
		int m_MaterialsOwner;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// Like Unity's instanced materials: a renderer without materials gets a blank one, and a copy made by
		// Instantiate (which starts with the original's materials) gets its own copies on first use. The owner is
		// kept as an instance id, which the copy does not share.
		public Material material
		{
			get { return OwnMaterials()[0]; }
		}

		public Material[] materials
		{
			get { return (Material[])OwnMaterials().Clone(); }
		}

		Material[] OwnMaterials()
		{
			if (m_MaterialsOwner != GetInstanceID())
			{
				int count = m_Materials == null || m_Materials.Length == 0 ? 1 : m_Materials.Length;
				Material[] own = new Material[count];
				for (int i = 0; i < count; i++)
				{
					Material shared = m_Materials == null || i >= m_Materials.Length ? null : m_Materials[i];
					own[i] = shared == null ? new Material(Shader.Find("Diffuse")) : new Material(shared);
					own[i].name = (shared == null ? "Default-Diffuse" : shared.name) + " (Instance)";
				}
				m_Materials = own;
				m_MaterialsOwner = GetInstanceID();
			}
			return m_Materials;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class TrailRenderer : Renderer
	{
		float m_Time = 5f;

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}
	}
}
