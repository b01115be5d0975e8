/*
 * Plays sound effects and background music through AudioSource components added to this object. An
 * effect takes the first effect channel that is not playing, and the list grows when all are busy.
 * Each play gets a fresh handle from a shared counter, so an old handle stops matching once its
 * channel is reused. Each BGM kind owns one channel, created in Init. Update advances fade-outs on
 * every channel. A finished fade stops the source and, for FadeBGM, starts the queued track at
 * full volume.
 */
using UnityEngine;
using System.Collections.Generic;

//!
//! サウンド管理
//!
//! SE は空いている AudioSource (チャンネル) で鳴らし、ハンドルで操作する。
//! BGM は種類ごとに 1 チャンネル。クリップは名前で引き、無いものは無音のクリップで代用する。
//!
public class SoundManager : Singleton<SoundManager>
{
	//! BGM の種類
	public enum SOUND_KIND
	{
		BGM_00 = 0,

		/// <summary>
		/// NUM counts the kinds and sets the size of the BGM channel array.
		/// </summary>
		NUM,
	}

	//! チャンネル
	private class Channel
	{
		public AudioSource	Source;
		public int			Handle;
		public float		FadeTime;		//!< フェードアウトの長さ
		public float		FadeLeft;		//!< フェードアウトの残り時間
		public float		FadeVolume;		//!< フェード開始時の音量
		public string		NextName;		//!< フェードアウト後に再生する BGM

		public bool IsPlaying( string name )
		{
			return Source.isPlaying && Source.clip != null && Source.clip.name == name;
		}
	}

	[SerializeField]
	private List<AudioClip>				m_Clips		= new List<AudioClip>();

	private Dictionary<string, AudioClip>	m_ClipTable	= new Dictionary<string, AudioClip>();
	private List<Channel>				m_SE		= new List<Channel>();
	private Channel[]					m_BGM		= new Channel[ (int)SOUND_KIND.NUM ];
	private int							m_Handle	= 0;

	//! 初期化
	protected override void Init()
	{
		for( int i = 0; i < m_BGM.Length; i ++ )
		{
			m_BGM[ i ]		= CreateChannel();
		}
	}

	//! 更新 (フェード)
	void Update()
	{
		foreach( Channel ch in m_SE )
		{
			UpdateChannel( ch );
		}

		foreach( Channel ch in m_BGM )
		{
			UpdateChannel( ch );
		}
	}

	private void UpdateChannel( Channel ch )
	{
		if( ch.FadeLeft > 0.0f )
		{
			ch.FadeLeft				-= Time.deltaTime;
			// Volume falls linearly from the volume at the fade's start, e.g. FadeTime 2,
			// FadeVolume 0.8 and FadeLeft 0.5 give 0.8 × 0.25 = 0.2.
			ch.Source.volume		= ch.FadeVolume * Mathf.Clamp( ch.FadeLeft / ch.FadeTime, 0.0f, 1.0f );

			if( ch.FadeLeft <= 0.0f )
			{
				// NextName is read before Stop, because Stop clears it.
				string next	= ch.NextName;

				Stop( ch );

				if( !string.IsNullOrEmpty( next ) )
				{
					Play( ch, next, 1.0f, 0.0f, true );
				}
			}
		}
	}

	private Channel CreateChannel()
	{
		Channel ch		= new Channel();

		ch.Source		= gameObject.AddComponent<AudioSource>();
		return ch;
	}

	//! 名前からクリップを取得する (無ければ 1 秒の無音クリップ)
	private AudioClip GetClip( string name )
	{
		AudioClip clip;

		if( m_ClipTable.TryGetValue( name, out clip ) )
		{
			return clip;
		}

		clip	= m_Clips.Find( c => c != null && c.name == name );

		if( clip == null )
		{
			// A missing name gets a silent one-second mono clip of 44100 samples at 44100 Hz. It
			// is cached like a real clip, so it is built once per name.
			clip	= AudioClip.Create( name, 44100, 1, 44100, false );
		}

		m_ClipTable[ name ]	= clip;
		return clip;
	}

