/*
 * Runs the loss sequence: BeginAni swaps from the Source camera to the Target camera and tweens it
 * from Source's pose to 6 units above the player or first ally, looking down, before spinning it
 * slowly. A 5 second Invoke commits the loss through OnCancelClick unless OnReviveClick cancels it
 * first. ShowUI offers the Revive button only when Item_02 stock is positive. A revive spends one
 * item, tweens back to Source's pose and then revives the player; both exits reactivate Source and
 * deactivate this object.
 */
using UnityEngine;
using DG.Tweening;

public class LooseCamera : MonoBehaviour {
    public Camera Source;
    public Camera Target;
    public GameObject Revive;
    private Vector3 aniPos;
    private Vector3 speed = new Vector3(0, 0, -50f);
    public void BeginAni(bool isPlayer)
    {
        GamingSoundController.Instance.PlayEndLoseSound();
        // Ani reads aniPos, so it must be set before Ani is called below.
        aniPos = isPlayer ? PlayerController.Player.transform.position : AllyManager.Instance.Allies[0].transform.position;
        Target.DORewind();
        // Copying Source's pose and field of view onto Target keeps the camera swap from jumping
        // before the tweens start.
        Target.transform.position = Source.transform.position;
        Target.transform.rotation = Source.transform.rotation;
        Target.transform.localScale = Vector3.zero;
        Target.fieldOfView = Source.fieldOfView;
        gameObject.SetActive(true);
        Source.gameObject.SetActive(false);
        Ani();
        Revive.SetActive(false);
        Invoke("OnCancelClick", 5);
    }
	public void ShowUI()
	{
        ItemModel[] items = ItemsDataBase.Instance.GetAllItems();
		int reviveNum = 0;
		for(int i = 0; i < items.Length; ++i)
		{
			if(items[i].ID == "Item_02")
			{
				reviveNum = items[i].ItemsStock;
			}
		}
		if(reviveNum > 0)
		{
        	Revive.SetActive(true);
		}
		else
		{
			OnCancelClick();
		}
	}
    public void Ani()
    {
        // Kills earlier transform tweens so they do not fight the new move and rotation.
        Target.transform.DOKill();
        // The id this lets this.DOKill in OnCancelClick stop the field-of-view tween.
        DOTween.To(() => { return Target.fieldOfView; }, (fov) => { Target.fieldOfView = fov; }, 60, 1).SetEase(Ease.InOutSine).SetId(this).Play();
        Target.transform.DORotate(new Vector3(90, Target.transform.eulerAngles.y, Target.transform.eulerAngles.z), 2);
        Target.transform.DOMove(aniPos + new Vector3(0, 6, 0), 2);
        // Starts after the 2 second move and adds -360 degrees about local z every 40 seconds,
        // looping until DOKill.
        Target.transform.DORotate(new Vector3(0, 0, -360), 40, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetDelay(2);
    }
    public void OnReviveClick()
    {
        // A revive withdraws the pending 5 second loss.
        CancelInvoke("OnCancelClick");
        Target.transform.DOKill();
        Revive.SetActive(false);
        ItemModel[] items = ItemsDataBase.Instance.GetAllItems();
        for (int i = 0; i < items.Length; ++i)
        {
            if (items[i].ID == "Item_02")
            {
                // Clamped at zero, so a stock of 1 becomes 0 and a stock of 0 stays 0.
                items[i].ItemsStock = items[i].ItemsStock - 1 <= 0 ? 0 : items[i].ItemsStock - 1;
            }
        }
        DOTween.To(() => { return Target.fieldOfView; }, (fov) => { Target.fieldOfView = fov; }, Source.fieldOfView, 1).SetEase(Ease.InOutSine).SetId(this).Play();
        Target.transform.DOMove(Source.transform.position, 1);
        // The player is revived only once the rotation back to Source's pose completes.
        Target.transform.DORotate(Source.transform.eulerAngles, 1).OnComplete(MoveCameraBack);
    }
    private void MoveCameraBack()
    {
        PlayerController.Player.Revive();
        Source.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
    public void OnCancelClick()
    {
        Revive.SetActive(false);
        Target.transform.DOKill();
        GamingManager.Instance.Loose();
        Source.gameObject.SetActive(true);
        this.DOKill();
        transform.DOKill();
        PlayerController.Player.Animator.enabled = false;
        gameObject.SetActive(false);
    }
}
