// Stand-in for NGUI's UICamera: the UI camera, and how presses and clicks reach UI objects (as OnPress/OnClick messages).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	static public VectorDelegate onDrag;

	// The UI object under the pointer; set while Click delivers its messages.
	static public GameObject hoveredObject;

	static public bool isOverUI
	{
		get { return hoveredObject != null; }
	}

	// The camera of the first UICamera in the scene.
	static public Camera mainCamera
	{
		get
		{
			UICamera uc = (UICamera)Object.FindObjectOfType(typeof(UICamera));
			return uc != null ? uc.GetComponent<Camera>() : null;
		}
	}

	static public void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A tap on go: OnPress(true), OnPress(false), OnClick, as a touch on its collider would give; nothing if its collider
	// is off or it is a disabled button (NGUI turns a disabled button's collider off).
	static public void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled)
			return;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
			return;
		GameObject previous = hoveredObject;
		hoveredObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		hoveredObject = previous;
	}
}
