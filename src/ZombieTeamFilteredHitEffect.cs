/*
 * A projectile hit effect that adds its effect only to units outside the owner's team. DoEffect
 * compares the owner team with the hit unit's team and returns false when they match; otherwise,
 * or if the lookup throws, it falls back to the base ProjectileHitAddEffect.
 */
using System;
using Landfall.TABS;
using ZombieFull.Zombie;

using UnityEngine;

public class ZombieTeamFilteredHitEffect : ProjectileHitAddEffect
{
    public override bool DoEffect(HitData hit)
    {
        if (hit == null || hit.transform == null)
            return false;

        try
        {
            if (TryResolveOwnerTeam(out Team ownerTeam))
            {
                DataHandler targetData = hit.transform.root.GetComponentInChildren<DataHandler>();
                if (targetData != null && targetData.unit != null && targetData.unit.Team == ownerTeam)
                    return false;
            }
        }
        catch (Exception)
        {
            // fall through and keep the original behavior if team lookup fails
        }

        return base.DoEffect(hit);
    }

    private bool TryResolveOwnerTeam(out Team ownerTeam)
    {
        ownerTeam = Team.Red;

        Transform root = transform.root;
        if (root == null)
            return false;

        // The owner team is taken from the spawner's Unit, then from the TeamHolder's own team,
        // then from a Unit on the root; when none is found the filter is skipped.
        TeamHolder holder = root.GetComponent<TeamHolder>();
        if (holder != null)
        {
            // Prefer spawner-owner lookup when available.
            if (holder.spawner != null)
            {
                Unit spawnerUnit = holder.spawner.GetComponentInParent<Unit>();
                if (spawnerUnit != null)
                {
                    ownerTeam = spawnerUnit.Team;
                    return true;
                }
            }

            ownerTeam = holder.team;
            return true;
        }

        // GetComponentInParent includes the object itself, so on the root it checks only the root.
        Unit unit = root.GetComponentInParent<Unit>();
        if (unit != null)
        {
            ownerTeam = unit.Team;
            return true;
        }

        return false;
    }
}
