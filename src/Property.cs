/*
 * Static build settings that other code reads, such as the save-key prefix and the release flag.
 * The static constructor runs init once, before first use. When release is true, init overwrites
 * the development defaults: the save version becomes 9999, analytics is turned on, debug is turned
 * off, the production API URL is chosen, and the bundle ID switches to enIdentifier when enBinary
 * is set.
 */
using UnityEngine;

public static class Property {

	/// <summary>
	/// バンドルID
	/// </summary>
	public static string BundleIdentifier = "jp.brarovik.enganimal";


	public static bool enBinary = true;

	public static string enIdentifier = "jp.brarovik.enganimal";



    /// <summary>
    /// API url
    /// </summary>
    public static string DEVELOPMENT_API_URL = "https://stg.game-api.example/";
    public static string PRODUCTION_API_URL = "https://game-api.example/";

    public static string SAVE_VERSION = "10011";

    public static bool release = true;

    //--------------------------------------------------------------------
    /// <summary>
    /// 言語
    /// </summary>
    public static SystemLanguage language = SystemLanguage.English;

	public static SystemLanguage targetLanguage = SystemLanguage.English;

	public static int LanguageIndex = 1;

    //--------------------------------------------------------------------
    /// <summary>
    /// ロガー利用
    /// </summary>
    public static bool analytics = false;

    public static bool debugMax = false;
	public static bool debugLog = true;

	public static Vector3 screen = new Vector3(800,480,0);

    /// <summary>
    /// Field initializers run before the static constructor, so ApiUrl starts as the development
    /// URL and init then replaces it in release builds.
    /// </summary>
    public static string ApiUrl = DEVELOPMENT_API_URL;


    static Property() {
    	init();
    }

	/// <summary>
	/// Prefix for PlayerPrefs keys; with release true it returns "9999_", so every saved key
	/// changes whenever SAVE_VERSION changes.
	/// </summary>
	public static string SaveVersion(){
		return SAVE_VERSION+"_";
	}

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public static void init() {

        if (release) {
            SAVE_VERSION = "9999";
            analytics = true;
            debugMax = false;
            debugLog = false;

            ApiUrl = PRODUCTION_API_URL;

            if(enBinary){
                BundleIdentifier = enIdentifier;
            }
        }

    }
}
