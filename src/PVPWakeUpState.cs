/*
 * Starting state: on entry it sets the manager's BeginGame flag, so the agent moves into the
 * attack state on the next update while the flag is still set.
 */
using UnityEngine;
using Prime31.StateKit;

	public class PVPWakeUpState : SKState<PVPAgentBase>
	{
		PVPNPCManager manager;

		public override void begin()
		{
			
			manager = PVPNPCManager.Instance;
			manager.BeginGame = true;
		}
		public override void update(float deltaTime)
		{
			if (manager.BeginGame) {
				this._context.ChangeToAttackState ();
			}
		}
	}
