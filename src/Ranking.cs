/*
 * Posts a score to the ranking server and fetches the ranking list. Each request blocks the
 * calling thread through .Result on one shared HttpClient with a two-second timeout. Both methods
 * catch every exception: Send then reports false and GetRanking returns null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

//!
//! ランキング通信 (Property.ApiUrl のサーバー)
//!
//! ranking/send にスコアを送り、ranking/list で一覧を受け取る。
//!
public class Ranking
{
	private static readonly HttpClient s_Client = new HttpClient() { Timeout = TimeSpan.FromSeconds( 2 ) };

	//! 最後の送信が成功したか (送信のたびに false に戻る)
	public bool IsSendSuccess { get; set; }

	//!
	//! スコア送信
	//!
	//! @return 成功したら true
	//!
	public bool Send( int score )
	{
		// Reset first, so a request that throws leaves the flag false.
		IsSendSuccess	= false;

		try
		{
			FormUrlEncodedContent body	= new FormUrlEncodedContent( new Dictionary<string, string> { { "score", score.ToString() } } );
			HttpResponseMessage res		= s_Client.PostAsync( Property.ApiUrl + "ranking/send", body ).Result;

			// Success needs a 2xx status and a body that is exactly OK after trimming, e.g. "OK\n"
			// passes and "ok" fails.
			IsSendSuccess	= res.IsSuccessStatusCode && res.Content.ReadAsStringAsync().Result.Trim() == "OK";
		}
		catch( Exception )
		{
		}

		return IsSendSuccess;
	}

	//!
	//! ランキング取得
	//!
	//! @return 上位から並んだ行 (通信に失敗したら null)
	//!
	public RankingData[] GetRanking()
	{
		try
		{
			HttpResponseMessage res		= s_Client.GetAsync( Property.ApiUrl + "ranking/list" ).Result;

			if( !res.IsSuccessStatusCode )
			{
				return null;
			}

			List<RankingData> rows	= new List<RankingData>();

			foreach( string line in res.Content.ReadAsStringAsync().Result.Split( '\n' ) )
			{
				string[] cols	= line.TrimEnd( '\r' ).Split( '\t' );

				// Lines with fewer than four tab-separated columns are skipped, such as the empty
				// piece after a trailing newline. Extra columns are ignored.
				if( cols.Length < 4 )
				{
					continue;
				}

				RankingData row;
				// A non-numeric rank makes int.Parse throw, and the catch then turns the whole
				// list into null.
				row.rank			= int.Parse( cols[ 0 ] );
				row.name			= cols[ 1 ];
				row.score			= cols[ 2 ];
				row.track_record	= cols[ 3 ];
				rows.Add( row );
			}

			return rows.ToArray();
		}
		catch( Exception )
		{
			return null;
		}
	}
}
