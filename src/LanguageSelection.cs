/*
 * Fills an NGUI popup list with the names of the language text assets held by Localization. When
 * the user picks one, it sets that as the current language. Start hooks up the list's
 * eventReceiver and functionName, which route each selection to OnLanguageSelection.
 */
using UnityEngine;

/// <summary>
/// 多言語サポート :さん猿言語を選択できるピョン
/// </summary>
[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
    UIPopupList mList;

    // Use this for initialization
    void Start()
    {
        mList = GetComponent<UIPopupList>();
        UpdateList();
        mList.eventReceiver = gameObject;
        mList.functionName = "OnLanguageSelection";
    }

    /// <summary>
    /// リストを更新してにゃん
    /// </summary>
    void UpdateList()
    {
        if (Localization.instance != null && Localization.instance.languages != null)
        {
            // The items are rebuilt from scratch. Null assets are skipped, so the list can be
            // shorter than the languages array.
            mList.items.Clear();

            for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
            {
                TextAsset asset = Localization.instance.languages[i];
                if (asset != null) mList.items.Add(asset.name);
            }

            mList.selection = Localization.instance.currentLanguage;
        }
    }

    /// <summary>
    /// 選択されたのは何語だニャン？[クエッションマーク]
    /// </summary>
    void OnLanguageSelection(string language)
    {
        if (Localization.instance != null)
            Localization.instance.currentLanguage = language;
    }
}
