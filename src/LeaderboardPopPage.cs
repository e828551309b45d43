/*
 * Shows a PVP leaderboard popup with one toggle per rank group. Choosing a group despawns the
 * pooled rows and fades the scroll view out. It then spawns the current user's own row and
 * requests that group's list. The callback spawns one pooled row per entry, repositions the grid
 * and fades the view back in. Rows are keyed by rank, so the user's row, added first, keeps its
 * rank against a list entry with the same rank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using PathologicalGames;
using UnityEngine;

public class LeaderboardPopPage : BaseViewPage
{
	/// <summary>
	/// The toggle at array index i maps to value i + 1, so index 0 gives Bronze.
	/// </summary>
	public enum RankGroup
	{
		Undefined,
		Bronze,
		Silver,
		Gold,
		Platina,
		Diamond,
		TotalPower,
		CupPoints
	}

	private const string PoolName = "LeaderboardRankList";

	public UIToggle[] uiToggles;

	public UIScrollView rankView;

	public UIGrid rankGrid;

	public List<Transform> rowTemplate;

	private Dictionary<int, LeaderboardRowController> rows;

	private bool doing;

	private PVPRank currentUserInfo;

	public RankGroup CurrentSelectGroup { get; private set; }

	private void Awake()
	{
		currentUserInfo = UIManager.Instance.PVPViewPage.CurrentUserInfo;
		int count = rowTemplate.Count;
		while (--count >= 0)
		{
			rowTemplate[count].gameObject.SetActive(false);
		}
		rows = new Dictionary<int, LeaderboardRowController>();
	}

	private void Start()
	{
		if (uiToggles != null && uiToggles.Length > 0)
		{
			// pvpGroup counts from 1, so the user's own group toggle starts on.
			uiToggles[currentUserInfo.pvpGroup - 1].value = true;
		}
	}

	public void OnCloseBtnClick()
	{
		UIManager.Instance.ClosePopPage(this);
	}

	public void OnToggle()
	{
		if (UIToggle.current.value)
		{
			InitRankGroup(GetGroup(UIToggle.current.name));
		}
	}

	private RankGroup GetGroup(string name)
	{
		if (uiToggles != null && uiToggles.Length > 0)
		{
			int num = uiToggles.Length;
			while (--num >= 0)
			{
				if (uiToggles[num].name.Equals(name))
				{
					return (RankGroup)(num + 1);
				}
			}
		}
		return RankGroup.Undefined;
	}

	public void InitRankGroup(RankGroup group)
	{
		CurrentSelectGroup = group;
		doing = true;
		if (rows.Count > 0)
		{
			foreach (LeaderboardRowController value in rows.Values)
			{
				PoolManager.Pools["LeaderboardRankList"].Despawn(value.transform);
			}
			rows.Clear();
		}
		// Rows are rebuilt only after the 0.25 s fade-out ends, and the user's row is spawned
		// before the request goes out.
		rankView._TweenAlpha(false, 0.25f, delegate
		{
			InitRankRow(currentUserInfo);
			NetManager.Instance.getPvpRankListByType((int)group, RankListCallback);
		});
	}

	private IEnumerator ResetPosition()
	{
		// Waits for the frame to end, after refreshView has hidden the view, before showing it
		// again and resetting its scroll position.
		yield return new WaitForEndOfFrame();
		rankView.gameObject.SetActive(true);
		rankView.ResetPosition();
		rankView._TweenAlpha(true, 0.25f, delegate
		{
			doing = false;
		});
	}

	private void InitRankRow(PVPRank rankInfo)
	{
		Transform transform = null;
		int num = rankInfo.rank;
		// Stripes skip the user's row. With the user at rank 5, ranks 3 and 4 use templates 1 and
		// 0, rank 6 uses (6-1)%2 = 1 and rank 7 uses 0. Template 2 is the user's own row.
		if (num < currentUserInfo.rank)
		{
			transform = PoolManager.Pools["LeaderboardRankList"].Spawn(rowTemplate[num % 2]);
		}
		else if (num > currentUserInfo.rank)
		{
			transform = PoolManager.Pools["LeaderboardRankList"].Spawn(rowTemplate[(num - 1) % 2]);
		}
		else
		{
			transform = PoolManager.Pools["LeaderboardRankList"].Spawn(rowTemplate[2]);
		}
		if ((bool)transform)
		{
			bool b = num == currentUserInfo.rank;
			LeaderboardRowController component = transform.GetComponent<LeaderboardRowController>();
			// A rank already present keeps its first row; this one goes straight back to the pool.
			if (!rows.ContainsKey(num))
			{
				rows.Add(num, component);
			}
			else
			{
				PoolManager.Pools["LeaderboardRankList"].Despawn(transform);
				return;
			}
			component.SetRowValue(!b || CurrentSelectGroup == (RankGroup)currentUserInfo.pvpGroup, rankInfo);
			// Zero-padded so that name order follows rank order; the user's row uses 0 and sorts
			// first.
			transform.name = "Row_" + string.Format("{0:D8}", b ? 0 : num);
			transform.SetParent(rowTemplate[0].parent);
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			transform.gameObject.SetActive(true);
		}
	}

	public void RankListCallback(WWW www)
	{
		// On a network error or a status other than 1, no rows are added, but the view is still
		// faded back in.
		if (www.error != null)
		{
			DEBUG.Log("get rank info error is :" + www.error);
			StartCoroutine(ResetPosition());
			return;
		}
		ResponseObj responseObj = JsonMapper.ToObject<ResponseObj>(www.text);
		if (responseObj.status == 1)
		{
			string content = responseObj.content;
			List<PVPRank> rankList = JsonMapper.ToObject<List<PVPRank>>(content);
			refreshView(rankList);
		}
		else
		{
			StartCoroutine(ResetPosition());
		}
	}

	public void refreshView(List<PVPRank> rankList)
	{
		int count = rankList.Count;
		for (int i = 0; i < count; i++)
		{
			// Adds the entry's 1-based position to its received rank; for example, a received 0 at
			// index 2 becomes rank 3.
			rankList[i].rank += i + 1;
			InitRankRow(rankList[i]);
		}
		rankGrid.Reposition();
		StartCoroutine(ResetPosition());
		// The coroutine belongs to this page, so hiding rankView does not stop it; it shows the
		// view again at frame end.
		rankView.gameObject.SetActive(false);
	}
}
