/*
 * Carries one hit's attacker, damage, damage type, weapon id and impulse.
 */
using UnityEngine;

public class DamageData
{
    public com.lanbenex.Agent Attacker;
    public float Damage;
    public E_DamageType WeaponType;
    public Vector3 Impulse = Vector3.zero;
    public string WeaponID = string.Empty;
}
