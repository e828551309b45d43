/*
 * Rebases an NGUI TweenPosition so its path keeps the same offset but starts at the object's own
 * position, then restarts it on each enable.
 */
using UnityEngine;

public class TweenPositionManager : MonoBehaviour {

	public TweenPosition TweenPosition;

	Vector3 _from;
	Vector3 _to;

	bool _isStart;

	void Start ()
	{		
		if (TweenPosition == null)
		{
			return;
		}

		// After 0.5 s, once: from (0,0,0) to (0,100,0) with local position (50,20,0) becomes
		// (50,20,0) to (50,120,0); the offset is read before from is overwritten.
		PersistentCoroutine.Timer (0.5f, delegate {
			_isStart = true;

			Vector3 temp = TweenPosition.to - TweenPosition.from;
			_from = TweenPosition.from = transform.localPosition;
			_to = TweenPosition.to = temp + TweenPosition.from;

			TweenPosition.enabled = true;
		}).SetType (PCTType.Once).Start();
	}

	void OnEnable () 
	{
		// _isStart keeps OnEnable from restarting the tween before the timer has rebased it.
		if (TweenPosition == null || !_isStart)
		{
			return;
		}
		
		TweenPosition.from = _from;
		TweenPosition.to = _to;

		TweenPosition.enabled = true;
	}

	void OnDisable ()
	{
		if (TweenPosition == null)
		{
			return;
		}

		TweenPosition.enabled = false;
	}
}
