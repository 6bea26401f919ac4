using UnityEngine;

/// <summary>
/// Carries a flying sheep along a spline: the spline's points are offsets from where the flight
/// starts, run through in the given time. At the end the sheep is handed to the physics with the
/// speed it had, so it falls on along its arc.
/// </summary>
public class Cmp_SheepFlySplineGuid : ComponentBase
{
	/// <summary>
	/// Forward arcs, from the lowest and shortest (1) to the highest and longest (5); each starts
	/// at the sheep and ends a little below the rope.
	/// </summary>
	public static readonly Vector3[] TRAJECTORY_1 = new Vector3[] {
		new Vector3(0f, 0f, 0f), new Vector3(3f, 3f, 0f), new Vector3(7f, 4.5f, 0f), new Vector3(11f, 3f, 0f), new Vector3(14f, -1f, 0f) };
	public static readonly Vector3[] TRAJECTORY_2 = new Vector3[] {
		new Vector3(0f, 0f, 0f), new Vector3(4f, 4f, 0f), new Vector3(9f, 6f, 0f), new Vector3(14f, 4f, 0f), new Vector3(18f, -1f, 0f) };
	public static readonly Vector3[] TRAJECTORY_3 = new Vector3[] {
		new Vector3(0f, 0f, 0f), new Vector3(5f, 5f, 0f), new Vector3(11f, 7.5f, 0f), new Vector3(17f, 5f, 0f), new Vector3(22f, -1f, 0f) };
	public static readonly Vector3[] TRAJECTORY_4 = new Vector3[] {
		new Vector3(0f, 0f, 0f), new Vector3(6f, 6f, 0f), new Vector3(13f, 9f, 0f), new Vector3(20f, 6f, 0f), new Vector3(26f, -1f, 0f) };
	public static readonly Vector3[] TRAJECTORY_5 = new Vector3[] {
		new Vector3(0f, 0f, 0f), new Vector3(7f, 7f, 0f), new Vector3(15f, 10.5f, 0f), new Vector3(23f, 7f, 0f), new Vector3(30f, -1f, 0f) };

	/// <summary>
	/// The same arc flown backward: a new array with every x mirrored.
	/// </summary>
	public static Vector3[] GetInverseTrajectory(Vector3[] trajectory)
	{
		Vector3[] inverse = new Vector3[trajectory.Length];
		for (int i = 0; i < trajectory.Length; i++)
		{
			inverse[i] = new Vector3(-trajectory[i].x, trajectory[i].y, trajectory[i].z);
		}
		return inverse;
	}

	private Transform selfTransform;
	private Rigidbody body;

	private SheepFlySpline spline;
	private bool guiding;
	private float flyTime;
	private float time;
	private Vector3 startPosition;
	private Vector3 lastPosition;

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = playObject.PlayTransform;
			body = playObject.rigidbody;
		}

		guiding = false;
	}

	/// <summary>
	/// Starts the flight from where the sheep is now; flyTime is in seconds. The body is kinematic
	/// while guided.
	/// </summary>
	public void StartGuid(SheepFlySpline flySpline, float flyTime)
	{
		spline = flySpline;
		this.flyTime = Mathf.Max(flyTime, 0.01f);
		time = 0f;
		startPosition = selfTransform.position;
		lastPosition = startPosition;
		guiding = true;

		body.velocity = Vector3.zero;
		body.isKinematic = true;
	}

	public override void Deactivate()
	{
		guiding = false;
	}

	private void Update()
	{
		if (!guiding)
		{
			return;
		}

		float dt = Time.deltaTime;
		time += dt;
		float t = time / flyTime;

		Vector3 pos = startPosition + spline.GetPoint(t);
		pos.z = startPosition.z;
		selfTransform.position = pos;

		if (t >= 1f)
		{
			guiding = false;
			body.isKinematic = false;
			body.velocity = dt > 0f ? (pos - lastPosition) / dt : Vector3.zero;
		}

		lastPosition = pos;
	}
}
