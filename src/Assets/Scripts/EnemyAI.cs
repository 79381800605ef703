/*
 * Steers the CPU paddle each physics step. While the puck's z lies between vertexDownLeft and
 * vertexUpRight, a timer accumulates. The paddle attacks when the puck is within _attackDistance
 * or the timer reaches 2. Otherwise it tracks the puck's x along its starting line. setProperties
 * supplies the speeds, and Start keeps the _speed it finds as _defaultSpeed.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour 
{

	public enum States
	{
		defend,
		attack
	}

	Transform _puck;
	Vector3 _puckPositionPrevia;
	public Transform vertexDownLeft;
	public Transform vertexUpRight;
	public Vector3 _initialPosition;
	public Vector3 _auxVector3;
	public Vector3 _auxVector3aux;
	Transform _transform;

	public float _defaultSpeed;

	public float _timeStamp;

	public float _speed;

	public float _attackDistance;
	public float _attackSpeed;
	
	void Start () 
	{
		_puck = GameObject.FindWithTag ("Puck").transform;
		_transform = transform;
		_initialPosition = new Vector3 ( 0, 0, _transform.position.z );
		_defaultSpeed = _speed;
	}
	
	void FixedUpdate () 
	{
		if ( isInLimitsZ( _puck.transform.position ) )
		{
			// The timer runs at full rate when the puck moved under 0.05 units since the last
			// step, and at half rate otherwise. A stalled puck in the zone therefore triggers an
			// attack after 2 seconds, a moving one after 4.
			if( Vector3.Distance ( _puck.position, _puckPositionPrevia ) < 0.05f )
			{
				_timeStamp += Time.deltaTime;
			}
			else
			{
				_timeStamp += Time.deltaTime*0.5f;
			}
			if( Mathf.Abs(Vector3.Distance ( _puck.position, _transform.position )) < _attackDistance || _timeStamp >= 2 )
			{
				_auxVector3 = new Vector3( _puck.transform.position.x, _transform.position.y, _puck.transform.position.z );
				_auxVector3aux = Vector3.zero;
				// When the paddle is behind the puck on z, the target is 3 units from the puck
				// toward the paddle's x side, so the paddle swings around it. Otherwise the paddle
				// aims 5 units past the puck.
				if( _transform.position.z < _puck.position.z )
				{
					if( _transform.position.x < _puck.position.x )
					{
						_auxVector3aux = Vector3.left + Vector3.up;
						_auxVector3aux *= 3f;
					}
					else
					{
						_auxVector3aux = Vector3.right + Vector3.up;
						_auxVector3aux *= 3f;
					}
				}
				else
				{
					_auxVector3aux = (_auxVector3 - _transform.position).normalized * 5f;
				}
				_auxVector3 += _auxVector3aux;
				_speed = _attackSpeed;
			}
			else
			{
				// Outside an attack, the target is the starting line (x 0, own z) under the puck,
				// chased at 1.5 times the default speed.
				_auxVector3 = _initialPosition + Vector3.right*_puck.position.x;
				_speed = _defaultSpeed * 1.5f;
			}

		}
		else
		{
			_timeStamp = 0;
			_auxVector3 = _initialPosition + Vector3.right*_puck.position.x;// Ajusto al valor del puck
			_speed = _defaultSpeed;
		}

		// The step is proportional to the remaining distance, so the paddle slows near the target.
		// The y component is zeroed. For example, 2 units at speed 6 in a 0.02 s step moves 0.24.
		Vector3 dirMove = (_auxVector3-_transform.position) * _speed * Time.deltaTime ;
		dirMove = new Vector3( dirMove.x, 0, dirMove.z);
		_transform.Translate(dirMove, Space.World); 
		_puckPositionPrevia = _puck.position;
	}
	bool isInLimitsX( Vector3 vec )
	{
		return vec.x > vertexDownLeft.position.x && vec.x < vertexUpRight.position.x;
	}
	bool isInLimitsZ( Vector3 vec )
	{
		return vec.z > vertexDownLeft.position.z && vec.z < vertexUpRight.position.z;
	}

	public void setProperties( float speed, float attackDistance, float attackSpeed )
	{
		Debug.Log ( "seteando el enemigo a: Sp "+speed+" .atD "+attackDistance+" .atA "+attackSpeed );
		_speed = speed;
		_attackDistance = attackDistance;
		_attackSpeed = attackSpeed;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(vertexDownLeft.position, 0.10f);
		Gizmos.DrawSphere(vertexUpRight.position, 0.10f);
	}
}
