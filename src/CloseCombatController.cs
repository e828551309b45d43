/*
 * Runs a close-combat finisher against one enemy at a time, held in the enemy field that every
 * step checks. TestCloseCombat or an outside caller passes a target to ShowCloseCombat, which
 * stands the player up, slows time and opens the slider overlay through startCloseCombat. Dragging
 * the slider to 1 lets Update call DoCloseCombat(true), which plays the attack animation. Update
 * then waits for the animator's progress to pass 0.9 before it deals damage and restores the
 * controls in stopCloseCombat.
 */
using System;
using System.Collections.Generic;
using Frankfort.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CloseCombatController : MonoBehaviour {

	private const float DAMAGE = 99999f;
	private const float IMPULS = 8000f;

	public CanvasGroup[] controls;
	public UGuiTouchSwipePad touchSwipePad;
	public Slider closeCombat;

	public GameObject guide;

	private Animator playerAnimator;

	private AgentEnemy enemy;
	private int direction;

	/// <summary>
	/// True from the confirmed kill until the damage frame, and while it is set,
	/// DoCloseCombat(false) cannot cancel.
	/// </summary>
	private bool attacking;

	public static CloseCombatController Instance { get; private set; }

	void Awake()
	{
		Instance = this;
		playerAnimator = PlayerController.Player.GetComponent<Animator> ();
		PlayerController.OnStandUp += onStandUp;
	}

	void OnDestroy()
	{
		PlayerController.OnStandUp -= onStandUp;
	}

	// Use this for initialization
	void Start () {
		closeCombat.gameObject.SetActive (false);
		// Releasing the slider short of 1 snaps it back to 0, so a partial swipe does not count
		// toward the kill.
		closeCombat.AddEvent (EventTriggerType.EndDrag, () => {
			if (closeCombat.value < 1f)
				closeCombat.value = 0f;
		});
	}

	public void TestCloseCombat() {
		List<AgentEnemy> enemies = new List<AgentEnemy> ();
		foreach (KeyValuePair<GameObject, AgentEnemy> pair in AgentEnemy.AgentEnemies) {
			enemies.Add (pair.Value);
		}

		int aliveEnemyCount = enemies.Count;
		if (aliveEnemyCount > 0) {
			// Sorts by ascending angle between the camera's forward direction and each enemy's
			// body, so an enemy at 5° comes before one at 40° and index 0 is the enemy nearest the
			// view centre.
			enemies.Sort (delegate(AgentEnemy a, AgentEnemy b) {
				Transform camera = PlayerController.FPSCamera.transform;
				float angleA = Vector3.Angle (camera.forward, a.BodyPosition - camera.position);
				float angleB = Vector3.Angle (camera.forward, b.BodyPosition - camera.position);
				return Comparer<float>.Default.Compare (angleA, angleB);
			});
			ShowCloseCombat (enemies [0]);
		}
	}

	private void onStandUp()
	{
		// The overlay opens only while a target is pending, so a stand-up with no close-combat
		// target is ignored.
		if (enemy) {
			startCloseCombat ();
		}
	}

	public bool ShowCloseCombat(AgentEnemy target) {
		// Only one target at a time: while one is set, the call returns false and changes nothing.
		if (!enemy) {
			enemy = target;

			switch (PlayerController.PlayerState) {
				case PlayerState.Crouch:
					// This only changes the state; startCloseCombat runs later, when OnStandUp
					// reaches onStandUp.
					PlayerController.PlayerState = PlayerState.StandUp;
					break;
				case PlayerState.StandUp:
					onStandUp ();
					break;
				default:
					// In any other state the target is cleared, so a failed call leaves no pending
					// target and starts no slow time.
					enemy = null;
					return false;
			}

			// Slow time is tagged with the enemy so stopCloseCombat can end it with the same tag.
			TimeManager.StartSlowTimeWithTag(enemy, 0.05f, 5f, false);
			return true;
		}
		return false;
	}

	private void startCloseCombat()
	{
		closeCombat.value = 0f;
		closeCombat.gameObject.SetActive (true);
		PlayerController.Instance.OnFireButtonClickEnd ();
		Messenger.Broadcast<bool>("OnLookAtSomeone", true);

		touchSwipePad.enabled = false;
		touchSwipePad.GetComponent<CanvasGroup> ().blocksRaycasts = false;

		foreach (CanvasGroup control in controls) {
			control.alpha = 0f;
			control.interactable = false;
			control.blocksRaycasts = false;
		}
		playerAnimator.SetBool ("CloseCombat", true);
		FPSCameraLockTarget.Lock (enemy, FPSCameraLockTarget.Type.Head, false);
	}

	public void DoCloseCombat(bool kill = false) {
		closeCombat.gameObject.SetActive (false);
		if (kill) {
			attacking = true;
			playerAnimator.SetBool ("DoCloseCombat", true);
		} else if (!attacking) {
			stopCloseCombat ();
		}
	}

	private void stopCloseCombat() {
		FPSCameraLockTarget.Unlock (false);
		playerAnimator.SetBool ("CloseCombat", false);
		foreach (CanvasGroup control in controls) {
			control.alpha = 1f;
			control.interactable = true;
			control.blocksRaycasts = true;
		}
		touchSwipePad.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		touchSwipePad.enabled = true;
		Messenger.Broadcast<bool>("OnLookAtSomeone", false);
		// This must run before enemy is cleared, because the enemy is the slow-time tag.
		TimeManager.StopSlowTimeWithTag (enemy);
		enemy = null;
	}

	// Update is called once per frame
	void Update () {
		if (!enemy)
			return;

		if (!attacking) {
			// close combat in time
			if (closeCombat.IsActive() && closeCombat.value >= 1f) {
				DoCloseCombat (true);
			}
		} else {
			float progress = playerAnimator.GetFloat (GlobalKeys.ANIMATOR_HASH_CLOSECOMBAT_PROGRESS);
			// Checked every frame until the animation passes 90%, when the hit lands.
			if (progress > 0.9) {
				// do damage
				HitZone hitZone = enemy.HeadPoint.GetComponent<HitZone>();
				if (hitZone != null) {
					hitZone.OnMeleeDamage(new DamageData() {
						Attacker = PlayerController.Player,
						Damage = DAMAGE
					});
					ComboManager.Instance.Combo++;

					// The force is scaled by the current time scale, so at 0.05 it is 400 along
					// the player's forward direction.
					hitZone.AddForceAtPosition (PlayerController.Player.transform.forward * IMPULS * TimeManager.TimeScale, hitZone.transform.position, ForceMode.Force);
				}

				// The overlay closes even when the head has no HitZone.
				stopCloseCombat ();
				playerAnimator.SetBool ("DoCloseCombat", false);
				attacking = false;
			}
		}
	}

	private void execute(float delay, System.Action action) {
		Loom.StartSingleThread (delegate() {
			Loom.WaitForSeconds(delay);
			Loom.DispatchToMainThread(() => {
				action();
			}, false, true);
		}, System.Threading.ThreadPriority.Normal, true);
	}
}
