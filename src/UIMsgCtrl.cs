/*
 * Base for UI widgets that subscribe Handler to the Messenger event named by msg, mark it
 * permanent, and unsubscribe on destroy; UIMsg.None skips both.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIMsgCtrl<T> : MonoBehaviour {
	public UIMsg msg;

	public static void Broadcast(UIMsg msg, T arg1)
	{
		Messenger.Broadcast<T>(msg.ToString(), arg1);
	}

	protected virtual void Awake()
	{
		if (msg != UIMsg.None)
		{
			Messenger.AddListener<T>(msg.ToString(), Handler);
			Messenger.MarkAsPermanent(msg.ToString());
		}
		
	}

	protected virtual void OnDestroy()
	{
		if (msg != UIMsg.None)
			Messenger.RemoveListener<T>(msg.ToString(), Handler);
	}
	protected abstract void Handler(T value);
}
