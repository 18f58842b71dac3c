// Stand-in for NGUI's UIRect: the anchor points (left/right/bottom/top) shared by widgets and panels, and their alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint() { }

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.RoundToInt(absolute);
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			Set(relative, absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public abstract float alpha { get; set; }

	bool isAnchored
	{
		get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
	}

	public void UpdateAnchors()
	{
		if (isAnchored)
			OnAnchor();
	}

	// Moves and resizes the rect so that its anchored sides sit where their targets say.
	protected virtual void OnAnchor() { }

	protected void Start()
	{
		if (updateAnchors != AnchorUpdate.OnUpdate)
			UpdateAnchors();
	}

	protected void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate)
			UpdateAnchors();
	}
}
