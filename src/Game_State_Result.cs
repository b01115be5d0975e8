/*
 * Ends a game. On entry it updates the saved play count, high scores and review flag, and opens
 * either the result UI or the game-over UI. It then saves, unlocks the score and play-count
 * achievements whose thresholds are met, and starts the result sound effect. Update waits until
 * the "JNG_GAME" sound stops, then starts the result BGM. On exit it clears the local high score
 * if the ranking send succeeded, and stops the effect.
 */
using UnityEngine;

public class Game_State_Result : State<GameController>
{
    public  enum STATE
    {
        WAIT  = 0,		//	リザルト表示待ち
        READY,			//	リザルト開始
        NUM,		    //	ステート数.
    }

    private STATE			m_State;
    private int             m_hSound;

public Game_State_Result()
{
}

/*
 *  初期化
 *
 */
public override void OnEnter()
{
    bool isNew = false;
    // リザルト回数を加算.
    if (CustomSaveData.save_field.resultCount <= 100)
    {
        // Counting only while the value is 100 or less caps it at 101: 100 becomes 101 and then
        // stays, which still meets every play-count threshold below.
        CustomSaveData.save_field.resultCount++;
    }
    int Score = Owner.StageScore();


    if (Score >= 5 && CustomSaveData.save_field.reviewFlag == false)
    {
        // アプリレビュー促進.
        Native.goReview();
        // Setting the flag limits the review prompt to the first result scoring 5 or more; the
        // flag is written to storage by the Save call further down.
        CustomSaveData.save_field.reviewFlag = true;
    }

    // ハイスコアを更新した場合.
    if (CustomSaveData.save_field.highScore < Score)
    {
        CustomSaveData.save_field.highScore = Score;
        // Only a strictly higher score counts as new; equalling the saved high score leaves isNew
        // false.
        isNew = true;
    }

    // ローカルハイスコアを更新した場合.
    if (CustomSaveData.save_field.localHighScore < Score)
    {
        // Tracked separately from highScore, because OnExit resets it to 0 after a successful
        // ranking send.
        CustomSaveData.save_field.localHighScore = Score;
    }

    // 回数加算
    GameController.GameCount++;


    // 解析：スコア
    Native.TrackPageView("/S/" + Score);

    Owner.Score = Score;
    // The game-over flag chooses the screen, and both screens get the score text, the class list
    // for that score and the new-record flag.
    if (GameController.GameOverFlag == false)
    {
        App.UI.CreateResult(Score.ToString(), Owner.GetClassList(Score), isNew);
    }
    else
    {
        App.UI.CreateOver(Score.ToString(), Owner.GetClassList(Score), isNew);
    }

    // Saves after every field change above; the achievement calls below read saved values but
    // change none of them.
    CustomSaveData.Save();

    // 実績解除.
    if (CustomSaveData.save_field.highScore >= 50)
    {
        // Each threshold is checked on its own, and again on every result: a high score of 35
        // unlocks 30, 20, 10 and 5 but not 50.
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_HIGH_SCORE_50", 100.0f);
    }

    if (CustomSaveData.save_field.highScore >= 30)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_HIGH_SCORE_30", 100.0f);
    }

    if (CustomSaveData.save_field.highScore >= 20)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_HIGH_SCORE_20", 100.0f);
    }

    if (CustomSaveData.save_field.highScore >= 10)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_HIGH_SCORE_10", 100.0f);
    }

    if (CustomSaveData.save_field.highScore >= 5)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_HIGH_SCORE_5", 100.0f);
    }


    if (CustomSaveData.save_field.resultCount >= 100)
    {
        // Same pattern for the play count: a count of 55 unlocks 50, 30 and 10.
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_PLAY_COUNT_100", 100.0f);
    }

    if (CustomSaveData.save_field.resultCount >= 70)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_PLAY_COUNT_70", 100.0f);
    }
    
    if (CustomSaveData.save_field.resultCount >= 50)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_PLAY_COUNT_50", 100.0f);
    }

    if (CustomSaveData.save_field.resultCount >= 30)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_PLAY_COUNT_30", 100.0f);
    }

    if (CustomSaveData.save_field.resultCount >= 10)
    {
        Singleton<GooglePlayGameService>.GetInstance().UnlockAchievement("ACHIEVEMENT_ID_PLAY_COUNT_10", 100.0f);
    }

    // The handle is kept so that OnExit can stop this effect.
    m_hSound = App.Sound.PlaySE("RESULT", -1f, 0f, false);
    App.Sound.StopBGM(string.Empty, 0f, SoundManager.SOUND_KIND.BGM_00);

    m_State	= STATE.WAIT;
}

/*
 *  終了
 *
 */
public override void OnExit()
{
    // ローカルスコアの更新はＤＢの登録を終えて確実に送信成功した時.
    if(App.Ranking.IsSendSuccess == true)
    {
        // After a reset to 0, the next result with a score above zero becomes the local high score
        // again.
        CustomSaveData.save_field.localHighScore = 0;
        PlayerPrefs.Save();
    }

    App.Sound.StopSE(m_hSound, 0.0f);
    m_hSound = 0;
}

/*
 *  更新
 *
 */
private void Update()
{
    switch( m_State )
    {
        case STATE.WAIT:	ExecWait();		break;			//	リザルト表示待ち.
    }

}
/*
 *  リザルト画面表示待ち
 */
private void ExecWait()
{
    // Polled each update. READY has no case in Update, so once the BGM starts this state does
    // nothing further.
    if (App.Sound.CheckPlay("JNG_GAME") == false)
    {
        App.Sound.PlayBGM("RESULT_BGM", 1.0f, SoundManager.SOUND_KIND.BGM_00);
        m_State = STATE.READY;
    }
}
}
