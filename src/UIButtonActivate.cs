using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard button that activates objects when pressed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// A null target is ignored; state chooses activation or deactivation.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
