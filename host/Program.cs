// Example host: does Unity's part for the game's scripts, on the stand-ins in stubs/. It builds each level's
// objects as the game's scenes would hold them, runs frames, and turns typed commands into presses, drags,
// key presses and collisions, printing after each one a line of what a player would see.
using System;
using System.Linq;
using UnityEngine;
using static BotonesMenu.TipoBoton;
using static GoalScript.goalPlayer;
using static MainManager.Scenes;
using Object = UnityEngine.Object;

/// <summary>
/// Holds the current level's objects in static fields so that Run, Status and the tests can reach
/// them. Each time a level is built they are set again. After a level change they still point at
/// destroyed objects, which test as false; Run and Status check this to tell whether a game is on.
/// </summary>
public static class Program
{
	public static GameObject puck, mallet1, mallet2, rink, glowOn, pause, pausePanel, victoryPanel, goalPicture;
	public static GoalScript[] goals = new GoalScript[2];
	public static UISprite[] checkmarks = new UISprite[2];
	public static UILabel msgWin;

	public static void Main( string[] args )
	{
		// Both sizes are read only when at least two arguments are given, so a single argument is
		// ignored and the screen is 720 by 1280. A bad number throws here, before the loop can
		// catch anything.
		Boot( args.Length > 1 ? int.Parse( args[0] ) : 720, args.Length > 1 ? int.Parse( args[1] ) : 1280 );
		Console.WriteLine( Status() );
		string line;
		// Ends at the end of input, or once Application.Quit has set Engine.quit during the
		// previous command.
		while( !Engine.quit && ( line = Console.ReadLine() ) != null )
		{
			try
			{
				// Any exception from a command, such as a bad number or too few words for drag, is
				// printed, and the loop reads the next line.
				Console.WriteLine( Run( line ) );
			}
			catch( Exception e )
			{
				Console.WriteLine( "cannot run \"" + line + "\": " + e.Message );
			}
		}
	}

	// Level 0 holds the MainManager; after its first frame the game's first scene loads the main menu.
	public static void Boot( int width, int height )
	{
		Screen.width = width;
		Screen.height = height;
		// Every later level is built through this callback when Frame acts on a LoadLevel, so it
		// has to be set before the first load.
		Engine.levels = Build;
		Build( 0 );
		Engine.Frame();
		// LoadLevel only records eStart. The second Frame destroys every object that was not kept,
		// builds the main menu and starts it.
		Application.LoadLevel( (int)eStart );
		Engine.Frame();
	}

