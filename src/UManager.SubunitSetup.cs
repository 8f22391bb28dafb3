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
	/// Returns 0 for the left hand, 1 for the right and -1 when the hand is unknown. Any exception
	/// is also reported as -1.
	/// </summary>
	private static int GetWeaponHand(GameObject go, Unit unit)
	{
		if ((UnityEngine.Object)go == (UnityEngine.Object)null || (UnityEngine.Object)unit == (UnityEngine.Object)null)
		{
			return -1;
		}
		try
		{
			HoldingHandler holdingHandler = unit.holdingHandler;
			if ((UnityEngine.Object)holdingHandler == (UnityEngine.Object)null)
			{
				return -1;
			}
			UnityEngine.Transform transform = go.transform;
			if ((UnityEngine.Object)holdingHandler.leftObject != (UnityEngine.Object)null && (UnityEngine.Object)((UnityEngine.Component)holdingHandler.leftObject).gameObject == (UnityEngine.Object)go)
			{
				return 0;
			}
			if ((UnityEngine.Object)holdingHandler.rightObject != (UnityEngine.Object)null && (UnityEngine.Object)((UnityEngine.Component)holdingHandler.rightObject).gameObject == (UnityEngine.Object)go)
			{
				return 1;
			}
			// IsChildOf matches descendants at any depth, so a blade or effect nested under a held
			// object still resolves to that hand. The exact-object checks come first, so a direct
			// match never depends on the hierarchy walk.
			if ((UnityEngine.Object)holdingHandler.leftObject != (UnityEngine.Object)null && transform.IsChildOf(((UnityEngine.Component)holdingHandler.leftObject).transform))
			{
				return 0;
			}
			if ((UnityEngine.Object)holdingHandler.rightObject != (UnityEngine.Object)null && transform.IsChildOf(((UnityEngine.Component)holdingHandler.rightObject).transform))
			{
				return 1;
			}
		}
		catch (Exception)
		{
		}
		return -1;
	}

	private static bool IsLeftHandWeapon(GameObject go, Unit unit)
	{
		return GetWeaponHand(go, unit) == 0;
	}

	private static void ConfigureTreeMelee(GameObject go, Unit unit, MeleeWeapon melee, RangeWeapon range, string unitName)
	{
		if ((UnityEngine.Object)go == (UnityEngine.Object)null || (UnityEngine.Object)melee == (UnityEngine.Object)null)
		{
			return;
		}
		// Only a weapon resolved to the left hand is skipped. A right-hand weapon is configured,
		// and so is one whose hand cannot be found (-1).
		if (IsLeftHandWeapon(go, unit))
		{
			return;
		}
		try
		{
			((Weapon)melee).maxRange *= 1f;
			((Weapon)melee).internalCooldown = 0.01f;
			CollisionWeapon componentInChildren = go.GetComponentInChildren<CollisionWeapon>(true);
			if ((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null)
			{
				GameObject gameObject = ((Component)componentInChildren).gameObject;
				MeleeWeaponSpawn val = gameObject.GetComponent<MeleeWeaponSpawn>();
				if ((UnityEngine.Object)val == (UnityEngine.Object)null)
				{
					val = gameObject.AddComponent<MeleeWeaponSpawn>();
				}
				EnsureMeleeSpawnEvent(val);
				// When the pool lacks TreePunch, the spawner is kept with whatever objectToSpawn
				// it already had.
				GameObject @object = MyPool.GetObject("TreePunch");
				if ((UnityEngine.Object)@object != (UnityEngine.Object)null)
				{
					val.objectToSpawn = @object;
				}
				else
				{
					Debug.LogWarning((object)"[ZombieFull] TreePunch missing in pool");
				}
				UnityEngine.GameObject wheelBarrowAppleObjectToSpawn = GetWheelBarrowAppleObjectToSpawn();
				if ((UnityEngine.Object)wheelBarrowAppleObjectToSpawn != (UnityEngine.Object)null)
				{
					// This is a second MeleeWeaponSpawn, added next to the TreePunch one rather
					// than reusing it, so both objects spawn from the same weapon.
					MeleeWeaponSpawn val2 = gameObject.AddComponent<MeleeWeaponSpawn>();
					val2.objectToSpawn = wheelBarrowAppleObjectToSpawn;
					EnsureMeleeSpawnEvent(val2);
				}
				// Teammates are ignored, so TreePunch and apple spawns come only from hits on
				// others.
				componentInChildren.ignoreTeamMates = true;
				componentInChildren.damage = 1f;
				componentInChildren.selfDamageMultiplier = 500f;
			}
			melee.canDealDamageOutSideOfSwing = true;
			melee.canDealDamage = true;
		}
		catch (Exception ex)
		{
			Debug.LogWarning((object)("[ZombieFull] ConfigureTreeMelee failed: " + ex.Message));
		}
	}

	private static void ConfigureDragonriderMelee(GameObject go, MeleeWeapon melee, string unitName)
	{
		if ((UnityEngine.Object)go == (UnityEngine.Object)null || (UnityEngine.Object)melee == (UnityEngine.Object)null)
		{
			return;
		}
		try
		{
			((Weapon)melee).internalCooldown = 1f;
			melee.curveForce *= 2f;
			melee.canDealDamageOutSideOfSwing = true;
			// The search includes inactive children. It falls back to a CollisionWeapon on go
			// itself.
			CollisionWeapon val = go.GetComponentInChildren<CollisionWeapon>(true);
			if ((UnityEngine.Object)val == (UnityEngine.Object)null)
			{
				val = go.GetComponent<CollisionWeapon>();
			}
			if ((UnityEngine.Object)val != (UnityEngine.Object)null)
			{
				val.ignoreTeamMates = true;
				GameObject @object = MyPool.GetObject("Swordhit1");
				if ((UnityEngine.Object)@object != (UnityEngine.Object)null)
				{
					GameObject gameObject = ((Component)val).gameObject;
					MeleeWeaponSpawn val2 = gameObject.GetComponent<MeleeWeaponSpawn>();
					if ((UnityEngine.Object)val2 == (UnityEngine.Object)null)
					{
						val2 = gameObject.AddComponent<MeleeWeaponSpawn>();
					}
					val2.objectToSpawn = @object;
					EnsureMeleeSpawnEvent(val2);
				}
				else
				{
					Debug.LogWarning((object)("[ZombieFull] Swordhit1 missing in pool (" + unitName + ")"));
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning((object)("[ZombieFull] ConfigureDragonriderMelee failed(" + unitName + "): " + ex.Message));
		}
	}

	private static GameObject GetWheelBarrowAppleObjectToSpawn()
	{
		string[] array = new string[3] { "Thrower_WheelBarrowApple", "Thrower_WheelBarrowApple_1", "Thrower_WheelBarrowApple_1 Weapons_VB" };
		// The first candidate whose RangeWeapon has an ObjectToSpawn wins. Null means the tree
		// weapon keeps only TreePunch.
		for (int i = 0; i < array.Length; i++)
		{
			UnityEngine.GameObject val = SafeGetWeapon(array[i]);
			if ((UnityEngine.Object)val == (UnityEngine.Object)null)
			{
				continue;
			}
			RangeWeapon val2 = val.GetComponent<RangeWeapon>();
			if ((UnityEngine.Object)val2 == (UnityEngine.Object)null)
			{
				val2 = val.GetComponentInChildren<RangeWeapon>(true);
			}
			if ((UnityEngine.Object)val2 != (UnityEngine.Object)null && (UnityEngine.Object)val2.ObjectToSpawn != (UnityEngine.Object)null)
			{
				return val2.ObjectToSpawn;
			}
		}
		Debug.LogWarning((object)"[ZombieFull] Thrower_WheelBarrowApple not found; Tree melee keeps TreePunch only");
		return null;
	}

	private static void ConfigureSwordUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		// Renderer hiding and the eye hider are wrapped separately, so a failure in either still
		// lets the stat setup below run.
		try
		{
			MeshRenderer[] componentsInChildren = go.GetComponentsInChildren<MeshRenderer>(true);
			SkinnedMeshRenderer[] componentsInChildren2 = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if ((UnityEngine.Object)componentsInChildren[i] != (UnityEngine.Object)null && swordBaseRendererNames.Contains(((UnityEngine.Object)componentsInChildren[i]).name))
				{
					componentsInChildren[i].enabled = false;
				}
			}
			for (int j = 0; j < componentsInChildren2.Length; j++)
			{
				if ((UnityEngine.Object)componentsInChildren2[j] != (UnityEngine.Object)null && swordBaseRendererNames.Contains(((UnityEngine.Object)componentsInChildren2[j]).name))
				{
					componentsInChildren2[j].enabled = false;
				}
			}
		}
		catch (Exception)
		{
		}
		try
		{
			SwordEyeHider swordEyeHider = go.GetComponent<SwordEyeHider>();
			if ((UnityEngine.Object)swordEyeHider == (UnityEngine.Object)null)
			{
				swordEyeHider = go.AddComponent<SwordEyeHider>();
			}
			swordEyeHider.Apply();
		}
		catch (Exception)
		{
		}
		// The name must be "Sword" followed by a number from 1 to 25. "Sword3" gives index 2, so
		// health 400 and two-handed true. Any other form throws here, outside any try, and the
		// stats below are not applied.
		int num = int.Parse(name.Substring(5)) - 1;
		float[] array = new float[25]
		{
			200f, 200f, 400f, 300f, 500f, 300f, 300f, 300f, 200f, 500f,
			200f, 500f, 200f, 500f, 300f, 300f, 300f, 200f, 200f, 200f,
			200f, 300f, 500f, 300f, 200f
		};
		bool[] array2 = new bool[25]
		{
			false, false, true, false, true, true, false, false, false, true,
			true, true, false, true, false, false, false, false, false, false,
			false, true, true, true, false
		};
		// These keys are passed as plain strings and must keep their exact spelling.
		setField("health", array[num]);
		setField("holdinigWithTwoHands", array2[num]);
		setField("massMultiplier", 10f);
		setField("movementSpeedMuiltiplier", 2f);
		setField("balanceMultiplier", 100000f);
		setField("canFall", false);
		setField("unitType", Unit.UnitType.Warmachine);
		TryApplyTeamColor(go);
		TryApplyBalance(go, 1f, 1.5f, 1.5f);
		try
		{
			SinkOnDeath sinkOnDeath = go.GetComponent<SinkOnDeath>();
			if ((UnityEngine.Object)sinkOnDeath == (UnityEngine.Object)null)
			{
				sinkOnDeath = go.AddComponent<SinkOnDeath>();
			}
			sinkOnDeath.time = 1f;
		}
		catch (Exception ex)
		{
			Debug.LogWarning((object)("[ZombieFull] Sword SinkOnDeath failed for " + name + ": " + ex.Message));
		}
		try
		{
			BlockMove componentInChildren = go.GetComponentInChildren<BlockMove>(true);
			if ((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null)
			{
				componentInChildren.blockAngle = 45f;
				componentInChildren.blockMoveImpulse = 1f;
				componentInChildren.blockPower = 10f;
				componentInChildren.blockFriendlyProjectiles = false;
				componentInChildren.projectilesPerBlock = 3;
			}
		}
		catch (Exception)
		{
		}
	}

	private static void ConfigureSaberUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		try
		{
			MeshRenderer[] componentsInChildren = go.GetComponentsInChildren<MeshRenderer>(true);
			SkinnedMeshRenderer[] componentsInChildren2 = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if ((UnityEngine.Object)componentsInChildren[i] != (UnityEngine.Object)null && swordBaseRendererNames.Contains(((UnityEngine.Object)componentsInChildren[i]).name))
				{
					componentsInChildren[i].enabled = false;
				}
			}
			for (int j = 0; j < componentsInChildren2.Length; j++)
			{
				if ((UnityEngine.Object)componentsInChildren2[j] != (UnityEngine.Object)null && swordBaseRendererNames.Contains(((UnityEngine.Object)componentsInChildren2[j]).name))
				{
					componentsInChildren2[j].enabled = false;
				}
			}
		}
		catch (Exception)
		{
		}
		try
		{
			SwordEyeHider swordEyeHider = go.GetComponent<SwordEyeHider>();
			if ((UnityEngine.Object)swordEyeHider == (UnityEngine.Object)null)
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
			if ((UnityEngine.Object)sinkOnDeath == (UnityEngine.Object)null)
			{
				sinkOnDeath = go.AddComponent<SinkOnDeath>();
			}
			sinkOnDeath.time = 1f;
		}
		catch (Exception ex)
		{
			Debug.LogWarning((object)("[ZombieFull] Saber SinkOnDeath failed for " + name + ": " + ex.Message));
		}
		try
		{
			KillAfterSeconds killAfterSeconds = go.GetComponent<KillAfterSeconds>();
			if ((UnityEngine.Object)killAfterSeconds == (UnityEngine.Object)null)
			{
				killAfterSeconds = go.AddComponent<KillAfterSeconds>();
			}
			killAfterSeconds.seconds = 20f;
		}
		catch (Exception ex2)
		{
			Debug.LogWarning((object)("[ZombieFull] Saber KillAfterSeconds failed for " + name + ": " + ex2.Message));
		}
		// At 0.5, the saber draws half the usual targeting priority.
		setField("targetingPriorityMultiplier", 0.5f);
		try
		{
			// Without the inactive flag, only the first active Rigidbody found has collisions
			// turned off.
			Rigidbody componentInChildren = go.GetComponentInChildren<Rigidbody>();
			if ((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null)
			{
				componentInChildren.detectCollisions = false;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			BlockMove componentInChildren2 = go.GetComponentInChildren<BlockMove>(true);
			if ((UnityEngine.Object)componentInChildren2 != (UnityEngine.Object)null)
			{
				componentInChildren2.blockAngle = 45f;
				componentInChildren2.blockMoveImpulse = 1f;
				componentInChildren2.blockPower = 10f;
				componentInChildren2.blockFriendlyProjectiles = false;
				componentInChildren2.projectilesPerBlock = 3;
			}
		}
		catch (Exception)
		{
		}
	}

	private static void ConfigureDragonUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		TryApplyTeamColor(go);
		TryApplyBalance(go, 1f, 1.5f, 1.5f);
		try
		{
			SinkOnDeath sinkOnDeath = go.GetComponent<SinkOnDeath>();
			if ((UnityEngine.Object)sinkOnDeath == (UnityEngine.Object)null)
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
			if ((UnityEngine.Object)mountPos != (UnityEngine.Object)null)
			{
				mountPos.killRiderIfVehicleDies = true;
				mountPos.killVehicleIfRiderDies = true;
				// Both joint strengths are doubled from whatever the mount already had, so calling
				// this again doubles them again.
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
			if ((UnityEngine.Object)killAfterSeconds == (UnityEngine.Object)null)
			{
				killAfterSeconds = go.AddComponent<KillAfterSeconds>();
			}
			killAfterSeconds.seconds = 15f;
		}
		catch (Exception)
		{
		}
		// The plain "Dragon" stops here. It keeps its renderers, eyes, collisions and gravity,
		// which the rider path below all changes.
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
			// Only active skinned renderers are hidden here, unlike the sword paths, which include
			// inactive ones.
			SkinnedMeshRenderer[] componentsInChildren = go.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if ((UnityEngine.Object)(object)componentsInChildren[i] != (UnityEngine.Object)null)
				{
					((Renderer)componentsInChildren[i]).enabled = false;
				}
			}
		}
		catch (Exception)
		{
		}
		try
		{
			EyeSpawner componentInChildren = go.GetComponentInChildren<EyeSpawner>();
			if ((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null)
			{
				componentInChildren.SetEyesVisable(false);
			}
		}
		catch (Exception)
		{
		}
		// "Dragonrider1" is never targeted and holds with one hand. The other riders keep priority
		// 1 and use two hands.
		setField("targetingPriorityMultiplier", (name == "Dragonrider1") ? 0f : 1f);
		try
		{
			Rigidbody componentInChildren2 = go.GetComponentInChildren<Rigidbody>();
			if ((UnityEngine.Object)componentInChildren2 != (UnityEngine.Object)null)
			{
				componentInChildren2.detectCollisions = false;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			GravityHandler componentInChildren3 = go.GetComponentInChildren<GravityHandler>();
			if ((UnityEngine.Object)componentInChildren3 != (UnityEngine.Object)null && (UnityEngine.Object)componentInChildren3.gravityData != (UnityEngine.Object)null)
			{
				// The GravityData is copied before gravity is lowered. Editing the referenced
				// asset in place would change gravity for every unit that shares it.
				GravityData val = UnityEngine.Object.Instantiate<GravityData>(componentInChildren3.gravityData);
				val.gravity = 0.1f;
				componentInChildren3.gravityData = val;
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
		// Set last so it overrides any two-hand value applied earlier for this unit.
		setField("holdinigWithTwoHands", (object)(name != "Dragonrider1"));
	}

	private static void ConfigureAgePropUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
	{
		TryApplyTeamColor(go);
		TryApplyBalance(go, 1f, 1.5f, 1.5f);
		setField("health", 5000f);
		// The prop is shrunk to 0.675 of its size while getting the highest health here (5000) and
		// mass 15.
		setField("sizeMultiplier", 0.675f);
		setField("massMultiplier", 15f);
		setField("movementSpeedMuiltiplier", 1f);
		setField("balanceMultiplier", 100000f);
		setField("canFall", false);
		setField("unitType", Unit.UnitType.Warmachine);
	}

	private static void OnEditCombatMoves(GameObject go, int index, Unit unit, LandfallContentDatabase db)
	{
		if ((UnityEngine.Object)unit == (UnityEngine.Object)null || (UnityEngine.Object)unit.unitBlueprint == (UnityEngine.Object)null || (UnityEngine.Object)go == (UnityEngine.Object)null)
		{
			return;
		}
		string name = unit.unitBlueprint.Entity.Name;
		SubunitMoveSpec value2;
		DemonMoveSpec value;
		if (!string.IsNullOrEmpty(name) && SubunitMoveTable.TryGetValue(name, out value2))
		{
			ApplySubunitMove(go, unit, name, value2);
		}
		else
		{
			// The demon table is consulted only for names containing "Age Demon" or "Age Prop".
			// The subunit table above takes priority for any name it contains.
			if (string.IsNullOrEmpty(name) || ((!name.Contains("Age Demon") && !name.Contains("Age Prop")) || !DemonMoveTable.TryGetValue(name, out value)))
			{
				return;
			}
			try
			{
				ReaperWings componentInChildren = go.GetComponentInChildren<ReaperWings>(true);
				if ((UnityEngine.Object)componentInChildren != (UnityEngine.Object)null && value.hasReaper)
				{
					// This sets the scale of the whole edited object, not just the wings, to an
					// absolute value from the table. The wing renderers are then hidden.
					go.transform.localScale = value.reaperScale;
					Renderer[] componentsInChildren = ((Component)componentInChildren).GetComponentsInChildren<Renderer>(true);
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						if ((UnityEngine.Object)(object)componentsInChildren[i] != (UnityEngine.Object)null)
						{
							componentsInChildren[i].enabled = false;
						}
					}
					// A segment count of zero or less leaves the rope at its own count.
					if (value.reaperRopeSegments > 0)
					{
						Rope componentInChildren2 = go.GetComponentInChildren<Rope>(true);
						if ((UnityEngine.Object)componentInChildren2 != (UnityEngine.Object)null)
						{
							componentInChildren2.segments = value.reaperRopeSegments;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogWarning((object)("[ZombieFull] CombatMove ReaperWings failed: " + ex.Message));
			}
			try
			{
				Wings componentInChildren3 = go.GetComponentInChildren<Wings>(true);
				if ((UnityEngine.Object)componentInChildren3 != (UnityEngine.Object)null && value.hasWings)
				{
					((Component)componentInChildren3).transform.localScale *= value.wingsScaleMul;
					componentInChildren3.flightForce *= value.flightForceMul;
					componentInChildren3.heightVariance = value.heightVariance;
					componentInChildren3.legForceMultiplier = value.legForceMultiplier;
					componentInChildren3.rotationTorque = value.rotationTorque;
					componentInChildren3.variationSpeed = value.variationSpeed;
				}
			}
			catch (Exception ex2)
			{
				Debug.LogWarning((object)("[ZombieFull] CombatMove Wings failed: " + ex2.Message));
			}
			// Any ParticleSystem under the object acts as a gate. Once one is found, every
			// renderer under go is tinted, not just the particles. Renderer.materials gives
			// per-renderer instances, so the tint stays on this unit.
			if (value.tintParticles)
			{
				try
				{
					ParticleSystem componentInChildren4 = go.GetComponentInChildren<ParticleSystem>(true);
					if ((UnityEngine.Object)componentInChildren4 != (UnityEngine.Object)null)
					{
						((Component)componentInChildren4).transform.localScale *= 1.25f;
						Renderer[] componentsInChildren2 = go.GetComponentsInChildren<Renderer>(true);
						for (int j = 0; j < componentsInChildren2.Length; j++)
						{
							if ((UnityEngine.Object)componentsInChildren2[j] == (UnityEngine.Object)null)
							{
								continue;
							}
							UnityEngine.Material[] materials = componentsInChildren2[j].materials;
							for (int k = 0; k < materials.Length; k++)
							{
								if ((UnityEngine.Object)materials[k] != (UnityEngine.Object)null)
								{
									STools.SafeSetColor(materials[k], new Color(0.99609375f, 0.94921875f, 0.27734375f));
								}
							}
						}
					}
				}
				catch (Exception ex3)
				{
					Debug.LogWarning((object)("[ZombieFull] CombatMove tintParticles failed: " + ex3.Message));
				}
			}
			if (value.setBlock)
			{
				try
				{
					BlockMove componentInChildren5 = go.GetComponentInChildren<BlockMove>(true);
					if ((UnityEngine.Object)componentInChildren5 != (UnityEngine.Object)null)
					{
						componentInChildren5.blockAngle = value.blockAngle;
						componentInChildren5.blockMoveImpulse = 1f;
						componentInChildren5.blockPower = value.blockPower;
						componentInChildren5.blockFriendlyProjectiles = false;
						componentInChildren5.projectilesPerBlock = value.projectilesPerBlock;
					}
				}
				catch (Exception ex4)
				{
					Debug.LogWarning((object)("[ZombieFull] CombatMove BlockMove failed: " + ex4.Message));
				}
			}
			// Dodge settings apply only for index 0. Later calls for the same unit leave DodgeMove
			// as it is.
			if (index != 0 || !value.setDodge)
			{
				return;
			}
			try
			{
				DodgeMove componentInChildren6 = go.GetComponentInChildren<DodgeMove>(true);
				if ((UnityEngine.Object)componentInChildren6 != (UnityEngine.Object)null)
				{
					((Behaviour)componentInChildren6).enabled = value.dodgeEnabled;
				}
			}
			catch (Exception ex5)
			{
				Debug.LogWarning((object)("[ZombieFull] CombatMove DodgeMove failed: " + ex5.Message));
			}
		}
	}

	private static void OnEditClothes(GameObject go, CharacterItem item, PropItemData data, Unit unit, int index, LandfallContentDatabase db)
	{
		if ((UnityEngine.Object)unit == (UnityEngine.Object)null || (UnityEngine.Object)unit.unitBlueprint == (UnityEngine.Object)null)
		{
			return;
		}
		string name = unit.unitBlueprint.Entity.Name;
		// Tinting needs a named blueprint, an object and a table colour with non-zero alpha for
		// this clothing index.
		if (string.IsNullOrEmpty(name) || (UnityEngine.Object)go == (UnityEngine.Object)null || !TryGetDemonClothColor(name, index, out var color))
		{
			return;
		}
		try
		{
			Renderer[] componentsInChildren = go.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if ((UnityEngine.Object)componentsInChildren[i] == (UnityEngine.Object)null)
				{
					continue;
				}
				UnityEngine.Material[] sharedMaterials = componentsInChildren[i].sharedMaterials;
				bool flag = false;
				for (int j = 0; j < sharedMaterials.Length; j++)
				{
					UnityEngine.Material material = sharedMaterials[j];
					// Outline materials are skipped so outlines keep their colour. So is any
					// material with neither colour property, since there is nothing to set.
					if ((UnityEngine.Object)material == (UnityEngine.Object)null || IsOutlineMaterial(material) || (!material.HasProperty("_Color") && !material.HasProperty("_BaseColor")))
					{
						continue;
					}
					// The shared material is cloned before it is recoloured, so other renderers
					// using the same asset keep their colour. The array is written back only when
					// at least one slot changed.
					UnityEngine.Material material2 = new UnityEngine.Material(material);
					// _Color wins when a material has both properties.
					if (material2.HasProperty("_Color"))
					{
						material2.SetColor("_Color", color);
					}
					else if (material2.HasProperty("_BaseColor"))
					{
						material2.SetColor("_BaseColor", color);
					}
					sharedMaterials[j] = material2;
					flag = true;
				}
				if (flag)
				{
					componentsInChildren[i].sharedMaterials = sharedMaterials;
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning((object)("[ZombieFull] EditClothes tint failed: " + ex.Message));
		}
	}

	private static bool IsOutlineMaterial(UnityEngine.Material material)
	{
		// A null material counts as an outline, so callers skip it.
		if ((UnityEngine.Object)material == (UnityEngine.Object)null)
		{
			return true;
		}
		string name = ((UnityEngine.Object)material).name;
		if (!string.IsNullOrEmpty(name) && name.IndexOf("Outline", StringComparison.OrdinalIgnoreCase) >= 0)
		{
			return true;
		}
		Shader shader = material.shader;
		if ((UnityEngine.Object)shader != (UnityEngine.Object)null)
		{
			string name2 = ((UnityEngine.Object)shader).name;
			if (!string.IsNullOrEmpty(name2) && name2.IndexOf("Outline", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
		}
		// This catches outline shaders whose material and shader names lack "Outline".
		return material.HasProperty("_OutlineWidth");
	}

	private static bool TryGetDemonClothColor(string name, int index, out Color color)
	{
		// Alpha 0 means "leave this slot untinted". Color.clear is the default and also the result
		// for a table entry with zero alpha that DemonClothTypoIndex4 does not fill. The result is
		// false for a negative or out-of-range index or an unknown name.
		color = Color.clear;
		if (index < 0)
		{
			return false;
		}
		if (!DemonClothTable.TryGetValue(name, out var value) || value == null)
		{
			return false;
		}
		if (index >= value.Length)
		{
			return false;
		}
		color = value[index];
		// Slot 4 of the 6th, 7th, 9th and 10th Age pairs is clear in the table; its colour is here.
		if (index == 4 && color.a <= 0f)
		{
			DemonClothTypoIndex4.TryGetValue(name, out color);
		}
		return color.a > 0f;
	}

	private static void ApplyMinotaurVocals(UnitBlueprint unit)
	{
		if ((UnityEngine.Object)unit == (UnityEngine.Object)null)
		{
			return;
		}
		try
		{
			Dictionary<string, Dictionary<string, object>> sDic = (Dictionary<string, Dictionary<string, object>>)SLMALoader.SDic;
			// A missing "blueprints" or minotaur key throws here and lands in the catch. The null
			// check only covers a present key holding null.
			UnitBlueprint blueprint = (UnitBlueprint)sDic["blueprints"]["UNIT_ANCIENT_MINOTAUR"];
			if ((UnityEngine.Object)blueprint == (UnityEngine.Object)null)
			{
				Debug.LogWarning((object)"[Zombie] Minotaur blueprint was not found.");
				return;
			}
			string text = (string)s.GetField<UnitBlueprint>(blueprint, "vocalRef");
			string text2 = (string)s.GetField<UnitBlueprint>(blueprint, "deathRef");
			// Each ref is copied only if the minotaur has one. An empty ref leaves the unit's own
			// value in place.
			if (!string.IsNullOrEmpty(text))
			{
				s.SetField<UnitBlueprint>(unit, "vocalRef", (object)(text + "(p=.7)"));
			}
			if (!string.IsNullOrEmpty(text2))
			{
				s.SetField<UnitBlueprint>(unit, "deathRef", (object)(text2 + "(p=.7)"));
			}
			// The voice bundle is cleared even when neither ref was copied.
			unit.voiceBundle = null;
		}
		catch (Exception ex)
		{
			Debug.LogWarning((object)("[Zombie] Failed to apply Minotaur vocals: " + ex.Message));
		}
	}

	private static UnityEngine.GameObject SafeGetBase(string key)
	{
		// Every key falls through to the generic sword names after its own variants. So an unknown
		// key returns the sword base whenever "bases" holds one.
		string[] array = new string[9] { key, key + "Base", "Weapon_" + key, key + "_Base", key.ToLower(), "Sword", "SwordBase", "Unit_Sword", "sword" };
		for (int i = 0; i < array.Length; i++)
		{
			try
			{
				// The "bases" lookup sits inside the per-candidate try. If it is missing, each
				// candidate fails quietly and the search moves on to the content database.
				System.Collections.IDictionary val = (System.Collections.IDictionary)((Dictionary<string, Dictionary<string, object>>)(object)SLMALoader.SDic)["bases"];
				if (val != null && val.Contains((object)array[i]))
				{
					UnityEngine.GameObject val2 = val[(object)array[i]] as UnityEngine.GameObject;
					if ((UnityEngine.Object)val2 != (UnityEngine.Object)null)
					{
						return val2;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		try
		{
			Type typeFromHandle = typeof(LandfallContentDatabase);
			FieldInfo field = typeFromHandle.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
			if ((object)field != null)
			{
				LandfallContentDatabase landfallContentDatabase = field.GetValue(null) as LandfallContentDatabase;
				if ((object)landfallContentDatabase != null)
				{
					FieldInfo field2 = typeFromHandle.GetField("m_unitBlueprints", BindingFlags.Instance | BindingFlags.NonPublic);
					if ((object)field2 != null)
					{
						System.Collections.IDictionary val3 = field2.GetValue(landfallContentDatabase) as System.Collections.IDictionary;
						if (val3 != null)
						{
							// The first blueprint whose base name contains the key, ignoring case,
							// wins. The outcome follows the dictionary's enumeration order when
							// several match.
							foreach (DictionaryEntry item in val3)
							{
								UnitBlueprint val4 = item.Value as UnitBlueprint;
								if ((UnityEngine.Object)val4 != (UnityEngine.Object)null && (UnityEngine.Object)val4.UnitBase != (UnityEngine.Object)null && ((UnityEngine.Object)val4.UnitBase).name.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
								{
									return val4.UnitBase;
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
		if (key == "Sword")
		{
			try
			{
				Type typeFromHandle2 = typeof(LandfallContentDatabase);
				FieldInfo field3 = typeFromHandle2.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
				if ((object)field3 != null)
				{
					LandfallContentDatabase landfallContentDatabase2 = field3.GetValue(null) as LandfallContentDatabase;
					if ((object)landfallContentDatabase2 != null)
					{
						FieldInfo field4 = typeFromHandle2.GetField("m_unitBlueprints", BindingFlags.Instance | BindingFlags.NonPublic);
						if ((object)field4 != null)
						{
							System.Collections.IDictionary val5 = field4.GetValue(landfallContentDatabase2) as System.Collections.IDictionary;
							if (val5 != null)
							{
								// The sword name list is searched in this order. Each name scans
								// every blueprint before the next name is tried.
								string[] array2 = new string[5] { "Sword", "SwordBase", "Unit_Sword", "SwordUnit", "Weapon_Sword" };
								foreach (string text in array2)
								{
									foreach (DictionaryEntry item2 in val5)
									{
										UnitBlueprint val6 = item2.Value as UnitBlueprint;
										if ((UnityEngine.Object)val6 != (UnityEngine.Object)null && (UnityEngine.Object)val6.UnitBase != (UnityEngine.Object)null && ((UnityEngine.Object)val6.UnitBase).name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
										{
											return val6.UnitBase;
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
		// Null is returned only after all three searches fail.
		Debug.LogWarning((object)("[ZombieFull] SafeGetBase fallback for key: " + key));
		return null;
	}
}
