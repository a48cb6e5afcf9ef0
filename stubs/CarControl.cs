// Stand-in for the vehicle physics component that the car scripts drive (outside code). Each physics
// step it moves its Rigidbody: the motor pushes along the car's forward against a little drag, brakes
// slow it and hold it at rest, speed is capped at maxSpeed, steering turns the heading in proportion to
// speed, and the sideways grips damp sliding (0 lets the car slide).
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public float motorInput, steerInput, brakeInput, handbrakeInput;
	public int gearInput;
	public float maxSpeed = 40;
	public float frontSidewaysGrip = 1, rearSidewaysGrip = 1;

	// at motor 1 the top speed is Acceleration / Drag = 30
	const float Acceleration = 12, Drag = 0.4f, BrakeDeceleration = 8, BrakeHold = 65, SteerDegrees = 3, GripDamping = 10;

	static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z).normalized;

	void FixedUpdate()
	{
		Rigidbody rb = GetComponent<Rigidbody>();
		float dt = Time.fixedDeltaTime;
		float speed = Vector3.Dot(rb.velocity, Flat(transform.forward)), side = Vector3.Dot(rb.velocity, Flat(transform.right));
		float drive = motorInput * Acceleration, brake = brakeInput + handbrakeInput;
		if (Mathf.Abs(speed) < 0.5f && Mathf.Abs(drive) <= brake * BrakeHold) speed = 0;
		else
		{
			speed += (drive - Drag * speed) * dt;
			float stop = brake * BrakeDeceleration * dt;
			speed = Mathf.Abs(speed) <= stop ? 0 : speed - stop * System.Math.Sign(speed);
		}
		speed = Mathf.Clamp(speed, -maxSpeed, maxSpeed);
		transform.Rotate(new Vector3(0, steerInput * SteerDegrees * speed * dt, 0));
		side *= System.Math.Max(0, 1 - (frontSidewaysGrip + rearSidewaysGrip) / 2 * GripDamping * dt);
		rb.velocity = Flat(transform.forward) * speed + Flat(transform.right) * side + new Vector3(0, rb.velocity.y, 0);
	}
}
