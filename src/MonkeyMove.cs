/*
 * Moves an object between two positions at fixed speeds. MonkeyCome and MonkeyBack each advance it
 * by only one frame's step, so another caller must invoke one of them every frame until the move
 * finishes.
 */
using UnityEngine;

public class MonkeyMove : MonoBehaviour {

    float m_Xspeed;
    float m_Yspeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	
	}

    public void MonkeyCome() {

        // These speeds cover the 120-unit x gap and the 160-unit y gap between the two positions
        // in about 0.3 s each, so both axes arrive together.
        m_Xspeed = 399.99997f;
        m_Yspeed = 533.3333f;

        // Each axis stops moving once it passes its threshold, so the final step can overshoot by
        // up to one frame's movement.
        if (gameObject.transform.localPosition.x < -219.9)
        {
            gameObject.transform.localPosition += new Vector3(m_Xspeed, 0, 0) * Time.deltaTime;
        }     
        if (gameObject.transform.localPosition.y < -399.9)
        {
            gameObject.transform.localPosition += new Vector3(0, m_Yspeed, 0) * Time.deltaTime;
        }

    }

    public void MonkeyBack() {
        
        m_Xspeed = 399.99997f;
        m_Yspeed = 533.3333f;

        if (gameObject.transform.localPosition.x > -340.1)
        {
            gameObject.transform.localPosition += new Vector3(-m_Xspeed, 0, 0) * Time.deltaTime;
        }
        if (gameObject.transform.localPosition.y > -560.1)
        {
            gameObject.transform.localPosition += new Vector3(0, -m_Yspeed, 0) * Time.deltaTime;
        }

    }

}
