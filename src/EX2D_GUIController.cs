using UnityEngine;

//!
//! 画面の基底クラス
//!
//! Open activates the screen and plays its open clip (if its Animation has one by that name), then
//! OnOpened; Close plays the close clip, then deactivates the screen and calls OnClosed. Without a
//! clip both finish at once. UIManager keeps the open screens; the last one opened is the front one.
//!
public class EX2D_GUIController : MonoBehaviour
{
	private bool	m_IsOpen		= false;	//!< 開いているか
	private bool	m_Animating		= false;	//!< 開閉アニメーション再生中か

	//! 開いているか
	public bool IsOpen
	{
		get { return m_IsOpen; }
	}

	//! 起動処理: 最初に有効になった時に初期化する
	void Awake()
	{
		Initialize();
	}

	//! 初期化: 派生クラスがボタンとラベルを設定する
	public virtual void Initialize()
	{
	}

	//! 画面を開く
	//! @param[in] animationName 開くアニメーション名 (null でアニメーションなし)
	public virtual void Open( string animationName = null )
	{
		gameObject.SetActive( true );
		m_IsOpen	= true;
		App.UI.AddScreen( this );
		PlayOpenAnimation( animationName );
	}

	//! 画面を閉じる
	//! @param[in] animationName 閉じるアニメーション名 (null でアニメーションなし)
	public virtual void Close( string animationName = null )
	{
		m_IsOpen	= false;
		App.UI.RemoveScreen( this );
		PlayCloseAnimation( animationName );
	}

	//! 開くアニメーションの再生 (なければすぐに OnOpened)
	protected virtual void PlayOpenAnimation( string animationName )
	{
		m_Animating		= PlayAnimation( animationName );

		if( !m_Animating )
		{
			OnOpened();
		}
	}

	//! 閉じるアニメーションの再生 (なければすぐに非アクティブにする)
	protected virtual void PlayCloseAnimation( string animationName )
	{
		m_Animating		= PlayAnimation( animationName );

		if( !m_Animating )
		{
			FinishClose();
		}
	}

	//! 開き終わった
	public virtual void OnOpened()
	{
		m_Animating		= false;
	}

	//! 閉じ終わった
	public virtual void OnClosed()
	{
		m_Animating		= false;
	}

	//! Escキー: 前面の画面だけが受け取る (既定では何もしない)
	public virtual void OnEscape()
	{
	}

	//! ボタンのキャプションと押された時の処理を設定する
	protected static void SetButton( EX2D_Button button, string caption, OnButtonPressedDelegate onPressed )
	{
		if( button == null )
		{
			return;
		}
		button.Caption			= caption;
		button.OnButtonPressed	= onPressed;
	}

	//! アニメーションの終了待ち
	void Update()
	{
		if( m_Animating && !animation.isPlaying )
		{
			if( m_IsOpen )
			{
				OnOpened();
			}
			else
			{
				FinishClose();
			}
		}
	}

	//! クリップがあれば再生する
	//! @return 再生したか
	private bool PlayAnimation( string animationName )
	{
		Animation anim	= animation;

		return !string.IsNullOrEmpty( animationName ) && anim != null && anim.Play( animationName );
	}

	private void FinishClose()
	{
		gameObject.SetActive( false );
		OnClosed();
	}
}
