/*
 * Drives two groups of HUD effects that it finds by fixed scene paths. The first group is three
 * countdown digits; the Count methods leave at most one of them active and animating. The second
 * group is nine letter objects that are shown and animated together. Init must run before any
 * other method, because it looks up every object, caches its exSprite and Animation components,
 * then hides all of them and stops their animations. The other methods use those cached references
 * directly.
 */
using UnityEngine;

public class Effect : MonoBehaviour {

    /// <summary>
    /// Countdown digit objects, one per number, found in Init under Game/GameUIFront.
    /// </summary>
    GameObject m_CountOne;
    GameObject m_CountTwo;
    GameObject m_CountThree;

    /// <summary>
    /// Letter objects that StringShowEffect switches as one group. The last three sit under a
    /// StringGET parent in their scene paths.
    /// </summary>
    GameObject m_StringB;
    GameObject m_StringA01;
    GameObject m_StringA02;
    GameObject m_StringA03;
    GameObject m_StringN01;
    GameObject m_StringN02;
    GameObject m_StringG;
    GameObject m_StringE;
    GameObject m_StringT;

    /// <summary>
    /// exSprite components cached from the same objects in Init, one per digit or letter.
    /// </summary>
    exSprite m_OneCountScript;
    exSprite m_TwoCountScript;
    exSprite m_ThreeCountScript;

    exSprite m_StringBScript;
    exSprite m_StringA01Script;
    exSprite m_StringA02Script;
    exSprite m_StringA03Script;
    exSprite m_StringN01Script;
    exSprite m_StringN02Script;
    exSprite m_StringGScript;
    exSprite m_StringEScript;
    exSprite m_StringTScript;

    /// <summary>
    /// Animation components for each object. The methods here call Play() with no clip name, which
    /// plays the component's default clip, and Stop() with no name, which halts every clip on that
    /// component.
    /// </summary>
    Animation m_OneCountAnimation;
    Animation m_TwoCountAnimation;
    Animation m_ThreeCountAnimation;

    Animation m_StringBAnimation;
    Animation m_StringA01Animation;
    Animation m_StringA02Animation;
    Animation m_StringA03Animation;
    Animation m_StringN01Animation;
    Animation m_StringN02Animation;
    Animation m_StringGAnimation;
    Animation m_StringEAnimation;
    Animation m_StringTAnimation;


