/*
 * Declares callback delegates receiving an EX2D_Button, plus a value-type ranking row.
 */
using UnityEngine;

using AnimationOrTween;

public delegate void OnButtonPressedDelegate(EX2D_Button btn);
public delegate void OnButtonTouchedDelegate(EX2D_Button btn);

public struct RankingData
{
	public int rank;
	public string name;
	public string score;
	public string track_record;
}
