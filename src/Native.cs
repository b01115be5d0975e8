/*
 * Forwards analytics, ads, review and share calls to static methods of one Android Java class.
 * Facebook holds the three strings that the Facebook share sends.
 */
using UnityEngine;

//!
//! ネイティブ (Android) 呼び出し: 解析、広告、レビュー、シェア
//!
public static class Native
{
	private static AndroidJavaClass s_Native = null;

	private static AndroidJavaClass Java
	{
		get
		{
			// Created on the first call to any method here and reused afterwards.
			if( s_Native == null )
			{
				s_Native	= new AndroidJavaClass( "jp.brarovik.services.common.NativeCommon" );
			}
			return s_Native;
		}
	}

	//! ページビュー解析 (Property.analytics の時だけ)
	public static void TrackPageView( string path )
	{
		// With analytics off, this call never touches the Java class.
		if( Property.analytics )
		{
			Java.CallStatic( "trackPageView", path );
		}
	}

	//! 広告の表示切り替え
	public static void enableAds( bool enable )
	{
		Java.CallStatic( "enableAds", enable );
	}

	//! ストアのレビューページへ
	public static void goReview()
	{
		Java.CallStatic( "goReview" );
	}

	//! アプリ終了時の解析の送信
	public static void ProcessKillCommit()
	{
		Java.CallStatic( "processKillCommit" );
	}

	public static void ShareTwitter( string msg )
	{
		Java.CallStatic( "shareTwitter", msg );
	}

	public static void ShareLine( string msg )
	{
		Java.CallStatic( "shareLine", msg );
	}

	public static void ShareGooglePlus( string msg )
	{
		Java.CallStatic( "shareGooglePlus", msg );
	}

	//! Facebook の内容でシェアする
	public static void ShareFacebook()
	{
		// The fields are read at call time, so they must be set beforehand.
		Java.CallStatic( "shareFacebook", Facebook.LinkName, Facebook.LinkURL, Facebook.Description );
	}
}

//!
//! フェイスブックに送る内容
//!
public static class Facebook
{
	public static string LinkName		= string.Empty;
	public static string LinkURL		= string.Empty;
	public static string Description	= string.Empty;
}