	private int Play( Channel ch, string name, float volume, float delay, bool loop )
	{
		Stop( ch );

		// The pre-increment makes the first handle 1, so a channel that never played (Handle 0)
		// cannot match a valid handle.
		ch.Handle			= ++ m_Handle;
		ch.Source.clip		= GetClip( name );
		// Any negative volume, such as PlaySE's default of -1, means full volume.
		ch.Source.volume	= ( volume < 0.0f ) ? 1.0f : volume;
		ch.Source.pitch		= 1.0f;
		ch.Source.loop		= loop;
		ch.Source.PlayDelayed( delay );

		return ch.Handle;
	}

	private void Stop( Channel ch )
	{
		ch.FadeLeft		= 0.0f;
		ch.NextName		= null;

		if( ch.Source.isPlaying )
		{
			ch.Source.Stop();
		}
	}

	//! フェードアウトして止める (fadeTime が 0 ならすぐ止める)
	private void FadeOut( Channel ch, float fadeTime )
	{
		if( fadeTime <= 0.0f || !ch.Source.isPlaying )
		{
			Stop( ch );
			return;
		}

		ch.FadeTime		= fadeTime;
		ch.FadeLeft		= fadeTime;
		ch.FadeVolume	= ch.Source.volume;
	}

	private Channel FindSE( int handle )
	{
		// The handle > 0 test stops 0 or a negative handle from matching a channel that never
		// played.
		return m_SE.Find( c => c.Handle == handle && handle > 0 );
	}

	//!
	//! SE 再生
	//!
	//! @param[in] volume -1 で標準の音量
	//! @return ハンドル
	//!
	public int PlaySE( string name, float volume = -1f, float delay = 0f, bool loop = false )
	{
		// A channel that is still fading out is still playing, so it is not reused mid-fade.
		Channel ch	= m_SE.Find( c => !c.Source.isPlaying );

		if( ch == null )
		{
			ch		= CreateChannel();
			m_SE.Add( ch );
		}

		return Play( ch, name, volume, delay, loop );
	}

	//! SE 停止
	public void StopSE( int handle, float fadeTime )
	{
		Channel ch	= FindSE( handle );

		if( ch != null )
		{
			FadeOut( ch, fadeTime );
		}
	}

	//! SE のピッチ変更
	public void SetPitch( int handle, float pitch )
	{
		Channel ch	= FindSE( handle );

		if( ch != null )
		{
			ch.Source.pitch	= pitch;
		}
	}

	//!
	//! BGM 再生 (同じ BGM が鳴っていれば何もしない)
	//!
	public void PlayBGM( string name, float volume, SOUND_KIND kind )
	{
		Channel ch	= m_BGM[ (int)kind ];

		// A track that is already playing and not fading is left alone. One that is fading out
		// restarts from the start.
		if( ch.IsPlaying( name ) && ch.FadeLeft <= 0.0f )
		{
			return;
		}

		Play( ch, name, volume, 0.0f, true );
	}

	//!
	//! BGM 停止 (name が空なら鳴っているものを止める)
	//!
	public void StopBGM( string name, float fadeTime, SOUND_KIND kind )
	{
		Channel ch	= m_BGM[ (int)kind ];

		if( string.IsNullOrEmpty( name ) || ch.IsPlaying( name ) )
		{
			FadeOut( ch, fadeTime );
		}
	}

	//!
	//! 今の BGM を time 秒でフェードアウトし、name の BGM に切り替える
	//!
	public void FadeBGM( string name, float time )
	{
		Channel ch	= m_BGM[ (int)SOUND_KIND.BGM_00 ];

		if( ch.IsPlaying( name ) && ch.FadeLeft <= 0.0f )
		{
			return;
		}

		// With a zero time, or nothing playing, the new track starts at once and nothing is
		// queued.
		if( time <= 0.0f || !ch.Source.isPlaying )
		{
			Play( ch, name, 1.0f, 0.0f, true );
			return;
		}

		FadeOut( ch, time );
		// Update plays this name when the fade ends, at volume 1 whatever volume the earlier track
		// had.
		ch.NextName		= name;
	}

	//! name のサウンドが鳴っているか
	public bool CheckPlay( string name )
	{
		// Both effect and BGM channels are searched, and a match needs a playing source whose clip
		// has this name.
		return m_SE.Exists( c => c.IsPlaying( name ) ) || System.Array.Exists( m_BGM, c => c.IsPlaying( name ) );
	}
}
