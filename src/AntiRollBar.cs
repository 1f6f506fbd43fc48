/*
 * Each physics step, compares the suspension travel of two wheels and applies opposite vertical
 * forces at the grounded wheels, scaled by the difference times AntiRoll.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour
{
	public WheelCollider WheelL;
	public WheelCollider WheelR;
	public float AntiRoll = 5000.0f;

	void FixedUpdate()
	{
		// An airborne wheel keeps travel 1, which is full extension. It gets no force itself but
		// still sets the difference for the other wheel.
		float travelL = 1.0f;
		float travelR = 1.0f;

		var groundedL = WheelL.GetGroundHit(out WheelHit hit);
		if (groundedL)
			travelL = (-WheelL.transform.InverseTransformPoint(hit.point).y - WheelL.radius) / WheelL.suspensionDistance;

		var groundedR = WheelR.GetGroundHit(out hit);
		if (groundedR)
			travelR = (-WheelR.transform.InverseTransformPoint(hit.point).y - WheelR.radius) / WheelR.suspensionDistance;

		var antiRollForce = (travelL - travelR) * AntiRoll;

		if (groundedL)
			GetComponent<Rigidbody>().AddForceAtPosition(WheelL.transform.up * -antiRollForce, WheelL.transform.position);
		if (groundedR)
			GetComponent<Rigidbody>().AddForceAtPosition(WheelR.transform.up * antiRollForce, WheelR.transform.position);
	}
}
