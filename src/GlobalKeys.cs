/*
 * Keeps in one place the drone height and the hashes of Animator parameter names, meant for
 * Animator calls that take an int id in place of a name.
 */
using UnityEngine;

/// <summary>
/// Shared constants: the animator parameters as hashes, and the ally drone's flying height.
/// </summary>
public static class GlobalKeys
{
	/// <summary>
	/// Height in metres of the ally drone above the player.
	/// </summary>
	public const float ALLY_DRONE_HEIGHT = 3f;

	/// <summary>
	/// StringToHash runs once when the class is first used, not on every call, and its result is
	/// not a compile-time value, so these are static readonly rather than const. Each string must
	/// match the parameter name in the animator controller exactly, case included, or the hash
	/// matches no parameter.
	/// </summary>
	public static readonly int ANIMATOR_HASH_ATTACK_PROGRESS = Animator.StringToHash("AttackProgress");
	public static readonly int ANIMATOR_HASH_CHANGE_WEAPON = Animator.StringToHash("ChangeWeapon");
	public static readonly int ANIMATOR_HASH_CHANGE_WEAPON_PROGRESS = Animator.StringToHash("ChangeWeaponProgress");
	public static readonly int ANIMATOR_HASH_CHARGE = Animator.StringToHash("Charge");
	public static readonly int ANIMATOR_HASH_CLOSECOMBAT_PROGRESS = Animator.StringToHash("CloseCombatProgress");
	public static readonly int ANIMATOR_HASH_DYING = Animator.StringToHash("Dying");
	public static readonly int ANIMATOR_HASH_HEAD_ROTATE = Animator.StringToHash("HeadRotate");
	public static readonly int ANIMATOR_HASH_POINT_DAIJI = Animator.StringToHash("PointDaiji");
	public static readonly int ANIMATOR_HASH_PVP_ATTACK = Animator.StringToHash("PVPAttack");
	public static readonly int ANIMATOR_HASH_PVP_STAND = Animator.StringToHash("PVPStand");
	public static readonly int ANIMATOR_HASH_RELOAD = Animator.StringToHash("Reload");
	public static readonly int ANIMATOR_HASH_REVIVE = Animator.StringToHash("Revive");
	public static readonly int ANIMATOR_HASH_RUN = Animator.StringToHash("Run");
	public static readonly int ANIMATOR_HASH_RUN_ANIMATION_SPEED = Animator.StringToHash("RunAnimationSpeed");
	public static readonly int ANIMATOR_HASH_SHOOT_ATTACK = Animator.StringToHash("ShootAttack");
	public static readonly int ANIMATOR_HASH_STAND_UP = Animator.StringToHash("StandUp");
	public static readonly int ANIMATOR_HASH_UI_SHOW = Animator.StringToHash("UIShow");
	/// <summary>
	/// The three victory hashes belong to three separate parameters, Victory, Victory2 and
	/// Victory3, not to one parameter with three values.
	/// </summary>
	public static readonly int ANIMATOR_HASH_Victory = Animator.StringToHash("Victory");
	public static readonly int ANIMATOR_HASH_Victory2 = Animator.StringToHash("Victory2");
	public static readonly int ANIMATOR_HASH_Victory3 = Animator.StringToHash("Victory3");
}
