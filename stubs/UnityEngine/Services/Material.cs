// Stand-in for Unity's Material: keeps its shader, render queue and the values set on its properties (by name or
// by Shader.PropertyToID id); draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		static readonly int ColorId = Shader.PropertyToID("_Color");
		static readonly int MainTexId = Shader.PropertyToID("_MainTex");

		Dictionary<int, object> m_Values = new Dictionary<int, object>();
		Dictionary<int, Vector2> m_Offsets = new Dictionary<int, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			// The render queue is fixed at 2000 whatever the shader. Unity uses the shader's queue
			// until one is set.
			renderQueue = 2000;
			name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			m_Values = new Dictionary<int, object>(source.m_Values);
			m_Offsets = new Dictionary<int, Vector2>(source.m_Offsets);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }

		public Color color
		{
			get { return GetColor(ColorId); }
			set { SetColor(ColorId, value); }
		}

		public Texture mainTexture
		{
			get { object value; return m_Values.TryGetValue(MainTexId, out value) ? value as Texture : null; }
			set { m_Values[MainTexId] = value; }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 offset; return m_Offsets.TryGetValue(MainTexId, out offset) ? offset : Vector2.zero; }
			set { m_Offsets[MainTexId] = value; }
		}

		/// <summary>
		/// This is true only for ids set on this material. Unity instead asks whether the shader
		/// declares the property.
		/// </summary>
		public bool HasProperty(int nameID) { return m_Values.ContainsKey(nameID); }

		public void SetFloat(int nameID, float value) { m_Values[nameID] = value; }
		public float GetFloat(int nameID)
		{
			object value;
			return m_Values.TryGetValue(nameID, out value) && value is float ? (float)value : 0f;
		}

		public void SetInt(string propertyName, int value) { SetFloat(Shader.PropertyToID(propertyName), value); }

		public void SetColor(int nameID, Color color) { m_Values[nameID] = (Vector4)color; }
		public Color GetColor(int nameID) { return GetVector(nameID); }

		public void SetVector(int nameID, Vector4 vector) { m_Values[nameID] = vector; }
		public Vector4 GetVector(int nameID)
		{
			object value;
			return m_Values.TryGetValue(nameID, out value) && value is Vector4 ? (Vector4)value : new Vector4();
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[Shader.PropertyToID(propertyName)] = offset; }
	}
}
