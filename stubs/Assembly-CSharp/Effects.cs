// Stand-in for the game's effects: unit effects, explosions and the timed removers.
using Landfall.TABS;
using UnityEngine;

/// <summary>An effect that sits on a unit (a copy of a prefab goes under the unit).</summary>
public class UnitEffectBase : MonoBehaviour
{
    public virtual void DoEffect() { }

    public virtual void Ping() { }

    /// <summary>An effect of the same type already on target is Pinged; else a copy goes on target and DoEffect runs.</summary>
    public static UnitEffectBase AddEffectToTarget(GameObject target, UnitEffectBase effectPrefab)
    {
        foreach (UnitEffectBase existing in target.GetComponentsInChildren<UnitEffectBase>(true))
        {
            if (existing.GetType() != effectPrefab.GetType()) continue;
            existing.Ping();
            return existing;
        }
        UnitEffectBase effect = Instantiate(effectPrefab, target.transform);
        effect.transform.localPosition = Vector3.zero;
        if (!effect.gameObject.activeSelf) effect.gameObject.SetActive(true);
        effect.DoEffect();
        return effect;
    }
}

public class FearEffect : UnitEffectBase
{
    public float damageMultiplier = 1f;
    public float force = 1f;
    public float multiplier = 1f;
    public float torque = 1f;
}

public class DamageOverTimeEffect : UnitEffectBase
{
    public float damageMultiplier = 1f;
    public float damagePerStack = 1f;
    public float effectTime = 5f;
    public float forcePerStack = 1f;
}

public class Effect_IceArrow : UnitEffectBase
{
    public float amount = 1f;
    public float damageMultiplier = 1f;
    public float dragPerAmount = 1f;
    public float effectAmount = 1f;
    public float removeDragSpeed = 1f;
}

public class PotionEffect : UnitEffectBase
{
    public float damageMultiplier = 1f;
    public float footForce = 1f;
    public float torsoForso = 1f;
    public Gradient colorGradient;
}

public class PlaySoundEffect : MonoBehaviour
{
}

/// <summary>Damages the units within radius (teammates of its TeamHolder spared when ignoreTeamMates) and runs its effects on them.</summary>
public class Explosion : MonoBehaviour
{
    public float force = 100f;
    public float radius = 3f;
    public float damage = 50f;
    public bool automatic = true;
    public bool ignoreTeamMates;

    private void Start()
    {
        if (automatic) Explode();
    }

    public void Explode()
    {
        TeamHolder holder = GetComponentInParent<TeamHolder>();
        ExplosionEffect[] effects = GetComponentsInChildren<ExplosionEffect>();
        foreach (Unit unit in FindObjectsOfType<Unit>())
        {
            if (unit.data == null || unit.data.Dead) continue;
            if (ignoreTeamMates && holder != null && unit.Team == holder.team) continue;
            Vector3 offset = BattleStep.PositionOf(unit.data) - transform.position;
            if (offset.magnitude > radius) continue;
            if (unit.data.healthHandler != null) unit.data.healthHandler.TakeDamage(damage, offset.normalized);
            foreach (ExplosionEffect effect in effects)
                if (effect.enabled && effect.EffectPrefab != null) UnitEffectBase.AddEffectToTarget(unit.gameObject, effect.EffectPrefab);
        }
    }
}

/// <summary>What an Explosion puts on each unit it reaches.</summary>
public abstract class ExplosionEffect : MonoBehaviour
{
    public UnitEffectBase EffectPrefab;
}

public class ExplosionAddEffect : ExplosionEffect
{
}

public class AddObjectEffect : ExplosionEffect
{
}

/// <summary>Kills its unit after seconds.</summary>
public class KillAfterSeconds : MonoBehaviour
{
    public float seconds = 10f;
    private float counter;

    private void Update()
    {
        counter += Time.deltaTime;
        if (counter < seconds) return;
        HealthHandler health = transform.root.GetComponentInChildren<HealthHandler>();
        if (health != null) health.Die();
        enabled = false;
    }
}

/// <summary>Once its unit is dead, sinks it into the ground and removes it after time seconds.</summary>
public class SinkOnDeath : MonoBehaviour
{
    public float time = 5f;
    private float counter;

    private void Update()
    {
        Unit unit = GetComponentInParent<Unit>();
        if (unit == null || unit.data == null || !unit.data.Dead) return;
        counter += Time.deltaTime;
        unit.transform.position += new Vector3(0f, -0.5f * Time.deltaTime, 0f);
        if (counter >= time) Destroy(unit.gameObject);
    }
}

/// <summary>Removes its object when counter (seconds plus up to extraRandom) runs out, shrinking in the last second when shrink is set.</summary>
public class RemoveAfterSeconds : MonoBehaviour
{
    public float seconds = 5f;
    public float extraRandom;
    public bool shrink;
    private float counter;
    private float defaultSize;

    private void Awake()
    {
        if (counter <= 0f) counter = seconds + Random.Range(0f, extraRandom);
        if (defaultSize <= 0f) defaultSize = transform.localScale.x;
    }

    private void Update()
    {
        counter -= Time.deltaTime;
        if (shrink) transform.localScale = Vector3.one * (defaultSize * Mathf.Clamp01(counter));
        if (counter <= 0f) Destroy(gameObject);
    }
}

internal static class Effects
{
    /// <summary>A copy of prefab at position carrying a TeamHolder of the given side and spawner.</summary>
    internal static GameObject SpawnOnTeam(GameObject prefab, Vector3 position, Quaternion rotation, Team team, GameObject spawner)
    {
        GameObject copy = Object.Instantiate(prefab, position, rotation);
        TeamHolder.AddTeamHolder(copy, team, spawner);
        if (!copy.activeSelf) copy.SetActive(true);
        return copy;
    }
}
