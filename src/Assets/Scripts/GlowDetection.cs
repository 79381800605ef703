/*
 * Lights the table edge when the puck hits it. A collision with a Puck-tagged object activates the
 * "pista On" child and plays the AudioSource clip, and Update hides the child 0.2 seconds later.
 * Another hit restarts the timer.
 */
using UnityEngine;

public class GlowDetection : MonoBehaviour 
{
	GameObject _glowOn;
	GameObject _glowOff;
	float _timeStamp;
	// Use this for initialization
	void Start () 
	{
		_glowOn = transform.FindChild("pista On").gameObject;
		_glowOff = transform.FindChild("pista Off").gameObject;
		_glowOn.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_timeStamp > 0) 
		{
			_timeStamp -= Time.deltaTime;
			if( _timeStamp <= 0 )
			{
				_glowOn.SetActive( false );
			}
		}
	}
	void OnCollisionEnter( Collision collision )
	{
		if( collision.collider.tag == "Puck" )
		{
			_timeStamp = 0.2f;
			_glowOn.SetActive( true );
			audio.PlayOneShot( audio.clip );
		}
	}
}
