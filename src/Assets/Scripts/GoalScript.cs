/*
 * Scores a goal when the puck enters this trigger. It vibrates if enabled and shows goalTexture
 * for 0.7 seconds. It increments both the label and MainManager's score for _player, then returns
 * the puck and the paddles to their start points. When the label count exceeds _maxGoals, time
 * freezes, the pause button hides and the victory panel names the winner.
 */
using UnityEngine;

public class GoalScript : MonoBehaviour 
{
	public UILabel score;
	public Transform start;
	public Transform startPlayer;
	public Transform player;
	public Transform startEnemy;
	public Transform enemy;
	public enum goalPlayer
	{
		Player1,
		Player2
	};
	public Transform easyTouch;

	public GameObject _victoryPanel;
	public Transform goalTexture;


	public GoalScript.goalPlayer _player;

	void OnTriggerEnter( Collider other)
	{
		if (other.gameObject.tag == "Puck") 
		{
			if(Singleton<MainManager>.Instance.getVibration())
				Handheld.Vibrate();

			goalTexture.gameObject.SetActive( true );

			// The new count comes from parsing the label, so its text must stay an integer.
			int goals = int.Parse(score.text) + 1;
			if( _player == GoalScript.goalPlayer.Player1 )
			{
				Singleton<MainManager>.Instance.addScorePlayer1();
			}
			else
			{
				Singleton<MainManager>.Instance.addScorePlayer2();
			}
			score.text = goals.ToString();
			other.gameObject.rigidbody.velocity = Vector3.zero;
			other.gameObject.rigidbody.angularVelocity = Vector3.zero;
			other.gameObject.transform.position = start.position;
			// The enemy child at the same index is reset too, so enemy needs at least as many
			// children as player.
			for( int i = 0; i !=  player.transform.childCount; i++)
			{
				player.transform.GetChild(i).rigidbody.velocity = Vector3.zero;
				player.transform.GetChild(i).rigidbody.angularVelocity = Vector3.zero;
				player.transform.GetChild(i).position = startPlayer.position;
				enemy.transform.GetChild(i).position = startEnemy.position;
			}
			Invoke ( "hiddenGoalTexture", 0.7f );
			// With the default _maxGoals of 2, the match ends on a side's third goal.
			if( goals > Singleton<MainManager>.Instance._maxGoals )
			{
				_victoryPanel.SetActive( true );
				Time.timeScale = 0;
				GameObject.FindWithTag("Pause").SetActive(false);
				// If Player 1 did not lead, the winner shows as "Player 2" in two-player mode and
				// "CPU" otherwise.
				if(Singleton<MainManager>.Instance.getScorePlayer1() > Singleton<MainManager>.Instance.getScorePlayer2())
				{
					GameObject.FindWithTag("MsgWin").GetComponent<UILabel>().text = "Player 1";
				}
				else
				{
					if(Singleton<MainManager>.Instance.getModeGame())
						GameObject.FindWithTag("MsgWin").GetComponent<UILabel>().text = "Player 2";
					else	
						GameObject.FindWithTag("MsgWin").GetComponent<UILabel>().text = "CPU";
				}
			}
		}
	}

	void hiddenGoalTexture()
	{
		goalTexture.gameObject.SetActive(false);
	}
}
