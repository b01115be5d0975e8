// Stand-in for the ex2D plug-in: exSpriteAnimation and exSpriteAnimClip. A replacement written from
// this project's callers; clips only hold frames that callers pick by index.
using System;
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimClip : ScriptableObject
{
	[Serializable]
	public class FrameInfo
	{
		public exAtlas atlas;
		public int index;
	}

	public List<FrameInfo> frameInfos = new List<FrameInfo>();
}

public class exSpriteAnimation : MonoBehaviour
{
	public exSpriteAnimClip defaultAnimation;
}
