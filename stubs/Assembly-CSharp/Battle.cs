// Stand-in for the game's battle: a plain step per frame (targeting and strikes) and the team system.
using System.Collections.Generic;
using UnityEngine;

namespace Landfall.TABS
{
    /// <summary>
    /// Lives on a hidden object that the first Spawn creates. Each frame every living unit targets the
    /// nearest living enemy whose pushed targeting priority is not 0, and each held weapon whose target
    /// is in range and whose cooldown has run out strikes once. Units do not walk; there is no physics.
    /// </summary>
    internal class BattleStep : MonoBehaviour
    {
        private static BattleStep instance;

        internal static void Ensure()
        {
            if (instance != null) return;
            GameObject go = new GameObject("Battle");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<BattleStep>();
        }

        internal static Vector3 PositionOf(DataHandler data)
        {
            return data.mainRig != null ? data.mainRig.position : data.transform.position;
        }

        private void Update()
        {
            List<Unit> alive = new List<Unit>();
            foreach (Unit u in FindObjectsOfType<Unit>())
                if (u.data != null && !u.data.Dead) alive.Add(u);
            foreach (Unit u in alive)
            {
                if (u.data.Dead) continue;
                DataHandler target = null;
                float best = float.MaxValue;
                Vector3 from = PositionOf(u.data);
                foreach (Unit other in alive)
                {
                    if (other.Team == u.Team || other.data.Dead || (other.api != null && other.api.targetingPriority == 0f)) continue;
                    // Units do not walk, so reach is measured along the ground: a giant's raised
                    // hip still reaches the unit standing before it.
                    Vector3 gap = PositionOf(other.data) - from;
                    gap.y = 0f;
                    float d = gap.magnitude;
                    if (d < best) { best = d; target = other.data; }
                }
                u.data.targetData = target;
                WeaponHandler hands = u.WeaponHandler;
                if (hands == null) continue;
                if (hands.rightWeapon != null) hands.rightWeapon.Step(target, best);
                if (hands.leftWeapon != null) hands.leftWeapon.Step(target, best);
            }
        }
    }
}

namespace Landfall.TABS.AI.Systems
{
    /// <summary>The team system of the default World (World.Active.GetOrCreateManager).</summary>
    public class TeamSystem : Unity.Entities.ComponentSystem
    {
        /// <summary>Every Unit in the scene, living or dead.</summary>
        public List<Unit> GetAllUnits()
        {
            return new List<Unit>(Object.FindObjectsOfType<Unit>());
        }
    }
}
