using UnityEngine;

/// <summary>
/// Keeps the drone at the offset it had from target (anchorPosition against the target's position)
/// when following was enabled.
/// </summary>
public class AllyDroneFollow : MonoBehaviour
{
	public Transform target;
	public Vector3 anchorPosition;

	private Vector3 _offset;

	void OnEnable()
	{
		if (target)
		{
			_offset = anchorPosition - target.position;
		}
	}

	void LateUpdate()
	{
		if (target)
		{
			transform.position = target.position + _offset;
		}
	}
}
