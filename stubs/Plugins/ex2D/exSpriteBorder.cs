// Stand-in for the ex2D plug-in: exSpriteBorder (a nine-sliced sprite). A replacement written from
// this project's callers; it keeps its height and draws nothing.
using UnityEngine;

public class exSpriteBorder : MonoBehaviour
{
	public float height;

	//! Nothing to rebuild without a renderer.
	public void Commit() { }
}
