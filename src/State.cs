using UnityEngine;

//!
//! ステート基底クラス
//!
//! 状態ごとのコンポーネント。StateManager が現在のステートだけを有効にするので、
//! 派生クラスの Update は現在のステートである間だけ呼ばれる。
//!
public class State<T> : MonoBehaviour
{
	//! ステートの持ち主
	public T Owner;

	//! ステート開始
	public virtual void OnEnter()
	{
	}

	//! ステート終了
	public virtual void OnExit()
	{
	}
}
