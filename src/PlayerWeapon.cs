/*
 * Base for the player's weapons. While Firing is set, each Update tries a shot at the player's aim
 * point. A successful shot plays the shoot animation, records one fired shot and sets Fired, which
 * ShowWeapon clears.
 */
using UnityEngine;

public abstract class PlayerWeapon : CommonWeapon
{
    public bool Fired { get; protected set; }
    public abstract bool Reloading { get; set; }
    public abstract bool Firing { get; set; }

    protected Vector3 PlayerFireDest
    {
        get { return PlayerController.AimPoint; }
    }

		public virtual bool CanFire
		{
			get { return this.Weapon.CanFire; }
		}

        protected virtual void Fire()
        {
			
			// A refused shot leaves Fired, the animation and the shot counter untouched.
			if (!this.CanFire)
			{
				return;
			}

			this.Weapon.Fire(this.PlayerFireDest);
			if(AgentPlayer.Player.Animator)
			{
				AgentPlayer.Player.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_SHOOT_ATTACK, true);
			}
			PlayerGunManager.Instance.ShootAttack(true);
			this.Fired = true;
			DataCollector.Collect(DataType.ShotsFired, 1, DataOperate.Add);
        }

    protected override void Update()
    {
        if (this.Firing)
        {
            this.Fire();
        }
    }

    public override void ShowWeapon(bool isShow)
    {
        base.ShowWeapon(isShow);
        this.Fired = false;
    }
}
