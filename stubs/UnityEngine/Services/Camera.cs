// Stand-in for Unity's Camera: projection settings and the real point conversions between world, viewport and
// screen (perspective or orthographic, looking along +z of its transform); renders nothing.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		float m_Aspect;
		bool m_AspectSet;

		public Camera()
		{
			fieldOfView = 60f;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			orthographicSize = 5f;
			cullingMask = -1;
			clearFlags = CameraClearFlags.Skybox;
			backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		}

		// The first enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
						return camera;
				}
				return null;
			}
		}

		public bool isOrthoGraphic { get; set; }
		public float orthographicSize { get; set; }
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public float aspect
		{
			get { return m_AspectSet ? m_Aspect : (float)pixelWidth / pixelHeight; }
			set { m_Aspect = value; m_AspectSet = true; }
		}

		public void Render()
		{
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 local = inverse * d;
			float halfHeight = HalfHeightAt(local.z);
			float halfWidth = halfHeight * aspect;
			return new Vector3(0.5f + local.x / (2f * halfWidth), 0.5f + local.y / (2f * halfHeight), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAt(position.z);
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		// The ray starts on the near clip plane, as in Unity.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 viewport = new Vector3(position.x / pixelWidth, position.y / pixelHeight, nearClipPlane);
			Vector3 origin = ViewportToWorldPoint(viewport);
			if (isOrthoGraphic)
				return new Ray(origin, transform.rotation * Vector3.forward);
			return new Ray(origin, origin - transform.position);
		}

		// Half the height of the view at the given distance along the view direction.
		float HalfHeightAt(float distance)
		{
			if (isOrthoGraphic)
				return orthographicSize;
			return distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
	}
}
