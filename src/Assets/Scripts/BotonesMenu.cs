/*
 * Handles one menu or in-game button, whose behaviour is chosen by tipo and runs on release. Menu
 * choices store mode, difficulty or skin in the MainManager singleton, then load a scene. Option
 * toggles flip a saved setting and move the Checkmark sprite's depth. Pause and resume swap
 * visibility with _auxGameObject and set Time.timeScale.
 */
using UnityEngine;

public class BotonesMenu : MonoBehaviour
{

	public enum TipoBoton
	{
		S_PLAYER,
		M_PLAYER,
		OPTIONS,
		BACK,
		VIBRATE_OPTIONS,
		VOLUME_OPTIONS,
		PAUSE,
		EASY_DIFFICULT,
		MEDIUM_DIFFICULT,
		HARD_DIFFICULT,
		SKIN1,
		SKIN2,
		SKIN3,
		RESUME,
		RETRY,

	}

	public	TipoBoton	tipo;
	public	MainManager.Scenes	_irAEscena;

	public	GameObject	_auxGameObject;

	// Use this for initialization
	void Start ()
	{
		// Syncs the Checkmark with the saved setting when the button appears: depth -1 when the
		// option is on and 3 when it is off, the same values the toggles use.
		switch(tipo)
		{
		case TipoBoton.VIBRATE_OPTIONS:
			if(Singleton<MainManager>.Instance.getVibration())
				transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = -1;
			else
				transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = 3;
			break;
		case TipoBoton.VOLUME_OPTIONS:
			if(Singleton<MainManager>.Instance.getVolume())
				transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = -1;
			else
				transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = 3;
			break;

		// A retry button with _auxGameObject assigned requests an interstitial ad when it starts.
		// MainManager switches ad network on each such call.
		case TipoBoton.RETRY:
			if( _auxGameObject != null)
				Singleton<MainManager>.Instance.showPubli();
			break;
		}
	}

	/// <summary>
	/// Lets other scripts, such as the back-button handler, fire this button as if it had just been
	/// released.
	/// </summary>
	public void push()
	{
		OnPress(false);
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (!isPressed)
			{
				switch(tipo)
				{
				case TipoBoton.S_PLAYER:
					Singleton<MainManager>.Instance.setModeGame( false );
					Application.LoadLevel ( (int)MainManager.Scenes.eSelectDifficult );
					break;
				case TipoBoton.M_PLAYER:
					Singleton<MainManager>.Instance.setModeGame( true );
					Application.LoadLevel ( (int)MainManager.Scenes.eSelectSkin );
					break;

				case TipoBoton.OPTIONS:
					Application.LoadLevel ( (int)MainManager.Scenes.eSettings );
					break;

				// Time.timeScale is global and survives scene loads, so a paused game (timeScale
				// 0) would stay frozen in the next scene without this reset.
				case TipoBoton.BACK:
					Time.timeScale = 1;
					Application.LoadLevel( (int)_irAEscena );
					break;

				case TipoBoton.RETRY:
					Time.timeScale = 1;
					Application.LoadLevel( (int)_irAEscena );
					break;

				// Difficulty and skin values 1 to 3 are later read by MainManager as 1-based
				// indexes, into its enemy presets and into its _skins array.
				case TipoBoton.EASY_DIFFICULT:
					Singleton<MainManager>.Instance.setDifficult( 1 );
					Application.LoadLevel( (int)_irAEscena );
					break;
				case TipoBoton.MEDIUM_DIFFICULT:
					Singleton<MainManager>.Instance.setDifficult( 2 );
					Application.LoadLevel( (int)_irAEscena );
					break;
				case TipoBoton.HARD_DIFFICULT:
					Singleton<MainManager>.Instance.setDifficult( 3 );
					Application.LoadLevel( (int)_irAEscena );
					break;
				case TipoBoton.SKIN1:
					Singleton<MainManager>.Instance.setSkin( 1 );
					Application.LoadLevel( (int)_irAEscena );
					break;
				case TipoBoton.SKIN2:
					Singleton<MainManager>.Instance.setSkin( 2 );
					Application.LoadLevel( (int)_irAEscena );
					break;
				case TipoBoton.SKIN3:
					Singleton<MainManager>.Instance.setSkin( 3 );
					Application.LoadLevel( (int)_irAEscena );
					break;

				// Each toggle inverts the stored setting, which MainManager writes to PlayerPrefs
				// at once, and sets the Checkmark depth to match the new state.
				case TipoBoton.VIBRATE_OPTIONS:
					if(Singleton<MainManager>.Instance.getVibration())
					{
						transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = 3;
						Singleton<MainManager>.Instance.setVibration(false);
					}
					else
					{
						transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = -1;
						Singleton<MainManager>.Instance.setVibration(true);
					}
					break;
				case TipoBoton.VOLUME_OPTIONS:
					if(Singleton<MainManager>.Instance.getVolume())
					{
						transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = 3;
						Singleton<MainManager>.Instance.setVolume(false);
					}
					else
					{
						transform.FindChild("Checkmark").gameObject.GetComponent<UISprite>().depth = -1;
						Singleton<MainManager>.Instance.setVolume(true);
					}
					break;

				// Resume and Pause mirror each other. Pause freezes time, shows _auxGameObject and
				// hides itself. Resume unfreezes time, hides its parent panel and shows its own
				// _auxGameObject.
				case TipoBoton.RESUME:
					Time.timeScale = 1;
					transform.parent.gameObject.SetActive(false);
					_auxGameObject.SetActive(true);
					break;
				case TipoBoton.PAUSE:
					Time.timeScale = 0;
					_auxGameObject.SetActive(true);
					gameObject.SetActive(false);
					break;
				}	
			}
		}
	}
}
