using Landfall.TABS;
using UnityEngine;

namespace Zombie
{
    /// <summary>
    /// The infection. Sitting under a unit (on its root or on a limb), it counts 30 s divided by the
    /// rate and then replaces the unit with a green zombie replica of it on the infecting side.
    /// </summary>
    public class Zombification : UnitEffectBase
    {
        /// <summary>
        /// Set by the F7 hotkey. It is read every frame, so a change also speeds up or slows down
        /// infections already running.
        /// </summary>
        public static float GlobalInfectionRate = 1f;

        internal const float TurnSeconds = 30f;

        /// <summary>
        /// This template's own rate; the countdown runs at rate * GlobalInfectionRate.
        /// </summary>
        public float rate = 1f;

        private Unit unit;
        private float progress;
        private bool infecting;
        private bool turned;

        /// <summary>
        /// A template for the add-effects to copy onto units: an inactive, hidden "Zombification"
        /// object, so its own scripts never run.
        /// </summary>
        public static Zombification ConvenientInstance(float rate)
        {
            GameObject go = new GameObject("Zombification");
            go.SetActive(false);
            go.hideFlags = HideFlags.HideAndDontSave;
            Object.DontDestroyOnLoad(go);
            Zombification z = go.AddComponent<Zombification>();
            z.rate = rate;
            return z;
        }

        public override void DoEffect()
        {
            if (infecting) return;
            unit = GetComponentInParent<Unit>();
            infecting = unit != null;
        }

        /// <summary>
        /// A further bite or hit: the countdown already running is neither restarted nor stacked.
        /// </summary>
        public override void Ping()
        {
            DoEffect();
        }

        private void Update()
        {
            if (!infecting || turned) return;
            if (unit == null)
            {
                Destroy(gameObject);
                return;
            }
            progress += Time.deltaTime * rate * GlobalInfectionRate;
            if (progress >= TurnSeconds)
                Turn();
        }

        private void Turn()
        {
            turned = true;
            TeamHolder holder = GetComponent<TeamHolder>();
            Team team = holder != null ? holder.team : (unit.Team == Team.Red ? Team.Blue : Team.Red);
            UnitBlueprint blueprint = unit.unitBlueprint != null ? unit.unitBlueprint : UManager.GetZombieBlueprint();
            GameObject original = unit.transform.root.gameObject;
            if (blueprint != null)
            {
                GameObject[] spawned = blueprint.Spawn(original.transform.position, original.transform.rotation, team);
                if (spawned != null && spawned.Length > 0 && spawned[0] != null && spawned[0].GetComponent<SkeletonZombieColor>() == null)
                    spawned[0].AddComponent<SkeletonZombieColor>();
                Debug.Log("[Zombie] " + original.name + " turned for " + team);
            }
            Destroy(original);
        }
    }
}