	// Use this for initialization
	public void Init () {
        // GameObject.Find returns only active objects, so all of these must be active in the scene
        // when Init runs. If any path misses, the field stays null and the GetComponent calls
        // below throw.
        m_CountOne = GameObject.Find("Game/GameUIFront/Count1 (rank_01)");
        m_CountTwo = GameObject.Find("Game/GameUIFront/Count2 (rank_01)");
        m_CountThree = GameObject.Find("Game/GameUIFront/Count3 (rank_01)");

        m_StringB = GameObject.Find("Game/GameUIFront/StringB");
        m_StringA01 = GameObject.Find("Game/GameUIFront/StringA01");
        m_StringA02 = GameObject.Find("Game/GameUIFront/StringA02");
        m_StringA03 = GameObject.Find("Game/GameUIFront/StringA03");
        m_StringN01 = GameObject.Find("Game/GameUIFront/StringN01");
        m_StringN02 = GameObject.Find("Game/GameUIFront/StringN02");
        m_StringG = GameObject.Find("Game/GameUIFront/StringGET/StringG");
        m_StringE = GameObject.Find("Game/GameUIFront/StringGET/StringE");
        m_StringT = GameObject.Find("Game/GameUIFront/StringGET/StringT");

        m_OneCountScript    = m_CountOne.GetComponent<exSprite>();
        m_TwoCountScript    = m_CountTwo.GetComponent<exSprite>();
        m_ThreeCountScript  = m_CountThree.GetComponent<exSprite>();

        m_StringBScript = m_StringB.GetComponent<exSprite>();
        m_StringA01Script = m_StringA01.GetComponent<exSprite>();
        m_StringA02Script = m_StringA02.GetComponent<exSprite>();
        m_StringA03Script = m_StringA03.GetComponent<exSprite>();
        m_StringN01Script = m_StringN01.GetComponent<exSprite>();
        m_StringN02Script = m_StringN02.GetComponent<exSprite>();
        m_StringGScript = m_StringG.GetComponent<exSprite>();
        m_StringEScript = m_StringE.GetComponent<exSprite>();
        m_StringTScript = m_StringT.GetComponent<exSprite>();

        // Everything starts hidden, and the show methods activate objects only when needed.
        m_CountOne.SetActive(false);
        m_CountTwo.SetActive(false);
        m_CountThree.SetActive(false);

        m_StringB.SetActive(false);
        m_StringA01.SetActive(false);
        m_StringA02.SetActive(false);
        m_StringA03.SetActive(false);
        m_StringN01.SetActive(false);
        m_StringN02.SetActive(false);
        m_StringG.SetActive(false);
        m_StringE.SetActive(false);
        m_StringT.SetActive(false);

        // These components are fetched after deactivation. This still works because GetComponent
        // is called on references that are already held.
        m_OneCountAnimation    = m_CountOne.GetComponent<Animation>();
        m_TwoCountAnimation    = m_CountTwo.GetComponent<Animation>();
        m_ThreeCountAnimation  = m_CountThree.GetComponent<Animation>();

        m_StringBAnimation = m_StringB.GetComponent<Animation>();
        m_StringA01Animation = m_StringA01.GetComponent<Animation>();
        m_StringA02Animation = m_StringA02.GetComponent<Animation>();
        m_StringA03Animation = m_StringA03.GetComponent<Animation>();
        m_StringN01Animation = m_StringN01.GetComponent<Animation>();
        m_StringN02Animation = m_StringN02.GetComponent<Animation>();
        m_StringGAnimation = m_StringG.GetComponent<Animation>();
        m_StringEAnimation = m_StringE.GetComponent<Animation>();
        m_StringTAnimation = m_StringT.GetComponent<Animation>();

        // Stopping every clip here means nothing animates until one of the show methods runs.
        m_OneCountAnimation.Stop();
        m_TwoCountAnimation.Stop();
        m_ThreeCountAnimation.Stop();

        m_StringBAnimation.Stop();
        m_StringA01Animation.Stop();
        m_StringA02Animation.Stop();
        m_StringA03Animation.Stop();
        m_StringN01Animation.Stop();
        m_StringN02Animation.Stop();
        m_StringGAnimation.Stop();
        m_StringEAnimation.Stop();
        m_StringTAnimation.Stop();
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// The chosen digit is activated before its Play call so that the animation runs on an active
    /// object. The other two digits are hidden and stopped, so only digit one remains visible.
    /// </summary>
    public void CountOneShow()
    {
        m_CountOne.SetActive(true);
        m_CountTwo.SetActive(false);
        m_CountThree.SetActive(false);

        m_OneCountAnimation.Play();
        m_TwoCountAnimation.Stop();
        m_ThreeCountAnimation.Stop();
    }

    /// <summary>
    /// Same pattern as CountOneShow, with digit two as the only active, playing digit.
    /// </summary>
    public void CountTwoShow()
    {
        m_CountOne.SetActive(false);
        m_CountTwo.SetActive(true);
        m_CountThree.SetActive(false);

        m_OneCountAnimation.Stop();
        m_TwoCountAnimation.Play();
        m_ThreeCountAnimation.Stop();
    }

    /// <summary>
    /// Same pattern, with digit three as the only active, playing digit.
    /// </summary>
    public void CountThreeShow()
    {
        m_CountOne.SetActive(false);
        m_CountTwo.SetActive(false);
        m_CountThree.SetActive(true);

        m_OneCountAnimation.Stop();
        m_TwoCountAnimation.Stop();
        m_ThreeCountAnimation.Play();
    }

    /// <summary>
    /// Hides and stops all three digits, which returns them to the state Init leaves.
    /// </summary>
    public void CountEffectStop()
    {
        m_CountOne.SetActive(false);
        m_CountTwo.SetActive(false);
        m_CountThree.SetActive(false);

        m_OneCountAnimation.Stop();
        m_TwoCountAnimation.Stop();
        m_ThreeCountAnimation.Stop();
    }

    /// <summary>
    /// Passing true activates all nine letters first and then plays them; passing false hides and
    /// stops all of them.
    /// </summary>
    public void StringShowEffect(bool show)
    {
        if(show == true)
        {
            m_StringB.SetActive(true);
            m_StringA01.SetActive(true);
            m_StringA02.SetActive(true);
            m_StringA03.SetActive(true);
            m_StringN01.SetActive(true);
            m_StringN02.SetActive(true);
            m_StringG.SetActive(true);
            m_StringE.SetActive(true);
            m_StringT.SetActive(true);

            // All nine Play calls happen in the same frame, so any stagger between the letters has
            // to come from the clips themselves.
            m_StringBAnimation.Play();
            m_StringA01Animation.Play();
            m_StringA02Animation.Play();
            m_StringA03Animation.Play();
            m_StringN01Animation.Play();
            m_StringN02Animation.Play();
            m_StringGAnimation.Play();
            m_StringEAnimation.Play();
            m_StringTAnimation.Play();

        }else if(show == false)
        {
            m_StringB.SetActive(false);
            m_StringA01.SetActive(false);
            m_StringA02.SetActive(false);
            m_StringA03.SetActive(false);
            m_StringN01.SetActive(false);
            m_StringN02.SetActive(false);
            m_StringG.SetActive(false);
            m_StringE.SetActive(false);
            m_StringT.SetActive(false);

            m_StringBAnimation.Stop();
            m_StringA01Animation.Stop();
            m_StringA02Animation.Stop();
            m_StringA03Animation.Stop();
            m_StringN01Animation.Stop();
            m_StringN02Animation.Stop();
            m_StringGAnimation.Stop();
            m_StringEAnimation.Stop();
            m_StringTAnimation.Stop();
        }
    }
}
