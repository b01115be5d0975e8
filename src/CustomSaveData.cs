/*
 * Keeps six integer save values in an array whose slots follow KEYS and mirrors each write to
 * PlayerPrefs under the SaveVersion prefix. Load reads all of them back, and Save rewrites all of
 * them and then flushes.
 */
using UnityEngine;

//!
//! セーブデータ
//!
//! PlayerPrefs に Property.SaveVersion() を頭に付けたキーで保存する。
//! 値を設定した時点で PlayerPrefs にも書き込むので、PlayerPrefs.Save() だけでファイルに残る。
//!
public static class CustomSaveData
{
	//! 保存するキー (SaveField の並び)
	private static readonly string[] KEYS = { "highScore", "localHighScore", "totalHighScore", "resultCount", "tutorialFlag", "reviewFlag" };

	//!
	//! 保存データ
	//!
	public class SaveField
	{
		/// <summary>
		/// Slot i pairs with KEYS[i]; the bool properties store 1 or 0 in their slot.
		/// </summary>
		private int[] m_Values = new int[ KEYS.Length ];

		public int	highScore		{ get { return m_Values[ 0 ]; }			set { Set( 0, value ); } }
		public int	localHighScore	{ get { return m_Values[ 1 ]; }			set { Set( 1, value ); } }
		public int	totalHighScore	{ get { return m_Values[ 2 ]; }			set { Set( 2, value ); } }
		public int	resultCount		{ get { return m_Values[ 3 ]; }			set { Set( 3, value ); } }
		public bool	tutorialFlag	{ get { return m_Values[ 4 ] != 0; }	set { Set( 4, value ? 1 : 0 ); } }
		public bool	reviewFlag		{ get { return m_Values[ 5 ] != 0; }	set { Set( 5, value ? 1 : 0 ); } }

		private void Set( int index, int value )
		{
			m_Values[ index ]	= value;
			PlayerPrefs.SetInt( Property.SaveVersion() + KEYS[ index ], value );
		}

		public void Load()
		{
			for( int i = 0; i < KEYS.Length; i ++ )
			{
				// A key missing under the current prefix loads as 0, so a changed SaveVersion
				// starts every value at zero.
				m_Values[ i ]	= PlayerPrefs.GetInt( Property.SaveVersion() + KEYS[ i ], 0 );
			}
		}

		public void Save()
		{
			for( int i = 0; i < KEYS.Length; i ++ )
			{
				Set( i, m_Values[ i ] );
			}
		}
	}

	public static SaveField save_field = new SaveField();

	//! 読み込み
	public static void Load()
	{
		save_field.Load();
	}

	//! 保存
	public static void Save()
	{
		save_field.Save();
		PlayerPrefs.Save();
	}
}
