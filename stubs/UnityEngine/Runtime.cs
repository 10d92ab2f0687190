/*
 * Stand-in for the rest of the Unity API the scripts use: Time, Input, Application, Debug, Gizmos,
 * Animation, AudioSource, Renderer, Material and TextMesh. Nothing is drawn or heard: animation and
 * audio only keep time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float deltaTimeOfFrame;
		internal static bool inFixedUpdate;

		public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : deltaTimeOfFrame; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static float time;
		public static float realtimeSinceStartup;

		internal static void Reset()
		{
			deltaTimeOfFrame = 0;
			timeScale = 1;
			time = 0;
			realtimeSinceStartup = 0;
		}
	}

	public enum KeyCode
	{
		Return,
		Escape
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> buttonsPressed = new HashSet<string>(), buttonsDown = new HashSet<string>();
		static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysReleased = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		public static void SetAxis( string axis, float value ) { axes[axis] = value; }
		public static void PressButton( string button ) { buttonsPressed.Add( button ); }
		public static void PressKey( KeyCode key ) { keysPressed.Add( key ); }

		public static float GetAxis( string axis ) { float v; return axes.TryGetValue( axis, out v ) ? v : 0; }
		/// <summary>
		/// Neither axis call smooths here: both return the set value at once, while Unity's GetAxis
		/// eases keyboard input toward it.
		/// </summary>
		public static float GetAxisRaw( string axis ) { return GetAxis( axis ); }
		public static bool GetButtonDown( string button ) { return buttonsDown.Contains( button ); }
		public static bool GetKeyDown( KeyCode key ) { return keysDown.Contains( key ); }
		public static bool GetKeyUp( KeyCode key ) { return keysUp.Contains( key ); }

		internal static void BeginFrame()
		{
			buttonsDown.UnionWith( buttonsPressed );
			buttonsPressed.Clear();
			keysDown.UnionWith( keysPressed );
			keysPressed.Clear();
			keysUp.UnionWith( keysReleased );
			// Every key that went down this frame is queued as released, so GetKeyUp turns true
			// the very next frame. In Unity a key stays held until it is physically let go.
			keysReleased = new HashSet<KeyCode>( keysDown );
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void Reset()
		{
			axes.Clear();
			buttonsPressed.Clear();
			keysPressed.Clear();
			keysReleased.Clear();
			EndFrame();
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		public static void LoadLevel( string name )
		{
			Engine.pendingLevel = name;
		}
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.Out.WriteLine( message ); }
		public static void LogError( object message ) { Console.Error.WriteLine( message ); }
		public static void LogException( Exception e ) { Console.Error.WriteLine( e ); }
		public static void DrawLine( Vector3 start, Vector3 end ) { }
		public static void DrawRay( Vector3 start, Vector3 dir ) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine( Vector3 from, Vector3 to ) { }
		public static void DrawWireSphere( Vector3 center, float radius ) { }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1;
		public float time;
		internal bool playing;
		public bool isPlaying { get { return playing && time * speed < clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip( AnimationClip clip, string newName )
		{
			states[newName] = new AnimationState { clip = clip };
		}

		public AnimationState this[string name] { get { return State( name ); } }

		public bool isPlaying { get { return states.Values.Any( s => s.isPlaying ); } }

		AnimationState State( string name )
		{
			AnimationState s;
			if( !states.TryGetValue( name, out s ) && clip != null && clip.name == name )
			{
				s = states[name] = new AnimationState { clip = clip };
			}
			return s;
		}

		public bool Play()
		{
			return clip != null && Play( clip.name );
		}

		public bool Play( string name )
		{
			var state = State( name );
			if( state == null )
			{
				Debug.LogError( "The animation state " + name + " could not be played because it couldn't be found!" );
				return false;
			}
			foreach( var s in states.Values )
			{
				s.playing = false;
			}
			state.time = 0;
			state.playing = true;
			return true;
		}

		internal void Advance( float dt )
		{
			foreach( var s in states.Values.Where( s => s.playing ) )
			{
				s.time += dt;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;
		public bool loop;
		float playedFor = -1;

		public bool isPlaying
		{
			get { return clip != null && playedFor >= 0 && ( loop || playedFor < clip.length / Math.Abs( pitch ) ); }
		}

		public void Play()
		{
			playedFor = 0;
		}

		internal void Advance( float dt )
		{
			if( playedFor >= 0 )
			{
				playedFor += dt;
			}
		}
	}

	public class Material : Object
	{
		public Color color;
		public Material() { }
		public Material( Material source ) { name = source.name; color = source.color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField]
		Material shared;
		bool ownMaterial;

		public Material sharedMaterial
		{
			get { return shared; }
			set { shared = value; ownMaterial = false; }
		}

		public Material material
		{
			get
			{
				if( !ownMaterial && shared != null )
				{
					shared = new Material( shared );
					ownMaterial = true;
				}
				return shared;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
