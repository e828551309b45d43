/*
 * Zombie-specific attack handling for an enemy component. GetShootStatus always reports Stand.
 * StartForceFire does nothing without a weapon controller. For Warrior zombies it applies the
 * current gun's damage as a melee hit when the destination is within the gun's range, sending hits
 * meant for the player or an ally to an intact fortification first. Ranger zombies use the base
 * firing behaviour, and other zombie types do nothing.
 */
using GameDataEditor;
using UnityEngine;

public class ZombieComponent : EnemyComponet
{
    public override AIAttackState.AttackStatus GetShootStatus(com.lanbenex.Agent shootTarget)
    {
        return AIAttackState.AttackStatus.Stand;
    }

    public override void StartForceFire(Vector3 dest)
    {
        if ((bool)wc)
        {
            switch ((ZombieSetting.ZombieType)AISetting.Type)
            {
                case ZombieSetting.ZombieType.Warrior:
                    {
                        // Gun stats are looked up by the ID in the currently selected weapon slot.
                        GunModel gunByID = ItemsDataBase.Instance.GetGunByID(wc.WeaponID[wc.CurrentWeaponIndex]);
                        float num = Vector3.Distance(base.transform.position, dest);
                        // The distance must be strictly less than Range. With a range of 10, a
                        // target at exactly 10 takes no damage.
                        if (!(num < gunByID.Range))
                        {
                            break;
                        }
                        DamageData damageData = new DamageData();
                        AgentEnemyZombie component = GetComponent<AgentEnemyZombie>();
                        damageData.Attacker = component;
                        // Uses the gun's base damage directly, without ZombieSetting's level
                        // scaling.
                        damageData.Damage = gunByID.Damage;
                        if (component.CurrentAttackTarget is AgentPlayer)
                        {
                            // An intact fortification takes the hit in place of the player.
                            if (component.CurrentFortification != null && !component.CurrentFortification.IsDestroyed)
                            {
                                component.CurrentFortification.OnHitZoneMeleeDamage(damageData, null);
                            }
                            else
                            {
                                // Hits the static AgentPlayer.Player rather than the target
                                // reference.
                                AgentPlayer.Player.OnMeleeHit(null, damageData, E_BodyPart.Body, bodyPartDestroyed: false);
                            }
                        }
                        else if (component.CurrentAttackTarget is AgentAlly)
                        {
                            if (component.CurrentFortification != null && !component.CurrentFortification.IsDestroyed)
                            {
                                component.CurrentFortification.OnHitZoneMeleeDamage(damageData, null);
                            }
                            else
                            {
                                (component.CurrentAttackTarget as AgentAlly).OnMeleeHit(null, damageData, E_BodyPart.Body, false);
                            }
                        }
                        else if (component.CurrentAttackTarget is AgentSurvivor)
                        {
                            // Survivors are hit directly, and no fortification is checked for
                            // them.
                            component.CurrentAttackTarget.OnHitZoneMeleeDamage(null, damageData);
                        }
                        break;
                    }
                case ZombieSetting.ZombieType.Ranger:
                    base.StartForceFire(dest);
                    break;
            }
        }
    }
}
