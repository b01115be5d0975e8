/*
 * Generic base that gives each type T one shared MonoBehaviour instance. GetInstance and Awake
 * both register the instance and call Setup, which runs the virtual Init at most once per object.
 */
using UnityEngine;

//!
//! シングルトン基底クラス
//!
//! シーンにあるものを使い、無ければ型名のオブジェクトを作って追加する。
//! 破棄されたインスタンスは null 扱いになるので、次の GetInstance で作り直される。
//!
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T	s_Instance		= null;
	private bool		m_Initialized	= false;

	//!
	//! インスタンス取得
	//!
	public static T GetInstance()
	{
		// Unity's == treats a destroyed object as null, so a destroyed instance is replaced by a
		// new GameObject named after T.
		if( s_Instance == null )
		{
			s_Instance	= new GameObject( typeof(T).Name ).AddComponent<T>();
		}

		( s_Instance as Singleton<T> ).Setup();

		return s_Instance;
	}

	//!
	//! 起動処理 (シーンに置かれたものを登録する)
	//!
	void Awake()
	{
		if( s_Instance == null )
		{
			s_Instance	= this as T;
		}

		Setup();
	}

	//! 初期化は一度だけ
	private void Setup()
	{
		if( !m_Initialized )
		{
			m_Initialized	= true;
			Init();
		}
	}

	//!
	//! 初期化処理
	//!
	protected virtual void Init()
	{
	}
}
