// Stand-in for Unity's Mesh and MeshFilter: vertex and uv arrays (empty: the art is absent); nothing is drawn.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];

		public Mesh()
		{
			name = "";
		}

		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			m_Vertices = source.vertices;
			m_Uv = source.uv;
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;
		int m_MeshOwner;

		// Like Unity, .mesh gives this filter its own mesh (a copy of the one it shared; the owner is kept as an
		// instance id, which a copy made by Instantiate does not share).
		public Mesh mesh
		{
			get
			{
				if (m_MeshOwner != GetInstanceID())
				{
					m_Mesh = m_Mesh == null ? new Mesh() : new Mesh(m_Mesh);
					m_MeshOwner = GetInstanceID();
				}
				return m_Mesh;
			}
		}
	}
}
