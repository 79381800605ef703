/*
 * xUnit tests that play the game through Program.Boot and Program.Run and then check static state:
 * the loaded level, PlayerPrefs, Time.timeScale, the manager's settings and object positions.
 * Console output goes into a StringWriter, so printed lines for vibration, sounds, quitting and
 * ads can be asserted. The engine, PlayerPrefs and Program's fields are all static, so
 * Engine.Reset comes before each boot and the attribute below runs the tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static MainManager.Scenes;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Each test boots the game afresh through the host example and plays it with the host's commands.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this writer holds only the current test's
	/// output.
	/// </summary>
	StringWriter output = new StringWriter();
	MainManager manager { get { return Singleton<MainManager>.Instance; } }
	MainManager.Scenes level { get { return (MainManager.Scenes)Application.loadedLevel; } }
	EnemyAI cpu { get { return Program.mallet2.GetComponent<EnemyAI>(); } }

	void Boot( params string[] commands )
	{
		// Reset clears objects, PlayerPrefs, time scale and level before the output is redirected
		// and the game boots.
		Engine.Reset();
		Console.SetOut( output );
		Program.Boot( 720, 1280 );
		Play( commands );
	}

	/// <summary>
	/// Run reports a refused command as a returned string rather than an exception, so the tests
	/// check state and not replies.
	/// </summary>
	void Play( params string[] commands )
	{
		foreach( string command in commands )
			Program.Run( command );
	}

	string Positions( params GameObject[] objects )
	{
		// Uses the stub's Vector3 format, so (1, 0, -2) is written without decimals.
		return string.Join( " ", objects.Select( g => g.transform.position ) );
	}

	[Fact]
	public void BootWritesTheDefaultsKeepsTheManagerAndOpensTheMenuWithMusic()
	{
		Boot();
		Assert.Equal( eStart, level );
		Assert.Equal( new[] { 1, 1, 1 }, new[] { "_saveData", "_volume", "_vibration" }.Select( PlayerPrefs.GetInt ) );
		Assert.True( manager.getVibration() && manager.getVolume() );
		Assert.True( manager.audio.isPlaying );
		Assert.Equal( manager._menuAudio, manager.audio.clip );
	}

	[Fact]
	public void BootLoadsSavedSettingsInsteadOfTheDefaults()
	{
		Boot( "press OPTIONS", "press VIBRATE_OPTIONS", "press VOLUME_OPTIONS" );
		Assert.Equal( new[] { 1, 0, 0 }, new[] { "_saveData", "_volume", "_vibration" }.Select( PlayerPrefs.GetInt ) );
		Engine.Reset();
		PlayerPrefs.SetInt( "_saveData", 1 );
		// Reset also wiped _volume and _vibration, so after _saveData is set back to 1 they read
		// as missing, that is 0, which is the same as the saved "off".
		Program.Boot( 720, 1280 );
		Assert.False( manager.getVibration() || manager.getVolume() );
		Assert.Equal( 0, AudioListener.volume );
	}

	[Fact]
	public void OnePlayerGameGivesTheCpuItsDifficultyAndNoTouch()
	{
		Boot( "press S_PLAYER" );
		Assert.Equal( eSelectDifficult, level );
		Play( "press HARD_DIFFICULT" );
		Assert.Equal( eSelectSkin, level );
		Play( "press SKIN1" );
		Assert.Equal( eJuego, level );
		// The hard difficulty's default speed, attack distance and attack speed.
		Assert.Equal( new[] { 8f, 4, 9 }, new[] { cpu._defaultSpeed, cpu._attackDistance, cpu._attackSpeed } );
		Assert.False( Program.mallet2.GetComponent<MyFirstTouch>().enabled );
	}

	[Fact]
	public void TwoPlayerGameTurnsTheCpuOffAndBothMalletsFollowTouch()
	{
		Boot( "press M_PLAYER" );
		Assert.Equal( eSelectSkin, level );
		Play( "press SKIN1", "drag 1 1 -2", "drag 2 -1 2" );
		Assert.False( cpu.enabled );
		Assert.Equal( "(1, 0, -2) (-1, 0, 2)", Positions( Program.mallet1, Program.mallet2 ) );
	}

	[Fact]
	public void ChosenSkinShowsOnTheRink()
	{
		Boot( "press M_PLAYER", "press SKIN3" );
		Assert.Equal( manager._skins[2], Program.rink.renderer.material.mainTexture );
	}

	[Fact]
	public void OptionsToggleVibrationAndVolumeWithTheirCheckmarks()
	{
		Boot( "press OPTIONS" );
		Assert.Equal( eSettings, level );
		// With both settings on, the checkmarks have depth -1; turning each one off gives 3.
		Assert.Equal( new[] { -1, -1 }, Program.checkmarks.Select( c => c.depth ) );
		Play( "press VIBRATE_OPTIONS", "press VOLUME_OPTIONS" );
		Assert.Equal( new[] { 3, 3 }, Program.checkmarks.Select( c => c.depth ) );
		Assert.False( manager.getVibration() || manager.getVolume() );
		Assert.Equal( 0, AudioListener.volume );
		// Leaving and reopening the menu builds new checkmarks, so the depths 3 and -1 come from
		// the saved settings: vibration still off, volume back on.
		Play( "press VOLUME_OPTIONS", "press BACK", "press OPTIONS" );
		Assert.Equal( new[] { 3, -1 }, Program.checkmarks.Select( c => c.depth ) );
		Assert.Equal( 1, AudioListener.volume );
	}

	[Fact]
	public void DraggedMalletFollowsTheTouchKeepingWhereItWasGrabbed()
	{
		Boot( "press M_PLAYER", "press SKIN1", "drag 1 2 -3" );
		Assert.Equal( "(2, 0, -3)", Positions( Program.mallet1 ) );
		// Grabbed 0.5 to the right of the mallet's x of 2 and let go at 0.5, so x becomes 0; z had
		// no offset, so -4 is kept.
		EasyTouch.Drag( Program.mallet1, new Vector3( 2.5f, 0, -3 ), new Vector3( 0.5f, 0, -4 ) );
		Assert.Equal( "(0, 0, -4)", Positions( Program.mallet1 ) );
	}

	[Fact]
	public void DragKeepsAnAxisThatWouldLeaveTheHalfAndTheCpuMalletIgnoresTouch()
	{
		// x 7 lies outside -5..5, so only z -3 is applied. Mallet 2 is the CPU's, so its touch is
		// off and its z stays 6.
		Boot( "press S_PLAYER", "press EASY_DIFFICULT", "press SKIN1", "drag 1 7 -3", "drag 2 1 1" );
		Assert.Equal( "(0, 0, -3)", Positions( Program.mallet1 ) );
		Assert.Equal( 6, Program.mallet2.transform.position.z );
	}

	[Fact]
	public void CpuFollowsThePuckOnItsLineAndAttacksAtItsAttackSpeed()
	{
		// The puck in player 1's half leaves the CPU on its line z 6 at the puck's x of 3. Then
		// "puck 3 4" puts the puck 2 away, closer than the hard attack distance of 4.
		Boot( "press S_PLAYER", "press HARD_DIFFICULT", "press SKIN1", "puck 3 -4", "frames 100" );
		Assert.Equal( "(3, 0, 6)", Positions( Program.mallet2 ) );
		Play( "puck 3 4", "frames 1" );
		Assert.Equal( 9, cpu._speed );
		Assert.True( Program.mallet2.transform.position.z < 5 );
	}

	[Fact]
	public void CpuGoesSidewaysAroundAPuckBehindIt()
	{
		// The puck at z 7 lies behind the CPU mallet's z of 6.
		Boot( "press S_PLAYER", "press MEDIUM_DIFFICULT", "press SKIN1", "puck 1 7", "frames 3" );
		Assert.True( Program.mallet2.transform.position.x < 0 );
	}

	[Fact]
	public void GoalScoresVibratesShowsThePictureAndPutsEverythingBack()
	{
		Boot( "press M_PLAYER", "press SKIN1", "drag 1 2 -3", "drag 2 1 2", "puck 1 8", "goal 1" );
		Assert.Equal( "1", Program.goals[0].score.text );
		Assert.Equal( 1, manager.getScorePlayer1() );
		Assert.Contains( "vibrates", output.ToString() );
		Assert.True( Program.goalPicture.activeInHierarchy );
		Assert.Equal( "(0, 0, 0) (0, 0, -6) (0, 0, 6)", Positions( Program.puck, Program.mallet1, Program.mallet2 ) );
	}

	[Fact]
	public void GoalWithVibrationOffDoesNotVibrateAndItsPictureHidesAfterSevenTenths()
	{
		// With time at scale 1, 30 frames plus the goal's own frame make 0.62 s, so the picture is
		// still shown; 10 more frames make 0.82 s, past 0.7 s.
		Boot( "press OPTIONS", "press VIBRATE_OPTIONS", "press BACK", "press M_PLAYER", "press SKIN1", "goal 2", "frames 30" );
		Assert.DoesNotContain( "vibrates", output.ToString() );
		Assert.True( Program.goalPicture.activeInHierarchy );
		Play( "frames 10" );
		Assert.False( Program.goalPicture.activeInHierarchy );
	}

	[Fact]
	public void GoalPastTheMaximumWinsAndRetryPlaysAgainFromNil()
	{
		// Two goals leave the victory panel hidden; the third shows it.
		Boot( "press S_PLAYER", "press EASY_DIFFICULT", "press SKIN1", "goal 1", "goal 1" );
		Assert.False( Program.victoryPanel.activeInHierarchy );
		Play( "goal 1" );
		Assert.True( Program.victoryPanel.activeInHierarchy && !Program.pause.activeInHierarchy );
		Assert.Equal( 0, Time.timeScale );
		Assert.Equal( "Player 1", Program.msgWin.text );
		Assert.Contains( "AdMob: ShowInterstitialAd", output.ToString() );
		Play( "press RETRY" );
		Assert.Equal( "0 0 0 0 1", string.Join( " ", Program.goals[0].score.text, Program.goals[1].score.text, manager.getScorePlayer1(), manager.getScorePlayer2(), Time.timeScale ) );
	}

	[Fact]
	public void WinnerReadsCpuInAOnePlayerGameAndPlayer2InATwoPlayerGame()
	{
		Boot( "press S_PLAYER", "press EASY_DIFFICULT", "press SKIN1", "goal 2", "goal 2", "goal 2" );
		Assert.Equal( "CPU", Program.msgWin.text );
		// BACK on the victory panel leads to the main menu, from which a two-player game is
		// started.
		Play( "press BACK", "press M_PLAYER", "press SKIN1", "goal 2", "goal 2", "goal 2" );
		Assert.Equal( "Player 2", Program.msgWin.text );
	}

	[Fact]
	public void PauseStopsTimeResumeRunsItAndBackLeavesWithTimeRunning()
	{
		Boot( "press M_PLAYER", "press SKIN1", "press PAUSE" );
		Assert.Equal( 0, Time.timeScale );
		Assert.True( Program.pausePanel.activeInHierarchy && !Program.pause.activeInHierarchy );
		Play( "press RESUME" );
		Assert.Equal( 1, Time.timeScale );
		Assert.True( Program.pause.activeInHierarchy && !Program.pausePanel.activeInHierarchy );
		Play( "press PAUSE", "press BACK" );
		Assert.Equal( eStart, level );
		Assert.Equal( 1, Time.timeScale );
	}

	[Fact]
	public void BackKeyGoesToItsLevelAndQuitsFromTheMainMenu()
	{
		// Back on the settings menu returns to the main menu; back again prints Application.Quit
		// and sets Engine.quit.
		Boot( "press OPTIONS", "back" );
		Assert.Equal( eStart, level );
		Play( "back" );
		Assert.Contains( "Application.Quit", output.ToString() );
	}

	[Fact]
	public void BackKeyInTheGamePausesThenGoesToTheMainMenu()
	{
		Boot( "press M_PLAYER", "press SKIN1", "back" );
		Assert.True( Program.pausePanel.activeInHierarchy );
		Assert.Equal( 0, Time.timeScale );
		Play( "back" );
		Assert.Equal( eStart, level );
		Assert.Equal( 1, Time.timeScale );
	}

	[Fact]
	public void PuckStrikingTheRinkLightsItForTwoTenthsWithItsSound()
	{
		// The hit command runs one frame itself, so 9 frames, 0.18 s, have passed and the rink is
		// still lit; 2 more make 0.22 s.
		Boot( "press M_PLAYER", "press SKIN1", "hit", "frames 8" );
		Assert.True( Program.glowOn.activeInHierarchy );
		Assert.Contains( "Sound: rink sound", output.ToString() );
		Play( "frames 2" );
		Assert.False( Program.glowOn.activeInHierarchy );
	}

	[Fact]
	public void SomethingElseStrikingTheRinkLightsNothing()
	{
		Boot( "press M_PLAYER", "press SKIN1" );
		// A mallet's collider, not the puck's.
		Program.rink.SendMessage( "OnCollisionEnter", new Collision { collider = Program.mallet1.GetComponent<Collider>() } );
		Assert.False( Program.glowOn.activeInHierarchy );
	}

	[Fact]
	public void BordersArePlacedFromTheScreenRatio()
	{
		Engine.Reset();
		Program.Boot( 720, 1440 );
		Play( "press M_PLAYER", "press SKIN1" );
		BorderSeparation[] borders = Object.FindObjectsOfType( typeof(BorderSeparation) ).Cast<BorderSeparation>().ToArray();
		// The last argument compares to two decimal places.
		Assert.Equal( -5.98f, borders.Single( b => b._leftBorder ).transform.position.x, 2 );
		Assert.Equal( 5.53f, borders.Single( b => !b._leftBorder ).transform.position.x, 2 );
	}

	[Fact]
	public void MusicIsFullInTheMenusAndLowInTheGameAndTheSettingsShowAdsInTurn()
	{
		Boot( "press OPTIONS", "press BACK", "press OPTIONS" );
		// (?s) lets . cross line ends: the AdMob show comes on the first visit to the settings and
		// the Chartboost show on the second.
		Assert.Matches( "(?s)AdMob: Show.*Chartboost: show", output.ToString() );
		Play( "press BACK", "press M_PLAYER", "press SKIN1" );
		Assert.Equal( 0.2f, manager.audio.volume );
		Play( "press PAUSE", "press BACK" );
		Assert.Equal( 1, manager.audio.volume );
	}
}
