/*
 * Builds the sub-unit catalog: a hidden faction, a three-link rider chain that the Dragon mount
 * carries four times, six-link Tree and Fire tornado chains, and 25 Sword and 8 Saber units on one
 * shared body. Each unit is made with SLMATool.CreateUnit, passed through RegisterOwnBlueprint,
 * and the returned blueprint is then configured. Mounts are linked to riders by writing the
 * UnitBlueprint "Riders" field through reflection. Every chain is built from its top link down, so
 * a unit's rider can already be found with FindBlueprint when the unit looks it up. Each unit is
 * built inside its own try/catch, so one failure is logged and the rest still build.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DM;
using Landfall.TABS;
using SLMA;
using SLMA.UPool;
using UnityEngine;

public static partial class UManager
{
    /// <summary>
    /// Builds the demon sub-unit catalog (faction "Subunits3"): rider chains, the Dragon mount,
    /// tree and fire tornado towers, and the sword and saber units.
    /// </summary>
    static void BuildDemonSubunits(GameObject demonBase)
    {
        // Falls back to the zombie icon when the demon icon cannot be loaded; the faction is still
        // created if both are null.
        Sprite subIcon = LoadIcon("unit_demon");
        if (subIcon == null)
            subIcon = LoadIcon("unit_zombie");
        // The faction can come back null; the later CreateUnit calls then receive a null faction.
        Faction subFaction = SLMATool.CreateFaction("Subunits3", null, subIcon, 48974899);
        if (subFaction != null)
            subFaction.m_displayFaction = false;

        // === DRAGONRIDER 3 ===
        try
        {
            // Top link of the rider chain. It is built first so that Dragonrider2 can find it as
            // its rider.
            UnitBlueprint bp = SLMATool.CreateUnit("Dragonrider3",
                null, subFaction, null);
            // From here on, the blueprint returned by RegisterOwnBlueprint is the one configured,
            // not the one CreateUnit returned.
            bp = RegisterOwnBlueprint("Dragonrider3", bp);
            bp.UnitBase = demonBase;
            bp.forceCost = 100;
            bp.health = 1000;
            bp.sizeMultiplier = 1;
            bp.minSizeRandom = 1;
            bp.maxSizeRandom = 1;
            bp.massMultiplier = 10;
            bp.movementSpeedMuiltiplier = 10;
            bp.balanceMultiplier = 5000;
            // These units are excluded from the win condition, so a battle's outcome does not wait
            // on them.
            bp.excludeFromWinCondition = true;
            bp.holdinigWithTwoHands = true;
            SLMATool.UnitCost(bp, 150);
            // An empty array gives the unit no props; it is never left null.
            bp.m_props = new GameObject[] { };
            bp.RightWeapon = SafeGetWeapon("shogunSword");
            bp.LeftWeapon = SafeGetWeapon("shogunSword");
            // SafeGetMoves takes any number of move names, and its result becomes the unit's
            // spawned child objects.
            bp.objectsToSpawnAsChildren =
                SafeGetMoves("SpinToWin_Mace");
            // Dragonrider2, Dragonrider1 and Dragon are all passed to the same turning setup.
            ApplyCatapultTurning(bp);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Failed to create Dragonrider3: " + ex.Message);
        }

        // === DRAGONRIDER 2 (rides Dragonrider3) ===
        try
        {
            UnitBlueprint bp = SLMATool.CreateUnit("Dragonrider2",
                null, subFaction, null);
            bp = RegisterOwnBlueprint("Dragonrider2", bp);
            bp.UnitBase = demonBase;
            bp.forceCost = 100;
            bp.health = 1000;
            bp.sizeMultiplier = 1;
            bp.minSizeRandom = 1;
            bp.maxSizeRandom = 1;
            bp.massMultiplier = 10;
            bp.movementSpeedMuiltiplier = 10;
            bp.balanceMultiplier = 5000;
            bp.excludeFromWinCondition = true;
            bp.holdinigWithTwoHands = true;
            SLMATool.UnitCost(bp, 150);
            bp.m_props = new GameObject[] { };
            bp.RightWeapon = SafeGetWeapon("shogunSword");
            bp.LeftWeapon = SafeGetWeapon("shogunSword");
            bp.objectsToSpawnAsChildren =
                SafeGetMoves("SpinToWin_Mace");
            ApplyCatapultTurning(bp);
            // If Dragonrider3 failed to build or cannot be found, Dragonrider2 is left without
            // riders. It is still registered.
            UnitBlueprint dr3 = FindBlueprint("Dragonrider3");
            if (dr3 != null)
            {
                // The field is looked up by name with both public and non-public flags, so it is
                // found whatever its access modifier. A null result only logs a warning.
                var riderField = typeof(UnitBlueprint).GetField("Riders",
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (riderField != null)
                {
                    // The array is created with element type UnitBlueprint so that
                    // FieldInfo.SetValue accepts it for a UnitBlueprint[] field. A field of
                    // another type would throw and be caught below.
                    Array riders = Array.CreateInstance(typeof(UnitBlueprint), 1);
                    riders.SetValue(dr3, 0);
                    riderField.SetValue(bp, riders);
                }
                else
                {
                    Debug.LogWarning("[ZombieFull] Riders reflection failed (Dragonrider2): rider chain not built");
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Failed to create Dragonrider2: " + ex.Message);
        }

        // === DRAGONRIDER 1 (rides Dragonrider2; has mace+wings) ===
        try
        {
            UnitBlueprint bp = SLMATool.CreateUnit("Dragonrider1",
                null, subFaction, null);
            bp = RegisterOwnBlueprint("Dragonrider1", bp);
            bp.UnitBase = demonBase;
            bp.forceCost = 100;
            bp.health = 1000;
            bp.sizeMultiplier = 1;
            bp.minSizeRandom = 1;
            bp.maxSizeRandom = 1;
            bp.massMultiplier = 10;
            bp.movementSpeedMuiltiplier = 10;
            bp.balanceMultiplier = 5000;
            bp.excludeFromWinCondition = true;
            // Unlike the two upper links, this rider holds no weapons. Its attacks come only from
            // the mace spin and the wings it spawns.
            bp.holdinigWithTwoHands = false;
            SLMATool.UnitCost(bp, 150);
            bp.m_props = new GameObject[] { };
            bp.RightWeapon = null;
            bp.LeftWeapon = null;
            bp.objectsToSpawnAsChildren =
                SafeGetMoves("SpinToWin_Mace", "Wings");
            ApplyCatapultTurning(bp);
            // Looks up the middle link. The full chain becomes Dragonrider1, carrying
            // Dragonrider2, carrying Dragonrider3.
            UnitBlueprint dr2 = FindBlueprint("Dragonrider2");
            if (dr2 != null)
            {
                var riderField = typeof(UnitBlueprint).GetField("Riders",
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (riderField != null)
                {
                    Array riders = Array.CreateInstance(typeof(UnitBlueprint), 1);
                    riders.SetValue(dr2, 0);
                    riderField.SetValue(bp, riders);
                }
                else
                {
                    Debug.LogWarning("[ZombieFull] Riders reflection failed (Dragonrider1): rider chain not built");
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Failed to create Dragonrider1: " + ex.Message);
        }

        // === DRAGON (mount; riders are the Dragonrider1 chain) ===
        try
        {
            UnitBlueprint bpDragon = SLMATool.CreateUnit("Dragon",
                null, subFaction, null);
            bpDragon = RegisterOwnBlueprint("Dragon", bpDragon);
            // The Dragon uses its own base from the loader's "bases" table instead of demonBase.
            // The direct cast throws if the entry is missing, and the catch below then skips the
            // whole Dragon.
            bpDragon.UnitBase = (GameObject)SLMALoader.SDic["bases"]["Dragon"];
            bpDragon.forceCost = 100;
            bpDragon.health = 1000;
            bpDragon.sizeMultiplier = 1;
            bpDragon.minSizeRandom = 1;
            bpDragon.maxSizeRandom = 1;
            bpDragon.massMultiplier = 10;
            // No movement-speed multiplier is set here, unlike the riders, so the blueprint keeps
            // whatever value CreateUnit gave it.
            bpDragon.balanceMultiplier = 5000;
            bpDragon.excludeFromWinCondition = true;
            bpDragon.holdinigWithTwoHands = false;
            SLMATool.UnitCost(bpDragon, 150);
            bpDragon.m_props = new GameObject[] { };
            bpDragon.RightWeapon = null;
            bpDragon.LeftWeapon = null;
            bpDragon.objectsToSpawnAsChildren =
                SafeGetMoves("SpinToWin_Mace", "FireBreath_Dragon", "CavalryCharge",
                    "MinotaurCharge", "Move_SpeedExplosions_Jouster", "Move_SpeedExplosions_Wheelbarrow");
            ApplyCatapultTurning(bpDragon);

            // Everything below, including seat diagnostics, the fifth seat and the riders, runs
            // only when Dragonrider1 exists. Without it, the Dragon gets no riders.
            UnitBlueprint dr1 = FindBlueprint("Dragonrider1");
            if (dr1 != null)
            {
                // --- Dragon seat diagnostics + 5th seat ---
                int dragonSeats = 4;
                // The probe only reads and logs. Any exception in it leaves dragonSeats at the
                // default of 4.
                try
                {
                    GameObject dragonObj = bpDragon.UnitBase;
                    if (dragonObj != null)
                    {
                        // Seat count = MountPos components under the base.
                        MountPos[] mounts = dragonObj.GetComponentsInChildren<MountPos>(true);
                        // MountPos components are counted including inactive ones. An empty result
                        // keeps the default of 4.
                        if (mounts != null && mounts.Length > 0) dragonSeats = mounts.Length;

                        // Dump the base's structure.
                        Debug.Log("[ZombieFull] ==== Dragon base structure ====");
                        Debug.Log("[ZombieFull] base name=" + dragonObj.name
                            + " active=" + dragonObj.activeSelf
                            + " children=" + dragonObj.transform.childCount + " MountPos总数=" + dragonSeats);
                        for (int mi = 0; mi < mounts.Length; mi++)
                        {
                            MountPos mp = mounts[mi];
                            if (mp == null) continue;
                            // Build the parent path by walking up.
                            string path = mp.transform.name;
                            Transform up = mp.transform.parent;
                            // Walks up at most 12 parents, or until the base's own transform is
                            // reached. For a seat at Rig/Body/End/MountPos the logged path is
                            // Rig/Body/End/MountPos, without the base's name.
                            for (int guard = 0; up != null && up != dragonObj.transform && guard < 12; up = up.parent, guard++)
                                path = up.name + "/" + path;
                            Debug.Log("[ZombieFull]   seat[" + mi + "] name=" + mp.transform.name + " path=" + path
                                + " mountType=" + mp.mountType + " LockedLegs=" + mp.LockedLegs
                                + " jointStrength=" + mp.jointStrength + " angularJointStrength=" + mp.angularJointStrength
                                + " neverLetGo=" + mp.neverLetGo + " localPos=" + mp.transform.localPosition
                                + " hasAnim=" + (mp.mountAnimation != null)
                                + " animName=" + (mp.mountAnimation != null ? mp.mountAnimation.animationName : "-"));
                        }

                        // Logs whether each component is present anywhere under the base, plus
                        // renderer counts. It changes nothing.
                        Debug.Log("[ZombieFull] base components: RigidbodyHolder=" + (dragonObj.GetComponentInChildren<RigidbodyHolder>(true) != null)
                            + " DataHandler=" + (dragonObj.GetComponentInChildren<DataHandler>(true) != null)
                            + " Unit=" + (dragonObj.GetComponentInChildren<Landfall.TABS.Unit>(true) != null)
                            + " SkinnedMeshRenderer=" + dragonObj.GetComponentsInChildren<SkinnedMeshRenderer>(true).Length
                            + " Renderer=" + dragonObj.GetComponentsInChildren<Renderer>(true).Length);

                        // --- Rig rigidbody census ---
                        // Read-only: lists the rig's rigidbodies and whether a MountPos claims each one.
                        Transform rigRoot = dragonObj.transform.Find("Rigidbodies/Base/Rig");
                        if (rigRoot != null)
                        {
                            // Rigidbodies are tracked by instance ID. GetComponentInParent also
                            // checks the MountPos object itself, so each seat claims its own or
                            // its nearest ancestor rigidbody.
                            HashSet<int> claimed = new HashSet<int>();
                            for (int i = 0; i < mounts.Length; i++)
                            {
                                if (mounts[i] == null) continue;
                                Rigidbody claim = mounts[i].GetComponentInParent<Rigidbody>();
                                if (claim != null) claimed.Add(claim.GetInstanceID());
                            }
                            // Includes inactive children. A rigidbody logs as occupied only if
                            // some seat resolved to that exact body.
                            Rigidbody[] rigBodies = rigRoot.GetComponentsInChildren<Rigidbody>(true);
                            Debug.Log("[ZombieFull] ==== Rig rigidbody census ====");
                            Debug.Log("[ZombieFull] rigRoot=" + rigRoot.name + " 刚体总数=" + rigBodies.Length
                                + " 已被挂点占用=" + claimed.Count);
                            for (int i = 0; i < rigBodies.Length; i++)
                            {
                                Rigidbody rb = rigBodies[i];
                                if (rb == null) continue;
                                bool taken = claimed.Contains(rb.GetInstanceID());
                                Debug.Log("[ZombieFull]   rb[" + i + "] name=" + rb.transform.name
                                    + " occupiedBySeat=" + taken + " mass=" + rb.mass + " isKinematic=" + rb.isKinematic
                                    + " localPos=" + rb.transform.localPosition);
                            }
                        }
                        else
                        {
                            Debug.LogWarning("[ZombieFull] Rig rigidbody census: Rigidbodies/Base/Rig not found");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("[ZombieFull] Dragon base probe: bp.UnitBase is null");
                    }
                }
                catch (Exception dsx)
                {
                    Debug.LogWarning("[ZombieFull] Dragon seat probe failed, default 4: " + dsx.Message);
                }

                // Create a 5th seat under an unclaimed 'End' rigidbody.
                // The last MountPos of the base is cloned, hung under the free End rigidbody at (0,-15.4,0),
                // then the MountPos count is re-read.
                try
                {
                    // The base is fetched again because this block is independent of the probe: if
                    // the probe threw, the seat can still be added.
                    GameObject dragonObj = bpDragon.UnitBase;
                    if (dragonObj != null)
                    {
                        Transform rigRoot = dragonObj.transform.Find("Rigidbodies/Base/Rig");
                        if (rigRoot != null)
                        {
                            // Pick the first 'End' rigidbody that no MountPos occupies.
                            Rigidbody freeEnd = null;
                            Rigidbody[] rigAll = rigRoot.GetComponentsInChildren<Rigidbody>(true);
                            // Picks the first rigidbody named "End" with no MountPos anywhere
                            // under it. A seat added on an earlier run now sits under that End, so
                            // a second run finds no free End and adds no extra seat.
                            for (int i = 0; i < rigAll.Length; i++)
                            {
                                if (rigAll[i] == null) continue;
                                if (rigAll[i].transform.name != "End") continue;
                                if (rigAll[i].GetComponentInChildren<MountPos>(true) != null) continue;
                                freeEnd = rigAll[i];
                                break;
                            }
                            if (freeEnd != null)
                            {
                                // Template: the last MountPos of the base.
                                MountPos[] mountsForTail = dragonObj.GetComponentsInChildren<MountPos>(true);
                                // The template is the last MountPos in hierarchy order, inactive
                                // ones included. Its mount type and animation carry over to the
                                // new seat.
                                MountPos tplMp = (mountsForTail != null && mountsForTail.Length > 0)
                                    ? mountsForTail[mountsForTail.Length - 1] : null;
                                if (tplMp != null)
                                {
                                    // The clone is parented into the Dragon base itself, so every
                                    // Dragon built from this base has the extra seat.
                                    GameObject newSeat = UnityEngine.Object.Instantiate(tplMp.gameObject);
                                    newSeat.name = "MountPos5";
                                    // With worldPositionStays false, the local position and
                                    // rotation set next are measured from the End rigidbody, not
                                    // from the clone's old world pose.
                                    newSeat.transform.SetParent(freeEnd.transform, false);
                                    newSeat.transform.localPosition = new Vector3(0f, -15.4f, 0f);
                                    newSeat.transform.localRotation = Quaternion.identity;

                                    MountPos newMp = newSeat.GetComponent<MountPos>();
                                    Debug.Log("[ZombieFull] Dragon 5th seat created under End, from=" + tplMp.transform.name
                                        + " mountType=" + (newMp != null ? newMp.mountType.ToString() : "?")
                                        + " anim=" + (newMp != null && newMp.mountAnimation != null ? newMp.mountAnimation.animationName : "-"));

                                    // Re-read the active MountPos count after adding the seat.
                                    MountPos[] mountsAfter = dragonObj.GetComponentsInChildren<MountPos>();
                                    // This count leaves out inactive MountPos objects, and it only
                                    // ever raises dragonSeats. A lower count keeps the earlier
                                    // value.
                                    if (mountsAfter != null && mountsAfter.Length > dragonSeats)
                                        dragonSeats = mountsAfter.Length;
                                    Debug.Log("[ZombieFull] Dragon seats after 5th-seat creation = " + dragonSeats);
                                }
                                else
                                {
                                    Debug.LogWarning("[ZombieFull] Dragon 5th seat: no template MountPos found");
                                }
                            }
                            else
                            {
                                Debug.LogWarning("[ZombieFull] Dragon 5th seat: no free 'End' rigidbody, staying at 4 seats");
                            }
                        }
                        else
                        {
                            Debug.LogWarning("[ZombieFull] Dragon 5th seat: Rigidbodies/Base/Rig not found");
                        }
                    }
                }
                catch (Exception dsx)
                {
                    Debug.LogWarning("[ZombieFull] Dragon 5th seat creation failed, staying at 4: " + dsx.Message);
                }

                // The pole carrier count stays at 4 regardless of the seat count.
                int dragonPoleCarriers = 4;
                // The seat count is only logged here. The rider array below is sized by
                // dragonPoleCarriers.
                Debug.Log("[ZombieFull] Dragon riders: seats=" + dragonSeats
                    + " poleCarriers=" + dragonPoleCarriers
                    + " (swords now come from summon ring)");

                var riderField = typeof(UnitBlueprint).GetField("Riders",
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (riderField != null)
                {
                    // Four slots all hold the same Dragonrider1 blueprint, so each Dragon carries
                    // four copies of the three-link rider chain.
                    Array riders = Array.CreateInstance(typeof(UnitBlueprint), dragonPoleCarriers);
                    for (int i = 0; i < dragonPoleCarriers; i++)
                    {
                        riders.SetValue(dr1, i);
                    }
                    riderField.SetValue(bpDragon, riders);
                }
                else
                {
                    Debug.LogWarning("[ZombieFull] Riders reflection failed (Dragon): 4 riders not spawned");
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Failed to create Dragon: " + ex.Message);
        }

        // === TREE × 6 ===
        // Built from the top link down, as the Dragonrider chain is, so each tree's rider is
        // registered before the tree looks it up.
        for (int i = 5; i >= 0; i--)
        {
            try
            {
                // Index 0 maps to plain "Tree" and higher indexes to "Tree1" through "Tree5".
                string treeName = i == 0 ? "Tree" : "Tree" + i;
                UnitBlueprint bp = SLMATool.CreateUnit(treeName,
                    null, subFaction, null);
                bp = RegisterOwnBlueprint(treeName, bp);
                bp.UnitBase = demonBase;
                bp.forceCost = 100;
                bp.health = 100;
                bp.sizeMultiplier = 1;
                bp.massMultiplier = 10f;
                bp.movementSpeedMuiltiplier = 5f;
                // Trees use a much larger balance multiplier and a higher unit cost (500) than the
                // other sub-units.
                bp.balanceMultiplier = 500000;
                bp.excludeFromWinCondition = true;
                bp.holdinigWithTwoHands = true;
                bp.scaleWeapons = true;
                SLMATool.UnitCost(bp, 500);
                bp.m_props = new GameObject[] { };
                bp.RightWeapon = SafeGetWeapon("TreeSword");
                bp.LeftWeapon = SafeGetWeapon("FanSpear");
                bp.objectsToSpawnAsChildren =
                    SafeGetMoves("SpinToWin_Mace", "Hover");
                // Tree5 is the top link and gets no rider. For example, when i is 2, "Tree2" looks
                // up "Tree3"; when i is 0, "Tree" looks up "Tree1".
                if (i < 5)
                {
                    string next = "Tree" + (i + 1);
                    UnitBlueprint nextBp = FindBlueprint(next);
                    if (nextBp != null)
                    {
                        var riderField = typeof(UnitBlueprint).GetField("Riders",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                        if (riderField != null)
                        {
                            Array riders = Array.CreateInstance(typeof(UnitBlueprint), 1);
                            riders.SetValue(nextBp, 0);
                            riderField.SetValue(bp, riders);
                        }
                        else
                        {
                            Debug.LogWarning("[ZombieFull] Riders reflection failed (" + treeName + "): tree chain not built");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] Failed to create Tree" + i + ": " + ex.Message);
            }
        }

        // === FIRE TORNADO base (Dragon base, Wings/Fly removed) ===
        GameObject fireTornadoBase = SafeGetBase("Dragon");
        // If the Dragon base is missing, the tornado base is built from demonBase instead. The
        // Wings and Fly removal below then runs on that object.
        if (fireTornadoBase == null)
        {
            fireTornadoBase = demonBase;
            Debug.LogWarning("[ZombieFull] Dragon base not found for Fire tornado, fallback to demonBase");
        }
        // The tornado units use the object returned by the pool. Wings and Fly components are
        // removed from that object, not from the fetched base.
        GameObject customFireTornadoBase = SLMA.UPool.MyPool.AddObject(
            "FireTornadoBase", fireTornadoBase, true, HideFlags.DontSave, null, 0, false);
        foreach (Wings w in customFireTornadoBase.GetComponentsInChildren<Wings>(true))
        {
            if (w != null)
            {
                // Object.Destroy runs at the end of the frame, so the components are still
                // attached while this method continues.
                UnityEngine.Object.Destroy(w);
            }
        }

        // Fly is resolved by name from the game assembly. If it is not found, only Wings are
        // removed, and the log below still reports both as removed.
        Type flyType = Type.GetType("Fly, Assembly-CSharp");
        if (flyType != null)
        {
            foreach (Component flyComp in customFireTornadoBase.GetComponentsInChildren(flyType, true))
            {
                if (flyComp != null)
                {
                    UnityEngine.Object.Destroy(flyComp);
                }
            }
        }
        Debug.Log("[ZombieFull] Created custom FireTornadoBase without Wings/Fly");

        // From the top link down, like the trees.
        for (int i = 5; i >= 0; i--)
        {
            try
            {
                // Uses the same naming as the trees: "Fire tornado" for the bottom link and "Fire
                // tornado1" through "Fire tornado5" above it.
                string tornadoName = i == 0 ? "Fire tornado" : "Fire tornado" + i;
                UnitBlueprint bp = SLMATool.CreateUnit(tornadoName,
                    null, subFaction, null);
                bp = RegisterOwnBlueprint(tornadoName, bp);
                bp.UnitBase = customFireTornadoBase;
                bp.forceCost = 100;
                bp.health = 1000;
                // Only the bottom link is heavy (mass 10) and moves at double speed. The five
                // stacked links weigh 0.1 each, so they add little load to the unit carrying them.
                bp.massMultiplier = i == 0 ? 10 : 0.1f;
                bp.movementSpeedMuiltiplier = i == 0 ? 2 : 1;
                bp.balanceMultiplier = 100000;
                bp.excludeFromWinCondition = true;
                SLMATool.UnitCost(bp, 250);
                bp.objectsToSpawnAsChildren =
                    SafeGetMoves("SpinToWin_Mace", "FireBreath_Dragon", "Hover", "FireBreath_Wheelbarrow");
                // The top link, "Fire tornado5", carries nothing. Every lower link tries to carry
                // the next name up.
                if (i < 5)
                {
                    string next = "Fire tornado" + (i + 1);
                    UnitBlueprint nextBp = FindBlueprint(next);
                    if (nextBp != null)
                    {
                        var riderField = typeof(UnitBlueprint).GetField("Riders",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                        if (riderField != null)
                        {
                            Array riders = Array.CreateInstance(typeof(UnitBlueprint), 1);
                            riders.SetValue(nextBp, 0);
                            riderField.SetValue(bp, riders);
                        }
                        else
                        {
                            Debug.LogWarning("[ZombieFull] Riders reflection failed (Fire tornado" + i + "): chain not built");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] Failed to create Fire tornado" + i + ": " + ex.Message);
            }
        }

        // === SWORD SHARED BASE ===
        // Reuse an existing unit's base; the base is only read, never modified.
        GameObject subSwordBase = null;
        // First choice: the first blueprint with a base in the content database.
        try
        {
            // The content database is reached only by reflection: the static Instance field, then
            // the private m_unitBlueprints dictionary. A null at any step simply leaves
            // subSwordBase unset for the fallbacks.
            Type dbType = typeof(LandfallContentDatabase);
            FieldInfo instanceField = dbType.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            if (instanceField != null)
            {
                LandfallContentDatabase db = instanceField.GetValue(null) as LandfallContentDatabase;
                if (db != null)
                {
                    FieldInfo dictField = dbType.GetField("m_unitBlueprints", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (dictField != null)
                    {
                        System.Collections.IDictionary unitDict = dictField.GetValue(db) as System.Collections.IDictionary;
                        if (unitDict != null)
                        {
                            // Takes the first entry whose blueprint has a base. Which unit that is
                            // depends on the dictionary's enumeration order.
                            foreach (System.Collections.DictionaryEntry e in unitDict)
                            {
                                UnitBlueprint ubp = e.Value as UnitBlueprint;
                                if (ubp != null && ubp.UnitBase != null)
                                {
                                    subSwordBase = ubp.UnitBase;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch { }
        // Fallback: the "Sword" base
        if (subSwordBase == null)
        {
            // Only consulted when the database route yields nothing, including when it throws,
            // because the empty catch above swallows the error.
            subSwordBase = SafeGetBase("Sword");
        }
        // Last resort: any registered own blueprint's base
        if (subSwordBase == null)
        {
            // The last fallback scans blueprints already registered by this mod, in the
            // dictionary's enumeration order. The units created above with demonBase or a pooled
            // base are candidates.
            foreach (KeyValuePair<string, UnitBlueprint> kvp in OwnBlueprints)
            {
                if (kvp.Value != null && kvp.Value.UnitBase != null)
                {
                    subSwordBase = kvp.Value.UnitBase;
                    break;
                }
            }
        }

        // Execution continues with a null base. The Sword and Saber blueprints are still
        // registered, each with a null UnitBase.
        if (subSwordBase == null)
        {
            Debug.LogError("[ZombieFull] SwordBase not found! Sword units cannot spawn.");
        }

        // Cache the names of the base's renderers.
        try
        {
            // The cached name collection is reset first, so it only ever holds names from the
            // current base. With a null base, the next call throws, and the empty catch leaves the
            // collection empty.
            swordBaseRendererNames.Clear();
            // Includes inactive renderers. Plain mesh renderer names are added before skinned mesh
            // renderer names.
            MeshRenderer[] baseMeshRenderers = subSwordBase.GetComponentsInChildren<MeshRenderer>(true);
            SkinnedMeshRenderer[] baseSkinRenderers = subSwordBase.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            for (int br = 0; br < baseMeshRenderers.Length; br++)
            {
                if (baseMeshRenderers[br] != null) swordBaseRendererNames.Add(baseMeshRenderers[br].name);
            }
            for (int br = 0; br < baseSkinRenderers.Length; br++)
            {
                if (baseSkinRenderers[br] != null) swordBaseRendererNames.Add(baseSkinRenderers[br].name);
            }
        }
        catch (Exception)
        {
        }

        // === SWORDS (25 with base weapons) ===
        for (int i = 1; i <= 25; i++)
        {
            try
            {
                string swordName = "Sword" + i;
                UnitBlueprint bp = SLMATool.CreateUnit(swordName,
                    null, subFaction, null);
                bp = RegisterOwnBlueprint(swordName, bp);
                bp.UnitBase = subSwordBase;
                bp.forceCost = 100;
                bp.sizeMultiplier = 1;
                bp.massMultiplier = 10;
                bp.movementSpeedMuiltiplier = 2;
                bp.balanceMultiplier = 100000;
                bp.excludeFromWinCondition = true;
                SLMATool.UnitCost(bp, 250);
                // The unit number is 1-based and the tables are 0-based. Sword3 reads index 2: 400
                // health, two hands, "Scythe".
                int idx = i - 1;
                // The three tables are indexed together and each holds 25 entries, one per sword.
                // Adding a sword needs a value in all three tables and a higher loop bound.
                float[] healths = { 200, 200, 400, 300, 500, 300, 300, 300, 200, 500,
                                    200, 500, 200, 500, 300, 300, 300, 200, 200, 200,
                                    200, 300, 500, 300, 200 };
                bool[] twoHands = { false, false, true, false, true, true, false, false, false, true,
                                    true, true, false, true, false, false, false, false, false, false,
                                    false, true, true, true, false };
                string[] weapons = {
                    "Sword_Squire", "StoneAge_Axe", "Scythe", "KnightSword", "KingSword",
                    "Spear_Greek", "BrawlerAxe", "Berserker_axe", "ValkyrieSword", "Jarl_Axe",
                    "Katana", "MonkStaff", "Rapier", "Halberd", "CaptainSword",
                    "PirateQueenSabreOther", "PirateQueenSabre", "Sword_skeleton", "SwordartistSword", "Jester_Dagger_L",
                    "Jester_Dagger_L", "Executioner_Axe", "Spear_Vlad", "Guandao_RedJade", "Piratesabre"
                };
                bp.health = healths[idx];
                bp.holdinigWithTwoHands = twoHands[idx];
                // Each sword holds one weapon, in the right hand only. Whether it is held with two
                // hands comes from the twoHands table.
                bp.RightWeapon = SafeGetWeapon(weapons[idx]);
                bp.LeftWeapon = null;
                bp.objectsToSpawnAsChildren =
                    SafeGetMoves("KnightCharge", "Jump_BerserkerShort", "SwordArtParry");
                bp.m_props = new GameObject[] { };
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] Failed to create Sword" + i + ": " + ex.Message);
            }
        }

        // === SABERS 1-8 (Katana in both hands) ===
        for (int i = 1; i <= 8; i++)
        {
            try
            {
                string saberName = "Saber" + i;
                UnitBlueprint bp = SLMATool.CreateUnit(saberName,
                    null, subFaction, null);
                bp = RegisterOwnBlueprint(saberName, bp);
                bp.UnitBase = subSwordBase;
                bp.forceCost = 100;
                bp.sizeMultiplier = 1;
                bp.massMultiplier = 10;
                bp.movementSpeedMuiltiplier = 2;
                bp.balanceMultiplier = 100000;
                bp.excludeFromWinCondition = true;
                SLMATool.UnitCost(bp, 250);
                bp.health = 200;
                // One looked-up Katana object is assigned to both hands. A null result leaves both
                // hands empty.
                GameObject katana = SafeGetWeapon("Katana");
                bp.RightWeapon = katana;
                bp.LeftWeapon = katana;
                // With a weapon in each hand, two-handed holding is turned off, unlike the
                // two-handed swords.
                bp.holdinigWithTwoHands = false;
                bp.objectsToSpawnAsChildren =
                    SafeGetMoves("KnightCharge", "Jump_BerserkerShort", "SwordArtParry");
                bp.m_props = new GameObject[] { };
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] Failed to create Saber" + i + ": " + ex.Message);
            }
        }

        // The count covers every blueprint in OwnBlueprints, including any registered before this
        // method ran, not just those built here.
        Debug.Log("[ZombieFull] BuildDemonSubunits DONE, registered=" + OwnBlueprints.Count);
    }
}
