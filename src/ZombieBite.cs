/*
 * Lets a zombie infect the unit it targets by biting. Update reads the current target from the
 * unit's DataHandler and, every 0.05 seconds, tries an infection: the target must be alive, within
 * infectionDistance of the zombie's head scaled by body size, and on another team. The target gets
 * a Zombification, cloned from the effect prefab if it has none, and is then pinged; a vocal plays
 * and infectionCounter blocks further bites for infectionCooldown seconds. OnEnable clears cached
 * state each time the component is enabled.
 */
using Landfall.TABS;
using UnityEngine;
using Zombie;

public class ZombieBite : MonoBehaviour
{
    private DataHandler data;
    private DataHandler targetData;

    private float scanCounter = 0f;
    private float infectionCounter = 0f;

    public float infectionCooldown = 0.5f;
    public float infectionDistance = 1f;

    public UnitEffectBase effect;

    private void OnEnable()
    {
        data = transform.root.GetComponentInChildren<DataHandler>();
        targetData = null;
        scanCounter = 0f;
        infectionCounter = 0f;
    }

    private void Update()
    {
        if (data == null)
            data = transform.root.GetComponentInChildren<DataHandler>();

        if (data == null || data.Dead)
            return;

        // The cooldown counts down only while the zombie is alive, since the dead check above
        // returns first.
        if (infectionCounter > 0f)
            infectionCounter -= Time.deltaTime;

        if (data.targetData == null)
        {
            targetData = null;
            return;
        }

        targetData = data.targetData;

        scanCounter += Time.deltaTime;
        // The counter resets to zero, so time past 0.05 s is dropped rather than carried into the
        // next scan.
        if (scanCounter < 0.05f)
            return;

        scanCounter = 0f;

        TryInfectHeldTarget();
    }

    /// Body scale from the unit's transform — used to scale the
    /// infection range so giant zombies reach targets further away.
    private float GetBodyScale()
    {
        try
        {
            Transform root = transform.root;
            if (root != null)
            {
                float s = root.lossyScale.x;
                // Only lossyScale.x is read; values at or below 0.01, NaN or infinite fall back to
                // 1.
                if (s > 0.01f && !float.IsNaN(s) && !float.IsInfinity(s))
                    return s;
            }
        }
        catch { /* fall through */ }
        return 1f;
    }

    /// Play the "eating" vocal on the zombie while it bites a target.
    private void PlayBiteVocal()
    {
        try
        {
            var sounds = transform.root.GetComponentInChildren<global::UnitSounds>();
            if (sounds != null && data != null && data.mainRig != null)
            {
                sounds.PlayVocalSound(4, 100f, data.mainRig.position);
            }
        }
        catch { }
    }

    private void TryInfectHeldTarget()
    {
        if (targetData == null || targetData.Dead || infectionCounter > 0f)
            return;

        if (data.head == null || targetData.mainRig == null)
            return;

        // The target point is raised 0.15 units along the target rigidbody's up axis, and this
        // offset is not scaled by body size.
        float dist = Vector3.Distance(data.head.position, targetData.mainRig.position + targetData.mainRig.transform.up * 0.15f);

        // e.g. infectionDistance 1 on a root scaled 2 gives a reach of 2, so a target 1.5 away is
        // bitten.
        float scaledDistance = infectionDistance * GetBodyScale();
        if (dist > scaledDistance)
            return;

        Unit selfUnit = data.transform.root.GetComponent<Unit>();
        Unit targetUnit = targetData.transform.root.GetComponent<Unit>();
        // The team test applies only when both units are found; otherwise the bite goes ahead.
        if (selfUnit != null && targetUnit != null && selfUnit.Team == targetUnit.Team)
            return;

        var targetRoot = targetData.transform.root.gameObject;
        if (targetRoot == null)
            return;

        Zombification zombification = targetRoot.GetComponentInChildren<Zombification>();

        if (zombification == null)
        {
            if (effect == null)
            {
                Debug.LogError("[Zombie] ZombieBite has no Zombification effect prefab.");
                return;
            }

            GameObject clone = Object.Instantiate(effect.gameObject, targetRoot.transform);
            clone.name = "Zombification";
            // Parented to the target root so it moves with that unit; HideAndDontSave hides it
            // from the hierarchy and keeps it from being saved.
            clone.hideFlags = HideFlags.HideAndDontSave;
            clone.SetActive(true);

            zombification = clone.GetComponent<Zombification>();
            if (zombification == null)
                zombification = clone.GetComponentInChildren<Zombification>();

            if (zombification == null)
            {
                Debug.LogError("[Zombie] Could not create Zombification on " + targetRoot.name);
                Object.Destroy(clone);
                return;
            }

            // DoEffect runs only on a newly created effect; an existing Zombification is just
            // pinged below.
            zombification.DoEffect();
            Debug.Log("[Zombie] Infection attached to " + targetRoot.name);
        }

        zombification.Ping();
        PlayBiteVocal();
        // The cooldown starts only after a successful bite, so a failed range or team check is
        // retried on the next scan.
        infectionCounter = infectionCooldown;
    }
}
