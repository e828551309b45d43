/*
 * Base settings asset for game events, whose ID comes from the asset name. Subclasses override a
 * start and finish protocol. DoStartEvent does nothing by default. DoFinishEvent runs the optional
 * callback stored in EventFinishAction.
 */
using System;
using UnityEngine;

public class BaseEventSettings : SettingsT<EventId>
{
	public const string CATEGORY_TYPE = "Event";
	
	//-------------------------------------------------------
	[SerializeField] private E_EventType _eventType;
	
	//-------------------------------------------------------
	public System.Action _eventFinishAction = null;
	
	//-------------------------------------------------------
	public override string CategoryType { get { return CATEGORY_TYPE; } }
	
	//- Properties ------------------------------------------
	public E_EventType EventType
	{
		get { return _eventType; }
		set { _eventType = value; }
	}
	public System.Action EventFinishAction
	{
		get { return _eventFinishAction; }
		set { _eventFinishAction = value; }
	}
	//- Control Functions -----------------------------------
	protected override void OnEnable()
	{
		base.OnEnable();
		// The ID is rebuilt each time the asset is enabled, so renaming the asset changes its ID.
		ID = new EventId(name);
	}
	public virtual void DoStartEvent()
	{
		// Default Behaviour is None
	}
	public virtual void DoFinishEvent()
	{
		// Default Behaviour Finish Event Invokes Finish Event Action
		OnEventFinishAction();
	}
	protected virtual void OnEventFinishAction()
	{
		// Default Behaviour Invokes Finish Event Action
		if (EventFinishAction != null)
			EventFinishAction();
	}
}

public class EventId : BaseSettingsID
{
	//-------------------------------------------------------
	public EventId(string inValue) : base(inValue) { }
}
