/*
 * Shows a treasure box model in a UI camera view, drops it into place, plays its open animation
 * and then hands out a reward. Draw stores the controller and box type and calls DrawTreasurebox,
 * which spawns the first model high above its spot and tweens it down. When the drop ends,
 * CompleteDropEffect plays smoke and sound and turns on the Animator. ClickBox forwards a single
 * open request to the controller, and OpenTreasureBox swaps in the opening model. Update then
 * polls that model's Animator until its BoxOpen parameter goes negative, closes the box and grants
 * the reward, with the isOpened and onOpening flags tying these steps together.
 */
using UnityEngine;
using DG.Tweening;
using belranex.UI;

public class TreasureBoxModel : MonoBehaviour
{
	public GameObject goModel;//模型摆放的位置
	public Transform itemPs;//投掷物品的位置

	private GameObject go = null;//宝箱的模型对象
	private float drawTime;
	/// <summary>
	/// Set by Draw; ClickBox ignores clicks while it is null, but closeBox and the drop callback
	/// dereference it directly.
	/// </summary>
	private UITreasureBox TreasureBoxFSM;
	/// <summary>
	/// True from a successful OpenTreasureBox until Update sees the animation end; only while it is
	/// set does Update poll the Animator.
	/// </summary>
	private bool isOpened = false;
	/// <summary>
	/// Blocks repeated ClickBox calls until DrawTreasurebox or the end of the open animation clears
	/// it.
	/// </summary>
	private bool onOpening = false;
	private TreasureBoxType treasureBoxType;

	public ParticleSystem goldBg;//表面撒金粉的粒子
	public ParticleSystem smokeBg;//落地的烟尘粒子
	public AudioClip soundDropBox;
	public AudioClip soundOpenBox;

	// Use this for initialization
	void Start ()
	{
		
	}

	public bool Draw (UITreasureBox fsm, TreasureBoxType type)
	{
        // Both particle systems are stopped first so effects from a previous box do not keep
        // playing over the new drop.
        goldBg.Stop();
        smokeBg.Stop();

		this.TreasureBoxFSM = fsm;
		this.treasureBoxType = type;
		this.DrawTreasurebox ();

		return true;
	}

	//当可以打开宝箱时，激活打开宝箱的动画
	public bool OpenTreasureBox ()
	{
		//显示金币的粒子
		string prefabName = "baoxiang_dakai_gold";

		// Sliver selects the second name; any other type keeps the gold name.
		if (this.treasureBoxType == TreasureBoxType.Sliver) {
			prefabName = "baoxiang_dakai_yinse";
		} else {//默认是金色宝箱
			prefabName = "baoxiang_dakai_gold";
		}

        GameObject res = Resources.Load<GameObject>("baoxiang/" + prefabName);  
		
        // The dropped model is destroyed before the open model replaces it, so only one box
        // instance sits under goModel.
        if (this.go != null)
        {
            GameObject.DestroyObject(this.go);
            this.go = null;
        }

        this.go = res == null ? null : GameObjectUtils.Instantiate(res);

		if (this.go) {
			//设置模型在摄像机拍摄范围内的位置
			this.go.transform.parent = this.goModel.transform;
			// Same rotation and scale as the dropped model, but at local y 0, its landed height,
			// so the open model appears exactly where the dropped one came to rest.
			this.go.transform.localRotation = Quaternion.Euler (new Vector3 (5, -113, 11));
			this.go.transform.localScale = new Vector3 (50, 50, 50);
			this.go.transform.localPosition = new Vector3 (0, 0, 50);
			Layer.Set (this.go, LayerMask.NameToLayer ("UIModel"), true);
			
			this.go.SetActive (true);
			// Update watches this Animator's BoxOpen float to detect the end of opening.
			this.go.GetComponent<Animator> ().enabled = true;

			goldBg.gameObject.SetActive(true);
			goldBg.Play ();

			// The open sound is delayed 1.5 seconds after the model is shown.
			PersistentCoroutine.Timer (1.5f, delegate() {
				AudioController.Instance.PlayAudioEffect(this.soundOpenBox, false);
			}).Start ();

			// Set only when the model loaded; if loading failed, Update never reaches the reward
			// step.
			this.isOpened = true;
		}

		this.drawTime = Time.time;

		return true;
	}

	/// <summary>
	/// 宝箱掉落后，落地时的特效
	/// </summary>
	private void CompleteDropEffect ()
	{
		// Runs when the drop tween finishes: smoke and landing sound play at once, then 0.4
		// seconds later the controller's msg object shows and the box Animator is switched on.
		smokeBg.gameObject.SetActive(true);
		smokeBg.Play ();

		AudioController.Instance.PlayAudioEffect (this.soundDropBox, false);

		PersistentCoroutine.Timer (0.4f, delegate() {
			this.TreasureBoxFSM.msg.gameObject.SetActive (true);
			this.go.GetComponent<Animator> ().enabled = true;
		}).Start();
	}

