/*
 * Wraps a static Java class through AndroidJavaClass to handle Google Play Games sign-in and
 * achievements. When Property.release is false the class is never created, and every method
 * returns early. A login flag saved in PlayerPrefs, keyed with the save-version prefix, makes Init
 * log in automatically, and the sign-in callbacks update that flag. If ShowAchievements runs
 * before sign-in, it stores itself in delegateSignInSucceeded, which OnSignInSucceeded runs once
 * and then clears.
 */
using UnityEngine;
using System;

/// <summary>
/// Google play game service.
/// </summary>
public class GooglePlayGameService : Singleton<GooglePlayGameService> {

	private static AndroidJavaClass native;

	private static bool connected = false;

    public System.Action delegateSignInSucceeded; 

	protected override void Init() {

		native = null;

		if(!Property.release) return;

		native = new AndroidJavaClass("jp.brarovik.services.social.GooglePlusNative");

		if (PlayerPrefs.GetInt(Property.SaveVersion()+"GP_LOGINED",0) == 1 )
		{
			Login();

		}

        // Init leaves no action pending, so a sign-in completed by the automatic login above runs
        // nothing queued.
        this.delegateSignInSucceeded = null;
	}

    public void ShowAchievements() {
		if(native==null) return;

        if(!this.IsSignedIn()) {
            this.Login();
            this.delegateSignInSucceeded = this.ShowAchievements;
			return;
        }

        native.CallStatic("showAchievements");
    }

    public void UnlockAchievement(string achieve_id,float percentage=100f) {
        if(!this.IsSignedIn()) return;
		if(native == null) return;

        native.CallStatic("unlockAchievement", achieve_id);
		// The page view is tracked only the first time for each achievement id, because the stored
		// flag is set to 1 just after. The unlock call itself is sent every time.
		if(PlayerPrefs.GetInt(Property.SaveVersion()+"GP_UNLOCKED_"+achieve_id,0) == 0)
		{
			Native.TrackPageView("/Achieve/"+achieve_id);
		}

		PlayerPrefs.SetInt(Property.SaveVersion()+"GP_UNLOCKED_"+achieve_id,1);
    }

    public void Login() {

		if(native==null) return;
        native.CallStatic("login");
    }

    public bool IsSignedIn() {
		if(native==null) return false;
        return native.CallStatic<bool>("isSignedIn");
    }


    /// <summary>
    /// Unityのコールバックになるサインイン完了時
    /// </summary>
    public void OnSignInSucceeded() {
        // The pending action runs once and is then cleared, so a later sign-in does not repeat it.
        if(this.delegateSignInSucceeded != null) {
            this.delegateSignInSucceeded();
            this.delegateSignInSucceeded = null;
        }

		connected = true;

		PlayerPrefs.SetInt(Property.SaveVersion()+"GP_LOGINED",1);
		Native.TrackPageView("/GP IN");

    }

    public void OnSignInFailed() {

		connected = false;

		PlayerPrefs.SetInt(Property.SaveVersion()+"GP_LOGINED",0);

    }

    /// <summary>
    /// Unityのコールバックになるサインアウト時
    /// </summary>
    public void OnSignOut() {
    }
}
