/*
 * Abstract button that uses a named item. Start looks the item up, Update mirrors its stock into
 * the label, and OnClick pauses time while the item's Use call runs. A successful use starts the
 * radial cooldown, runs the subclass's done hook, and records usage stats and mission progress; a
 * failed use clears the cooldown. IsRun blocks repeat clicks and is cleared only when the cooldown
 * tween completes or StopCooldown runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public abstract class ItemButtonBase : MonoBehaviour
{
    public string ItemEName;
    public Text stockLabel;
    public Image spCooldown;
    public float Cooldown;

    /// <summary>
    /// Starts at -1, so the first Update that reads any stock other than -1 changes it and writes
    /// the label.
    /// </summary>
    protected int stock = -1;

    private Tween tween;
    protected ItemModel model;

    public int Stock
    {
        get { return stock; }
        protected set
        {
            if (stock != value)
            {
                stock = value;
                // Values above 99 are capped in the label: 150 shows as "99+", while 99 shows as
                // "99".
                stockLabel.text = stock <= 99 ? stock.ToString() : "99+";
            }
        }
    }

    protected bool IsRun { get; private set; }

    void Awake()
    {
        if(spCooldown)
        {
            spCooldown.fillAmount = 0;
            spCooldown.enabled = Cooldown > 0;
            if(Cooldown > 0)
            {
                // Tweens fillAmount to 0 over Cooldown seconds and is kept alive and paused, so
                // StartCooldown can restart it after setting the fill to 1 on each use.
                tween = DOTween.To(() => spCooldown.fillAmount, v => spCooldown.fillAmount = v, 0, Cooldown)
                    .OnComplete(() => IsRun = false)
                    .SetUpdate(false)
                    .SetAutoKill(false)
                    .Pause();
            }
        }
    }

    void OnDestroy()
    {
        if (tween != null)
            tween.Kill();
    }

	void Start ()
	{
        // The assignment inside the condition both caches the model and hides the button when no
        // item matches ItemEName.
        gameObject.SetActive((model = ItemsDataBase.Instance.GetItem(ItemEName)) != null);
	}

    protected virtual void Update()
    {
        Stock = model.ItemsStock;
    }

    protected void StartCooldown()
    {
        spCooldown.fillAmount = 1;
        if (tween != null)
            tween.Restart();
    }

    protected void StopCooldown()
    {
        spCooldown.fillAmount = 0;
        IsRun = false;
    }

    public virtual void OnClick()
    {
        if (IsRun)
            return;
        // Set before Use, so clicks that arrive while the callback is still pending are ignored.
        IsRun = true;
        TimeManager.PauseTime();
        model.Use(delegate(bool result)
        {
            // Time resumes inside the callback whatever the result, pairing with the pause taken
            // before Use.
            TimeManager.UnpauseTime();
            if (result)
            {
                StartCooldown();
                done();

                DataCollector.Collect(DataType.UseItem, 1, ItemEName, DataOperate.Add);

                MissionController.Instance.Collect(MissionController.MissionGroup.Daily,
                    MissionController.MissionName.UseItems, 1, string.Empty, 0);
                MissionController.Instance.Collect(MissionController.MissionGroup.Main,
                    MissionController.MissionName.UseItem, 1, string.Empty, 0);
            }
            else
                StopCooldown();
        });
    }

    protected abstract void done();
}
