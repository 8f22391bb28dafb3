/*
 * Configures projectiles fired by demon weapons from a per-unit spec table. SetupDemonProjectile
 * looks the firing unit's name up in DemonProjTable and writes scale, team-mate immunity, damage,
 * hit spawns, impact unit spawners, speed, aim, add-effects, global effects and physics tweaks
 * straight onto the projectile's components. Impact spawns resolve blueprint names through
 * FindBlueprint, which searches OwnBlueprints before the game's content database. Missing
 * blueprints are created on the spot and recorded through RegisterOwnBlueprint. Compensation and
 * some USpawner fields are written by reflection, and the Compensation type lookup is cached in
 * shared static fields. The remaining members build blueprint name lists, find blueprints by fixed
 * name, copy turning data, test unit names and register translations.
 */
using UnityEngine;
using Landfall.TABS;
using SLMA.UPool;
using HarmonyLib;
using Unity.Entities;

public static partial class UManager
{
	// ====================================================================
	// Demon-projectile helpers.
	//
	// Every projectile we launch from the demon weapons gets the same
	// "ignore teammates + not disabled by projectile events + spawn effect
	// on hit" behaviour. Compensation (aim pre-calculation) is
	// reflection-driven so we don't have to link its assembly directly.
	// ====================================================================

	private static void SetupDemonProjectile(GameObject proj, ProjectileHit projhit, string unitName,
		Team team, Unit unit)
	{
		// Returns without change on a null projectile, a null hit component or an empty name,
		// because the unit name is the only key into the spec table.
		if (proj == null || projhit == null || string.IsNullOrEmpty(unitName)) return;
		DemonProjSpec spec;
		// A unit with no table entry is logged and its projectile keeps every prefab setting.
		if (!DemonProjTable.TryGetValue(unitName, out spec))
		{
			Debug.Log("[ZombieFull] DemonProj: no entry for " + unitName);
			return;
		}
		// This outer try catches failures in the sections that have no guard of their own. A spec
		// that throws partway logs one warning, and everything set before the throw stays in
		// place.
		try
		{
			// With no scale in the spec the projectile keeps its prefab's root scale.
			if (spec.scale.HasValue)
				proj.transform.localScale = spec.scale.Value;
			// --- Keep the projectile's own colors: stop the team tint ---
			try
			{
				// GetComponentInChildren also checks the root, and only the first
				// SetTeamColorOnStart it finds is switched off.
				SetTeamColorOnStart teamColor = proj.GetComponentInChildren<SetTeamColorOnStart>();
				if (teamColor != null)
					teamColor.enabled = false;
			}
			catch (System.Exception) { }
			// --- TeamHolder: ignoreTeamMates = true so swords etc. don't damage friendlies ---
			projhit.ignoreTeamMates = true;
			// Nulling this field drops whatever value the prefab had for it.
			projhit.disableProjectileEvent = null;
			// Copied even when false, so the spec always decides this flag and the prefab's value
			// never survives.
			projhit.blockPoweredNeeded = spec.blockPowered;
			// A spec damage of zero or below leaves the prefab's damage untouched.
			if (spec.damage > 0f) projhit.damage = spec.damage;
			// --- Compensation: only upwardsRangeCompensation is taken from the spec;
			//     velocity and position prediction are switched off. ---
			SetCompensation(proj, 0f, spec.compensationUpward, 0f);

			// Hit effect: direct pool prefab spawn.
			if (spec.hitEffect != null)
			{
				// The pooled object becomes the only spawn entry and replaces any objectsToSpawn
				// array from the prefab. If the pool has nothing under that name, the prefab's
				// array is kept.
				GameObject pooled = SLMA.UPool.MyPool.GetObject(spec.hitEffect);
				if (pooled != null)
				{
					ObjectToSpawn ots = new ObjectToSpawn();
					ots.objectToSpawn = pooled;
					projhit.objectsToSpawn = new ObjectToSpawn[] { ots };
				}
				else
				{
					Debug.LogWarning("[ZombieFull] DemonProj: pool object missing " + spec.hitEffect);
				}
			}

			// --- USpawner: multi-unit / multi-object spawn on projectile impact ---
			// usUnits takes priority over usObject.
			if (spec.usObject != null || spec.usUnits != null)
			{
				if (proj.GetComponent<TeamHolder>() == null)
					proj.AddComponent<TeamHolder>();
				// A USpawner already on the prefab is reused and reconfigured rather than added a
				// second time.
				USpawner us = proj.GetComponent<USpawner>();
				if (us == null)
				{
					us = proj.AddComponent<USpawner>();
				}
				if (us != null)
				{
					// usUnits: resolve every blueprint name in the list.
					if (spec.usUnits != null)
					{
						// Names are resolved in list order and any that cannot be found are
						// dropped. The list can therefore be shorter than spec.usUnits, and index
						// 0 holds the first name that resolved.
						System.Collections.Generic.List<UnitBlueprint> bps = new System.Collections.Generic.List<UnitBlueprint>();
						foreach (string blueprintName in spec.usUnits)
						{
							UnitBlueprint bp = FindBlueprint(blueprintName);
							if (bp == null)
							{
								// Self-heal: create the blueprint on the fly if it is missing.
								try
								{
									// Only the name is passed. Exceptions are swallowed, and a
									// null result falls through to the warning below.
									bp = SLMATool.CreateUnit(blueprintName, null, null, null);
									if (bp != null)
									{
										// Storing the new blueprint in OwnBlueprints lets the next
										// FindBlueprint for this name return it without creating
										// it again.
										RegisterOwnBlueprint(blueprintName, bp);
										Debug.Log("[ZombieFull] DemonProj: created missing blueprint " + blueprintName);
									}
								}
								catch { }
							}
							if (bp != null) bps.Add(bp);
							else Debug.LogWarning("[ZombieFull] DemonProj: blueprint missing " + blueprintName);
						}
						if (bps.Count > 0)
						{
							// Ring mode needs all three conditions. For example,
							// DragonWithEightDualSabers resolving to 9 blueprints gives Dragon as
							// the center and 8 ring sabers. If only one blueprint resolves, the
							// plain all-at-once branch runs instead.
							if (spec.usAllAtOnce && spec.swordRingRadius > 0f && bps.Count > 1)
							{
								// First blueprint is the center, the remaining ones go to the ring.
								UnitBlueprint center = bps[0];
								// One fewer than the resolved count. With the 25 Sword names all
								// found, Sword1 is the center and Sword2 to Sword25 fill 24 ring
								// slots.
								int swordCount = bps.Count - 1;
								UnitBlueprint[] ringSwords = new UnitBlueprint[swordCount];
								for (int ri = 0; ri < swordCount; ri++) ringSwords[ri] = bps[ri + 1];

								// The USpawner spawns only the center unit, and the ring units are
								// handed to SwordRingSpawner.
								us.unitsToSpawn = new UnitBlueprint[] { center };
								us.u_numOfObjects = spec.usNum;
								us.u_startDelay = spec.usDelay;
								// Every usUnits branch zeroes the cooldown. The integer
								// spec.usTrigger is cast directly, so it must match a
								// USpawner.TriggerType value.
								us.u_cd = 0f;
								us.u_triggerType = (USpawner.TriggerType)spec.usTrigger;

								Zombie.SwordRingSpawner ringController = proj.GetComponent<Zombie.SwordRingSpawner>();
								if (ringController == null) ringController = proj.AddComponent<Zombie.SwordRingSpawner>();
								// The ring controller gets the ring blueprints, the spec radius
								// and the same usDelay given to the spawner. An existing
								// controller is reset rather than replaced.
								ringController.ResetState(ringSwords, spec.swordRingRadius, spec.usDelay, 0f);
								Debug.Log("[ZombieFull] DemonProj: RING mode for " + unitName
									+ " center=" + ((center.Entity != null) ? center.Entity.Name : "?")
									+ " swords=" + swordCount + " radius=" + spec.swordRingRadius.ToString("0.##")
									+ " trigger=" + us.u_triggerType);
							}
							else if (spec.usAllAtOnce)
							{
								// Hit-trigger combo summon, no ring movement.
								us.unitsToSpawn = bps.ToArray();
								// Every resolved blueprint goes to the spawner, with the same
								// count, delay and trigger as in the other branches.
								us.u_numOfObjects = spec.usNum;
								us.u_startDelay = spec.usDelay;
								us.u_cd = 0f;
								us.u_triggerType = (USpawner.TriggerType)spec.usTrigger;
								Debug.Log("[ZombieFull] DemonProj: ALL-AT-ONCE for " + unitName
									+ " units=" + bps.Count + " trigger=" + us.u_triggerType);
							}
							else
							{
								// The integer overload of Random.Range excludes its upper bound,
								// so the pick is index 0 to Count-1. With the 11 Age Prop names,
								// each setup picks one of the 11.
								UnitBlueprint pick = bps[UnityEngine.Random.Range(0, bps.Count)];
								us.unitsToSpawn = new UnitBlueprint[] { pick };
								us.u_numOfObjects = spec.usNum;
								us.u_startDelay = spec.usDelay;
								us.u_cd = 0f;
								us.u_triggerType = (USpawner.TriggerType)spec.usTrigger;
								Debug.Log("[ZombieFull] DemonProj: USpawner configured for " + unitName + " units=" + bps.Count
									+ " trigger=" + us.u_triggerType);
							}
						}
						else
						{
							Debug.LogWarning("[ZombieFull] DemonProj: no valid blueprints for usUnits");
						}
					}
					else
					{
						// This object path runs only when usUnits is null, because usUnits takes
						// precedence.
						GameObject pooled = SLMA.UPool.MyPool.GetObject(spec.usObject);
						if (pooled != null) us.objectsToSpawn = new GameObject[] { pooled };
						else Debug.LogWarning("[ZombieFull] DemonProj: pool object missing " + spec.usObject);
						// Count, delay and cooldown go through reflection, while the trigger type
						// is assigned directly. A field name that is not found is logged, and the
						// other fields are still set.
						SetUSpawnerField(us, "o_numOfObjects", spec.usNum);
						SetUSpawnerField(us, "o_startDelay", spec.usDelay);
						SetUSpawnerField(us, "o_cd", 0f);
						us.o_triggerType = (USpawner.TriggerType)spec.usTrigger;
					}
				}
			}
			// --- speed override: modify movement components only for this projectile ---
			if (spec.speedOverride > 0f)
			{
				try
				{
					// Inactive children are included. Each vector is rescaled to the override
					// length and keeps its direction. For example, a selfImpulse of (0,0,40) with
					// a speedOverride of 60 is multiplied by 1.5 to give (0,0,60). Near-zero
					// vectors are skipped so nothing is divided by a tiny magnitude.
					foreach (MoveTransform mt in proj.GetComponentsInChildren<MoveTransform>(true))
					{
						if (mt == null) continue;
						float curSelf = mt.selfImpulse.magnitude;
						if (curSelf > 0.0001f)
							mt.selfImpulse = mt.selfImpulse * (spec.speedOverride / curSelf);
						float curVel = mt.velocity.magnitude;
						if (curVel > 0.0001f)
							mt.velocity = mt.velocity * (spec.speedOverride / curVel);
					}
				}
				catch (System.Exception exSpd)
				{
					Debug.LogWarning("[ZombieFull] DemonProj speed override failed(" + unitName + "): " + exSpd.Message);
				}
			}
			// --- Prop Aim: aim/lead for demon projectiles ---
			// Only attached when the entry needs it (aim/compensation or other
			// special config), never for the Age Demon/Prop projectiles. Runs
			// after the Compensation setup above. We only seed ResetState and
			// the current target position here.
			if ((unitName != "1st Age Demon" && unitName != "1st Age Prop") &&
				(spec.compensationUpward > 0f || spec.usUnits != null || spec.usObject != null || spec.speedOverride > 0f))
			{
				try
				{
					// The aim component is attached only when one of the four listed spec features
					// is set. A spec that sets only damage gets none. An existing component is
					// reused, and trackTarget is assigned after ResetState, so the assigned value
					// stands.
					Zombie.DemonProjectileAim aimComp = proj.GetComponent<Zombie.DemonProjectileAim>();
					if (aimComp == null) aimComp = proj.AddComponent<Zombie.DemonProjectileAim>();
					aimComp.ResetState();
					aimComp.trackTarget = spec.trackTarget;
					// Seed with the team holder's target position, if available.
					TeamHolder th = proj.GetComponentInChildren<TeamHolder>(true);
					// The target position is seeded only when a TeamHolder with a target is found,
					// including inactive children. Otherwise it keeps whatever ResetState left.
					if (aimComp != null && th != null && th.target != null)
						aimComp.targetPosition = th.target.transform.position;
				}
				catch (System.Exception exAim)
				{
					Debug.LogWarning("[ZombieFull] DemonProjectileAim attach failed: " + exAim.Message);
				}
			}
			// --- 1st Age Prop: geometry + hook-model fix ---
			// Add the hook fixer, re-enable renderers, hide LineRenderer/Rope
			// visuals, restore a zero root scale and ignore collisions with
			// the firing unit.
			if (unitName == "1st Age Demon" || unitName == "1st Age Prop")
			{
				try
				{
					// The same two names drive this hook block and the spread/color block below.
					// Each block has its own try, so a failure here does not skip the other.
					if (proj.GetComponent<Zombie.HarpoonHookFixer>() == null)
						proj.AddComponent<Zombie.HarpoonHookFixer>();
					// LineRenderer derives from Renderer, so this first loop also enables line
					// renderers. The next loop must run after it to switch them back off.
					foreach (Renderer r in proj.GetComponentsInChildren<Renderer>(true))
						if (r != null) r.enabled = true;
					foreach (LineRenderer r in proj.GetComponentsInChildren<LineRenderer>(true))
						if (r != null) r.enabled = false;
					// Setting segments to 0 is applied to every Rope in the hierarchy, inactive
					// ones included.
					foreach (Rope rope in proj.GetComponentsInChildren<Rope>(true))
						if (rope != null) rope.segments = 0;
					// A zero root scale is put back to one. A non-zero scale is kept.
					if (proj.transform.localScale == Vector3.zero)
						proj.transform.localScale = Vector3.one;
					// Only one collider of the firing unit is excluded: the root collider, or else
					// the first child collider. Each projectile collider ignores it.
					if (unit != null)
					{
						Collider ignoreMaster = unit.GetComponent<Collider>();
						if (ignoreMaster == null)
							ignoreMaster = unit.GetComponentInChildren<Collider>(true);
						if (ignoreMaster != null)
						{
							foreach (Collider c in proj.GetComponentsInChildren<Collider>(true))
								if (c != null) Physics.IgnoreCollision(c, ignoreMaster, true);
						}
					}
				}
				catch (System.Exception exHook)
				{
					Debug.LogWarning("[ZombieFull] HarpoonHookFixer attach failed: " + exHook.Message);
				}
			}
			// --- 1st Age Prop only: fixed spread + gray visual color ---
			if (unitName == "1st Age Demon" || unitName == "1st Age Prop")
			{
				try
				{
					// Spread is forced only when a RangeWeapon sits on the projectile root,
					// because children are not searched.
					RangeWeapon rangeWeapon = proj.GetComponent<RangeWeapon>();
					if (rangeWeapon != null)
					{
						rangeWeapon.spread = 15f;
						Debug.Log("[ZombieFull] 1st Age Demon/Prop projectile spread forced to 15f");
					}

					// Color the hook projectile gray; outline materials are kept.
					foreach (Renderer mr in proj.GetComponentsInChildren<Renderer>(true))
					{
						if (mr == null) continue;
						mr.enabled = true;
						// In Unity, sharedMaterials returns a copy of the array, so edits to mats
						// take effect only through the reassignment below.
						Material[] mats = mr.sharedMaterials;
						if (mats == null || mats.Length == 0) continue;
						bool changed = false;
						for (int mi = 0; mi < mats.Length; mi++)
						{
							if (mats[mi] == null) continue;
							if (IsOutlineMaterial(mats[mi])) continue; // preserve outline
							// Each tinted slot gets a new Material copied from the original, so
							// the shared asset is not recolored for other objects. Slots with
							// neither color property keep their original material, and outline
							// materials are never touched.
							Material inst = new Material(mats[mi]);
							// The gray is 0.5 on each RGB channel with full alpha. _Color takes
							// priority over _BaseColor when a shader has both.
							if (inst.HasProperty("_Color"))
								inst.color = new Color(0.5f, 0.5f, 0.5f);
							else if (inst.HasProperty("_BaseColor"))
								inst.SetColor("_BaseColor", new Color(0.5f, 0.5f, 0.5f));
							else continue;
							mats[mi] = inst;
							changed = true;
						}
						if (changed) mr.sharedMaterials = mats;
					}
					Debug.Log("[ZombieFull] 1st Age Demon/Prop projectile color set to gray");
				}
				catch (System.Exception exSpread)
				{
					Debug.LogWarning("[ZombieFull] 1st Age Demon/Prop spread fix failed: " + exSpread.Message);
				}
			}
			// --- Add-effect on hit: pool effect or the zombification effect ---
			if (spec.addEffectPool != null)
			{
				try
				{
					// An existing add-effect found by FindHitAddEffect is reused, and a new one is
					// added to the root only if none is found.
					ProjectileHitAddEffect addEffect = FindHitAddEffect(proj);
					if (addEffect == null) addEffect = proj.AddComponent<ProjectileHitAddEffect>();
					UnitEffectBase effectPrefab = null;
					// This reserved key selects the zombification effect instead of a pool lookup.
					// If neither route yields a prefab, EffectPrefab keeps its previous value.
					if (spec.addEffectPool == "__zombification__")
					{
						effectPrefab = GetZombificationEffect();
					}
					else
					{
						GameObject effectObj = SLMA.UPool.MyPool.GetObject(spec.addEffectPool);
						if (effectObj != null) effectPrefab = effectObj.GetComponentInChildren<UnitEffectBase>();
					}
					if (effectPrefab != null) addEffect.EffectPrefab = effectPrefab;
					// Registration runs even when no new prefab was assigned.
					EnsureHitEffectRegistered(proj, addEffect);
					// The filter reads the add-effect in its Awake, so it is added after it, and
					// turns the effect off when the hit unit is on the shooter's team.
					Zombie.ZombieInfectionTeamFilter teamFilter = addEffect.GetComponent<Zombie.ZombieInfectionTeamFilter>();
					if (teamFilter == null) teamFilter = addEffect.gameObject.AddComponent<Zombie.ZombieInfectionTeamFilter>();
					// Set on every setup, so a reused filter takes the current shooter's team.
					teamFilter.attackerTeam = team;
				}
				catch (System.Exception exAdd)
				{
					Debug.LogWarning("[ZombieFull] DemonProj addEffect failed: " + exAdd.Message);
				}
			}
			// --- Global effect around the impact ---
			if (spec.globalMode >= 0)
			{
				// A negative globalMode disables the global effect. Any other value is cast
				// straight to the Mode enum, with the spec radius.
				try
				{
					Zombie.DemonGlobalEffect globalEffect = proj.GetComponent<Zombie.DemonGlobalEffect>();
					if (globalEffect == null) globalEffect = proj.AddComponent<Zombie.DemonGlobalEffect>();
					if (globalEffect != null)
					{
						globalEffect.mode = (Zombie.DemonGlobalEffect.Mode)spec.globalMode;
						globalEffect.radius = spec.globalRadius;
						Debug.Log("[ZombieFull] DemonProj global effect: " + unitName
							+ " mode=" + globalEffect.mode + " radius=" + globalEffect.radius);
					}
				}
				catch (System.Exception exGlobal)
				{
					Debug.LogWarning("[ZombieFull] DemonProj global effect failed: " + exGlobal.Message);
				}
			}
			// --- Push / pull / stick / rotation / lifetime tweaks ---
			if (spec.pushMul != 1f)
			{
				// A pushMul of 1 is skipped as a no-op. Other values scale the existing force on
				// the first PushStick found in active children.
				PushStick push = proj.GetComponentInChildren<PushStick>();
				if (push != null) push.force *= spec.pushMul;
			}
			// NaN means the pull multiplier is not set. Zero is a real multiplier and would zero
			// the force. Both pull tweaks target the first PullStick found, inactive ones
			// included.
			if (!float.IsNaN(spec.pullForceMul))
			{
				PullStick pull = proj.GetComponentInChildren<PullStick>(true);
				if (pull != null) pull.force *= spec.pullForceMul;
			}
			if (!float.IsNaN(spec.pullForceAmountMul))
			{
				PullStick pull = proj.GetComponentInChildren<PullStick>(true);
				if (pull != null) pull.forceAmount *= spec.pullForceAmountMul;
			}
			if (spec.hardStick)
			{
				// The spec can only turn hard sticking on. A false spec leaves the prefab's
				// setting as it is.
				ProjectileStick stick = proj.GetComponentInChildren<ProjectileStick>();
				if (stick != null) stick.hardStick = true;
			}
			if (spec.rotationFollow.HasValue)
			{
				MoveTransform move = proj.GetComponentInChildren<MoveTransform>(true);
				// Any value the spec holds is written, false included, to the first MoveTransform
				// found, inactive ones included.
				if (move != null) move.rotationFollowVelocity = spec.rotationFollow.Value;
			}
			if (spec.removeAfter > 0f)
			{
				RemoveAfterSeconds remove = proj.GetComponentInChildren<RemoveAfterSeconds>();
				// Only a positive lifetime is applied. The lookup covers active children only,
				// unlike the pull and move lookups.
				if (remove != null) remove.seconds = spec.removeAfter;
			}
		}
		catch (System.Exception ex)
		{
			Debug.LogWarning("[ZombieFull] Demon projectile config failed for " + unitName + ": " + ex.Message);
		}
	}

