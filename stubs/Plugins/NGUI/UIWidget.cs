// Stand-in for NGUI's UIWidget: a rect of width x height centred on its transform, with depth, colour and anchors; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public float aspectRatio = 1f;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] AspectRatioSource mKeepAspectRatio = AspectRatioSource.Free;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Switching to a kept aspect ratio takes the ratio of the current size.
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspectRatio; }
		set
		{
			mKeepAspectRatio = value;
			if (value != AspectRatioSource.Free && mWidth > 0 && mHeight > 0)
				aspectRatio = (float)mWidth / mHeight;
		}
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			// Floors at 0 here; NGUI floors a width at minWidth, which is 2 for a plain widget.
			mWidth = Mathf.Max(value, 0);
			if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth && aspectRatio > 0f)
				mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Mathf.Max(value, 0);
			if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight)
				mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
		}
	}

	public void SetDimensions(int w, int h)
	{
		if (mKeepAspectRatio == AspectRatioSource.BasedOnWidth)
			width = w;
		else if (mKeepAspectRatio == AspectRatioSource.BasedOnHeight)
			height = h;
		else
		{
			mWidth = Mathf.Max(w, 0);
			mHeight = Mathf.Max(h, 0);
		}
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		bottomAnchor.Set(t, 0f, bottom);
		rightAnchor.Set(t, 1f, right);
		topAnchor.Set(t, 1f, top);
		UpdateAnchors();
	}

	/// <summary>
	/// Empty here; NGUI's base version rounds the local position to whole units and sets the scale
	/// to ±1.
	/// </summary>
	public virtual void MakePixelPerfect() { }

	// Corners in world space: bottom-left, top-left, top-right, bottom-right.
	internal Vector3[] GetWorldCorners()
	{
		// Always centred on the transform; NGUI offsets the corners by the widget's pivot, which
		// is Center by default.
		float x = mWidth * 0.5f;
		float y = mHeight * 0.5f;
		Transform t = transform;
		return new Vector3[]
		{
			t.TransformPoint(new Vector3(-x, -y, 0f)),
			t.TransformPoint(new Vector3(-x, y, 0f)),
			t.TransformPoint(new Vector3(x, y, 0f)),
			t.TransformPoint(new Vector3(x, -y, 0f)),
		};
	}

	protected override void OnAnchor()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		float left = pos.x - mWidth * 0.5f;
		float right = pos.x + mWidth * 0.5f;
		float bottom = pos.y - mHeight * 0.5f;
		float top = pos.y + mHeight * 0.5f;

		if (leftAnchor.target != null) left = AnchoredSide(leftAnchor, parent, true);
		if (rightAnchor.target != null) right = AnchoredSide(rightAnchor, parent, true);
		if (bottomAnchor.target != null) bottom = AnchoredSide(bottomAnchor, parent, false);
		if (topAnchor.target != null) top = AnchoredSide(topAnchor, parent, false);

		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
		mWidth = Mathf.Max(Mathf.RoundToInt(right - left), 0);
		mHeight = Mathf.Max(Mathf.RoundToInt(top - bottom), 0);
	}

	// Where an anchored side lies in the parent's space: between the target's two sides by `relative`, plus `absolute`.
	static float AnchoredSide(AnchorPoint ap, Transform parent, bool horizontal)
	{
		Vector3 min, max;
		UIWidget w = ap.target.GetComponent<UIWidget>();
		if (w != null)
		{
			Vector3[] corners = w.GetWorldCorners();
			min = ToLocal(parent, corners[0]);
			max = ToLocal(parent, corners[2]);
		}
		else
		{
			min = max = ToLocal(parent, ap.target.position);
		}
		float a = horizontal ? min.x : min.y;
		float b = horizontal ? max.x : max.y;
		return a + (b - a) * ap.relative + ap.absolute;
	}

	static Vector3 ToLocal(Transform parent, Vector3 world)
	{
		return parent != null ? parent.InverseTransformPoint(world) : world;
	}
}
