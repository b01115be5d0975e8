// Stand-in for the ex2D plug-in: exSprite, exAtlas and the ex2D namespaces. A replacement written
// from this project's callers; it keeps sprite state and draws nothing.
using UnityEngine;

namespace ex2D { internal static class Marker { } }
namespace ex2D.Detail { internal static class Marker { } }

//! An atlas asset: a frame is named by (atlas, index).
public class exAtlas : ScriptableObject { }

//! A sprite: colour and scale. Commit() puts the scale on the transform.
public class exSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public Vector2 scale = new Vector2(1, 1);

	//! Frames are blank placeholders here: there is no frame to switch to.
	public void SetSprite(exAtlas newAtlas, int newIndex) { }

	public void Commit()
	{
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(scale.x, scale.y, s.z);
	}

	//! Mirrors the sprite horizontally.
	public void HFlip() { scale = new Vector2(-scale.x, scale.y); Commit(); }
}