	public static string Run( string line )
	{
		// The appended empty word lets a one-word command read w[1] as "" instead of failing. For
		// example, "press" alone gives [press, ""], which matches no button and answers "no
		// button is shown".
		string[] w = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries ).Append( "" ).ToArray();
		// Once the game is left, its puck is destroyed and tests false, so game commands are
		// refused instead of reaching destroyed objects.
		if( !puck && "drag puck goal hit".Split( ' ' ).Contains( w[0] ) )
			return "not in the game";
		switch( w[0] )
		{
		case "press":
			// Only components on active objects are found, so a button inside a hidden panel
			// cannot be pressed; RESUME, for example, cannot be pressed until PAUSE shows its
			// panel. The first button whose TipoBoton name matches wins.
			BotonesMenu button = Object.FindObjectsOfType( typeof(BotonesMenu) ).Cast<BotonesMenu>().FirstOrDefault( b => b.tipo.ToString() == w[1] );
			if( button == null )
				return "no " + w[1] + " button is shown";
			// false is the release that NGUI sends when a finger lifts.
			button.gameObject.SendMessage( "OnPress", false );
			break;
		case "back":
			Engine.Frame( KeyCode.Escape );
			return Status();
		case "drag":
			// Any word but 1 picks mallet 2.
			GameObject mallet = w[1] == "1" ? mallet1 : mallet2;
			Vector3 from = mallet.transform.position;
			// The drag grabs the mallet at its own position and keeps its height, so the touch
			// asks for x, z exactly as typed.
			EasyTouch.Drag( mallet, from, new Vector3( float.Parse( w[2] ), from.y, float.Parse( w[3] ) ) );
			break;
		case "puck":
			// Moves the puck without running a frame, so the status shows the new place at once;
			// "puck 3 -4" gives (3, 0, -4).
			puck.transform.position = new Vector3( float.Parse( w[1] ), 0, float.Parse( w[2] ) );
			return Status();
		case "frames":
			for( int i = int.Parse( w[1] ); i > 0; i-- )
				Engine.Frame();
			return Status();
		case "goal":
			// "goal 1" goes to goals[0] and "goal 2" to goals[1]. Any other number throws, and
			// Main reports it.
			goals[int.Parse( w[1] ) - 1].gameObject.SendMessage( "OnTriggerEnter", puck.GetComponent<Collider>() );
			break;
		case "hit":
			rink.SendMessage( "OnCollisionEnter", new Collision { collider = puck.GetComponent<Collider>() } );
			break;
		default:
			return "unknown command: " + line;
		}
		// One frame after each action lets Start, Update, due Invokes and any level load requested
		// by the action run before the status is read.
		Engine.Frame();
		return Status();
	}

	public static string Status()
	{
		MainManager m = Singleton<MainManager>.Instance;
		string s = (MainManager.Scenes)Application.loadedLevel + ":";
		if( puck )
		{
			// Only the active ones are listed, by name, in this fixed order.
			GameObject[] shown = { pause, pausePanel, victoryPanel, goalPicture, glowOn };
			s += " score " + goals[0].score.text + "-" + goals[1].score.text + ", puck " + puck.transform.position + ", mallets " + mallet1.transform.position
				+ " " + mallet2.transform.position + ", time " + Time.timeScale + ", shown: " + string.Join( ", ", shown.Where( g => g.activeInHierarchy ).Select( g => g.name ) )
				+ ", MsgWin \"" + msgWin.text + "\"";
		}
		else
		{
			s += " " + ( m.getModeGame() ? "2" : "1" ) + " player(s), difficulty " + m.getDifficult() + ", skin " + m.getSkin() + ", vibration " + m.getVibration()
				+ ", volume " + m.getVolume() + ", listener " + AudioListener.volume;
			// The checkmarks exist only while the settings level is loaded. Before it is first
			// built they are null, and after it is left they are destroyed, so this part is left
			// out.
			if( checkmarks[0] )
				s += ", checkmarks " + checkmarks[0].depth + " " + checkmarks[1].depth;
		}
		// The manager's own AudioSource, which carries the music.
		return s + ", music " + m.audio.volume;
	}

	static GameObject Make( string name, GameObject parent = null, string tag = "Untagged" )
	{
		GameObject g = new GameObject( name );
		g.tag = tag;
		// Without a parent the object stays a root, and its activity depends only on itself.
		if( parent )
			g.transform.parent = parent.transform;
		return g;
	}

	static Transform Point( float x, float z )
	{
		// A bare object used only for its position, as a corner of a limit or a place to reset to.
		GameObject g = Make( "point" );
		g.transform.position = new Vector3( x, 0, z );
		return g.transform;
	}

	static BotonesMenu Button( BotonesMenu.TipoBoton tipo, MainManager.Scenes to = eNone, GameObject parent = null )
	{
		// The object is named after its TipoBoton, the same name that the press command matches.
		BotonesMenu b = Make( tipo.ToString(), parent ).AddComponent<BotonesMenu>();
		b.tipo = tipo;
		b._irAEscena = to;
		return b;
	}

	// A menu's buttons going to the level to, with BACK and the back key going to the main menu.
	static BotonesMenu[] Menu( MainManager.Scenes to, params BotonesMenu.TipoBoton[] buttons )
	{
		Button( BACK, eStart );
		Make( "back key" ).AddComponent<AndroidBackButton>()._indiceDeEscenaAIr = eStart;
		// The buttons come back in the order given; the settings menu relies on this to pair its
		// checkmarks.
		return buttons.Select( tipo => Button( tipo, to ) ).ToArray();
	}

	// A mallet in its group, limited to the half between the z of minZ and maxZ.
	static GameObject Mallet( string name, float z, float minZ, float maxZ )
	{
		// The mallet is a child of its own group object; the goals are later handed this group.
		GameObject g = Make( name, Make( "group of " + name ) );
		g.transform.position = new Vector3( 0, 0, z );
		g.AddComponent<Rigidbody>();
		g.AddComponent<Renderer>();
		g.AddComponent<Collider>();
		MyFirstTouch touch = g.AddComponent<MyFirstTouch>();
		// The puck must exist before any mallet is made; BuildGame creates it first.
		touch.puck = puck.transform;
		// The corners of the allowed rectangle. Mallet 1, for example, gets (-5, -9) and (5, 0).
		touch.vertexDownLeft = Point( -5, minZ );
		touch.vertexUpRight = Point( 5, maxZ );
		return g;
	}

	static void Build( int level )
	{
		switch( (MainManager.Scenes)level )
		{
		case eNone:
			GameObject manager = Make( "MainManager" );
			manager.AddComponent<AudioSource>();
			MainManager m = manager.AddComponent<MainManager>();
			m._menuAudio = new AudioClip { name = "menu music" };
			m._gameAudio = new AudioClip { name = "game music" };
			// Three skins; SKIN3 is expected to give _skins[2].
			m._skins = new[] { new Texture2D { name = "skin 1" }, new Texture2D { name = "skin 2" }, new Texture2D { name = "skin 3" } };
			break;
		case eStart:
			Button( S_PLAYER );
			Button( M_PLAYER );
			Button( OPTIONS );
			// Unlike the other levels, the main menu's back key is given eNone; the tests expect
			// back here to quit.
			Make( "back key" ).AddComponent<AndroidBackButton>()._indiceDeEscenaAIr = eNone;
			break;
		case eSelectDifficult:
			Menu( eSelectSkin, EASY_DIFFICULT, MEDIUM_DIFFICULT, HARD_DIFFICULT );
			break;
		case eSelectSkin:
			Menu( eJuego, SKIN1, SKIN2, SKIN3 );
			break;
		case eSettings:
			// Each options button gets a child Checkmark sprite: checkmarks[0] belongs to
			// vibration and checkmarks[1] to volume.
			checkmarks = Menu( eNone, VIBRATE_OPTIONS, VOLUME_OPTIONS ).Select( b => Make( "Checkmark", b.gameObject ).AddComponent<UISprite>() ).ToArray();
			break;
		case eJuego:
			BuildGame();
			break;
		}
	}

	// The table spans x from -5 to 5 and z from -9 to 9: player 1 holds z < 0, player 2 (or the CPU) z > 0.
	static void BuildGame()
	{
		rink = Make( "rink", null, "Pista" );
		rink.AddComponent<Renderer>();
		rink.AddComponent<AudioSource>().clip = new AudioClip { name = "rink sound" };
		rink.AddComponent<GlowDetection>();
		// This child's activity is what the status reports as lit ("pista On").
		glowOn = Make( "pista On", rink );
		Make( "pista Off", rink );
		Make( "left border" ).AddComponent<BorderSeparation>();
		Make( "right border" ).AddComponent<BorderSeparation>()._leftBorder = false;
		puck = Make( "puck", null, "Puck" );
		puck.AddComponent<Collider>();
		puck.AddComponent<Rigidbody>();
		// The mallets start at z -6 and z 6, the same places the goals reset their groups to.
		mallet1 = Mallet( "mallet 1", -6, -9, 0 );
		mallet2 = Mallet( "mallet 2", 6, 0, 9 );
		mallet2.tag = "Player2";
		EnemyAI ai = mallet2.AddComponent<EnemyAI>();
		// The CPU gets the same corners as mallet 2's touch, so it keeps to the same half.
		ai.vertexDownLeft = mallet2.GetComponent<MyFirstTouch>().vertexDownLeft;
		ai.vertexUpRight = mallet2.GetComponent<MyFirstTouch>().vertexUpRight;

		pause = Button( PAUSE ).gameObject;
		pause.tag = "Pause";
		pausePanel = Make( "pause panel" );
		// Linked both ways: PAUSE is given the panel, and RESUME is given the PAUSE button.
		pause.GetComponent<BotonesMenu>()._auxGameObject = pausePanel;
		Button( RESUME, eNone, pausePanel )._auxGameObject = pause;
		Button( BACK, eStart, pausePanel );
		// Panels are hidden only after their children are made, so their buttons cannot be found
		// until a panel is shown.
		pausePanel.SetActive( false );
		victoryPanel = Make( "victory panel" );
		msgWin = Make( "MsgWin", victoryPanel, "MsgWin" ).AddComponent<UILabel>();
		Button( RETRY, eJuego, victoryPanel )._auxGameObject = victoryPanel;
		Button( BACK, eStart, victoryPanel );
		victoryPanel.SetActive( false );
		goalPicture = Make( "goal picture" );
		goalPicture.SetActive( false );
		Make( "back key" ).AddComponent<AndroidBackButton>()._indiceDeEscenaAIr = eJuego;

		foreach( GoalScript.goalPlayer player in new[] { Player1, Player2 } )
		{
			// Each goal is stored at the index its goalPlayer value casts to. Run's "goal n" uses
			// index n - 1.
			GoalScript goal = goals[(int)player] = Make( "goal of " + player ).AddComponent<GoalScript>();
			goal._player = player;
			goal.score = Make( "score of " + player ).AddComponent<UILabel>();
			goal.score.text = "0";
			// Both goals share the reset places: the puck at (0, 0), player 1's group at (0, -6)
			// and the enemy group at (0, 6).
			goal.start = Point( 0, 0 );
			goal.startPlayer = Point( 0, -6 );
			goal.player = mallet1.transform.parent;
			goal.startEnemy = Point( 0, 6 );
			goal.enemy = mallet2.transform.parent;
			goal._victoryPanel = victoryPanel;
			goal.goalTexture = goalPicture.transform;
		}
	}
}
