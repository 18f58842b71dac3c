using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraFOVStretching : MonoBehaviour {

	Camera target;

	// FieldOfView range, interpolated by screen aspect from 1 to 2
	public Vector2 FovRange = new Vector2(43.1984f, 57.7f);

	// Use this for initialization
	void Start () {
	
		target = GetComponent<Camera>();

		UpdateFOV();
	}

	/// <summary>
	/// Updates FOV according to screen aspect
	/// </summary>
	void UpdateFOV() {
		float aspect = target.aspect;
		target.fieldOfView = Mathf.Lerp(FovRange.x, FovRange.y, aspect - 1f);
	}
}
