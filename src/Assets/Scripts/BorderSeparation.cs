/*
 * Moves a table border at start by how far the screen's height-to-width ratio exceeds 16:9, so
 * taller screens pull both borders inward. For example, a ratio of 2 puts the left border at about
 * -5.98.
 */
using UnityEngine;

public class BorderSeparation : MonoBehaviour
{
	public bool		_leftBorder = true;
	void Start ()
	{
		float screenRatio = (float)Screen.height/Screen.width;
		float pos = screenRatio - 16f/9f;
		Debug.Log (pos+" = "+screenRatio+"-"+16f/9f);
		if( _leftBorder )
			transform.position = new Vector3 ( -6.2f+pos, transform.position.y, transform.position.z );
		else
			transform.position = new Vector3 ( 5.75f-pos, transform.position.y, transform.position.z );
	}

	void Update ()
	{
	}
}
