using DG.Tweening;
using UnityEngine;

/// <summary>
/// Fades a panel in or out when the player enters or leaves PlayerState; Show picks which way.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class GamingUIShow : MonoBehaviour
{
    public PlayerState PlayerState;
    public bool Show;

    private CanvasGroup canvasGroup;

	private void Awake()
	{
		PlayerStateMonitor.OnPlayerStateChanged += OnPlayerStateChanged;

        canvasGroup = GetComponent<CanvasGroup>();
        // Applies the current state at start; the field is passed as the previous state, so a
        // panel whose state is not the current one takes !Show.
        OnPlayerStateChanged(PlayerState);
    }

	private void OnDestroy()
	{
		PlayerStateMonitor.OnPlayerStateChanged -= OnPlayerStateChanged;
	}

    protected virtual void OnBeginChange(bool b){ }
	protected virtual void OnEndChange(bool b){ }

	private void OnPlayerStateChanged(PlayerState previous)
	{
		bool? value = null;

        if (PlayerController.PlayerState == PlayerState)
		{
			value = Show;
		}

		// Leaving the watched state counts only while the player is not in it.
		else if (previous == PlayerState)
		{
			value = !Show;
		}

		if (value != null)
		{
			// Raycasts follow the old visibility while fading and the new one once the fade ends.
			canvasGroup.DOFade(!value.Value ? 0f : 1f, 0.3f).SetEase(Ease.Linear).Play().OnStart(delegate
			{
				bool flag = !value.Value;
				canvasGroup.blocksRaycasts = flag;
				OnBeginChange(flag);
			}).OnComplete(delegate
			{
                var flag = value.Value;
				canvasGroup.blocksRaycasts = flag;
				OnEndChange(flag);
            });
		}
	}
}
