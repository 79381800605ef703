// Stand-in for the EasyTouch plug-in's drag events: touch is a device, so the host sends each drag through Drag,
// with the touched object and the touch's points on the table (there is no camera here to find them).
using System;
using UnityEngine;

public class Gesture
{
	public GameObject pickObject;
	internal Vector3 point;

	/// <summary>
	/// This ignores z, unlike EasyTouch, which projects through the camera.
	/// </summary>
	public Vector3 GetTouchToWordlPoint( float z ) { return point; }
}

public class EasyTouch
{
	public static event Action<Gesture> On_DragStart, On_Drag, On_DragEnd;

	// A whole drag of pickObject, grabbed at from and let go at to.
	public static void Drag( GameObject pickObject, Vector3 from, Vector3 to )
	{
		Gesture gesture = new Gesture { pickObject = pickObject, point = from };
		On_DragStart?.Invoke( gesture );
		gesture.point = to;
		On_Drag?.Invoke( gesture );
		On_DragEnd?.Invoke( gesture );
	}
}
