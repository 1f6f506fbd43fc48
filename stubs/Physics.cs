// Stand-in for the Unity engine's physics, without a physics engine: the world is one flat ground at
// height 0. Rigidbody keeps its constraints and the forces added to it in the current frame;
// triggers and collisions are reported by the host (OnTriggerEnter, OnCollisionEnter).
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112
    }

    public sealed class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        Vector3 force, torque;
        int frame = -1;

        // Force and torque about the body's position, summed over the current frame.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            if (frame != Time.frameCount)
            {
                this.force = torque = Vector3.zero;
                frame = Time.frameCount;
            }
            this.force += force;
            torque += Vector3.Cross(position - transform.position, force);
        }

        public Vector3 GetAccumulatedForce() => frame == Time.frameCount ? force : Vector3.zero;
        public Vector3 GetAccumulatedTorque() => frame == Time.frameCount ? torque : Vector3.zero;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // Hits the ground where the ray reaches height 0 within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction * (1f / direction.magnitude);
            if (origin.y < 0f || direction.y >= 0f) return false;
            float distance = origin.y / -direction.y;
            if (distance > maxDistance) return false;
            hitInfo.point = origin + direction * distance;
            return true;
        }
    }

    public sealed class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float steerAngle;
        public float rpm;

        // The wheel touches the ground when it lies within radius plus suspension travel below it.
        public bool GetGroundHit(out WheelHit hit)
        {
            bool grounded = Physics.Raycast(transform.position, -transform.up, out RaycastHit ground, radius + suspensionDistance);
            hit = new WheelHit { point = ground.point };
            return grounded;
        }
    }
}
