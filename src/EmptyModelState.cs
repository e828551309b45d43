/*
 * A model state with no items: it reports zero items, no current model and an undefined type, and
 * its actions do nothing.
 */
using System;
using UnityEngine;
using Mabinogi.Common;

public class EmptyModelState : AbstractModelState {

	protected override int Amount {
		get { return 0; }
	}

	protected override BaseItemModel Current {
		get { return null; }
	}

	protected override ItemTypes Type {
		get { return ItemTypes.Undefine; }
	}

	protected override void Draw() {
	}

	public override void Equip(bool isEquiped, AllySlot slot = AllySlot.Null) {
	}

	public override void Upgrade(int buttonId) {
	}

	protected override void OnUpgrade() {
	}

	public override void RefreshModelView() {
	}

	protected override void OnAdvance() {
	}

	protected override bool IsPurchased() {
	    return false;
	}

	protected override bool IsEquiped() {
		return false;
	}

	public override void onInitialized() {
		
	}

	/// <summary>
	/// Starting this state switches the manager straight to the select state.
	/// </summary>
	public override void begin() {
		ModelStateManager.Instance.ChangeToSelectState();
	}

	public override void end() {
		
	}
}
