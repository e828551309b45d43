/*
 * A base screen state that lets the player browse a list of items. Subclasses supply the list
 * size, the current item and the drawing. This class moves an index through the list and keeps the
 * 3D model and UI in step. Next, Previous, the slider callback and begin all go through Show,
 * which plays the model transition and, after a 0.25 second timer, refreshes the labels and
 * buttons. onInitialized binds the UI and model from the context, so it must run before begin.
 */
using System;
using DG.Tweening;
using LitJson;
using Prime31.StateKit;
using belranex.UI;
using UnityEngine;

public abstract class AbstractModelState : SKState<ModelStateManager>, IModelState
{
	public float DelayRotate = 2f;
	public ModelController GoModel;

	protected UIModelState Ui { get; private set; }
	protected int index { get; set; }
	protected Transform LastModel { get { return Ui.PreviousModel; } set { Ui.PreviousModel = value; } }
	protected Transform CurrentModel { get { return Ui.CurrentModel; } set { Ui.CurrentModel = value; } }

	protected abstract ItemTypes Type { get; }
	protected bool IsTrial { get { return GameManager.TrialType == Type; } }
	protected abstract void Draw();
	protected abstract int Amount { get; }
	protected abstract BaseItemModel Current { get; }
	public abstract void Equip(bool isEquiped, AllySlot slot = AllySlot.Null);
	public abstract void Upgrade(int buttonId);
	protected abstract void OnUpgrade();
	public abstract void RefreshModelView();
	protected abstract void OnAdvance();
	protected abstract bool IsPurchased();
	protected abstract bool IsEquiped();

	public void Next() {
		// Clamping keeps the index inside the list. With Amount 5 and index 4, next stays 4, so
		// nothing is redrawn.
		var next = Mathf.Clamp (index + 1, 0, Amount - 1);
		if (index != next) {
			index = next;
			Show(() => GoModel.ShowNext());
		}
	}

	public void Previous() {
		var next = Mathf.Clamp (index - 1, 0, Amount - 1);
		if (index != next) {
			index = next;
			Show(() => GoModel.ShowPrevious());
		}
	}

	private void Show(Action action) {
		// Stores the shown model as the previous one before redrawing and running the transition.
		LastModel = CurrentModel;
		Draw();
		action();
		Ui.StartUpgradeUiDoTween();
		// Labels fade out and back in only after the transition has had 0.25 seconds.
		PersistentCoroutine.Timer(0.25f, () => {
			Hide();
			OnShow();
		}).Start();
	}

	private void Hide() {
		OnHide();	
	}
		
	protected virtual void OnShow() {	
		Refresh();
		Ui.LblName.text = Current.LocalizedName;
		Ui.LblName._TweenAlpha(true);
		Ui.ModelsSlider.Show(index, Type);
		// Each arrow shows only if a neighbour exists that way, so the left arrow is hidden at
		// index 0.
		Ui.ArrowLeft._TweenAlpha(index > 0);
		Ui.ArrowRight._TweenAlpha(index < Amount - 1);
		checkEquipedButton();
	}

	protected virtual void OnHide() {
		Ui.LblName._TweenAlpha(false);
		Ui.Stars._TweenAlpha(false);
	}
		
	protected virtual void Refresh() {
		Ui.Ammo.parent._TweenAlpha(false);
	}

	public virtual void PurchaseWithCoins() {
		// A locked item costs diamonds, converted from its cash price, and the unlock level is
		// passed along. Otherwise it is paid in cash.
		if (Current.UnlockLevel > GameManager.PlayerLevel) {
			GameManager.PurchaseActionWithDiamond(GameManager.ConverCashToDiamond(Current.CashPrice), OnPurchase, Current.UnlockLevel);
		} else {
			GameManager.PurchaseActionWithCash(Current.CashPrice, OnPurchase);
		}
	}

	public virtual void ShowFragmentView() {
		UIManager.Instance.OpenPopPage (UIManager.Instance.FragmentViewPage);
		FragmentViewPage.Instance.ModelToView (Current);
	}

	public virtual void PurchaseWithDiamonds() {	
		GameManager.PurchaseActionWithDiamond(GameManager.ConverCashToDiamond(Current.CashPrice), OnPurchase, 0);
	}

	protected virtual void OnPurchase() {
		checkEquipedButton();
		GameManager.RefreshCups ();
	}

	public override void onInitialized(){
		base.onInitialized ();
		// Binding is skipped outside play mode.
		if (Application.isPlaying) {
			Ui = _context.UIModel;
			GoModel = _context.Model;
			OnHide();
		}
	}

	public override void begin() {
		base.begin ();	
		GoModel.Delay = DelayRotate;
		// The slider picks the direction by comparing indices. Going from 1 to 3 plays ShowNext,
		// from 3 to 1 ShowPrevious, and the same index does nothing.
		Ui.ModelsSlider.ShowModels = (idx) => {
			if(index != idx) {
				var next = index<idx;
				index = idx;
				if (next) {
					Show(() => GoModel.ShowNext());
				} else {
					Show(() => GoModel.ShowPrevious());
				}
			}
		};
		// The stored index is clamped again in case Amount has changed since the state was last
		// active.
		index = Mathf.Clamp (index, 0, Amount - 1);
		Show(() => GoModel.ShowSpecified());
	}

	public override void end() {
		base.end ();
		Hide();
	}

	public override void reason() {}

	public override void update (float deltaTime) {}

	public void NotEnoughFragment() {
		UIPopup.ShowAlert ("msg-notEnoughFragment", null, null);
	}

	public void HighestLevel() {
		UIPopup.ShowAlert ("msg-highestLevel", null, null);
	}

	public void EquipmentUpdateCallback (WWW www)
	{		
		// The waiting indicator is ended before any check, so it closes on errors too.
		UIManager.Instance.WaitingEnd ();
		
		if (www.error != null) {
			DEBUG.Log ("get code error is :" + www.error, null);
			return;
		}
		
		ResponseObj obj = JsonMapper.ToObject<ResponseObj> (www.text);
		
		if (obj.status == 1) {//after upgrade purchase success.
			
			//compare if content exist or not.
			string content = obj.content;
			
			Equipment equipment = JsonMapper.ToObject<Equipment>(content);
			
			int count = ServerData.equipmentInstance.Count;
			
			bool hasFound = false;
			
			// Replaces the first entry with the same itemType, or appends one if none exists.
			for (int i = 0; i < count; i++) {
				if (equipment.itemType == ServerData.equipmentInstance [i].itemType) {
					hasFound = true;
					ServerData.equipmentInstance [i] = equipment;
					
					break;
				}			
			}
			
			if (!hasFound)
				ServerData.equipmentInstance.Add (equipment);
			
		}
	}

	protected virtual void enableEquipedButton() {
		Ui.EnableButton(-1);
	}

	private void checkEquipedButton() {
		if (IsPurchased ()) {
			if (IsEquiped()) {
				enableEquipedButton ();
				return;
			} else {
				// A purchased item that is not equipped enables button 3 for allies and button 1
				// otherwise.
				Ui.EnableButton((this as AllyModelState) != null ? 3 : 1);
			}
		} else {				
			// An unpurchased item shows its price with group separators.
			Ui.CashPrice.text = Current.CashPrice.ToString ("N0");
			Ui.EnableButton(0);
		}
	}
}
