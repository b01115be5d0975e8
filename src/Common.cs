/*
 * Treats the primary mouse button as a single touch, and turns screen points into hit points or
 * tagged objects by raycasting through a given camera, or into centred reference coordinates.
 */
using UnityEngine;

//!
//! 共通処理 (タッチ入力と座標変換)
//!
public static class Common
{
	//!
	//! このフレームでタッチされたか
	//!
	public static bool IsButtonDown()
	{
		return Input.GetMouseButtonDown( 0 );
	}

	//!
	//! タッチ中の位置を取得する
	//!
	//! @param[out] pos スクリーン座標
	//! @return タッチ中なら true
	//!
	public static bool GetTouchPosition( ref Vector3 pos )
	{
		if( !Input.GetMouseButton( 0 ) )
		{
			return false;
		}

		pos		= Input.mousePosition;
		return true;
	}

	//!
	//! スクリーン座標から指定レイヤーのコライダーへのレイキャスト
	//!
	//! @param[in,out] pos   スクリーン座標を渡し、当たった位置 + offset を受け取る
	//! @param[out]    phase タッチの状態
	//!
	public static bool GetRaycastPoint2( Camera camera, int mask, ref Vector3 pos, ref TouchPhase phase, Vector3 offset )
	{
		RaycastHit hit;

		if( camera == null || !camera.gameObject.activeInHierarchy )
		{
			return false;
		}

		// The phase is set before the raycast, so even a miss reports Began on the press frame and
		// Moved on every other frame.
		phase	= Input.GetMouseButtonDown( 0 ) ? TouchPhase.Began : TouchPhase.Moved;

		if( !Physics.Raycast( camera.ScreenPointToRay( pos ), out hit, Mathf.Infinity, mask ) )
		{
			return false;
		}

		pos		= hit.point + offset;
		return true;
	}

	//!
	//! スクリーン座標の下にある、指定タグの一番近いオブジェクトを取得する
	//!
	//! コライダーのオブジェクトか、その親 (リジッドボディのオブジェクト) がタグを持つものを返す。
	//!
	public static GameObject RaycastNearObject( Camera camera, Vector3 screenPos, float distance, string tag, int mask )
	{
		if( camera == null || !camera.gameObject.activeInHierarchy )
		{
			return null;
		}

		RaycastHit[] hits	= Physics.RaycastAll( camera.ScreenPointToRay( screenPos ), distance, mask );

		// RaycastAll gives hits in no set order; sorting by distance makes the nearest tagged
		// object win.
		System.Array.Sort( hits, ( a, b ) => a.distance.CompareTo( b.distance ) );

		foreach( RaycastHit hit in hits )
		{
			// Walks from the hit collider up through its parents, so a child collider under a
			// tagged root returns that root.
			for( Transform trans = hit.collider.transform; trans != null; trans = trans.parent )
			{
				if( trans.gameObject.tag == tag )
				{
					return trans.gameObject;
				}
			}
		}

		return null;
	}

	//!
	//! スクリーン座標を、高さ height の基準座標 (画面中央が原点) に変換する
	//!
	public static Vector3 GetScreenPosition( Vector3 screenPos, float height )
	{
		// Example: on a 480x800 screen with height 800, scale is 1, so pixel (240, 400) maps to
		// (0, 0).
		float scale		= height / Screen.height;

		screenPos.x		= ( screenPos.x - Screen.width * 0.5f ) * scale;
		screenPos.y		= ( screenPos.y - Screen.height * 0.5f ) * scale;

		return screenPos;
	}
}
