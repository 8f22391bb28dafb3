/*
 * Creates one GameObject that survives scene loads and attaches Main and the infection-rate hotkey
 * component to it when the plug-in wakes.
 */
using BepInEx;
using UnityEngine;

[BepInPlugin("org.bepinex.plugins.ZombieFull", "ZombieFull", "2.0.0")]
class Loader : BaseUnityPlugin
{
    void Awake()
    {
        Debug.Log("[ZombieFull] 运行核心！");
        Debug.Log("[ZombieFull] 基于 orin 原版僵尸 mod 的全兵种复刻");
        Debug.Log("[ZombieFull] 核心基于 SLMAcore");
        GameObject ZombieFull = new GameObject("ZombieFull");
        UnityEngine.Object.DontDestroyOnLoad(ZombieFull);
        ZombieFull.AddComponent<Main>();
        ZombieFull.AddComponent<Zombie.ZombieInfectionRateHotkey>();
    }
}
