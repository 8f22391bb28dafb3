using System;
using UnityEngine;
using Landfall.TABS;

namespace Zombie
{
    /// <summary>
    /// Spit infection: at a fixed interval, scans for units within the hit radius
    /// around the projectile and infects each one not on the attacker's team. Units
    /// that already carry a Zombification are pinged instead.
    /// </summary>
    public class ZombieSpitInfect : MonoBehaviour
    {
        public UnitEffectBase effect;
        public float hitRadius = 0.6f;
        public float interval = 0.1f;

        private float timer;
        private Team attackerTeam;
        private bool teamResolved;
        /// <summary>
        /// This buffer is static and shared by every spit projectile. At most 16 colliders are seen
        /// per scan and the rest are dropped.
        /// </summary>
        private static readonly Collider[] buffer = new Collider[16];

        void OnEnable()
        {
            timer = 0f;
            teamResolved = false;
        }

        void Update()
        {
            if (effect == null)
            {
                return; // no infect effect resolved; nothing to do
            }

            // The timer starts at 0, so the first Update scans at once, then again every interval
            // (0.1 s by default).
            timer -= Time.deltaTime;
            if (timer > 0f)
            {
                return;
            }

            timer = interval;
            CheckHit();
        }

        // Resolves the attacker's team once: the weapon's holder first, then the root unit, then the
        // projectile's TeamHolder.
        private void ResolveAttackerTeam()
        {
            if (teamResolved)
            {
                return;
            }

            RangeWeapon weapon = GetComponentInParent<RangeWeapon>(); // hand-holding weapon
            if (weapon != null)
            {
                Unit holder = weapon.GetComponentInParent<Unit>();
                if (holder != null && holder.data != null)
                {
                    attackerTeam = holder.Team;
                    teamResolved = true;
                    return;
                }
            }

            // fallback: spat out of the zombie's own mouth
            Unit owner = transform.root.GetComponentInParent<Unit>();
            if (owner != null && owner.data != null)
            {
                attackerTeam = owner.Team;
                teamResolved = true;
                return;
            }

            // thrown: the projectile carries the thrower's side on its TeamHolder
            TeamHolder thrown = transform.root.GetComponent<TeamHolder>();
            if (thrown != null)
            {
                attackerTeam = thrown.team;
                teamResolved = true;
                return;
            }

            // owner unknown: default to the first team and stop re-resolving each frame
            attackerTeam = Team.Red;
            teamResolved = true;
        }

        private void CheckHit()
        {
            ResolveAttackerTeam();

            int count = Physics.OverlapSphereNonAlloc(transform.position, hitRadius, buffer, ~0, QueryTriggerInteraction.Ignore);
            for (int i = 0; i < count; i++)
            {
                Collider col = buffer[i];
                // The slot is cleared so the shared buffer does not keep colliders alive between
                // scans.
                buffer[i] = null;
                // This skips the projectile's own colliders.
                if (col == null || col.transform.IsChildOf(transform))
                {
                    continue;
                }

                Unit hitUnit = col.GetComponentInParent<Unit>();
                if (hitUnit == null || hitUnit.data == null || hitUnit.data.Dead || hitUnit.Team == attackerTeam)
                {
                    continue;
                }

                GameObject targetRoot = hitUnit.transform.root.gameObject;
                // The search covers the whole target root. Once one collider has caused an
                // infection, later colliders of that unit in the same scan find the clone and only
                // ping it.
                Zombification already = targetRoot.GetComponentInChildren<Zombification>();
                if (already != null)
                {
                    already.Ping(); // already infected: just ping it
                }
                else
                {
                    Infect(targetRoot);
                }
            }
        }

        private void Infect(GameObject root)
        {
            try
            {
                // Instantiate the effect under the target root, activate it, then
                // DoEffect for the swap and Ping.
                GameObject clone = UnityEngine.Object.Instantiate<GameObject>(effect.gameObject, root.transform);
                clone.name = "Zombification";
                // The clone is hidden from the hierarchy and never saved with the scene.
                clone.hideFlags = HideFlags.HideAndDontSave;
                clone.SetActive(true);

                Zombification z = clone.GetComponent<Zombification>();
                if (z == null)
                {
                    z = clone.GetComponentInChildren<Zombification>();
                }

                if (z == null)
                {
                    // A clone without a Zombification would be an inert child, so it is removed.
                    UnityEngine.Object.Destroy(clone);
                    return;
                }

                z.DoEffect();
                z.Ping();
                Debug.Log("[Zombie] Spit hit infection -> " + root.name);
            }
            catch (Exception exception)
            {
                Debug.LogWarning("[Zombie] Spit infect failed: " + exception.Message);
            }
        }
    }
}
