/*
 * Pages through VIP levels 0–9, showing level sprites and a description text for the selected
 * level. ShowIAPInfo reads CurrentSelectVIPLevel, hides the arrow at either end, names the sprites
 * by level number and looks up the text in a map built on first use. The arrow clicks change the
 * level, refresh at once, and play the panel tween backward; when that ends, the panel tween plays
 * forward 0.01 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPDetailPage : BasePrimaryViewPage
{

	/// <summary>
	/// Must stay within 0–9, because the detail map has only those keys and its indexer throws for
	/// any other; hiding the end arrows keeps clicks in range.
	/// </summary>
	public int CurrentSelectVIPLevel;

	public GameObject LeftArrow;
	public GameObject RightArrow;
	private Dictionary<int,string> VIPDetailMap;
	public UISprite PreVIPSprite;
	public UISprite NextVIPSprite;
	public UISprite SelectVIPSprite;
	public UILabel detailLabel;
	public UIDOTweenPosition PackageUIDOTween;

	public override void OnShow ()
	{
		base.OnShow ();
		ShowIAPInfo();
	}

	public void ShowIAPInfo()
	{
		LeftArrow.SetActive(true);
		RightArrow.SetActive(true);
		// Both arrows are shown first and then one is hidden at an end, so level 9 leaves only the
		// left arrow.
		if(CurrentSelectVIPLevel == 0)
		{
			LeftArrow.SetActive(false);
		}
		else if(CurrentSelectVIPLevel == 9)
		{
			RightArrow.SetActive(false);
		}

		PreVIPSprite.spriteName = CurrentSelectVIPLevel.ToString();
		// The next sprite is named one level up, so level 3 shows "3" and "4".
		NextVIPSprite.spriteName = (CurrentSelectVIPLevel+1).ToString();
		SelectVIPSprite.spriteName = CurrentSelectVIPLevel.ToString();
		
		detailLabel.text = GetVIPDetailInfo()[CurrentSelectVIPLevel];
	}

	public void OnBtnBackClick()
	{
		MaskEnd();
	}

	public void OnShopClick()
	{
		UIManager.Instance.BackPage();
	}

	private void MaskEnd()
	{
        UIManager.Instance.SetMaskClickFalse();
	}

	private Dictionary<int,string> GetVIPDetailInfo()
	{
		// The map is built on the first call and reused after that.
		if(VIPDetailMap !=null)
			return VIPDetailMap;
		
		VIPDetailMap = new Dictionary<int, string>();
		// Each value is a multi-line text separated by "\n", keyed by VIP level.
		VIPDetailMap.Add(0,"累计充值0元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币3次\n3.每日可购买竞技场次数1次");
		VIPDetailMap.Add(1,"累计充值10元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币3次\n3.每日可购买竞技场次数1次\n4.每日可领取1次VIP礼包");
		VIPDetailMap.Add(2,"累计充值20元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币4次\n3.每日可购买竞技场次数1次\n4.每日可领取1次VIP礼包");
		VIPDetailMap.Add(3,"累计充值30元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币3次\n3.每日可购买竞技场次数2次\n4.每日可领取扫荡券10张\n5.每日可领取1次VIP礼包");
		VIPDetailMap.Add(4,"累计充值40元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币3次\n3.每日可购买竞技场次数2次\n4.每日可领取扫荡券10张\n5.每日可领取1次VIP礼包");
		VIPDetailMap.Add(5,"累计充值50元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币3次\n3.每日可购买竞技场次数2次\n4.每日可领取扫荡券15张\n5.每日可领取1次VIP礼包");
		VIPDetailMap.Add(6,"累计充值60元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币4次\n3.每日可购买竞技场次数2次\n4.每日可领取扫荡券15张\n5.每日可领取1次VIP礼包");
		VIPDetailMap.Add(7,"累计充值70元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币4次\n3.每日可购买竞技场次数3次\n4.每日可领取扫荡券20张\n5.每日可领取1次VIP礼包");
		VIPDetailMap.Add(8,"累计充值80元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币5次\n3.每日可购买竞技场次数3次\n4.每日可领取扫荡券20张\n5.每日可领取1次VIP礼包");
		VIPDetailMap.Add(9,"累计充值90元获得特权\n1.每日购买体力1次\n2.每日可用钻石购买金币6次\n3.每日可购买竞技场次数4次\n4.每日可领取扫荡券30张\n5.每日可领取1次VIP礼包");

		return VIPDetailMap;
	}

	public void OnLeftClick()
	{
		CurrentSelectVIPLevel --;

		PackageUIDOTween.Play(false,()=>{
			
			// Invoke finds the method by its name string, so this must match ShowPackageUI if that
			// method is renamed.
			Invoke("ShowPackageUI",0.01f);
		});

		ShowIAPInfo();
	}

	public void OnRightClick()
	{
		CurrentSelectVIPLevel++;

		PackageUIDOTween.Play(false,()=>{
			
			Invoke("ShowPackageUI",0.01f);
		});

		ShowIAPInfo();
	}
	
	private void ShowPackageUI()
	{
		PackageUIDOTween.Play(true,null);
	}
}
