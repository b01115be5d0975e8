/*
 * Picks which one of three named clips on this object's Animation component plays, based on a
 * level value that Update passes in every frame from the inspector field testnum.
 */
using UnityEngine;

public class BananaEffect : MonoBehaviour {

	Animation m_BananaAnimation = null;
    public float testnum;

	// Use this for initialization
	void Start () {
        // BananaEffects uses this reference with no null check, so the object needs an Animation
        // component.
        m_BananaAnimation = gameObject.GetComponent<Animation>();
	}
	
	// Update is called once per frame
    void Update()
    {
        BananaEffects(testnum);
    }

    public void BananaEffects(float num)
    {
        // Thresholds are tested from highest to lowest, so at most one clip plays. For example,
        // 0.8 fails 0.88 but passes 0.78, which plays the medium clip and stops the other two. A
        // value of 0.48 or lower stops all three.
        if (num > 0.88)
        {
            m_BananaAnimation.Stop("BananaSmallEffect");
            m_BananaAnimation.Stop("BananaMediamEffect");
            m_BananaAnimation.Play("BananaLargeEffect");

        }
        else if (num > 0.78)
        {
            m_BananaAnimation.Stop("BananaSmallEffect");
            m_BananaAnimation.Play("BananaMediamEffect");
            m_BananaAnimation.Stop("BananaLargeEffect");

        }
        else if (num > 0.48)
        {
            m_BananaAnimation.Play("BananaSmallEffect");
            m_BananaAnimation.Stop("BananaMediamEffect");
            m_BananaAnimation.Stop("BananaLargeEffect");
        }
        else
        {
            m_BananaAnimation.Stop("BananaSmallEffect");
            m_BananaAnimation.Stop("BananaMediamEffect");
            m_BananaAnimation.Stop("BananaLargeEffect");
        }
    }
}
