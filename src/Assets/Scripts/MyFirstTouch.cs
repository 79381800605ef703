/*
 * Lets a player drag a paddle with EasyTouch. Drag start records the offset between the touch's
 * world point and the paddle, and each drag places the paddle at the touch point minus that
 * offset. Any axis that would leave the rectangle spanned by vertexDownLeft and vertexUpRight
 * keeps its current value. The rigidbody's velocity is zeroed in Update, FixedUpdate and the drag
 * handlers.
 */
using UnityEngine;

public class MyFirstTouch : MonoBehaviour 
{
	private Vector3 deltaPosition;
	public Transform puck;
	public float maxDistanceBetweenPuckAndStick;

	public Transform vertexDownLeft;
	public Transform vertexUpRight;

	private bool resetVelocity = true;

	/// <summary>
	/// Event handlers live only while the component is enabled, so disabling it, as MainManager
	/// does for the CPU paddle, stops all drag handling.
	/// </summary>
	void OnEnable()
	{
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
	}
	
	void OnDisable(){
		UnsubscribeEvent();
	}
	
	void OnDestroy(){
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}

	void Start () 
	{
		
	}
	void FixedUpdate () 
	{
		gameObject.rigidbody.velocity = Vector3.zero;
	}

	void Update () 
	{
		gameObject.rigidbody.velocity = Vector3.zero;
	}

	void On_DragStart(Gesture gesture)
	{
		if (gesture.pickObject == gameObject) 
		{   
			Vector3 pos = gesture.GetTouchToWordlPoint(22);
			deltaPosition = pos - gameObject.transform.position; 
		}
	}
	
	void On_Drag(Gesture gesture)  
	{   
		if (gesture.pickObject == gameObject) 
		{   
			gameObject.rigidbody.velocity = Vector3.zero;
			Vector3 pos = gesture.GetTouchToWordlPoint(22);
			Vector3 dest = pos - deltaPosition;
			// Each axis is checked on its own, so at an edge the paddle still slides along it. For
			// example, a point past the right limit keeps the current x but takes the new z.
			if( !isInLimitsX( dest) )
				dest.x = gameObject.transform.position.x;
			if( !isInLimitsZ( dest) )
				dest.z = gameObject.transform.position.z;
			gameObject.transform.position = dest;
			gameObject.rigidbody.velocity = Vector3.zero;
		}
	}
	
	void On_DragEnd(Gesture gesture)
	{
		if (gesture.pickObject == gameObject)
		{
			gameObject.rigidbody.velocity = Vector3.zero;

			gameObject.renderer.material.color = Color.white;
		}
	}

	bool isInLimitsX( Vector3 vec )
	{
		return vec.x > vertexDownLeft.position.x && vec.x < vertexUpRight.position.x;
	}
	bool isInLimitsZ( Vector3 vec )
	{
		return vec.z > vertexDownLeft.position.z && vec.z < vertexUpRight.position.z;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(vertexDownLeft.position, 0.10f);
		Gizmos.DrawSphere(vertexUpRight.position, 0.10f);
	}
}
