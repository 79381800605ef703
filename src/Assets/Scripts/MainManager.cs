/*
 * Holds game-wide state through Singleton<MainManager>.Instance: game mode, difficulty, skin,
 * scores, and the volume and vibration settings kept in PlayerPrefs. Start keeps the object across
 * scene loads, restores settings and builds three enemy presets. OnLevelWasLoaded then handles
 * music and ads, and in the game scene sets up scores, the CPU paddle and the table skin. The
 * Scenes values are used as build indexes.
 */
using UnityEngine;

public class MainManager : Singleton<MainManager>
{
	public struct TEnemy
	{
		public float speed;
		public float attackDistance;
		public float attackSpeed;
	}

	public	TEnemy[]		_enemies;
	public Texture2D[]		_skins;
	
	public 	enum Scenes
	{
		eNone,
		eStart,
		eSelectDifficult,
		eSelectSkin,
		eSettings,
		eJuego,
	}
	public int		_maxGoals = 2;
	private	bool 	_saveData;
	private bool	_modeGame;
	public int		_scorePlayer1;
	public int		_scorePlayer2;
	/*
	 * Opciones:
	 * - Volumen
	 * - Vibracion
		*/
	private bool 	_volume = true;
	private bool 	_vibration = true;
	private	int		_difficult = 1;
	private	int		_skin = 1;
	private bool	_publi = true;

	public AudioClip	_menuAudio;
	public AudioClip	_gameAudio;

	private bool		chartboost = false;

	void Start ()
	{
		DontDestroyOnLoad( gameObject );
		loadData();
		// On first run PlayerPrefs returns 0 for the missing keys, so _saveData is false and both
		// settings are written as on.
		if(	!_saveData )
		{
			resetSaveData();
		}
		setVolume( _volume );
		// Indexed by difficulty - 1, giving speed, attack distance and attack speed: easy 6/2/7,
		// medium 7/3/8, hard 8/4/9.
		_enemies = new TEnemy[3];
		_enemies[0].speed				= 6;
		_enemies[0].attackDistance		= 2;
		_enemies[0].attackSpeed			= 7;
		_enemies[1].speed				= 7;
		_enemies[1].attackDistance		= 3;
		_enemies[1].attackSpeed			= 8;
		_enemies[2].speed				= 8;
		_enemies[2].attackDistance		= 4;
		_enemies[2].attackSpeed			= 9;
	}

	public void setModeGame( bool modeGame )
	{
		_modeGame = modeGame;
	}
	public bool getModeGame()
	{
		return _modeGame;
	}

	public int getScorePlayer1()
	{
		return _scorePlayer1;
	}
	public int getScorePlayer2()
	{
		return _scorePlayer2;
	}
	public void addScorePlayer1()
	{
		_scorePlayer1++;
	}
	public void addScorePlayer2()
	{
		_scorePlayer2++;
	}
	public int getMaxScore()
	{
		return _maxGoals;
	}
	
	public void setDifficult( int difficult )
	{
		_difficult = difficult;
	}
	public int getDifficult()
	{
		return _difficult;
	}
	public void setSkin( int skin )
	{
		_skin = skin;
	}
	public int getSkin()
	{
		return _skin;
	}
	
	public void setVibration( bool vibration )
	{
		_vibration = vibration;
		saveData();
	}
	public bool getVibration()
	{
		return _vibration;
	}
	public void changeVibration()
	{
		setVibration (!_vibration);
	}
	
	public void setVolume( bool volume )
	{
		_volume = volume;
		if( !_volume)
		{
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
		saveData();
	}
	public bool getVolume()
	{
		return _volume;
	}
	public void changeVolume()
	{
		setVolume (!_volume);
	}

	////guardado y carga de parametros////
	public void loadData()
	{
		_saveData = PlayerPrefs.GetInt("_saveData") == 0 ? false : true;

		_volume = PlayerPrefs.GetInt("_volume") == 0 ? false : true;
		_vibration = PlayerPrefs.GetInt("_vibration") == 0 ? false : true;

	}
	
	public void saveData()
	{
		PlayerPrefs.SetInt("_volume", _volume ? 1 : 0);
		PlayerPrefs.SetInt("_vibration", _vibration ? 1 : 0);
		PlayerPrefs.SetInt("_saveData", 1);
	}
	public void resetSaveData()
	{
		PlayerPrefs.SetInt("_vibration", 1);
		PlayerPrefs.SetInt("_volume", 1);		
		PlayerPrefs.SetInt("_saveData", 1);

		_saveData = true;
		_volume = true;
		_vibration = true;
		saveData();		
	}
	///////////////////////////////////////
	
	void OnLevelWasLoaded( int level )
	{
		// level is the build index cast to Scenes, so the build order must match the enum.
		switch( (Scenes)level )
		{
		case Scenes.eNone:
			break;
		case Scenes.eStart:
			putAudio();
			if( !_publi )
			{
				_publi = true;
			}
			break;
		case Scenes.eSettings:
			showPubli();
			putAudio();
			break;
		case Scenes.eJuego:
			_scorePlayer1 = 0;
			_scorePlayer2 = 0;
			// In two-player mode the Player2 paddle keeps touch control and its AI is disabled.
			// Otherwise changeIADifficult disables touch and applies the AI preset.
			if( _modeGame )
			{
				GameObject.FindWithTag("Player2").GetComponent<EnemyAI>().enabled = false;
			}
			else
			{
				changeIADifficult();
			}

			// Skin 1 to 3 selects _skins[0] to [2]. Music drops to 0.2 during play, and putAudio
			// raises it back to 1 in menus.
			GameObject.FindWithTag("Pista").renderer.material.mainTexture = _skins[_skin - 1];
			audio.volume = 0.2f;
			break;
		default:
			putAudio();
			break;
		}
	}

	/// <summary>
	/// The menu clip starts only when nothing is playing. If music is already playing, as when
	/// returning from a match, it keeps playing at full volume.
	/// </summary>
	void putAudio()
	{
		if(audio && !audio.isPlaying)
		{
			audio.clip = _menuAudio;
			audio.Play();
		}
		else
		{
			audio.volume = 1; 
		}
	}
	
	void changeIADifficult()
	{
		GameObject auxGameObject;
		auxGameObject = GameObject.FindWithTag("Player2");
		auxGameObject.GetComponent<MyFirstTouch>().enabled = false;
		auxGameObject.GetComponent<EnemyAI>().setProperties( _enemies[_difficult-1].speed, _enemies[_difficult-1].attackDistance, _enemies[_difficult-1].attackSpeed );
	}
	
	/// <summary>
	/// Alternates ad networks on each call: AdMob first, then Chartboost, then AdMob again.
	/// </summary>
	public void showPubli()
	{
		if(!chartboost) {
			AdmobAd.Instance().LoadInterstitialAd();
			AdmobAd.Instance().ShowInterstitialAd();
		}
		else
		{
			Chartboost.CBBinding.cacheInterstitial( "default" );
			Chartboost.CBBinding.showInterstitial ("default");
		}
		

		chartboost = !chartboost;
	}
}
