/*
 * Event settings that announce start and finish through Messenger broadcasts. A duration event
 * listens for a message named by its instance ID and finishes when that message arrives. An
 * instant event broadcasts its start and then finishes at once.
 */
using System;
using UnityEngine;
using Object = System.Object;

public class MessengerEventSettings : BaseEventSettings
		{
	//- Variables -------------------------------------------
	[SerializeField] private bool _durationEvent = false;
	[SerializeField] private string _eventParam;
	[SerializeField] string _eventStartMessenger;
	[SerializeField] string _eventFinishMessenger;
	//-------------------------------------------------------
	
	//- Properties ------------------------------------------
	public bool DurationEvent
	{
		get { return _durationEvent; }
		set { _durationEvent = value; }
	}
	
	public string EventParam
	{
		get { return _eventParam; }
		set { _eventParam = value; }
	}


	public string EventStartMessenger
	{
		get { return _eventStartMessenger; }
		set { _eventStartMessenger = value; }
	}

	public string EventFinishMessenger
	{
		get { return _eventFinishMessenger; }
		set { _eventFinishMessenger = value; }
	}
	//- Control Functions -----------------------------------
	public override void DoStartEvent()
	{
		base.DoStartEvent();

		if (DurationEvent)	
		{
			// The instance ID text is both the listener key and the first broadcast argument, so a
			// receiver can end this event by broadcasting it back.
			var InstanceID = GetInstanceID();
			
			Messenger.AddListener(InstanceID + "", this.DoFinishEvent);
			Messenger.Broadcast<string,string>(EventStartMessenger, GetInstanceID () + "", EventParam);
			
		}
		else
		{
			Messenger.Broadcast<string,string>(EventStartMessenger, string.Empty, EventParam);
			
			// An instant event passes an empty ID because nothing needs to call back to finish it.
			DoFinishEvent();
		}
	}
	
	public override void DoFinishEvent()
	{
		base.DoFinishEvent();
		
		if (DurationEvent)
		{
			// Undoes the AddListener from DoStartEvent, using the same key and handler.
			Messenger.RemoveListener(GetInstanceID() + "", this.DoFinishEvent);
		}

		if (!string.IsNullOrEmpty(EventFinishMessenger))
	    {
	        Messenger.Broadcast(EventFinishMessenger);
		}
	}
	
	//-------------------------------------------------------
	protected override void OnEnable()
	{
		base.OnEnable();
		
		// Runs after base.OnEnable has set ID, so the default start message is the asset's ID
		// text.
		if (string.IsNullOrEmpty(EventStartMessenger))
			EventStartMessenger = IDToString;
	}
}
