/*
 * Static access points to the app's shared managers: sound and UI through Singleton lookups, the
 * controller through GameController.Instance, and one Ranking held here.
 */
using UnityEngine;

//!
//! アプリ全体から使う管理クラスへの入り口
//!
public static class App
{
	private static Ranking s_Ranking = new Ranking();

	//! サウンド
	public static SoundManager Sound
	{
		get { return Singleton<SoundManager>.GetInstance(); }
	}

	//! UI
	public static UIManager UI
	{
		get { return Singleton<UIManager>.GetInstance(); }
	}

	//! ランキング
	public static Ranking Ranking
	{
		get { return s_Ranking; }
	}

	//! ゲームコントローラー
	public static GameController GameControl
	{
		get { return GameController.Instance; }
	}
}
