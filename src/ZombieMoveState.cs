/*
 * Zombie movement on top of AIMoveState, checked every fifth frame. Each pass detects arrival at
 * the NavMesh destination and chases a survivor target by resetting the destination to its
 * position. When near the destination, it re-issues the current move target every thirtieth near
 * check. On arrival, DoPathCompleted picks gathering, a special point, hiding for preset enemies,
 * or attacking, in that order. The first three are routed through the point-daiji state with a
 * callback.
 */
using UnityEngine;
using com.lanbenex;

public class ZombieMoveState : AIMoveState
{
    private Agent attackTarget;
    private int count;
        public ZombieMoveState() {
        }

        public override void onInitialized() {
            base.onInitialized();
        }

        public override void begin() {
            base.begin();
            GamingSoundController.Instance.PlayZombieMoveSound(_context.Transform);
        }

        public override void end() {
            base.end();
        }

        public override void reason() {
            // Work runs on one frame in five; when NextFrame is set, one such pass is skipped and
            // the flag cleared.
            if (Time.frameCount % 5 == 0) {
                if (NextFrame) {
                    NextFrame = false;
                    return;
                }

                // pathPending is checked so remainingDistance is not read before a new path is
                // ready; clearing CanCheckMoveCompleted makes arrival handling run once.
                if (CanCheckMoveCompleted && !Agent.pathPending && Agent.remainingDistance <= Agent.stoppingDistance) {
                    CanCheckMoveCompleted = false;
                    DoPathCompleted();
                }

                if (!IsPathCompleted && (_context is AgentEnemyZombie)) {
                    attackTarget =
                        (_context as AgentEnemyZombie).CurrentAttackTarget;
                    // Only survivor targets are chased by retargeting; for others the destination
                    // stays as set.
                    if (attackTarget is AgentSurvivor)
                    {
                        Agent.SetDestination(attackTarget.transform.position);
                    }
                    // Within twice the stopping distance, count rises by one per pass. When it
                    // reaches 30, the destination is re-issued and count restarts, so near the end
                    // this happens about every 30 passes, roughly 150 frames.
                    if(Agent.remainingDistance <= 2*Agent.stoppingDistance )
                    {
                        if(count ==30){
                            count = 0;
                            Agent.SetDestination(_context.GetCurrentMoveTarget());
                        }
                        count++;
                    }
                }
            }
        }

        /// <summary>
        /// OnMovePathComplete is always called first; only the attack branch advances
        /// CurrentMoveTargetIndex.
        /// </summary>
        protected override void DoPathCompleted() {
            _context.OnMovePathComplete();
            if (_context.GatheringItem != null) {
                IsPathCompleted = true;
                _context.ChangeToPointDaijiState(_context.ChangeToAiGatheringState);
            } else if (!string.IsNullOrEmpty(_context.SpecialPoint)) {
                IsPathCompleted = true;
                _context.ChangeToPointDaijiState(_context.ChangeToAiSpecialState);
            } else if (AgentEnemy.IsPresetEnemy) {
                IsPathCompleted = true;
                _context.ChangeToPointDaijiState(_context.ChangeToAiHideState);
            } else {
                _context.CurrentMoveTargetIndex += 1;
                IsPathCompleted = true;
                _context.ChangeToAiAttackState();
            }
        }
}
