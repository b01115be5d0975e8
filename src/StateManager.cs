/*
 * Keeps one State component per key on the owner's GameObject, and Change enables only the
 * selected one. Change records the new key and clears the current state before it calls OnExit and
 * OnEnter.
 */
using UnityEngine;
using System.Collections.Generic;

//!
//! ステートマネージャ
//!
//! ステート番号ごとにコンポーネントを持ち、現在のステートだけを有効にする。
//!
public class StateManager<TState, TOwner> where TOwner : MonoBehaviour
{
	private Dictionary<TState, State<TOwner>>	m_States	= new Dictionary<TState, State<TOwner>>();
	private State<TOwner>						m_Current	= null;
	private TState								m_CurrentNo;

	//! 現在のステート番号
	public TState CurrentStateNo
	{
		get					{ return m_CurrentNo; }
	}

	//!
	//! ステート追加
	//!
	//! @param[in] no    ステート番号
	//! @param[in] type  State<TOwner> 派生のコンポーネント型
	//! @param[in] owner 持ち主 (このオブジェクトにコンポーネントを追加する)
	//!
	public void AddState( TState no, System.Type type, TOwner owner )
	{
		State<TOwner> state	= owner.gameObject.AddComponent( type ) as State<TOwner>;

		state.Owner			= owner;
		// Disabled at once, so its Update does not run until Change selects it.
		state.enabled		= false;
		// Adding a key again replaces the entry, but the earlier component stays on the object.
		m_States[ no ]		= state;
	}

	//!
	//! ステート変更
	//!
	//! 追加されていない番号へ変更すると、番号だけ記録して現在のステートは無しになる。
	//! OnEnter の中から Change が呼ばれた場合は後の変更が優先される。
	//!
	public void Change( TState no )
	{
		State<TOwner> prev	= m_Current;
		State<TOwner> next	= null;

		m_States.TryGetValue( no, out next );

		m_Current			= null;
		m_CurrentNo			= no;

		if( prev != null )
		{
			// Disabled before OnExit runs, so the old state's Update stops at once.
			prev.enabled	= false;
			prev.OnExit();
		}

		if( next != null )
		{
			m_Current		= next;
			next.enabled	= true;
			next.OnEnter();
		}
	}
}
