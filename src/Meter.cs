/*
 * Each frame, eases a meter bar toward a height and y position derived from testnum, closing a
 * deltaTime-sized share of the remaining gap.
 */
using UnityEngine;

public class Meter : MonoBehaviour {

    public float testnum;
    Vector3 m_nowpos;
    Vector3 m_targetpos;
    Vector3 m_nowscale;
    Vector3 m_targetscale;

	// Use this for initialization
	void Start () {
	
	}

    void Update()
    {
        MeterLength(testnum);
    }

    void MeterLength(float num)
    {
        m_nowpos = gameObject.transform.localPosition;
        m_nowscale = gameObject.transform.localScale;
        // Both targets are linear in num. For num 1, y is 189 and the y scale is 4.5; for num 0,
        // they are 124 and 0.1.
        m_targetpos = new Vector3(-190, (65 * num) + 124, 0);
        m_targetscale = new Vector3(0.4f, (4.4f * num) + 0.1f, 1);

        float moveY = m_targetpos.y - m_nowpos.y;
        float scaleY = m_targetscale.y - m_nowscale.y;

        // At 60 fps, each frame closes about 1/60 of the gap.
        gameObject.transform.localScale += new Vector3(0, scaleY, 0) * Time.deltaTime;
        gameObject.transform.localPosition += new Vector3(0, moveY, 0) * Time.deltaTime;
    }

}
