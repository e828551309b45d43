/*
 * Moves the player between level control points with a NavMeshAgent. Messenger events and turn
 * messages queue moves, and Update takes one at a time: it asks LevelManager to advance its
 * current point, then runs the StartNavMesh coroutine to walk there. _isPlayerMoving blocks the
 * queue until the final rotation tween finishes. Forward moves are held back until the first
 * ally's gathering item is done. The static counters let Update place a nav obstacle and raise
 * OnAgentArrived once the counted arrivals catch up with the expected number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class PlayerPositionController : MonoBehaviour
{
	/// <summary>
	/// Counts arrivals since the last OnAgentArrived. Update resets it to 0 once it equals
	/// AllOurAgentCount.
	/// </summary>
	public static int OurAgentCount = 0;
	/// <summary>
	/// The number of arrivals that make a full set. Start sets it to 1.
	/// </summary>
	public static int AllOurAgentCount = 0;

	bool _moveForward = false;
	/// <summary>
	/// Messenger event broadcast once the current forward move's final rotation finishes. It is
	/// cleared after it is sent.
	/// </summary>
	string _moveForwardCallbackMessenger;


	enum Direction
    {
        Null,
        Left,
        Right,
        Front,
        Back
    }
    class Move
    {
		public Direction Direction;
		public string MoveCallbackMsg = null;
    }


    /// <summary>
    /// Pending moves. Update runs one of them per frame, and only while no move is in progress.
    /// </summary>
    Queue<Move> _moveQ;
    /// <summary>
    /// Direction of the latest queued move. MoveTo drops a repeat of it until a move finishes or is
    /// refused, which resets this to Null.
    /// </summary>
    Direction _lastDirection;
    bool _isPlayerMoving;

	/// <summary>
	/// Set by the PlayerMoveForward handler after its 0.4 s timer. Update consumes it together with
	/// the stored message and parameter.
	/// </summary>
	bool _isMoveForward = false;
	string _moveForwardMsg;
	string _moveForwardParam;
	/// <summary>
	/// Stays true from Start until the first PlayerMoveForward event. While it is true, finished
	/// moves do not raise OurAgentCount.
	/// </summary>
	bool _isFirstPoint = false;

    protected Transform Transform;
    protected Animator Animator;
    protected NavMeshAgent NavMeshAgent;
    Transform _obstaclePrefab;
	Transform _obstacleObject;

	public static event System.Action OnAgentArrived;
	public static event System.Action OnAgentLeft;

    void Awake()
    {
        this.Transform = base.transform;
        this.Animator = base.GetComponent<Animator>();
        this.NavMeshAgent = base.GetComponent<NavMeshAgent>();
        // The agent is disabled around the placement so the transform can be set directly to the
        // current control point's pose.
        this.NavMeshAgent.enabled = false;
        this.Transform.position = LevelManager.Instance.CurrentPlayerControlPoint.Transform.position;
        this.Transform.rotation = LevelManager.Instance.CurrentPlayerControlPoint.Transform.rotation;
        this.NavMeshAgent.enabled = true;

        this._moveQ = new Queue<Move>();
        this._lastDirection = Direction.Null;

        this._obstaclePrefab = ResourceManager.Load<Transform>("Items/_Models/NavAgentObstacle");
    }

    void Start()
    {
        this._isPlayerMoving = false;

        DOTween.Init(true, false, LogBehaviour.ErrorsOnly);
        Messenger.AddListener<string, string>(WaveManager.WaveEvent.PlayerMoveForward.ToString(), (msg, param) =>
                {
                    // A forward-move event removes the obstacle at the current point and raises
                    // OnAgentLeft before the delayed flag below is set.
                    this.DeleteObstacle();
					if (OnAgentLeft != null) {
						OnAgentLeft ();
					}
                    // 给玩家一个移动缓冲，不然镜头切换太快看不清
                    PersistentCoroutine.Timer(0.4f, () =>
                    {
						this._isFirstPoint = false;
                        this._isMoveForward = true;
						this._moveForwardMsg = msg;
						this._moveForwardParam = param;
                    }).Start();
                });
        Messenger.AddListener("TurnRight", this.OnTurnRight);
        Messenger.AddListener("TurnLeft", this.OnTurnLeft);
        Messenger.AddListener("TurnFront", this.OnTurnFront);
        Messenger.AddListener("TurnBack", this.OnTurnBack);

        this.SearchPath();

        this.NavMeshAgent.enabled = true;

        // The coroutine started by SearchPath stops at its first yield, so the obstacle is placed
        // before the walk actually begins.
        this.AddObstacle();

		this._isFirstPoint = true;
		OurAgentCount = 0;
		AllOurAgentCount = 1;

    }



	void Update()
	{

		// With AllOurAgentCount at 1, a single counted arrival makes the counts equal. That
		// arrival is either the player reaching a point or an ally forward move. The obstacle is
		// then placed, OnAgentArrived fires and the count restarts from 0.
		if (AllOurAgentCount == OurAgentCount) {
			AddObstacle ();
			if (OnAgentArrived != null) {
				OnAgentArrived ();
			}
			OurAgentCount = 0;
		}
		if (this._isMoveForward) {
			// While the first ally is still gathering, the pending forward move waits. Returning
			// here also skips the move queue until the next frame.
			if (AllyManager.Instance && AllyManager.Instance.Allies != null 
				&& AllyManager.Instance.Allies.Count > 0
				&& AllyManager.Instance.Allies [0].GatheringItem
				&& !AllyManager.Instance.Allies [0].GatheringItem.IsDone) {
				return;
			}

			this._isMoveForward = false;
			this.OnMoveForward (this._moveForwardMsg, this._moveForwardParam);
			this._moveForwardMsg = null;
			this._moveForwardParam = null;

		}
        if (this._isPlayerMoving || this._moveQ.Count == 0)
        {
            return;
        }
        // Claims the move slot before asking LevelManager for the next point. StartNavMesh
        // re-enables the agent when a move goes ahead.
        this._isPlayerMoving = true;
        this.NavMeshAgent.enabled = false;
        var move = this._moveQ.Dequeue();
        bool moved = false;
        switch (move.Direction)
        {
            case Direction.Left:
                // Each Do*Point call reports whether a point exists that way. Left and Right walk
                // as plain moves. Front and Back walk as forward moves that send the queued
                // callback message on arrival.
                if (moved = LevelManager.Instance.DoPreviousPoint())
                {
                    this.SearchPath();
                }
                break;
            case Direction.Right:
                if (moved = LevelManager.Instance.DoNextPoint())
                {
                    this.SearchPath();
                }
                break;
            case Direction.Front:
				
                if (moved = LevelManager.Instance.DoFrontPoint())
                {
					this.MoveForward(move.MoveCallbackMsg);
				}
                break;
            case Direction.Back:
                if (moved = LevelManager.Instance.DoBackPoint())
                {
                    this.MoveForward(move.MoveCallbackMsg);
                }
                break;
        }
        // A refused move (no point that way) frees the queue for the next one.
        if (!moved) { this._isPlayerMoving = false; this._lastDirection = Direction.Null; }
    }
    void OnMoveForward(string msg, string param)
    {
        // A param equal to MoveForwardType.Ally sends the allies forward instead of the player and
        // counts as one arrival at once. Any other or empty param queues a Front move for the
        // player. The param must parse as an integer when it is present.
        if (!string.IsNullOrEmpty(param) && int.Parse(param) == (int)MoveForwardType.Ally)
        {
            AllyManager.Instance.LookAtAlly();
            LevelManager.Instance.DoAllyMoveForward();
            Messenger.Broadcast<string, bool>("AllyMoveForward", msg, true);
			PlayerController.CanChangePreset = true;
			OurAgentCount++;
		}
        else
        { 
            this.MoveTo(Direction.Front, msg);
        }
    }
    void MoveForward(string callbackMessenger)
    {
        // _moveForward picks the forward animation and message name in StartNavMesh. It is cleared
        // when the move's final rotation completes.
        CameraController.NoClamp = this._moveForward = true;
        this._moveForwardCallbackMessenger = callbackMessenger;
        SearchPath();
        

    }
	void BroadcaseMessenger(string messenger, bool value)
	{
		if (!string.IsNullOrEmpty(messenger))

		{
			Messenger.Broadcast<bool>(messenger, value);
		}
	}
    public virtual void SearchPath(Transform target = null)
    {
        PlayerController.PlayerState = PlayerState.Running;
        // With no target, the player walks to LevelManager's current control point, which the
        // Do*Point calls have just advanced.
        StartCoroutine(this.StartNavMesh(target ?? LevelManager.Instance.CurrentPlayerControlPoint.Transform));
    }
    IEnumerator StartNavMesh(Transform target)
    {
        this.NavMeshAgent.enabled = true;
        this.NavMeshAgent.SetDestination(target.position);


        Animator.SetFloat(GlobalKeys.ANIMATOR_HASH_HEAD_ROTATE, 0);
        if (PlayerAnimationOverrider.Instance) {
			PlayerAnimationOverrider.Instance.ReplaceMoveAnimation (_moveForward);
		}

        this.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, true);
		PlayerGunManager.Instance.Run(true);

        // Waits at least one frame, and until the base layer finishes its transition, before
        // announcing the move and resuming the agent.
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (this.Animator.IsInTransition(0));
		this.BroadcaseMessenger(this._moveForward ? "MoveForward" : "MoveAround", true);

		CameraMotion.Instance.Jolt(true);

        this.NavMeshAgent.Resume();

        bool pathComplete;
        do
        {
            yield return new WaitForSeconds(0.1f);
            // Polled every 0.1 s. Arrival needs a complete path within stopping distance and the
            // player within 1 unit of the target (squared distance under 1).
            pathComplete = this.NavMeshAgent.pathStatus == NavMeshPathStatus.PathComplete 
                && this.NavMeshAgent.remainingDistance <= this.NavMeshAgent.stoppingDistance;
            if ((target.position - base.gameObject.transform.position).sqrMagnitude >= 1f)
            {

                pathComplete = false;
            }
        }
        while (!pathComplete);

        this.NavMeshAgent.Stop();
	
        this.Animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
		PlayerGunManager.Instance.Run(false);

		this.BroadcaseMessenger(this._moveForward ? "MoveForward" : "MoveAround", false);


		CameraMotion.Instance.Jolt(false);

        // After stopping, the player turns to the point's facing over 0.2 s. Only then is the
        // callback sent, the moving flag cleared so Update can take the next queued move, and the
        // arrival counted.
        this.Transform
			.DORotate(LevelManager.Instance.CurrentPlayerControlPoint.Transform.eulerAngles, 0.2f)
			.OnComplete(() =>
            {
                if (!string.IsNullOrEmpty(this._moveForwardCallbackMessenger))
                {
                    Messenger.Broadcast(this._moveForwardCallbackMessenger);
                    this._moveForwardCallbackMessenger = null;
					PlayerController.CanChangePreset = true;
				}
                CameraController.NoClamp = this._moveForward = false;
                this._isPlayerMoving = false;
                this._lastDirection = Direction.Null;
				// The player is set to crouch on arrival and told to stand 0.3 s later.
				PlayerController.PlayerState = PlayerState.Crouch;
                PersistentCoroutine.Timer(0.3f, () =>
                {
                    PlayerStateMonitor.Instance.PlayerMustStandUp();

                }).Start();
				if (!this._isFirstPoint) {
					OurAgentCount++;
				}
            });
		//收到敌人开枪
		if (AgentEnemy.IsPresetEnemy && AgentEnemy.IsAggressivePresetEnemy) {
			// Both flags are cleared before broadcasting, so later moves do not repeat the message
			// unless the flags are set again.
			AgentEnemy.IsAggressivePresetEnemy = false;
			AgentEnemy.IsPresetEnemy = false;
			Messenger.Broadcast ("AttackPresetEnemy");
		}
    }

    public Vector3 FeetPosition
    {
        get { return this.Transform.position; }
    }
    public void OnTurnLeft()
    {
        this.MoveTo(Direction.Left);
    }
    public void OnTurnRight()
    {
        this.MoveTo(Direction.Right);
    }
    public void OnTurnFront()
    {
        this.MoveTo(Direction.Front);
    }
    public void OnTurnBack()
    {
        this.MoveTo(Direction.Back);
    }

    void MoveTo(Direction direction, string msg = null)
    {
        // A repeat of the last queued direction is ignored. Sending the same turn twice before it
        // completes queues one move.
        if (this._lastDirection == direction)
        {
            return;
        }
        this._lastDirection = direction;
        this._moveQ.Enqueue(new Move() { Direction = direction, MoveCallbackMsg = msg });
    }
    void AddObstacle()
    {
        if (LevelManager.Instance == null)
        {
            return;
        }

        var point = LevelManager.Instance.CurrentPlayerControlPoint.Transform;

        if (this._obstaclePrefab == null)
        {
            return;
        }

        // Placed on the current control point, facing its forward direction, and taken from the
        // pool so DeleteObstacle can return it; one left on an earlier point goes back first.
        this.DeleteObstacle();
        this._obstacleObject = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(this._obstaclePrefab, point.position, Quaternion.LookRotation(point.forward));
    }
    void DeleteObstacle()
    {
        if (this._obstacleObject == null)
        {
            return;
        }

        // Returns the obstacle to its pool and forgets it, so a second call does nothing.
        PoolManager.Pools["POOL_WILL_DESTROY"].Despawn(this._obstacleObject);
        this._obstacleObject = null;
    }
}
