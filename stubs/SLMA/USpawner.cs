// Stand-in for the SLMA modding library: USpawner, spawns objects and units from a projectile when its trigger fires.
using Landfall.TABS;
using UnityEngine;

public class USpawner : MonoBehaviour
{
    /// <summary>Impact: once the projectile has hit; Flight: while it has not; Always: from the start.</summary>
    public enum TriggerType { Impact, Flight, Always }

    public GameObject[] objectsToSpawn;
    public int o_numOfObjects = 1;
    public float o_startDelay;
    public float o_cd;
    public TriggerType o_triggerType;

    public UnitBlueprint[] unitsToSpawn;
    public int u_numOfObjects = 1;
    public float u_startDelay;
    public float u_cd;
    public TriggerType u_triggerType;

    private float oTime, uTime;
    private int oDone, uDone;
    private bool impacted;

    private void Update()
    {
        Step(Time.deltaTime);
    }

    /// <summary>The game's hit sends this before it marks the projectile done; what is due spawns at once.</summary>
    private void OnCollisionEnter(Collision collision)
    {
        impacted = true;
        Step(0f);
    }

    private void Step(float dt)
    {
        if (!impacted)
        {
            ProjectileHit hit = GetComponentInChildren<ProjectileHit>(true);
            impacted = hit != null && hit.done;
        }
        // Each set (every entry of the array once) spawns after the start delay, then one more every cd seconds.
        if (objectsToSpawn != null && objectsToSpawn.Length > 0 && oDone < o_numOfObjects && Triggered(o_triggerType))
        {
            oTime += dt;
            while (oDone < o_numOfObjects && oTime >= o_startDelay + oDone * Mathf.Max(o_cd, 0f))
            {
                oDone++;
                foreach (GameObject o in objectsToSpawn) SpawnObject(o);
            }
        }
        if (unitsToSpawn != null && unitsToSpawn.Length > 0 && uDone < u_numOfObjects && Triggered(u_triggerType))
        {
            uTime += dt;
            while (uDone < u_numOfObjects && uTime >= u_startDelay + uDone * Mathf.Max(u_cd, 0f))
            {
                uDone++;
                foreach (UnitBlueprint b in unitsToSpawn)
                {
                    if (b != null) b.Spawn(transform.position, transform.rotation, Holder().team);
                }
            }
        }
    }

    private bool Triggered(TriggerType type)
    {
        return type == TriggerType.Always || impacted == (type == TriggerType.Impact);
    }

    private TeamHolder Holder()
    {
        TeamHolder holder = GetComponent<TeamHolder>();
        return holder != null ? holder : gameObject.AddComponent<TeamHolder>();
    }

    private void SpawnObject(GameObject prefab)
    {
        if (prefab == null) return;
        GameObject go = Instantiate(prefab, transform.position, transform.rotation);
        TeamHolder mine = Holder();
        TeamHolder theirs = go.GetComponent<TeamHolder>();
        if (theirs == null) theirs = go.AddComponent<TeamHolder>();
        theirs.team = mine.team;
        theirs.spawner = mine.spawner;
    }
}
