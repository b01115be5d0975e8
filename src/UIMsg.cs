/*
 * Shows pooled message objects, which are the child transforms of this object, gathered and hidden
 * in Start. PlayMsg finds a message by matching the enum value's two-digit index against the child
 * names, then replays its animation. FINE_PLAY also schedules the four WAHH messages 0.1 s later
 * through a coroutine. PlayMsgWorld converts a world point into screen coordinates centred on the
 * screen before calling PlayMsg.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// UI用メッセージ表示クラス.
/// </summary>
public class UIMsg : Singleton<UIMsg>
{
    public enum MSG_KIND
    {
        NONE = -1
        ,
        FINE_PLAY
        ,
        PASHI
        ,
        ZUSA
        ,
        WAHH_00
        ,
        WAHH_01
        ,
        WAHH_02
        ,
        WAHH_03
        ,
        WAHH_RAND
        ,
        MAX
    };




    public List<Transform> m_Msgs = null;


	// Use this for initialization
	void Start ()
    {
        // Children are gathered only when the inspector list is empty. A list that is already
        // filled is kept as it is and is not hidden.
        if(m_Msgs == null || m_Msgs.Count <= 0)
        {
            m_Msgs = new List<Transform>();

            m_Msgs.Clear();

            foreach (Transform trans in this.transform)
            {
                m_Msgs.Add(trans);
                trans.gameObject.SetActive(false);
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    //
    // iKind iKind の表示
    // iPos  スクリーン座標
    //
    public bool PlayMsg(MSG_KIND iKind, Vector3 iPos)
    {
        //
        // 以下３つの動作は
        // 本部結合され、取得する時の切り出し部分が上下するのを防ぐ為
        // ワンテンポずらして行う
        //
        if (iKind == MSG_KIND.FINE_PLAY)
        {
            this.StartCoroutine(this.PlayMsgWah());
        }
        else if(iKind == MSG_KIND.PASHI ||
                iKind == MSG_KIND.ZUSA)
        {
        //
        // パシ＞ズサ＞ＮＩＣＥ！　だけは縦軸を1にし、シェーダのqueallを参照しないようにする
        //
            iPos.z = 1.0f;
        }

		// The format "00_" zero-pads the index and adds a literal underscore: PASHI (1) gives
		// "01_" and WAHH_03 (6) gives "06_". The first child whose name contains this text is
		// used. If no child matches, transMsg is null and the next line throws.
		string target_Id = ((int)iKind).ToString("00_");
		
		Transform transMsg = m_Msgs.FirstOrDefault(trans => trans.name.Contains(target_Id));

        // Stopping before Play restarts the clip from its beginning, even if it was still running.
        transMsg.animation.Stop();
        transMsg.gameObject.SetActive(true);
        transMsg.animation.Play();
		// WAHH messages keep their own position; every other kind moves to iPos.
		if(!iKind.ToString().Contains("WAHH"))
        {
            transMsg.localPosition = iPos;
        }

		return true;
    }
    //
    // 世界座標位置から表示メッセージへの自動求め
    //
    public bool PlayMsgWorld(MSG_KIND iKind, Vector3 iPos)
    {
        // WorldToScreenPoint measures from the bottom-left corner, and subtracting half the screen
        // size moves the origin to the centre. For example, on an 800x480 screen, a point at
        // (400,240) becomes (0,0).
        return this.PlayMsg(iKind, GameController.Instance.GameCamera.WorldToScreenPoint(iPos) - new Vector3(Screen.width / 2, Screen.height / 2, 0));
    }
    IEnumerator PlayMsgWah()
    {
        yield return new WaitForSeconds(0.1f);

        this.PlayMsg(MSG_KIND.WAHH_00, Vector3.zero);
        this.PlayMsg(MSG_KIND.WAHH_01, Vector3.zero);
        this.PlayMsg(MSG_KIND.WAHH_02, Vector3.zero);
        this.PlayMsg(MSG_KIND.WAHH_03, Vector3.zero);
    }
}
