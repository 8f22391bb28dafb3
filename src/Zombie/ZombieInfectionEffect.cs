using System;
using UnityEngine;
using Landfall.TABS;
using TFBGames;

namespace Zombie
{
    /// <summary>
    /// On hit, attaches a copy of infectionEffect to the struck collider of a living unit that is
    /// not on attackerTeam, or pings the infection already running in it.
    /// </summary>
    public class ZombieInfectionEffect : ProjectileHitEffect
    {
        public Team attackerTeam;
        public UnitEffectBase infectionEffect;

        public override bool DoEffect(HitData hitData)
        {
            Collider col = hitData.collider;
            if (col == null) return false;
            Unit unit = col.GetComponentInParent<Unit>();
            if (unit == null) return false;
            if (unit.data == null || unit.data.Dead) return false;
            if (unit.Team == attackerTeam) return false;
            // Several hooks in one unit turn it once.
            Zombification running = unit.GetComponentInChildren<Zombification>();
            if (running != null)
            {
                running.Ping();
                return true;
            }

            if (infectionEffect != null)
            {
                GameObject go = UnityEngine.Object.Instantiate(infectionEffect.gameObject, col.transform);
                go.name = "Zombification";
                // The copy is hidden from the hierarchy and never saved.
                go.hideFlags = HideFlags.HideAndDontSave;
                go.SetActive(true);
                Zombification zombification = go.GetComponent<Zombification>();
                if (zombification == null) zombification = go.GetComponentInChildren<Zombification>();
                if (zombification != null)
                {
                    zombification.DoEffect();
                    zombification.Ping();
                    Debug.Log("[Zombie] Hook hit infection -> " + col.transform.root.name);
                }
                // Reports success once the copy exists, even if no Zombification was found on it.
                return true;
            }

            return false;
        }
    }
}
