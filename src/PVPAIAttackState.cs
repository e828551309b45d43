/*
 * Runs an AI agent's attack phase. On entry it picks a target, sets the animator flags and waits a
 * preparation delay. It then fires on a timer until the configured shot count is reached or the
 * target is gone, and hands control back to the stay state. The shots are chained through the
 * context's DelayRun callbacks, because update does nothing.
 */
using System;
using UnityEngine;
using Prime31.StateKit;

	public class PVPAIAttackState : SKState<PVPAgentBase>
	{
        private Animator _animator;
        private PVPAgentBase target;
        private bool canShoot = false;
        private int attackCount = 0;
		AIComponent aiComponent;



        public override void onInitialized()
        {
            base.onInitialized();
            _animator = this._context.GetComponent<Animator>();

            aiComponent = this._context.AIComponent;
            
			canShoot = false;
        }
		public override void begin()
		{
			base.begin ();
			this.canShoot = false;
			this.attackCount = 0;
			this.target = this._context.FindAttackTarget();
			if (target != null && target.CurrentHP > 0) {
				_animator.SetBool (GlobalKeys.ANIMATOR_HASH_PVP_ATTACK, true);
				// HideChance is compared with a uniform roll in [0,1], so 0.3 clears the stand
				// flag on roughly 30% of entries and sets it on the rest.
				if (aiComponent.AISetting.HideChance > UnityEngine.Random.Range (0.0f, 1.0f)) {
					_animator.SetBool (GlobalKeys.ANIMATOR_HASH_PVP_STAND, false);
				}  else {
					_animator.SetBool (GlobalKeys.ANIMATOR_HASH_PVP_STAND, true);
				}
				this._context.DelayRun (aiComponent.AISetting.AttackPreparation, BeginFire);
			} else {
				canShoot = false;
				this._context.ChangeToStayState ();
			}
		}
        public void BeginFire()
        {
            this.canShoot = true;
            this.Fire();
        }
        public void Fire()
		{
            if (this.canShoot && this.target != null && this.target.CurrentHP >0)
            {
                this._context.Fire(target);
				// 攻击的次数+1 这个很重要，如果不加，那么该状态就会一直执行下去
                this.attackCount += 1;
				// AttackCounts is a string that is parsed on every shot. With "3" the sequence is:
				// fire (count 1), wait, fire (2), wait, fire (3), then switch to stay. A value of
				// 1 or less stops after the first shot.
				if (this.attackCount < int.Parse(aiComponent.AISetting.AttackCounts))
                {
					this._context.DelayRun(aiComponent.AISetting.CurrentAttackFrequency, Fire);

                }
				else {
					this.canShoot = false;
					this._context.ChangeToStayState ();
				}
            }
			else {
				// A cleared canShoot, or a missing or dead target, ends the attack at once without
				// firing.
				this.canShoot = false;
				this._context.ChangeToStayState ();
			}
        }
        public override void update(float deltaTime)
        {
        }


			
	}
