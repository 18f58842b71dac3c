/*
 * Smooths a unit's on-screen motion: each steering tick appends the simulated position and
 * orientation as keys on three curves, and Update plays them back frame by frame on its own clock.
 * Keys are spaced by the real time between ticks, stretched or shrunk so no segment moves faster
 * than 1.5 times the current max speed. Playback waits until the raid object is deserialized and
 * unfolded.
 */
using UnityEngine;

public class UnitMovementSmoother : MonoBehaviour {

	private const float CURVE_HISTORY_DELAY = 0.2f;
	private const float CURVE_LOOKAHEAD_DELAY = 0.1f;
	[System.NonSerialized]
	private RaidCreatureComponent raidCreature;
	
	/// <summary>
	/// Real time since the last SteeringTick; it becomes the spacing of the next key and is reset
	/// once that key is added.
	/// </summary>
	private float timeSinceLastTick = 0f;
	/// <summary>
	/// Playback clock for the curves; it advances only while there are at least two keys.
	/// </summary>
	private float movementTime = 0f;
	
	private AnimationCurve xCurve = new AnimationCurve();
	private AnimationCurve yCurve = new AnimationCurve();
	private AnimationCurve rCurve = new AnimationCurve();
	
	// Use this for initialization
	public void Awake () 
	{
		this.raidCreature = GetComponent<RaidCreatureComponent>();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (this.raidCreature.StateOfRaidObject == null
			|| !this.raidCreature.StateOfRaidObject.Deserialized
			|| this.raidCreature.StateOfRaidObject.UnfoldingState != MelroLor.EUnfoldingState.Unfolded)
			return;
		
		timeSinceLastTick += Time.deltaTime;
		
		if (xCurve.keys.Length > 1)
		{
			movementTime += Time.deltaTime;
			
			Vector3 position = transform.position;
			position.x = xCurve.Evaluate(movementTime);
			position.z = yCurve.Evaluate(movementTime);
			transform.position = position;
			
			Vector3 rotation = transform.rotation.eulerAngles;
			// Curves store radians, and only the Y Euler angle is replaced.
			rotation.y = rCurve.Evaluate(movementTime) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(rotation);
		}
	}
	
	public void SteeringTick(MelroLor.Steering.KinematicObject updatedObject)
	{
		if (this.raidCreature.StateOfRaidObject == null || !this.raidCreature.StateOfRaidObject.Deserialized)
			return;

		if (raidCreature.StateOfRaidObject.UnfoldingState != MelroLor.EUnfoldingState.Unfolded)
			updatedObject.UpdateTransform(this.transform);
		
		float timeOffset = 0f;
		float lastAngle = updatedObject.Orientation;
		float maxVelocity = raidCreature == null ? 5f : raidCreature.StateOfRaidObject.CurrentMaxMovementSpeed;
		
		if (xCurve.keys.Length > 0)
		{
			SlimMath2d.Vector2 lastPos = updatedObject.Position;
			timeOffset = xCurve[xCurve.keys.Length - 1].time;
			lastPos.X = xCurve[xCurve.keys.Length - 1].value;
			lastPos.Y = yCurve[xCurve.keys.Length - 1].value;
			float velocity = (lastPos - updatedObject.Position).Length / timeSinceLastTick;
			
			float maxVelocity2 = maxVelocity * 1.5f;
			if (velocity > maxVelocity2 || xCurve[xCurve.length - 1].time > movementTime + CURVE_LOOKAHEAD_DELAY)
			{
				// Rescales the interval so the segment's implied speed equals maxVelocity2, e.g. 3
				// units in 0.2s at max 5 (limit 7.5) is 15/7.5*0.2 = 0.4s.
				timeSinceLastTick = velocity / maxVelocity2 * timeSinceLastTick;
				timeSinceLastTick = Mathf.Max(timeSinceLastTick, 0.01f);
			}
			
			float angle = rCurve[rCurve.length - 1].value;
			// Unwraps the new orientation to within pi of the previous key so playback turns the
			// short way: previous 3.0, new -3.0 gives about 3.283.
			lastAngle = angle - Mathf.Atan2(Mathf.Sin(angle - lastAngle), Mathf.Cos(angle - lastAngle));
			
			// At most one old key is dropped per tick.
			if (xCurve[0].time + CURVE_HISTORY_DELAY < movementTime)
			{
				xCurve.RemoveKey(0);
				yCurve.RemoveKey(0);
				rCurve.RemoveKey(0);
			}
		}
		else
		{
			timeSinceLastTick = 0f;
		}
		
		float time = timeOffset + timeSinceLastTick;
		
		xCurve.AddKey(time, updatedObject.Position.X);
		yCurve.AddKey(time, updatedObject.Position.Y);
		rCurve.AddKey(time, lastAngle);
		
		timeSinceLastTick = 0f;
	}
}
