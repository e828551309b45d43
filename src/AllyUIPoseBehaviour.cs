using UnityEngine;

/// <summary>
/// Animator state of an ally model shown in the UI: on entering it the model takes the UI show
/// pose while the warehouse page is open.
/// </summary>
public class AllyUIPoseBehaviour : StateMachineBehaviour
{
	public static bool IsWarehousePage;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool(GlobalKeys.ANIMATOR_HASH_UI_SHOW, IsWarehousePage);
	}
}
