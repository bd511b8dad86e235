/*
 * Builds the shop page when the window awakes. It registers the window ID, wires a return button
 * to the UI manager's ReturnWindow, and looks up six product entries by child name. Each entry has
 * two clickable children bound to the same action. The action clears a shared attribute
 * dictionary, adds one category label, sends a click_shopItem analytics event and calls
 * PlatformTools.ShopJump with that entry's number. The window data makes the page a normal window
 * that hides other windows and uses the base show effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShop : UIBaseWindow
{
	Transform btndragon,btneboy,btncar,btnmiracle,btntop,btnjump;
	GameObject btnReturn;
	/// <summary>
	/// Shared by every click handler. It is cleared before each Add, so Add never meets a duplicate
	/// key and each event carries exactly one attribute.
	/// </summary>
	Dictionary<string, string > attributes = new Dictionary<string, string>();
	static UIEventListener.VoidDelegate fn;
	public UIShop()
	{
	}
	//Awake后初始化窗口
	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Shop;
		InitWindowData();
		base.InitWindowOnAwake();	

		btnReturn = GameUtility.FindDeepChild(this.gameObject, "btnReturn").gameObject;
		UIEventListener.Get(btnReturn).onClick = delegate (GameObject go) {
			UIManager.GetInstance().ReturnWindow();
		};

		// These child names must exist in the window's hierarchy, because each result is used
		// directly by FindChild below.
		btndragon = GameUtility.FindDeepChild(this.gameObject, "btndragon");
		btneboy = GameUtility.FindDeepChild(this.gameObject, "btneboy");
		// The child searched for here is named btngcar, while the field is btncar.
		btncar = GameUtility.FindDeepChild(this.gameObject, "btngcar");
		btnmiracle = GameUtility.FindDeepChild(this.gameObject, "btnmiracle");
		btntop = GameUtility.FindDeepChild(this.gameObject, "btntop");
		btnjump = GameUtility.FindDeepChild(this.gameObject, "btnjump");
		
		// Every entry binds btnTmail and link to the same event and jump number: btndragon 4,
		// btnmiracle 2, btntop 9, btncar 1, btneboy 5 and btnjump 11.
		UIEventListener.Get(btndragon.FindChild("btnTmail").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "帮帮龙");
			// The event name is the same for all six entries, so only the category value in
			// attributes tells the clicks apart.
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(4);
		};
		UIEventListener.Get(btndragon.FindChild("link").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "帮帮龙");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(4);
		};
		UIEventListener.Get(btnmiracle.FindChild("btnTmail").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "奇积乐园");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(2);
		};
		UIEventListener.Get(btnmiracle.FindChild("link").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "奇积乐园");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(2);
		};
		UIEventListener.Get(btntop.FindChild("btnTmail").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "魔幻陀螺");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(9);
		};
		UIEventListener.Get(btntop.FindChild("link").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "魔幻陀螺");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(9);
		};
		UIEventListener.Get(btncar.FindChild("btnTmail").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "魔幻车神");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(1);
		};
		UIEventListener.Get(btncar.FindChild("link").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "魔幻车神");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(1);
		};
		UIEventListener.Get(btneboy.FindChild("btnTmail").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "蛋蛋小子");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(5);
		};
		UIEventListener.Get(btneboy.FindChild("link").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "蛋蛋小子");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(5);
		};
		UIEventListener.Get(btnjump.FindChild("btnTmail").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "灵动蹦蹦兔");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(11);
		};
		UIEventListener.Get(btnjump.FindChild("link").gameObject).onClick += delegate (GameObject go) {
			attributes.Clear();
			attributes.Add("商品分类", "灵动蹦蹦兔");
			Umeng.Analytics.Event("click_shopItem", attributes);
			PlatformTools.ShopJump(11);
		};

	}
	
	//初始化窗口数据
	public override void InitWindowData()
	{
		//数据赋值
		base.InitWindowData();
		windowData.showMode = UIWindowShowMode.HideOther;//隐藏其他界面
		windowData.windowType = UIWindowType.Normal;
		// Turns on the base window's show effect for this page.
		useShowEfeect = true;
	}
}
