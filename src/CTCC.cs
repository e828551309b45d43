using UnityEngine;

public class CTCC : MonoBehaviour 
{
	public GameObject iBoard;
 
	void Awake()
	{
		Hide();
	}

	public void Show()
	{
		iBoard.SetActive( true );
	}

	public void Hide()
	{
		iBoard.SetActive( false );
	}

	// CTCC required API: more games
	public void MoreGames()
	{
#if UNITY_ANDROID
		com.belranex.egame.Tools.MoreGames();
#endif
	}
}
