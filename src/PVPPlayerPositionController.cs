/*
 * Moves the local PVP player between control points. Awake places it at a random PlayerA point. On
 * each PlayerMoveForward wave event, if LevelManager.DoFrontPoint allows it, the player follows a
 * NavMesh path to the current player control point. StartNavMesh sets the Running state and run
 * animation and waits out the animator transition. DoNavMesh then polls the agent until arrival,
 * faces the point's rotation and switches to Crouch, with MoveForward broadcast as true and false
 * around the run.
 */
using System.Collections;

using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PVPPlayerPositionController : MonoBehaviour
{
	private bool _moveForward;
	private string _moveForwardCallbackMessenger;

	protected Transform Transform;
	protected Animator animator;
	protected NavMeshAgent NavMeshAgent;

    bool _isPlayerMoving;

    void Awake()
    {
        Transform = transform;
        animator = GetComponent<Animator>();
        NavMeshAgent = GetComponent<NavMeshAgent>();

        NavMeshAgent.enabled = false;
        {
            // Random.Range with ints excludes the maximum, and GetMinePlayer matches the number
            // parsed from each point's name. So PlayerA points need numbers 0 through count-1, and
            // PVPPointManager.Instance must already be filled.
            int index = UnityEngine.Random.Range(0, PVPPointManager.Instance.MinePlayerPointCount);
            var point = PVPPointManager.Instance.GetMinePlayer(index);
            Transform.position = point.PGameObject.transform.position;
            Transform.rotation = point.PGameObject.transform.rotation;
        }
    }

    void Start()
    {
        _isPlayerMoving = false;

        DOTween.Init(true, false, LogBehaviour.ErrorsOnly);

        Messenger.AddListener<string, string>(WaveManager.WaveEvent.PlayerMoveForward.ToString(), (string msg, string param) =>
        {
            if(LevelManager.Instance.DoFrontPoint())
            {
                // The event's first string becomes the message broadcast once the player arrives.
                MoveForward(msg);
            }
        });
    }

    void MoveForward(string callbackMessenger)
    {
        _moveForward = true;
        _moveForwardCallbackMessenger = callbackMessenger;
        SearchPath(LevelManager.Instance.CurrentPlayerControlPoint.Transform);
    }

    void BroadcaseMessenger(string messenger, bool value)
    {
        if (!string.IsNullOrEmpty(messenger))
        {
            Messenger.Broadcast<bool>(messenger, value);
        }
    }

    public virtual void SearchPath(Transform target)
    {
        NavMeshAgent.enabled = true;
        NavMeshAgent.SetDestination(target.position);
        StartCoroutine(StartNavMesh(target));
    }

    IEnumerator StartNavMesh(Transform target)
    {
        PlayerController.PlayerState = PlayerState.Running;

        PlayerAnimationOverrider.Instance.ReplaceMoveAnimation(_moveForward);
        animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, true);
        do
        {
            yield return new WaitForEndOfFrame();
        } while (animator.IsInTransition(0));
        if (_moveForward)
        {
            BroadcaseMessenger("MoveForward", true);
        }
        StartCoroutine(DoNavMesh());
    }

    IEnumerator DoNavMesh()
    {
        NavMeshAgent.Resume();

        bool pathComplete;
        do
        {
            yield return new WaitForSeconds(0.1f);

            // Polled every 0.1 seconds. Arrival needs a complete path and a remaining distance
            // within the stopping distance.
            pathComplete = NavMeshAgent.pathStatus == NavMeshPathStatus.PathComplete && NavMeshAgent.remainingDistance <= NavMeshAgent.stoppingDistance;

        } while (!pathComplete);

        
        NavMeshAgent.Stop();
        // The agent is disabled again, as in Awake, until the next SearchPath.
        NavMeshAgent.enabled = false;

        animator.SetBool(GlobalKeys.ANIMATOR_HASH_RUN, false);
        if (_moveForward)
        {
            BroadcaseMessenger("MoveForward", false);
        }
        CameraController.NoClamp = false;
        Transform.DORotate(LevelManager.Instance.CurrentPlayerControlPoint.Transform.eulerAngles, 0.2f).OnComplete(() =>
        {
            PlayerController.PlayerState = PlayerState.Crouch;

            // The callback message is sent once and then cleared, so a later move without one
            // sends nothing.
            if (!string.IsNullOrEmpty(_moveForwardCallbackMessenger))
            {
                Messenger.Broadcast(_moveForwardCallbackMessenger);
                _moveForwardCallbackMessenger = null;
            }
            _moveForward = false;
        });
        _isPlayerMoving = false;
    }


    public Vector3 FeetPosition
    {
        get
        {
            return Transform.position;
        }
    }

    void Update()
    {

    }
}