	// Reflection-set a USpawner instance field.
	private static void SetUSpawnerField(USpawner us, string fieldName, object value)
	{
		try
		{
			// Public and non-public instance fields are searched. The boxed value must match the
			// field's type, and a mismatch throws an exception that is caught and logged.
			System.Reflection.FieldInfo f = typeof(USpawner).GetField(fieldName,
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (f != null) f.SetValue(us, value);
			else Debug.LogWarning("[ZombieFull] USpawner field not found: " + fieldName);
		}
		catch (System.Exception ex)
		{
			Debug.LogWarning("[ZombieFull] SetUSpawnerField failed: " + ex.Message);
		}
	}

	// --- Compensation reflection ---
	private static System.Type GetCompensationType()
	{
		// The result is cached after the first call, null included. A Compensation type that loads
		// later is therefore never picked up.
		if (s_compensationTypeSearched) return s_compensationType;
		s_compensationTypeSearched = true;
		// Look in the game assembly first, then in every loaded assembly.
		try { s_compensationType = typeof(global::MeleeWeapon).Assembly.GetType("Compensation", false); }
		catch (System.Exception) { s_compensationType = null; }
		// The assembly-wide fallback accepts a type named Compensation only if it derives from
		// Component. The first lookup in the game assembly does not make that check.
		if (s_compensationType == null)
		{
			try
			{
				System.Reflection.Assembly[] asms = System.AppDomain.CurrentDomain.GetAssemblies();
				for (int ai = 0; ai < asms.Length; ai++)
				{
					System.Type t = null;
					try { t = asms[ai].GetType("Compensation", false); } catch (System.Exception) { }
					if (t != null && typeof(UnityEngine.Component).IsAssignableFrom(t)) { s_compensationType = t; break; }
				}
			}
			catch (System.Exception) { }
		}
		if (s_compensationType == null)
			Debug.LogWarning("[ZombieFull] Compensation type NOT FOUND — demon projectile aiming will be off");
		return s_compensationType;
	}

	/// <summary>
	/// Works on the first Compensation component in the hierarchy, inactive ones included. Each of
	/// the three fields is written only if it exists, so a renamed field is skipped quietly. Any
	/// exception is swallowed, which leaves later fields unset.
	/// </summary>
	private static void SetCompensation(GameObject proj, float velocityPrediction, float upward, float positionPrediction)
	{
		try
		{
			System.Type ct = GetCompensationType();
			if (ct == null) return;
			UnityEngine.Component comp = proj.GetComponentInChildren(ct, true);
			if (comp == null) return;
			System.Type t = comp.GetType();
			System.Reflection.FieldInfo velocityField = t.GetField("velocityPrediction",
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (velocityField != null) velocityField.SetValue(comp, velocityPrediction);
			System.Reflection.FieldInfo upwardField = t.GetField("upwardsRangeCompensation",
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (upwardField != null) upwardField.SetValue(comp, upward);
			System.Reflection.FieldInfo positionField = t.GetField("positionPredictionAmount",
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (positionField != null) positionField.SetValue(comp, positionPrediction);
		}
		catch (System.Exception) { }
	}

	// Sword blueprint names: Sword1 .. Sword25.
	private static string[] SwordBlueprints()
	{
		// The suffix is the index plus one, so i=0 gives "Sword1" and i=24 gives "Sword25".
		string[] names = new string[25];
		for (int i = 0; i < 25; i++)
			names[i] = "Sword" + (i + 1);
		return names;
	}

	/// <summary>
	/// Nine entries: Dragon at index 0 and Saber1 to Saber8 at 1 to 8. This matches ring mode's
	/// center-first layout.
	/// </summary>
	private static string[] DragonWithEightDualSabers()
	{
		string[] units = new string[9];
		units[0] = "Dragon";
		for (int i = 1; i <= 8; i++)
			units[i] = "Saber" + i;
		return units;
	}

	/// <summary>
	/// Eleven names, the first being "1st Age Prop", the name that gets the hook and gray
	/// treatment.
	/// </summary>
	private static string[] AgePropBlueprints()
	{
		return new string[]
		{
			"1st Age Prop", "2nd Age Prop", "3rd Age Prop", "4th Age Prop", "5th Age Prop",
			"6th Age Prop", "7th Age Prop", "8th Age Prop", "9th Age Prop", "10th Age Prop", "11th Age Prop"
		};
	}

	// ======================================================================
	// Blueprint finders.
	// ======================================================================

	public static UnitBlueprint GetZombieBlueprint()
	{
		// This finder and those below it return null when the name is in neither OwnBlueprints nor
		// the content database.
		return FindBlueprint("Zombie");
	}

	public static UnitBlueprint GetZombieRaptorBlueprint()
	{
		return FindBlueprint("Zombie Raptor");
	}

	public static UnitBlueprint GetSmallZombieBlueprint()
	{
		return FindBlueprint("Small Zombie");
	}

	public static UnitBlueprint GetExplodingZombieBlueprint()
	{
		return FindBlueprint("Exploding Zombie");
	}

	public static UnitBlueprint GetTankZombieBlueprint()
	{
		return FindBlueprint("Tank Zombie");
	}

	public static UnitBlueprint GetSeekerZombieBlueprint()
	{
		return FindBlueprint("Seeker Zombie");
	}

	public static UnitBlueprint GetZombieFarmerBlueprint()
	{
		return FindBlueprint("Zombie Farmer");
	}

	// The one writer of OwnBlueprints; callers go on with the instance returned.
	private static UnitBlueprint RegisterOwnBlueprint(string name, UnitBlueprint bp)
	{
		// A null blueprint is not stored, and a non-null one replaces any earlier entry under the
		// same name.
		if (bp != null) OwnBlueprints[name] = bp;
		return bp;
	}

	// OwnBlueprints first, then the game's database by Entity.Name; null when neither has it.
	private static UnitBlueprint FindBlueprint(string name)
	{
		UnitBlueprint bp;
		// A null stored entry falls through to the database scan, which returns the first
		// blueprint whose Entity.Name matches exactly.
		if (OwnBlueprints.TryGetValue(name, out bp) && bp != null) return bp;
		foreach (UnitBlueprint candidate in DM.ContentDatabase.Instance().LandfallContentDatabase.GetUnitBlueprints())
			if (candidate != null && candidate.Entity != null && candidate.Entity.Name == name) return candidate;
		return null;
	}

	// Turning as the catapult rider has it, copied the way Init copies it for the raptor and snake.
	private static void ApplyCatapultTurning(UnitBlueprint bp)
	{
		// The dictionary indexers and the direct cast throw if the key is missing or the stored
		// value is not a UnitBlueprint.
		UnitBlueprint catapult = (UnitBlueprint)SLMALoader.SDic["blueprints"]["UNIT_SUBUNITS_CATAPULTRIDER"];
		// The three turning values are assigned one by one from the catapult rider blueprint.
		bp.turningData = catapult.turningData;
		bp.turnSpeed = catapult.turnSpeed;
		bp.turnSpeedCurve = catapult.turnSpeedCurve;
	}

	// The plug-in's zombie units: the English names that ZombieRigAlias maps.
	private static bool IsZombieUnit(string unitName)
	{
		return ZombieRigAlias.ContainsKey(unitName);
	}

	// ExplodingUnits holds the Chinese aliases; the English name is translated first.
	public static bool IsExplodingUnit(string unitName)
	{
		// Matches only after the name is translated, by exact element equality in the array.
		return System.Array.IndexOf(ExplodingUnits, ResolveRigName(unitName)) >= 0;
	}

	// An added MeleeWeaponSpawn fires on contact once it is among its CollisionWeapon's effects.
	private static void EnsureMeleeSpawnEvent(MeleeWeaponSpawn spawn)
	{
		// Looks only on the spawn's own GameObject. With no CollisionWeapon there, nothing is
		// registered.
		CollisionWeapon collision = spawn.GetComponent<CollisionWeapon>();
		if (collision != null) RegisterCollisionEffect(collision, spawn);
	}

	// Register the '#'-separated name translations for every zombie unit and weapon.
	private static void RegisterTranslations()
	{
		// Basic Zombies
		AddTransl("Zombie", "僵尸#Zombie#ゾンビ#Zombie#Zombie#Зомби#Zombi#Zombi");
		// Every entry here follows the same eight-field layout as the first one, beginning with
		// the Chinese name and then the English name.
		AddTransl("Zombie Raptor", "僵尸迅猛龙#Zombie Raptor#ゾンビラプター#Zombie-Raptor#Raptor zombie#Зомби-раптор#Raptor zombi#Raptor zombi");
		AddTransl("Zombie Snake", "僵尸蛇#Zombie Snake#ゾンビスネーク#Zombie-Schlange#Serpent zombie#Зомби-змея#Serpiente zombi#Serpente zombi");
		AddTransl("Small Zombie", "小型僵尸#Small Zombie#小型ゾンビ#Kleiner Zombie#Petit zombie#Маленький зомби#Zombi pequeño#Piccolo zombi");
		AddTransl("2nd Evolution Small-Crawling-Jumping Zombie", "二阶进化小型爬行跳跃僵尸#2nd Evolution Small-Crawling-Jumping Zombie#第二進化 小型這う跳躍ゾンビ#2. Evolution kleiner kriechender springender Zombie#2e évolution petit zombie rampant sauteur#Зомби 2-й эволюции малый ползущий прыгающий#2ª evolución zombi pequeño rastrero saltador#2ª evoluzione piccolo zombi strisciante saltatore");
		AddTransl("Exploding Zombie", "自爆僵尸#Exploding Zombie#爆発ゾンビ#Explodierender Zombie#Zombie explosif#Взрывной зомби#Zombi explosivo#Zombi esplosivo");
		AddTransl("Exploding Host Zombie", "自爆宿主僵尸#Exploding Host Zombie#爆発宿主ゾンビ#Explodierender Wirts-Zombie#Zombie hôte explosif#Зомби-носитель взрыва#Zombi anfitrión explosivo#Zombi ospite esplosivo");
		AddTransl("2nd Evolution Flying-Exploding-Charging Host Zombie", "二阶进化飞行自爆冲锋宿主僵尸#2nd Evolution Flying-Exploding-Charging Host Zombie#第二進化 飛行爆発突撃宿主ゾンビ#2. Evolution fliegender explodierender stürmender Wirts-Zombie#2e évolution zombie hôte volant explosif chargeur#Зомби 2-й эволюции летающий взрывной атакующий носитель#2ª evolución zombi anfitrión volador explosivo cargador#2ª evoluzione zombi ospite volante esplosivo caricante");
		AddTransl("Giant Zombie", "巨型僵尸#Giant Zombie#巨大ゾンビ#Riesen-Zombie#Zombie géant#Гигантский зомби#Zombi gigante#Zombi gigante");
		AddTransl("Mutated Giant-Seeker Zombie", "变异巨型寻猎僵尸#Mutated Giant-Seeker Zombie#変異巨大追跡ゾンビ#Mutierter Riesen-Sucher-Zombie#Zombie géant traqueur mutant#Мутировавший гигантский зомби-охотник#Zombi gigante rastreador mutado#Zombi gigante inseguitore mutato");
		AddTransl("Cytokinesis Zombie", "胞质分裂僵尸#Cytokinesis Zombie#細胞質分裂ゾンビ#Zytokinese-Zombie#Zombie cytodiérèse#Зомби-цитокинез#Zombi citocinesis#Zombi citocinesi");
		AddTransl("Mutated Flying-Cytokinesis Zombie", "变异飞行胞质分裂僵尸#Mutated Flying-Cytokinesis Zombie#変異飛行細胞質分裂ゾンビ#Mutierter fliegender Zytokinese-Zombie#Zombie cytodiérèse volant mutant#Мутировавший летающий зомби-цитокинез#Zombi citocinesis volador mutado#Zombi citocinesi volante mutato");
		AddTransl("2nd Evolution Flying-Spitting-Cytokinesis Zombie", "二阶进化飞行吐酸胞质分裂僵尸#2nd Evolution Flying-Spitting-Cytokinesis Zombie#第二進化 飛行吐瀉細胞質分裂ゾンビ#2. Evolution fliegender speiender Zytokinese-Zombie#2e évolution zombie cytodiérèse volant cracheur#Зомби 2-й эволюции летающий плюющийся цитокинез#2ª evolución zombi citocinesis volador escupidor#2ª evoluzione zombi citocinesi volante sputatore");
		AddTransl("Spitter Zombie", "吐酸僵尸#Spitter Zombie#吐瀉ゾンビ#Speiender Zombie#Zombie cracheur#Плюющийся зомби#Zombi escupidor#Zombi sputatore");
		AddTransl("Flying Zombie", "飞行僵尸#Flying Zombie#飛行ゾンビ#Fliegender Zombie#Zombie volant#Летающий зомби#Zombi volador#Zombi volante");
		AddTransl("Charger Zombie", "冲锋僵尸#Charger Zombie#突撃ゾンビ#Stürmender Zombie#Zombie chargeur#Атакующий зомби#Zombi cargador#Zombi caricante");
		AddTransl("Seeker Zombie", "寻猎僵尸#Seeker Zombie#追跡ゾンビ#Sucher-Zombie#Zombie traqueur#Зомби-охотник#Zombi rastreador#Zombi inseguitore");
		AddTransl("Crawling Zombie", "爬行僵尸#Crawling Zombie#這うゾンビ#Kriechender Zombie#Zombie rampant#Ползущий зомби#Zombi rastrero#Zombi strisciante");
		AddTransl("Shouting Zombie", "咆哮僵尸#Shouting Zombie#叫ぶゾンビ#Schreier-Zombie#Zombie hurlant#Кричащий зомби#Zombi gritón#Zombi urlante");
		AddTransl("Running Zombie", "疾行僵尸#Running Zombie#疾走ゾンビ#Rennender Zombie#Zombie coureur#Бегущий зомби#Zombi corredor#Zombi corridore");
		AddTransl("Tank Zombie", "坦克僵尸#Tank Zombie#タンクゾンビ#Panzer-Zombie#Zombie tank#Зомби-танк#Zombi tanque#Zombi carro armato");
		AddTransl("Mutated Jumping-Spitter Zombie", "变异跳跃吐酸僵尸#Mutated Jumping-Spitter Zombie#変異跳躍吐瀉ゾンビ#Mutierter springender Spei-Zombie#Zombie cracheur sauteur mutant#Мутировавший прыгающий плюющийся зомби#Zombi escupidor saltador mutado#Zombi sputatore saltatore mutato");
		AddTransl("Mutated Flying-Seeker Zombie", "变异飞行寻猎僵尸#Mutated Flying-Seeker Zombie#変異飛行追跡ゾンビ#Mutierter fliegender Sucher-Zombie#Zombie traqueur volant mutant#Мутировавший летающий зомби-охотник#Zombi rastreador volador mutado#Zombi inseguitore volante mutato");
		AddTransl("2nd Evolution Flying-Shouting-Seeker Zombie", "二阶进化飞行咆哮寻猎僵尸#2nd Evolution Flying-Shouting-Seeker Zombie#第二進化 飛行叫び追跡ゾンビ#2. Evolution fliegender schreiender Sucher-Zombie#2e évolution zombie traqueur volant hurlant#Зомби 2-й эволюции летающий кричащий охотник#2ª evolución zombi rastreador volador gritón#2ª evoluzione zombi inseguitore volante urlante");
		AddTransl("Mutated Tank-Charger Zombie", "变异坦克冲锋僵尸#Mutated Tank-Charger Zombie#変異タンク突撃ゾンビ#Mutierter Panzer-Sturm-Zombie#Zombie tank chargeur mutant#Мутировавший зомби-танк-атакующий#Zombi tanque cargador mutado#Zombi carro armato caricante mutato");
		AddTransl("Jumping Zombie", "跳跃僵尸#Jumping Zombie#跳躍ゾンビ#Springender Zombie#Zombie sauteur#Прыгающий зомби#Zombi saltador#Zombi saltatore");
		AddTransl("Zombie", "僵尸#Zombie#ゾンビ#Zombie#Zombie#Зомби#Zombi#Zombi");
		// Mother & clone weapons
		AddTransl("僵尸母体", "僵尸母体#Zombie Mother#ゾンビマザー#Zombie-Mutter#Mère zombie#Мать зомби#Madre zombi#Madre zombi");
		AddTransl("僵尸之爪", "僵尸之爪#Zombie Claw#ゾンビの爪#Zombie-Klaue#Griffe de zombie#Коготь зомби#Garra de zombi#Artiglio di zombi");
		AddTransl("僵尸撕咬", "僵尸撕咬#Zombie Bite#ゾンビバイト#Zombie-Biss#Morsure de zombie#Укус зомби#Mordisco de zombi#Morso di zombi");
		AddTransl("僵尸重拳", "僵尸重拳#Zombie Smash#ゾンビ重撃#Zombie-Hieb#Coup de zombie#Удар зомби#Golpe de zombi#Pugno di zombi");
		AddTransl("僵尸爆炸", "僵尸爆炸#Zombie Blast#ゾンビ爆発#Zombie-Explosion#Explosion de zombie#Взрыв зомби#Explosión de zombi#Esplosione di zombi");
		AddTransl("母体召唤枪", "母体召唤枪#Mother's Call#母体の呼び声#Ruf der Mutter#Appel de la mère#Зов матери#Llamada de la madre#Richiamo della madre");
		AddTransl("感染鱼叉", "感染鱼叉#Infected Harpoon#感染ハープーン#Infizierte Harpune#Harpon infecté#Заражённый гарпун#Arpón infectado#Arpione infetto");
	}
}
