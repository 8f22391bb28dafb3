/*
 * In Start, turns the unit it is attached to into an enlarged fighter. It sets the child Unit to
 * AvatarMelee, raises the balance force by half, doubles the allowed leg and torso angles, and
 * rescales chosen rigs by index.
 */
using System.Security.Cryptography;
using TFBGames;
using Landfall.TABS;
using UnityEngine;

public class MotherZombie:MonoBehaviour
{
    public void Start()
    {
        // Needs a Unit on this object, plus a Balance and a RigidbodyHolder in its children, and
        // AllRigs must hold at least 11 entries. Otherwise Start throws.
        Component component = gameObject.GetComponent<Unit>();
        component.gameObject.GetComponentInChildren<Unit>().unitType = Unit.UnitType.AvatarMelee;
        component.gameObject.GetComponentInChildren<Balance>().forceMultiplier *= 1.5f;
        component.gameObject.GetComponentInChildren<Balance>().allowedLegAngle *= 2;
        component.gameObject.GetComponentInChildren<Balance>().allowedTorsoAngle *= 2;
        // localScale is assigned outright rather than multiplied. Rig 0 becomes uniformly 3. Rigs
        // 3 and 5 become 3 by 3 by 1, the other listed rigs become 3 by 1.15 by 3.5, and indices 4
        // and 6 are left untouched.
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[0].transform.localScale = new Vector3(3, 3, 3);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[2].transform.localScale = new Vector3(3, 1.15f, 3.5f);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[1].transform.localScale = new Vector3(3, 1.15f, 3.5f);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[3].transform.localScale = new Vector3(3, 3, 1);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[5].transform.localScale = new Vector3(3, 3, 1);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[7].transform.localScale = new Vector3(3, 1.15f, 3.5f);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[8].transform.localScale = new Vector3(3, 1.15f, 3.5f);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[9].transform.localScale = new Vector3(3, 1.15f, 3.5f);
        component.gameObject.GetComponentInChildren<RigidbodyHolder>().AllRigs[10].transform.localScale = new Vector3(3, 1.15f, 3.5f);
    }



}
