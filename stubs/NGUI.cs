// Stand-in for the NGUI widgets that the scripts use: a label's text and a sprite's depth, with no drawing.
// NGUI's own part for these scripts, sending OnPress(bool) to the button that a finger lifts from, is the host's.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public int depth;
}
