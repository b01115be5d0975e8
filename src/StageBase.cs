/*
 * Wraps the object's Animation: Init must run first to cache it, stop it and zero the rotation;
 * each Start*Anim restarts one named clip, and CheckComplete is true once nothing plays.
 */
using UnityEngine;

public class StageBase : MonoBehaviour {
	
	private Animation m_Animation;

	void Awake () {


	}
	
	
	void Update () {
	}
	
	
	public void Init() {
		m_Animation = animation;

		m_Animation.Stop();
		m_Animation.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
	}
	
	
	public void Start1Anim() {
		m_Animation.Stop();
		m_Animation.Play("StageStart3");
	}
	
	public void Start2Anim() {
		m_Animation.Stop();
		m_Animation.Play("StageStart1");
	}
	
	public void Start3Anim() {
		m_Animation.Stop();
		m_Animation.Play("StageStart2");
	}

	public bool CheckComplete() {
		if(!m_Animation.isPlaying) {
			return true;
		}
		return false;
	}
}
