/*
 * A melee collision effect that spawns a copy of objectToSpawn where a weapon hits. Update
 * advances a timer each frame, and DoEffect fires only once cd seconds have passed. It skips hits
 * on the owner's own team when ignoreTeamMates is set, gives the spawn the striker's team through
 * a TeamHolder, restarts its particle systems if asked, and destroys it after destroyAfter
 * seconds. Exceptions are caught and logged so none escape DoEffect.
 */
using System;
using Landfall.TABS;
using UnityEngine;

namespace ZombieFull.Zombie
{
    public class ZombieMeleeSpawnEffect : CollisionWeaponEffect
    {
        public GameObject objectToSpawn;
        public float cd = 0.1f;
        public bool forcePlayParticles = true;
        public float destroyAfter = 3f;
        public bool ignoreTeamMates = true;
        private float counter;

        private void Update()
        {
            counter += Time.deltaTime;
        }

        public override void DoEffect(Transform hitTransform, Collision collision)
        {
            try
            {
                if (objectToSpawn == null)
                    return;

                // With cd 0.1 a hit 0.05 s after the last reset is ignored and one at 0.12 s
                // proceeds; the reset happens before the team test, so a hit rejected there still
                // restarts the timer.
                if (counter < cd)
                    return;
                counter = 0f;

                if (ignoreTeamMates)
                {
                    Unit ownerUnit = transform.root.GetComponent<Unit>();
                    Unit hitUnit = hitTransform != null ? hitTransform.root.GetComponent<Unit>() : null;
                    // The test applies only when both units are found; a hit on scenery, or by an
                    // owner without a Unit, still spawns.
                    if (ownerUnit != null && hitUnit != null && ownerUnit.Team == hitUnit.Team)
                        return;
                }

                Vector3 spawnPos = transform.position;
                Quaternion spawnRot = Quaternion.identity;
                // Without contacts the spawn appears at the weapon's position with no rotation; a
                // near-zero normal also keeps the identity rotation.
                if (collision != null && collision.contactCount > 0)
                {
                    var contact = collision.GetContact(0);
                    spawnPos = contact.point;
                    if (contact.normal.sqrMagnitude > 0.0001f)
                        spawnRot = Quaternion.LookRotation(contact.normal);
                }

                GameObject spawned = Instantiate(objectToSpawn, spawnPos, spawnRot);
                if (spawned == null)
                    return;

                // The spawn takes the striker's side, so a blast that ignores teammates spares them.
                Unit striker = transform.root.GetComponent<Unit>();
                if (striker != null)
                {
                    TeamHolder holder = spawned.GetComponent<TeamHolder>();
                    if (holder == null)
                        holder = spawned.AddComponent<TeamHolder>();
                    holder.team = striker.Team;
                    holder.spawner = striker.gameObject;
                }

                spawned.SetActive(true);

                if (forcePlayParticles)
                {
                    var systems = spawned.GetComponentsInChildren<ParticleSystem>(true);
                    for (int i = 0; i < systems.Length; i++)
                    {
                        if (systems[i] == null)
                            continue;
                        // Clear then Play restarts each system from empty, children included.
                        systems[i].Clear(true);
                        systems[i].Play(true);
                    }
                }

                // A destroyAfter of zero or less leaves the spawn alive.
                if (destroyAfter > 0f)
                    Destroy(spawned, destroyAfter);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieMeleeSpawn] DoEffect failed on '" + gameObject.name + "': " + ex.Message);
            }
        }
    }
}
