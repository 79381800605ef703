/*
 * Watches for the Escape key, which Unity reports for the Android back button, and acts on
 * _indiceDeEscenaAIr. eNone quits the app. eJuego presses the pause button. Any other value loads
 * that scene. changeScene lets other scripts change the target.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour
{
	public MainManager.Scenes		_indiceDeEscenaAIr;

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) ) 
		{
			switch(_indiceDeEscenaAIr)
			{
			case MainManager.Scenes.eNone:
				Application.Quit();
				break;
			case MainManager.Scenes.eJuego:
				// FindWithTag only finds active objects, and the pause button is hidden while
				// paused or after a match ends. In those cases time is unfrozen and the start
				// scene loads instead.
				if ( GameObject.FindWithTag("Pause") != null)
					GameObject.FindWithTag("Pause").GetComponent<BotonesMenu>().push();
				else
				{
					Time.timeScale = 1;
					Application.LoadLevel ( (int)MainManager.Scenes.eStart );
				}
				break;
			default:
				Application.LoadLevel( (int)_indiceDeEscenaAIr );
				break;
			}
		}
	}

	public void changeScene( MainManager.Scenes indiceDeEscenaAIr )
	{
		_indiceDeEscenaAIr = indiceDeEscenaAIr;
	}
}
