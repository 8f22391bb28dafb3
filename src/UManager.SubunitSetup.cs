/*
 * Tunes units and props when they are spawned or edited: it finds which hand holds a weapon,
 * rewires melee hit effects, sets stats for sword, saber, dragon and Age prop units through a
 * caller-supplied setField callback, adjusts combat moves and clothing tint by blueprint name,
 * copies minotaur vocals and looks up unit bases. Per-name settings come from static tables of the
 * class, looked up by the unit blueprint's entity name. Nearly every step sits in its own
 * try/catch, so a failing step is logged or skipped and the steps after it still run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DM;
using Landfall.TABS;
using Landfall.TABS.AI;
using SLMA;
using SLMA.UPool;
using UnityEngine;
using Zombie;

public static partial class UManager
{
	/// <summary>
	/// Returns 0 for the left hand, 1 for the right hand and -1 when the object is held by neither
	/// hand, when either argument or the holding handler is null, or when any lookup throws.
	/// </summary>
	private static int GetWeaponHand(GameObject go, Unit unit)
	{
		if (go == null || unit == null)
		{
			return -1;
		}
		try
		{
			HoldingHandler holdingHandler = unit.holdingHandler;
			if (holdingHandler == null)
			{
				return -1;
			}
			UnityEngine.Transform transform = go.transform;
			// An exact match on either hand is checked before any parent match. An object that is
			// itself a held weapon is resolved by identity even if it is also nested under the
			// other hand.
			if (holdingHandler.leftObject != null && holdingHandler.leftObject.gameObject == go)
			{
				return 0;
			}
			if (holdingHandler.rightObject != null && holdingHandler.rightObject.gameObject == go)
			{
				return 1;
			}
			// IsChildOf is also true when the transform is the given one, so this covers effects
			// and parts parented anywhere under a held weapon.
			if (holdingHandler.leftObject != null && transform.IsChildOf(holdingHandler.leftObject.transform))
			{
				return 0;
			}
			if (holdingHandler.rightObject != null && transform.IsChildOf(holdingHandler.rightObject.transform))
			{
				return 1;
			}
		}
		catch (Exception)
		{
		}
		return -1;
	}

	/// <summary>
	/// A result of -1 (unknown or not held) counts as not left-handed.
	/// </summary>
	private static bool IsLeftHandWeapon(GameObject go, Unit unit)
	{
		return GetWeaponHand(go, unit) == 0;
	}

	/// <summary>
	/// Only the right-hand or unheld copy of the weapon is changed, because left-hand weapons
	/// return early. On its collision weapon it puts a TreePunch spawn and, when found, a spawn for
	/// the wheelbarrow apple projectile.
	/// </summary>
	private static void ConfigureTreeMelee(GameObject go, Unit unit, MeleeWeapon melee, RangeWeapon range, string unitName)
	{
		if (go == null || melee == null)
		{
			return;
		}
		if (IsLeftHandWeapon(go, unit))
		{
			return;
		}
		try
		{
			melee.maxRange *= 1f;
			melee.internalCooldown = 0.01f;
			// The true flag lets inactive children be found too, so a collider disabled at spawn
			// time still gets configured.
			CollisionWeapon collisionWeapon = go.GetComponentInChildren<CollisionWeapon>(true);
			if (collisionWeapon != null)
			{
				GameObject host = collisionWeapon.gameObject;
				MeleeWeaponSpawn treePunchSpawn = host.GetComponent<MeleeWeaponSpawn>();
				if (treePunchSpawn == null)
				{
					// An existing spawn component is reused, so calling this twice does not stack
					// TreePunch spawners.
					treePunchSpawn = host.AddComponent<MeleeWeaponSpawn>();
				}
				EnsureMeleeSpawnEvent(treePunchSpawn);
				GameObject treePunch = MyPool.GetObject("TreePunch");
				if (treePunch != null)
				{
					treePunchSpawn.objectToSpawn = treePunch;
				}
				else
				{
					Debug.LogWarning("[ZombieFull] TreePunch missing in pool");
				}
				UnityEngine.GameObject wheelBarrowAppleObjectToSpawn = GetWheelBarrowAppleObjectToSpawn();
				if (wheelBarrowAppleObjectToSpawn != null)
				{
					// A new component is always added here rather than reused, so the TreePunch
					// spawn above keeps its own object and both spawners sit on the same host.
					MeleeWeaponSpawn appleSpawn = host.AddComponent<MeleeWeaponSpawn>();
					appleSpawn.objectToSpawn = wheelBarrowAppleObjectToSpawn;
					EnsureMeleeSpawnEvent(appleSpawn);
				}
				collisionWeapon.ignoreTeamMates = true;
				collisionWeapon.damage = 1f;
				collisionWeapon.selfDamageMultiplier = 500f;
			}
			melee.canDealDamageOutSideOfSwing = true;
			melee.canDealDamage = true;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[ZombieFull] ConfigureTreeMelee failed: " + ex.Message);
		}
	}

	/// <summary>
	/// Works like the tree setup but with a Swordhit1 spawn, a 1 second internal cooldown and
	/// double curve force. A missing pool object is logged with the unit name and leaves the weapon
	/// without a spawn.
	/// </summary>
	private static void ConfigureDragonriderMelee(GameObject go, MeleeWeapon melee, string unitName)
	{
		if (go == null || melee == null)
		{
			return;
		}
		try
		{
			melee.internalCooldown = 1f;
			melee.curveForce *= 2f;
			melee.canDealDamageOutSideOfSwing = true;
			CollisionWeapon collisionWeapon = go.GetComponentInChildren<CollisionWeapon>(true);
			if (collisionWeapon == null)
			{
				collisionWeapon = go.GetComponent<CollisionWeapon>();
			}
			if (collisionWeapon != null)
			{
				collisionWeapon.ignoreTeamMates = true;
				GameObject swordHit = MyPool.GetObject("Swordhit1");
				if (swordHit != null)
				{
					GameObject host = collisionWeapon.gameObject;
					MeleeWeaponSpawn spawn = host.GetComponent<MeleeWeaponSpawn>();
					if (spawn == null)
					{
						spawn = host.AddComponent<MeleeWeaponSpawn>();
					}
					spawn.objectToSpawn = swordHit;
					EnsureMeleeSpawnEvent(spawn);
				}
				else
				{
					Debug.LogWarning("[ZombieFull] Swordhit1 missing in pool (" + unitName + ")");
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[ZombieFull] ConfigureDragonriderMelee failed(" + unitName + "): " + ex.Message);
		}
	}

	/// <summary>
	/// Tries the three weapon names in order and returns the projectile of the first one whose
	/// RangeWeapon (on the root, else on any child) has a non-null ObjectToSpawn. Returns null with
	/// a warning when none qualifies.
	/// </summary>
	private static GameObject GetWheelBarrowAppleObjectToSpawn()
	{
		string[] candidates = new string[3] { "Thrower_WheelBarrowApple", "Thrower_WheelBarrowApple_1", "Thrower_WheelBarrowApple_1 Weapons_VB" };
		for (int i = 0; i < candidates.Length; i++)
		{
			UnityEngine.GameObject weapon = SafeGetWeapon(candidates[i]);
			if (weapon == null)
			{
				continue;
			}
			RangeWeapon rangeWeapon = weapon.GetComponent<RangeWeapon>();
			if (rangeWeapon == null)
			{
				rangeWeapon = weapon.GetComponentInChildren<RangeWeapon>(true);
			}
			if (rangeWeapon != null && rangeWeapon.ObjectToSpawn != null)
			{
				return rangeWeapon.ObjectToSpawn;
			}
		}
		Debug.LogWarning("[ZombieFull] Thrower_WheelBarrowApple not found; Tree melee keeps TreePunch only");
		return null;
	}

	/// <summary>
	/// Expects name to be "Sword" followed by a number from 1 to 25. The number picks the health
	/// and two-handed flag from the tables below, and every other stat is the same for all swords.
	/// </summary>
	private static void ConfigureSwordUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		// Hides, rather than removes, the base renderers whose names are in
		// swordBaseRendererNames. Inactive children are included, so parts that are enabled later
		// stay hidden.
		try
		{
			MeshRenderer[] meshRenderers = go.GetComponentsInChildren<MeshRenderer>(true);
			SkinnedMeshRenderer[] skinnedRenderers = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				if (meshRenderers[i] != null && swordBaseRendererNames.Contains(meshRenderers[i].name))
				{
					meshRenderers[i].enabled = false;
				}
			}
			for (int j = 0; j < skinnedRenderers.Length; j++)
			{
				if (skinnedRenderers[j] != null && swordBaseRendererNames.Contains(skinnedRenderers[j].name))
				{
					skinnedRenderers[j].enabled = false;
				}
			}
		}
		catch (Exception)
		{
		}
		// Kept in a separate try so a renderer failure above does not stop the eye hider from
		// being applied.
		try
		{
			SwordEyeHider swordEyeHider = go.GetComponent<SwordEyeHider>();
			if (swordEyeHider == null)
			{
				swordEyeHider = go.AddComponent<SwordEyeHider>();
			}
			swordEyeHider.Apply();
		}
		catch (Exception)
		{
		}
		// Not guarded: a name shorter than five characters, a non-numeric suffix or a number
		// outside 1–25 throws out of this method. Example: "Sword3" gives Substring(5) = "3", so
		// the index is 2, with health 400 and two-handed true.
		int swordIndex = int.Parse(name.Substring(5)) - 1;
		float[] healthBySword = new float[25]
		{
			200f, 200f, 400f, 300f, 500f, 300f, 300f, 300f, 200f, 500f,
			200f, 500f, 200f, 500f, 300f, 300f, 300f, 200f, 200f, 200f,
			200f, 300f, 500f, 300f, 200f
		};
		bool[] twoHandedBySword = new bool[25]
		{
			false, false, true, false, true, true, false, false, false, true,
			true, true, false, true, false, false, false, false, false, false,
			false, true, true, true, false
		};
		// setField is given the stat name and a boxed value. The names must match the callback's
		// expected field names exactly as written.
		setField("health", healthBySword[swordIndex]);
		setField("holdinigWithTwoHands", twoHandedBySword[swordIndex]);
		setField("massMultiplier", 10f);
		setField("movementSpeedMuiltiplier", 2f);
		setField("balanceMultiplier", 100000f);
		setField("canFall", false);
		setField("unitType", Unit.UnitType.Warmachine);
		TryApplyTeamColor(go);
		TryApplyBalance(go, 1f, 1.5f, 1.5f);
		// An existing SinkOnDeath is reused and only its time is overwritten, so repeated setup
		// does not add duplicates.
		try
		{
			SinkOnDeath sinkOnDeath = go.GetComponent<SinkOnDeath>();
			if (sinkOnDeath == null)
			{
				sinkOnDeath = go.AddComponent<SinkOnDeath>();
			}
			sinkOnDeath.time = 1f;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[ZombieFull] Sword SinkOnDeath failed for " + name + ": " + ex.Message);
		}
		// Only the first BlockMove found (inactive included) is tuned. Friendly projectiles are
		// not blocked, and up to 3 projectiles are handled per block.
		try
		{
			BlockMove blockMove = go.GetComponentInChildren<BlockMove>(true);
			if (blockMove != null)
			{
				blockMove.blockAngle = 45f;
				blockMove.blockMoveImpulse = 1f;
				blockMove.blockPower = 10f;
				blockMove.blockFriendlyProjectiles = false;
				blockMove.projectilesPerBlock = 3;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Same renderer hiding, eye hider and base stats as the sword setup, but with fixed health 200
	/// and one-handed. It also adds a 20 second lifetime, halves targeting priority and turns off
	/// collisions on one rigidbody.
	/// </summary>
	private static void ConfigureSaberUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		try
		{
			MeshRenderer[] meshRenderers = go.GetComponentsInChildren<MeshRenderer>(true);
			SkinnedMeshRenderer[] skinnedRenderers = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				if (meshRenderers[i] != null && swordBaseRendererNames.Contains(meshRenderers[i].name))
				{
					meshRenderers[i].enabled = false;
				}
			}
			for (int j = 0; j < skinnedRenderers.Length; j++)
			{
				if (skinnedRenderers[j] != null && swordBaseRendererNames.Contains(skinnedRenderers[j].name))
				{
					skinnedRenderers[j].enabled = false;
				}
			}
		}
		catch (Exception)
		{
		}
		try
		{
			SwordEyeHider swordEyeHider = go.GetComponent<SwordEyeHider>();
			if (swordEyeHider == null)
			{
				swordEyeHider = go.AddComponent<SwordEyeHider>();
			}
			swordEyeHider.Apply();
		}
		catch (Exception)
		{
		}
		setField("health", 200f);
		setField("holdinigWithTwoHands", false);
		setField("massMultiplier", 10f);
		setField("movementSpeedMuiltiplier", 2f);
		setField("balanceMultiplier", 100000f);
		setField("canFall", false);
		setField("unitType", Unit.UnitType.Warmachine);
		try
		{
			TryApplyTeamColor(go);
		}
		catch (Exception)
		{
		}
		try
		{
			TryApplyBalance(go, 1f, 1.5f, 1.5f);
		}
		catch (Exception)
		{
		}
		try
		{
			SinkOnDeath sinkOnDeath = go.GetComponent<SinkOnDeath>();
			if (sinkOnDeath == null)
			{
				sinkOnDeath = go.AddComponent<SinkOnDeath>();
			}
			sinkOnDeath.time = 1f;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[ZombieFull] Saber SinkOnDeath failed for " + name + ": " + ex.Message);
		}
		// Reuses an existing KillAfterSeconds and overwrites its duration with 20 seconds.
		try
		{
			KillAfterSeconds killAfterSeconds = go.GetComponent<KillAfterSeconds>();
			if (killAfterSeconds == null)
			{
				killAfterSeconds = go.AddComponent<KillAfterSeconds>();
			}
			killAfterSeconds.seconds = 20f;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[ZombieFull] Saber KillAfterSeconds failed for " + name + ": " + ex.Message);
		}
		setField("targetingPriorityMultiplier", 0.5f);
		try
		{
			// GetComponentInChildren returns only the first active rigidbody in hierarchy order,
			// so only that one stops detecting collisions.
			Rigidbody rb = go.GetComponentInChildren<Rigidbody>();
			if (rb != null)
			{
				rb.detectCollisions = false;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			BlockMove blockMove = go.GetComponentInChildren<BlockMove>(true);
			if (blockMove != null)
			{
				blockMove.blockAngle = 45f;
				blockMove.blockMoveImpulse = 1f;
				blockMove.blockPower = 10f;
				blockMove.blockFriendlyProjectiles = false;
				blockMove.projectilesPerBlock = 3;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Covers the exact name "Dragon" and its rider variants. Every variant gets team colour,
	/// balance, a 1 second sink, linked mount deaths and a 15 second lifetime, and then the paths
	/// split by name.
	/// </summary>
	private static void ConfigureDragonUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		TryApplyTeamColor(go);
		TryApplyBalance(go, 1f, 1.5f, 1.5f);
		try
		{
			SinkOnDeath sinkOnDeath = go.GetComponent<SinkOnDeath>();
			if (sinkOnDeath == null)
			{
				sinkOnDeath = go.AddComponent<SinkOnDeath>();
			}
			sinkOnDeath.time = 1f;
		}
		catch (Exception)
		{
		}
		try
		{
			MountPos mountPos = go.GetComponentInChildren<MountPos>();
			if (mountPos != null)
			{
				mountPos.killRiderIfVehicleDies = true;
				mountPos.killVehicleIfRiderDies = true;
				mountPos.angularJointStrength *= 2f;
				mountPos.jointStrength *= 2f;
				mountPos.LockedLegs = false;
				mountPos.mountType = (MountPos.MountType)1;
				mountPos.neverLetGo = true;
				mountPos.removeArmColliders = true;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			KillAfterSeconds killAfterSeconds = go.GetComponent<KillAfterSeconds>();
			if (killAfterSeconds == null)
			{
				killAfterSeconds = go.AddComponent<KillAfterSeconds>();
			}
			killAfterSeconds.seconds = 15f;
		}
		catch (Exception)
		{
		}
		// The plain dragon keeps its meshes, eyes, collisions and gravity. It returns here with
		// its stats set and never reaches the hiding and physics changes below.
		if (name == "Dragon")
		{
			setField("health", 1000f);
			setField("massMultiplier", 10f);
			setField("movementSpeedMuiltiplier", 10f);
			setField("balanceMultiplier", 5000f);
			setField("excludeFromWinCondition", true);
			setField("canFall", false);
			setField("unitType", Unit.UnitType.Warmachine);
			return;
		}
		try
		{
			// Without the true flag only active skinned meshes are found and hidden. A mesh
			// enabled later by other code would show again.
			SkinnedMeshRenderer[] skinnedRenderers = go.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int i = 0; i < skinnedRenderers.Length; i++)
			{
				if (skinnedRenderers[i] != null)
				{
					skinnedRenderers[i].enabled = false;
				}
			}
		}
		catch (Exception)
		{
		}
		try
		{
			EyeSpawner eyeSpawner = go.GetComponentInChildren<EyeSpawner>();
			if (eyeSpawner != null)
			{
				eyeSpawner.SetEyesVisable(false);
			}
		}
		catch (Exception)
		{
		}
		// Only "Dragonrider1" gets zero targeting priority. Any other rider name gets the normal
		// multiplier of 1.
		setField("targetingPriorityMultiplier", (name == "Dragonrider1") ? 0f : 1f);
		try
		{
			Rigidbody rb = go.GetComponentInChildren<Rigidbody>();
			if (rb != null)
			{
				rb.detectCollisions = false;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			GravityHandler gravityHandler = go.GetComponentInChildren<GravityHandler>();
			if (gravityHandler != null && gravityHandler.gravityData != null)
			{
				// The gravity asset is cloned before editing, so the lowered 0.1 gravity applies
				// only to this unit and not to every unit that shares the original GravityData.
				GravityData gravityCopy = UnityEngine.Object.Instantiate<GravityData>(gravityHandler.gravityData);
				gravityCopy.gravity = 0.1f;
				gravityHandler.gravityData = gravityCopy;
			}
		}
		catch (Exception)
		{
		}
		setField("health", 1000f);
		setField("massMultiplier", 10f);
		setField("movementSpeedMuiltiplier", 10f);
		setField("balanceMultiplier", 5000f);
		setField("excludeFromWinCondition", true);
		setField("canFall", false);
		setField("unitType", Unit.UnitType.Warmachine);
		// Inverse of the targeting rule above: "Dragonrider1" is one-handed and every other rider
		// is two-handed.
		setField("holdinigWithTwoHands", name != "Dragonrider1");
	}

	/// <summary>
	/// Fixed stats for Age prop units: health 5000, size 0.675, mass 15 and normal speed, with no
	/// per-name variation.
	/// </summary>
	private static void ConfigureAgePropUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		TryApplyTeamColor(go);
		TryApplyBalance(go, 1f, 1.5f, 1.5f);
		setField("health", 5000f);
		setField("sizeMultiplier", 0.675f);
		setField("massMultiplier", 15f);
		setField("movementSpeedMuiltiplier", 1f);
		setField("balanceMultiplier", 100000f);
		setField("canFall", false);
		setField("unitType", Unit.UnitType.Warmachine);
	}

	/// <summary>
	/// Hook for one combat move object. A name in SubunitMoveTable is handed to ApplySubunitMove.
	/// Otherwise the name must contain "Age Demon" or "Age Prop" and be in DemonMoveTable, and its
	/// spec switches the reaper, wings, particle tint, block and dodge changes on or off.
	/// </summary>
	private static void OnEditCombatMoves(GameObject go, int index, Unit unit, LandfallContentDatabase db)
	{
		if (unit == null || unit.unitBlueprint == null || go == null)
		{
			return;
		}
		string name = unit.unitBlueprint.Entity.Name;
		SubunitMoveSpec subunitSpec;
		DemonMoveSpec demonSpec;
		// SubunitMoveTable is checked first, so a name present in both tables never uses its demon
		// spec.
		if (!string.IsNullOrEmpty(name) && SubunitMoveTable.TryGetValue(name, out subunitSpec))
		{
			ApplySubunitMove(go, unit, name, subunitSpec);
		}
		else
		{
			if (string.IsNullOrEmpty(name) || ((!name.Contains("Age Demon") && !name.Contains("Age Prop")) || !DemonMoveTable.TryGetValue(name, out demonSpec)))
			{
				return;
			}
			try
			{
				ReaperWings reaperWings = go.GetComponentInChildren<ReaperWings>(true);
				if (reaperWings != null && demonSpec.hasReaper)
				{
					// The reaper scale is applied to the whole move object, not to the wings. The
					// wing renderers are then hidden, so the wings still act but are not drawn.
					go.transform.localScale = demonSpec.reaperScale;
					Renderer[] wingRenderers = reaperWings.GetComponentsInChildren<Renderer>(true);
					for (int i = 0; i < wingRenderers.Length; i++)
					{
						if (wingRenderers[i] != null)
						{
							wingRenderers[i].enabled = false;
						}
					}
					// A segment count of 0 or less leaves the rope unchanged.
					if (demonSpec.reaperRopeSegments > 0)
					{
						Rope rope = go.GetComponentInChildren<Rope>(true);
						if (rope != null)
						{
							rope.segments = demonSpec.reaperRopeSegments;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning("[ZombieFull] CombatMove ReaperWings failed: " + ex.Message);
			}
			try
			{
				Wings wings = go.GetComponentInChildren<Wings>(true);
				if (wings != null && demonSpec.hasWings)
				{
					wings.transform.localScale *= demonSpec.wingsScaleMul;
					wings.flightForce *= demonSpec.flightForceMul;
					wings.heightVariance = demonSpec.heightVariance;
					wings.legForceMultiplier = demonSpec.legForceMultiplier;
					wings.rotationTorque = demonSpec.rotationTorque;
					wings.variationSpeed = demonSpec.variationSpeed;
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning("[ZombieFull] CombatMove Wings failed: " + ex.Message);
			}
			// Runs only when the move has at least one ParticleSystem. That first system is
			// enlarged by 1.25, but the tint goes to every renderer's materials on the object, not
			// only the particles.
			if (demonSpec.tintParticles)
			{
				try
				{
					ParticleSystem particles = go.GetComponentInChildren<ParticleSystem>(true);
					if (particles != null)
					{
						particles.transform.localScale *= 1.25f;
						Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
						for (int j = 0; j < renderers.Length; j++)
						{
							if (renderers[j] == null)
							{
								continue;
							}
							// Reading Renderer.materials gives this renderer its own material
							// instances, so the tint does not spread to other objects that share
							// the materials.
							UnityEngine.Material[] materials = renderers[j].materials;
							for (int k = 0; k < materials.Length; k++)
							{
								if (materials[k] != null)
								{
									STools.SafeSetColor(materials[k], new Color(0.99609375f, 0.94921875f, 0.27734375f));
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					Debug.LogWarning("[ZombieFull] CombatMove tintParticles failed: " + ex.Message);
				}
			}
			if (demonSpec.setBlock)
			{
				try
				{
					BlockMove blockMove = go.GetComponentInChildren<BlockMove>(true);
					if (blockMove != null)
					{
						blockMove.blockAngle = demonSpec.blockAngle;
						blockMove.blockMoveImpulse = 1f;
						blockMove.blockPower = demonSpec.blockPower;
						blockMove.blockFriendlyProjectiles = false;
						blockMove.projectilesPerBlock = demonSpec.projectilesPerBlock;
					}
				}
				catch (Exception ex)
				{
					Debug.LogWarning("[ZombieFull] CombatMove BlockMove failed: " + ex.Message);
				}
			}
			// Dodge is changed only for the move at index 0, so later moves in the same unit keep
			// their own DodgeMove state.
			if (index != 0 || !demonSpec.setDodge)
			{
				return;
			}
			try
			{
				DodgeMove dodgeMove = go.GetComponentInChildren<DodgeMove>(true);
				if (dodgeMove != null)
				{
					dodgeMove.enabled = demonSpec.dodgeEnabled;
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning("[ZombieFull] CombatMove DodgeMove failed: " + ex.Message);
			}
		}
	}

	/// <summary>
	/// Tints clothing for names that have a colour for this slot index in the demon cloth table.
	/// Outline materials and materials with neither _Color nor _BaseColor keep their original look.
	/// </summary>
	private static void OnEditClothes(GameObject go, CharacterItem item, PropItemData data, Unit unit, int index, LandfallContentDatabase db)
	{
		if (unit == null || unit.unitBlueprint == null)
		{
			return;
		}
		string name = unit.unitBlueprint.Entity.Name;
		if (string.IsNullOrEmpty(name) || go == null || !TryGetDemonClothColor(name, index, out var color))
		{
			return;
		}
		try
		{
			Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				if (renderers[i] == null)
				{
					continue;
				}
				// sharedMaterials returns a copy of the array, so slot changes are only seen after
				// the array is assigned back below.
				UnityEngine.Material[] sharedMaterials = renderers[i].sharedMaterials;
				bool changed = false;
				for (int j = 0; j < sharedMaterials.Length; j++)
				{
					UnityEngine.Material material = sharedMaterials[j];
					if (material == null || IsOutlineMaterial(material) || (!material.HasProperty("_Color") && !material.HasProperty("_BaseColor")))
					{
						continue;
					}
					// Each tinted slot gets a new material cloned from the original. The shared
					// asset stays untouched, and _Color is set in preference to _BaseColor when
					// both exist.
					UnityEngine.Material tinted = new UnityEngine.Material(material);
					if (tinted.HasProperty("_Color"))
					{
						tinted.SetColor("_Color", color);
					}
					else if (tinted.HasProperty("_BaseColor"))
					{
						tinted.SetColor("_BaseColor", color);
					}
					sharedMaterials[j] = tinted;
					changed = true;
				}
				// The renderer is written back only when at least one slot was replaced, so
				// untouched renderers keep their material array as is.
				if (changed)
				{
					renderers[i].sharedMaterials = sharedMaterials;
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[ZombieFull] EditClothes tint failed: " + ex.Message);
		}
	}

	/// <summary>
	/// A null material counts as outline, so callers skip it. Otherwise it matches "Outline" in the
	/// material or shader name in any letter case, or an _OutlineWidth property.
	/// </summary>
	private static bool IsOutlineMaterial(UnityEngine.Material material)
	{
		if (material == null)
		{
			return true;
		}
		string name = material.name;
		if (!string.IsNullOrEmpty(name) && name.IndexOf("Outline", StringComparison.OrdinalIgnoreCase) >= 0)
		{
			return true;
		}
		Shader shader = material.shader;
		if (shader != null)
		{
			string shaderName = shader.name;
			if (!string.IsNullOrEmpty(shaderName) && shaderName.IndexOf("Outline", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
		}
		return material.HasProperty("_OutlineWidth");
	}

	private static bool TryGetDemonClothColor(string name, int index, out Color color)
	{
		// Alpha 0 means "leave this slot untinted". Color.clear is the default and also the result
		// for a table entry with zero alpha that DemonClothSlot4Colors does not fill. The result is
		// false for a negative or out-of-range index or an unknown name.
		color = Color.clear;
		if (index < 0)
		{
			return false;
		}
		if (!DemonClothTable.TryGetValue(name, out var colors) || colors == null)
		{
			return false;
		}
		if (index >= colors.Length)
		{
			return false;
		}
		color = colors[index];
		// Slot 4 of the 6th, 7th, 9th and 10th Age pairs is clear in the table; its colour is here.
		if (index == 4 && color.a <= 0f)
		{
			DemonClothSlot4Colors.TryGetValue(name, out color);
		}
		return color.a > 0f;
	}

	/// <summary>
	/// Copies the ancient minotaur's vocalRef and deathRef strings onto the given blueprint with
	/// "(p=.7)" appended and clears its voice bundle. An empty reference is left as it was on the
	/// target, and any lookup or cast error is logged.
	/// </summary>
	private static void ApplyMinotaurVocals(UnitBlueprint blueprint)
	{
		if (blueprint == null)
		{
			return;
		}
		try
		{
			// SDic is indexed directly, so a missing "blueprints" table or minotaur key throws and
			// ends up in the catch below rather than in the null check.
			UnitBlueprint minotaur = (UnitBlueprint)SLMALoader.SDic["blueprints"]["UNIT_ANCIENT_MINOTAUR"];
			if (minotaur == null)
			{
				Debug.LogWarning("[Zombie] Minotaur blueprint was not found.");
				return;
			}
			string vocalRef = (string)s.GetField<UnitBlueprint>(minotaur, "vocalRef");
			string deathRef = (string)s.GetField<UnitBlueprint>(minotaur, "deathRef");
			if (!string.IsNullOrEmpty(vocalRef))
			{
				s.SetField<UnitBlueprint>(blueprint, "vocalRef", vocalRef + "(p=.7)");
			}
			if (!string.IsNullOrEmpty(deathRef))
			{
				s.SetField<UnitBlueprint>(blueprint, "deathRef", deathRef + "(p=.7)");
			}
			// Cleared after the references are set, so a throw while copying them leaves the voice
			// bundle in place.
			blueprint.voiceBundle = null;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("[Zombie] Failed to apply Minotaur vocals: " + ex.Message);
		}
	}

	/// <summary>
	/// Resolves a unit base in three stages and returns the first hit: the loader's "bases" table,
	/// then a name search over the content database's blueprints, then, only for key "Sword", a
	/// search over five sword names. Returns null with a warning when all stages fail.
	/// </summary>
	private static UnityEngine.GameObject SafeGetBase(string key)
	{
		// Built outside any try, so a null key throws here. The last four candidates are generic
		// sword names, so any key with no base of its own can still resolve to a sword base from
		// the table.
		string[] candidates = new string[9] { key, key + "Base", "Weapon_" + key, key + "_Base", key.ToLower(), "Sword", "SwordBase", "Unit_Sword", "sword" };
		for (int i = 0; i < candidates.Length; i++)
		{
			try
			{
				System.Collections.IDictionary bases = (System.Collections.IDictionary)SLMALoader.SDic["bases"];
				if (bases != null && bases.Contains(candidates[i]))
				{
					UnityEngine.GameObject baseObject = bases[candidates[i]] as UnityEngine.GameObject;
					if (baseObject != null)
					{
						return baseObject;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		// Reads the database's public static Instance and its private m_unitBlueprints dictionary
		// by reflection. Any missing field or wrong type ends this stage quietly.
		try
		{
			Type dbType = typeof(LandfallContentDatabase);
			FieldInfo instanceField = dbType.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
			if (instanceField != null)
			{
				LandfallContentDatabase landfallContentDatabase = instanceField.GetValue(null) as LandfallContentDatabase;
				if (landfallContentDatabase != null)
				{
					FieldInfo blueprintsField = dbType.GetField("m_unitBlueprints", BindingFlags.Instance | BindingFlags.NonPublic);
					if (blueprintsField != null)
					{
						System.Collections.IDictionary blueprints = blueprintsField.GetValue(landfallContentDatabase) as System.Collections.IDictionary;
						if (blueprints != null)
						{
							foreach (DictionaryEntry entry in blueprints)
							{
								UnitBlueprint blueprint = entry.Value as UnitBlueprint;
								// A case-insensitive substring match, so the first blueprint in
								// dictionary order whose base name contains the key wins. An empty
								// key matches the first blueprint that has a base.
								if (blueprint != null && blueprint.UnitBase != null && blueprint.UnitBase.name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
								{
									return blueprint.UnitBase;
								}
							}
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}
		// Reached only if the key search above found nothing. Each sword name is tried in turn
		// against every blueprint before the next name is tried.
		if (key == "Sword")
		{
			try
			{
				Type dbType = typeof(LandfallContentDatabase);
				FieldInfo instanceField = dbType.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
				if (instanceField != null)
				{
					LandfallContentDatabase landfallContentDatabase = instanceField.GetValue(null) as LandfallContentDatabase;
					if (landfallContentDatabase != null)
					{
						FieldInfo blueprintsField = dbType.GetField("m_unitBlueprints", BindingFlags.Instance | BindingFlags.NonPublic);
						if (blueprintsField != null)
						{
							System.Collections.IDictionary blueprints = blueprintsField.GetValue(landfallContentDatabase) as System.Collections.IDictionary;
							if (blueprints != null)
							{
								string[] swordNames = new string[5] { "Sword", "SwordBase", "Unit_Sword", "SwordUnit", "Weapon_Sword" };
								foreach (string swordName in swordNames)
								{
									foreach (DictionaryEntry entry in blueprints)
									{
										UnitBlueprint blueprint = entry.Value as UnitBlueprint;
										if (blueprint != null && blueprint.UnitBase != null && blueprint.UnitBase.name.IndexOf(swordName, StringComparison.OrdinalIgnoreCase) >= 0)
										{
											return blueprint.UnitBase;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		Debug.LogWarning("[ZombieFull] SafeGetBase fallback for key: " + key);
		return null;
	}
}