	void Update ()
	{
		if (this.isOpened && this.go != null) {
            // A negative BoxOpen value marks the end of opening; both flags are cleared first so
            // this branch runs once per opening.
            if (this.go.GetComponent<Animator>().GetFloat("BoxOpen") < 0) {
				this.isOpened = false;
				this.onOpening = false;
				this.closeBox ();

				// Golden boxes grant a random reward here; any other type, Sliver included, opens
				// the lottery reward page instead.
				if (this.treasureBoxType == TreasureBoxType.Golden)
                {//默认是金色宝箱
                    this.GetReward();
                }
                else
                {
                    UIManager.Instance.LotteryRewardPage.ShowAll();
                }
			}
		}
	}

	/// <summary>
	/// 领取奖励
	/// </summary>
	void GetReward ()
	{
		// A null draw gives nothing and shows no popup.
		RewardItemRandomUtil.RewardItem randomItem = RewardItemRandomUtil.getFreeRewardItem ();

		if (randomItem == null) {
			return;
		}

        
		// Each branch passes the amount in a different ShowReward slot: coins in the first amount
		// slot, diamonds in the second, items in the third along with the item name.
		if (randomItem.itemName.Equals ("coins")) {
			//金币
			DEBUG.LogWithTag ("Video", "coins reward video finished");
			UIPopup.ShowReward(UIPopup.Type.FreeReward, string.Empty, randomItem.amount, 0, 0, null, (UIPopupResult result) => {});
			GameManager.PlusOrMinusPlayerCash (randomItem.amount);
		} else if (randomItem.itemName.Equals ("diamonds")) {
			//钻石
			DEBUG.LogWithTag ("Video", "diamonds reward video finished");
			UIPopup.ShowReward(UIPopup.Type.FreeReward, string.Empty, 0, randomItem.amount, 0, null, (UIPopupResult result) => {});
			GameManager.PlusOrMinusPlayerDiamond (randomItem.amount);
		} else {
			//道具
			DEBUG.LogWithTag ("Reward", "item is:" + randomItem.itemName);
			UIPopup.ShowReward(UIPopup.Type.FreeReward, string.Empty, 0, 0, randomItem.amount, randomItem.itemName, (UIPopupResult result) => {});
			// The drawn item name must exist in ItemsDataBase, as the returned item is used
			// directly; an item drawn with amount 3 adds 3 to its ItemsStock.
			ItemsDataBase.Instance.GetItem (randomItem.itemName).ItemsStock += randomItem.amount;
		}
	}

	void closeBox () {
		this.TreasureBoxFSM.closeBox ();
	}

	public bool DrawTreasurebox() 
	{
		string prefabName = "baoxiang_daiji_gold";

		if (this.treasureBoxType == TreasureBoxType.Sliver) {
			prefabName = "baoxiang_daiji_yinse";
		} else {//默认是金色宝箱
			prefabName = "baoxiang_daiji_gold";
		}

		if (string.IsNullOrEmpty (prefabName)) {
			DEBUG.LogError ("Prefab Name ERROR!");
			return false;
		}
		
		GameObject res = Resources.Load<GameObject>("baoxiang/" + prefabName);  
		this.go = res == null ? null : GameObjectUtils.Instantiate (res);

		if (this.go) {
			//设置模型在摄像机拍摄范围内的位置
			this.go.transform.parent = this.goModel.transform;
			this.go.transform.localRotation = Quaternion.Euler (new Vector3 (5, -113, 11));
			this.go.transform.localScale = new Vector3 (50, 50, 50);
			// Starts 1000 units above its resting local y of 0 so the tween below can drop it into
			// view.
			this.go.transform.localPosition = new Vector3 (0, 1000, 50);
			Layer.Set (this.go, LayerMask.NameToLayer ("UIModel"), true);
			
			this.go.SetActive (true);

			// One-second drop with an accelerating InExpo ease; OnComplete chains to
			// CompleteDropEffect, which is what enables the Animator.
			this.go.transform.DOLocalMoveY (0, 1).SetEase (Ease.InExpo).SetAutoKill(true).OnComplete(CompleteDropEffect);
		}

		this.drawTime = Time.time;
		// Resetting both flags lets a redrawn box be clicked and opened again.
		this.isOpened = false;
		this.onOpening = false;

		return true;
	}

	public void ClickBox ()
	{
		// onOpening is set before calling openBox, so a second click during opening is ignored.
		if (this.TreasureBoxFSM != null && !this.onOpening)
		{
			this.onOpening = true;
			this.TreasureBoxFSM.openBox();
		}
	}

	public virtual void Purge ()
	{
		this.isOpened = false;

		// The model is destroyed and both particle objects are hidden; the effect methods
		// reactivate them on the next drop or open.
		if (this.go != null) {
			GameObject.DestroyObject (this.go);
			this.go = null;
		}

		smokeBg.Stop();
		smokeBg.gameObject.SetActive(false);
		goldBg.Stop();
		goldBg.gameObject.SetActive(false);
	}
}
