/*
 * Each frame, moves a wheel mesh to match a WheelCollider: it spins the mesh by rpm, steers it,
 * and places it using a downward raycast.
 */
using UnityEngine;

public class AIWheelScript : MonoBehaviour {
  public WheelCollider mywheelCollider;

  // Use this for initialization
  void Start () {
	}

  // Update is called once per frame
  void Update () {
    wheelRotation();
    wheelPosition();
  }

  void wheelRotation() {
    // rpm/60*360 gives degrees per second; for example, 120 rpm at a deltaTime of 0.02 turns the
    // wheel 14.4 degrees.
    transform.Rotate(mywheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);

    Vector3 rot = transform.localEulerAngles;
    rot.y = mywheelCollider.steerAngle - transform.localEulerAngles.z;
    transform.localEulerAngles = rot;
  }

  void wheelPosition() {
    RaycastHit hit;
    Vector3 wheelPosition;
    if (Physics.Raycast(mywheelCollider.transform.position, - mywheelCollider.transform.up, out hit, mywheelCollider.radius + mywheelCollider.suspensionDistance)) {
      wheelPosition = hit.point + mywheelCollider.transform.up * mywheelCollider.radius;
    }
    else {
      // With no ground within radius plus suspension distance, the wheel hangs at full suspension
      // drop.
      wheelPosition = mywheelCollider.transform.position - mywheelCollider.transform.up * mywheelCollider.suspensionDistance;
    }
    transform.position = wheelPosition;
  }
}
