/*
 * Steers a moving projectile toward a target by changing the direction of its MoveTransform
 * velocity while keeping its speed. Start takes the target from a TeamHolder, or falls back to a
 * point 100 units ahead. Update waits until the projectile moves, then turns it once, or every
 * frame when trackTarget is set and a target transform exists. ResetState clears all state so the
 * component can be set up again.
 */
using UnityEngine;
using ZombieFull;

namespace Zombie
{
    public class DemonProjectileAim : MonoBehaviour
    {
        public Vector3 targetPosition;
        public float yOffset;
        public bool trackTarget;

        private MoveTransform moveTransform;
        private bool corrected;
        private Transform targetTransform;

        public void ResetState()
        {
            corrected = false;
            targetTransform = null;
            targetPosition = Vector3.zero;
            yOffset = 0f;
            trackTarget = false;
        }

        private void Awake()
        {
            moveTransform = GetComponent<MoveTransform>();
            if (moveTransform == null)
                moveTransform = GetComponentInChildren<MoveTransform>(true);
        }

        private void Start()
        {
            ResolveTarget();
        }

        private void ResolveTarget()
        {
            TeamHolder th = GetComponent<TeamHolder>() ?? GetComponentInChildren<TeamHolder>(true);

            if (th != null && th.target != null)
            {
                targetTransform = th.target.transform;
                targetPosition = targetTransform.position;
                // e.g. a target at y 1 with yOffset 0.5 is aimed at y 1.5.
                if (yOffset != 0f)
                    targetPosition.y += yOffset;
                return;
            }

            // Vector3.zero means no target yet, so a preset targetPosition is kept and only an
            // unset one gets the point ahead.
            if (targetPosition == Vector3.zero)
                targetPosition = transform.position + transform.forward * 100f;
        }

        private void Update()
        {
            if (moveTransform == null)
                return;

            // Nothing happens until the projectile has speed, since the redirect keeps the current
            // speed.
            if (moveTransform.velocity.sqrMagnitude <= 0.0001f)
                return;

            if (targetTransform == null && targetPosition == Vector3.zero)
                ResolveTarget();

            if (trackTarget && targetTransform != null)
            {
                Vector3 aimPos = targetTransform.position;
                if (yOffset != 0f)
                    aimPos.y += yOffset;
                targetPosition = aimPos;
            }
            else if (corrected)
            {
                // Without tracking, the direction is corrected once and then left alone.
                return;
            }

            Vector3 dirToTarget = targetPosition - transform.position;
            if (dirToTarget.sqrMagnitude <= 0.0001f)
                return;

            dirToTarget = dirToTarget.normalized;
            float currentSpeed = moveTransform.velocity.magnitude;
            // A velocity of (0,0,10) toward a target along (0.6,0,0.8) becomes (6,0,8), still
            // speed 10.
            moveTransform.velocity = dirToTarget * currentSpeed;

            if (moveTransform.rotationFollowVelocity)
                transform.rotation = Quaternion.LookRotation(dirToTarget);

            if (!corrected)
                corrected = true;
        }
    }
}
