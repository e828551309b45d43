/*
 * Idle phase between attack rounds. Entering it clears the attack animation flag and rerolls the
 * stand flag against HideChance, as the attack state does. It then asks the context's DelayRun to
 * switch back to the attack state after a delay of 2.
 */
using System;
using UnityEngine;
using Prime31.StateKit;

	public class PVPAIStayState : SKState<PVPAgentBase>
	{
		private Animator _animator;
		private PVPAgentBase target;
		private bool canShoot = false;

		public override void onInitialized()
		{
			base.onInitialized();
			_animator = this._context.GetComponent<Animator>();
			canShoot = false;
		}
		public override void begin()
		{
			base.begin ();
			this._animator.SetBool(GlobalKeys.ANIMATOR_HASH_PVP_ATTACK, false);



			if (this._context.AIComponent.AISetting.HideChance > UnityEngine.Random.Range (0.0f, 1.0f)) {
				this._animator.SetBool (GlobalKeys.ANIMATOR_HASH_PVP_STAND, false);
			}
			else {
				this._animator.SetBool (GlobalKeys.ANIMATOR_HASH_PVP_STAND, true);
			}
			this._context.DelayRun(2, ChangeToAttack);

		}
		private void ChangeToAttack()
		{
			this._context.ChangeToAttackState ();
		}
		public override void update(float deltaTime)
		{
		}
			
	}
