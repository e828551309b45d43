/*
 * Carries per-shot parameters copied from a GunModel. For player shots, damage and critical rating
 * are then recomputed with ally skill buffs, a cup bonus and equipped armour. They are recomputed
 * again on each "AllyLivingStateChange" message. Ignore filters hits by shooter and target agent
 * types.
 */
using UnityEngine;
using System;
using com.lanbenex;

[Serializable]
public class ProjectileInitSettings
{
    public E_DamageType DamageType;
    public Agent Agent;
    public string WeaponID;
    public float Damage;
    public float CriticalRating;
    public string ProjectileBulletName;
    public Vector3 Destination;
    public float Speed;
    public float MaxRange;
    public float MaxRangeDamage;
    public float EffectiveRange;
    public float ShotPosOffset;
    /// <summary>
    /// The constructor always overwrites this default with gun.Impuls.
    /// </summary>
    public float Impuls = 1500;

    private GunModel _gun;
    private bool _isPlayer;

    public ProjectileInitSettings(GunModel gun, bool isPlayer = false)
    {
        _gun = gun;
        _isPlayer = isPlayer;
        CriticalRating = gun.CriticalRating;
        Damage = gun.CurrentDamage;
        EffectiveRange = gun.EffectiveRange;
        Impuls = gun.Impuls;
        MaxRange = gun.Range;
        MaxRangeDamage = gun.Setting.MaxRangeDamage;
        ProjectileBulletName = gun.Setting.ProjectilePath;
        Speed = gun.BulletSpeed;
        WeaponID = gun.ID;
        DamageType = gun.DamageType;

        // Only player settings subscribe. The constructor calls Init so ally and armour bonuses
        // apply from the start.
        if (isPlayer)
        {
            Init();
            Messenger.AddListener("AllyLivingStateChange", Init);
        }
    }

    private void Init()
    {
        if (!_isPlayer)
            return;
        // Resetting from the gun first keeps repeated calls from compounding earlier buffs.
        Damage = _gun.CurrentDamage;
        CriticalRating = _gun.CurrentCriticalRating;
        AllyManager.GetAllies().ForEach(ally =>
        {
            if (ally.Setting.Skill.AttackBuff > 0f)
                Damage *= (1f + ally.CurrentParam(AllyModel.Attributes.Skill));
            if (ally.Setting.Skill.CriticalBuff > 0f)
                CriticalRating += ally.CurrentParam(AllyModel.Attributes.Skill);
        });
        // The cup bonus is a percentage: 121 with a cup value of 20 gives 145.2.
        Damage *= (1 + GameManager.GetCupDamage() / 100f);

        ArmorModel armor = ItemsDataBase.Instance.GetEquipedArmor();
        // SkillType 0 scales damage, 1 adds to critical rating, and any other value adds nothing.
        if (armor.Setting.SkillType == 0)
            Damage *= (1f + armor.CurrentSKill);
        else if (armor.Setting.SkillType == 1)
            CriticalRating += armor.CurrentSKill;
    }

    public bool Ignore(HitInfo hit)
    {
        if (hit != null && hit.hitZone)
        {
            // A hit zone on the shooter's own layer is always ignored.
            if (hit.hitZone.gameObject.layer == Layer.GetLayer(Agent))
            {
                return true;
            }
            if (hit.hitZone.ZoneAgent)
            {
                Agent agent = hit.hitZone.ZoneAgent;
                // A player ignores allies, an ally ignores the player and allies, an enemy ignores
                // enemies, and any other shooter type ignores nothing here.
                if (Agent is AgentPlayer)
                {
                    return agent is AgentAlly;
                }
                if (Agent is AgentAlly)
                {
                    return agent is AgentPlayer || agent is AgentAlly;
                }
                if (Agent is AgentEnemy)
                {
                    return agent is AgentEnemy;
                }
            }
        }
        // A null hit or one without a hit zone is never ignored.
        return false;
    }
}
