// Stand-in for the Unity 4 engine API that the game's scripts call, so that they build and run without Unity:
// plain objects, components and frames, with no rendering, physics, sound or touch. Engine is the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 left { get { return new Vector3( -1, 0, 0 ); } }
		public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
		public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
		public Vector3 normalized { get { float length = Distance( this, zero ); return length > 0 ? this * ( 1 / length ) : zero; } }

		public static float Distance( Vector3 a, Vector3 b )
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt( d.x * d.x + d.y * d.y + d.z * d.z );
		}
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		/// <summary>
		/// Drops trailing zeros and shows at most two decimals, giving (1, 0, -2), where Unity
		/// prints one decimal, (1.0, 0.0, -2.0).
		/// </summary>
		public override string ToString() { return string.Format( "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z ); }
	}

	// No drawing here: a colour is a plain value.
	public struct Color
	{
		/// <summary>
		/// Both fields hold the default value here, so white and yellow are the same; in Unity they
		/// are two different colours.
		/// </summary>
		public static Color white, yellow;
	}

	public static class Mathf
	{
		public static float Abs( float f ) { return Math.Abs( f ); }
	}

	public enum KeyCode { Escape }
	public enum Space { World }

	// A destroyed object equals null and converts to false, as in Unity.
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static void DontDestroyOnLoad( Object target ) { Engine.kept.Add( target ); }
		public static Object FindObjectOfType( Type type ) { return FindObjectsOfType( type ).FirstOrDefault(); }
		public static Object[] FindObjectsOfType( Type type )
		{
			return GameObject.all.Where( g => g.activeInHierarchy ).SelectMany( g => g.components ).Where( type.IsInstanceOfType ).ToArray();
		}

		public static implicit operator bool( Object o ) { return o != null; }
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals( a, b );
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool activeSelf = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add( this );
		}

		public bool activeInHierarchy { get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive( bool value ) { activeSelf = value; }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public static GameObject FindWithTag( string tag ) { return all.FirstOrDefault( g => g.tag == tag && g.activeInHierarchy ); }

		public T AddComponent<T>() where T : Component
		{
			T component = Activator.CreateInstance<T>();
			component.gameObject = this;
			components.Add( component );
			// Only OnEnable runs here, at once, even on an inactive object. Unity calls Awake
			// first and calls neither of them while the object is inactive.
			Engine.Call( component, "OnEnable", null );
			return component;
		}

		// Calls the method, public or not, on each component that has it.
		public void SendMessage( string methodName, object value )
		{
			// A method that no component has is passed over silently here, while Unity's
			// SendMessage by default logs an error when nothing receives it.
			foreach( Component component in components.ToArray() )
				Engine.Call( component, methodName, value );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field: moving a parent leaves its children where they are, while in Unity a
		/// child's world position follows its parent.
		/// </summary>
		public Vector3 position;
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Unity accepts null to unparent and takes the child off its old parent. Here null
				// throws, and the old parent keeps listing the child.
				parentTransform = value;
				value.children.Add( this );
			}
		}
		public int childCount { get { return children.Count; } }

		public Transform GetChild( int index ) { return children[index]; }
		public Transform FindChild( string name ) { return children.FirstOrDefault( c => c.gameObject.name == name ); }
		public void Translate( Vector3 translation, Space relativeTo ) { position += translation; }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if( value != isEnabled )
				{
					isEnabled = value;
					Engine.Call( this, value ? "OnEnable" : "OnDisable", null );
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke( string methodName, float time ) { Engine.invokes.Add( Tuple.Create( this, methodName, Engine.time + time ) ); }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color;
		public Texture2D mainTexture;
	}

	public class Texture2D : Object { }
	public class AudioClip : Object { }
	public class Collider : Component { }

	public class Collision
	{
		public Collider collider;
	}

	// No sound here: playing prints the clip's name.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine( "Music: " + clip.name );
		}
		public void PlayOneShot( AudioClip clip ) { Console.WriteLine( "Sound: " + clip.name ); }
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width, height;
	}

	public static class Input
	{
		internal static KeyCode? down;

		public static bool GetKeyDown( KeyCode key ) { return down == key; }
	}

	public static class Application
	{
		public static int loadedLevel;
		internal static int levelToLoad = -1;

		public static void LoadLevel( int index ) { levelToLoad = index; }
		public static void Quit()
		{
			Console.WriteLine( "Application.Quit" );
			Engine.quit = true;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt( string key ) { return ints.GetValueOrDefault( key ); }
		public static void SetInt( string key, int value ) { ints[key] = value; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine( "Handheld.Vibrate: the phone vibrates" ); }
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
	}

	// Editor drawing: nothing to draw here.
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere( Vector3 center, float radius ) { }
	}

	// The player loop that Unity runs: the host calls Frame, and builds each level's objects through levels.
	public static class Engine
	{
		public static Action<int> levels;
		public static bool quit;
		internal static HashSet<Object> kept = new HashSet<Object>();
		internal static List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		internal static double time;

		// A new start, as a new run of the program would have.
		public static void Reset()
		{
			foreach( GameObject g in GameObject.all.ToArray() )
				Destroy( g );
			kept.Clear();
			invokes.Clear();
			PlayerPrefs.ints.Clear();
			Time.timeScale = AudioListener.volume = 1;
			Application.loadedLevel = 0;
			Application.levelToLoad = -1;
			quit = false;
		}

		/// <summary>
		/// Each frame lasts a fixed 0.02 seconds times timeScale and runs one FixedUpdate pass
		/// before Update. Unity runs FixedUpdate on its own fixed clock and uses the measured frame
		/// time for Update.
		/// </summary>
		public static void Frame( KeyCode? key = null )
		{
			Input.down = key;
			Time.deltaTime = 0.02f * Time.timeScale;
			Start();
			Each( "FixedUpdate" );
			Each( "Update" );
			time += Time.deltaTime;
			foreach( var invoke in invokes.Where( i => i.Item3 <= time ).ToList() )
			{
				invokes.Remove( invoke );
				if( invoke.Item1 )
					Call( invoke.Item1, invoke.Item2, null );
			}
			Input.down = null;
			if( Application.levelToLoad >= 0 )
			{
				int level = Application.loadedLevel = Application.levelToLoad;
				Application.levelToLoad = -1;
				foreach( GameObject g in GameObject.all.Where( g => !kept.Contains( g ) ).ToList() )
					Destroy( g );
				levels( level );
				foreach( GameObject g in GameObject.all.ToList() )
					g.SendMessage( "OnLevelWasLoaded", level );
				Start();
			}
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return GameObject.all.ToList().SelectMany( g => g.components.OfType<MonoBehaviour>().ToList() ).Where( b => b && b.enabled && b.gameObject.activeInHierarchy );
		}

		static void Start()
		{
			foreach( MonoBehaviour b in Running().Where( b => !b.started ) )
			{
				b.started = true;
				Call( b, "Start", null );
			}
		}

		static void Each( string method )
		{
			foreach( MonoBehaviour b in Running().Where( b => b.started ) )
				Call( b, method, null );
		}

		static void Destroy( GameObject g )
		{
			g.SendMessage( "OnDestroy", null );
			g.components.ForEach( c => c.destroyed = true );
			g.destroyed = true;
			GameObject.all.Remove( g );
		}

		internal static void Call( Component component, string method, object value )
		{
			MethodInfo m = component.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( m != null )
				m.Invoke( component, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null );
		}
	}
}
