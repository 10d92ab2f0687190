/*
 * Types a script string into a TextMesh over time, with commands between pairs of tildes: an empty
 * pair writes a tilde, "c" clears the text, and "p" followed by a number pauses. Only one typing
 * run happens at a time, because StartScript stops a running one first. The running flag makes
 * sure each run fires the finished callbacks once, whether it ends normally or through StopScript.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class DialogueScriptReader : MonoBehaviour
{
	public float readDelay = 0.0f;
	/// <summary>
	/// The number of characters written between readDelay waits. When readDelay is zero, everything
	/// except pauses is written in one frame.
	/// </summary>
	public int charWriteCount = 1;
	public float defaultPauseTime = 1.0f;

	public string script;
	public TextMesh output;
	public bool writeOnStart = false;

	public delegate void LineFinishedDelegate( DialogueScriptReader line );
	public LineFinishedDelegate OnFinished;

	public Delegate onFinishedLine;

	private bool running;
	private bool stop;

	public bool Running
	{
		get{ return running; }
	}

	public void Start()
	{
		if( writeOnStart )
		{
			StartScript();
		}
	}

	public void SetScript( string newScript )
	{
		script = newScript;
	}

	public void RunScript( string newScript )
	{
		script = newScript;
		StartScript();
	}

	public void StartScript()
	{
		if( Running )
		{
			StopScript();
		}
		StartCoroutine( CalcTextCoroutine() );
	}

	public void StopScript()
	{
		// This stops every coroutine on this component, not only the typing one.
		StopAllCoroutines();
		if( running )
		{
			running = false;
			FireOnFinishedEvent();
		}
	}

	IEnumerator CalcTextCoroutine()
	{
		running = true;
		stop = false;

		char[] scriptArray = script.ToCharArray();
		output.text = string.Empty;

		int printCount = charWriteCount;

		for( int i = 0; i < script.Length; ++i )
		{
			if( stop )
			{
				break;
			}

			// "~p1.5~" gives contents "p1.5" and a 1.5 s pause. A tilde with no closing tilde is
			// dropped, and the text after it is still written. Unknown contents such as "~x~" are
			// skipped.
			if( scriptArray[i] == '~' )
			{
				int exit = -1;
				for( int j = i + 1; j < script.Length; ++j )
				{
					if( scriptArray[j] == '~' )
					{
						exit = j;
						break;
					}
				}

				if( exit != -1 )
				{
					var contents = new string( scriptArray, i + 1, exit - i - 1 );
					float pauseTime = 0.0f;
					i = exit;

					if( IsEscape_Tilde( contents ) )
					{
						output.text += '~';
					}
					else if( IsEscape_Clear( contents ) )
					{
						output.text = string.Empty;
					}
					else if( IsEscape_Pause( contents, out pauseTime ) )
					{
						yield return new WaitForSeconds( pauseTime );
					}
				}
			}
			else
			{
				output.text += scriptArray[i];
			}

			// A whole command counts as a single character against printCount.
			printCount--;

			if( readDelay > 0.0f && printCount <= 0 )
			{
				yield return new WaitForSeconds( readDelay );
				printCount = charWriteCount;
			}
		}

		running = false;
		FireOnFinishedEvent();
	}

	private void FireOnFinishedEvent()
	{
		if( OnFinished != null )
		{
			OnFinished( this );
		}
		onFinishedLine.Exec( this );
	}

	private bool IsEscape_Tilde( string contents )
	{
		return contents.Length == 0;
	}

	private bool IsEscape_Clear( string contents )
	{
		return contents.ToLower() == "c";
	}

	private bool IsEscape_Pause( string contents, out float pauseTime )
	{
		pauseTime = 0.0f;

		if( contents.ToLower().StartsWith( "p" ) )
		{
			var numericalString = contents.Substring( 1 );

			// "~p~" and "~pabc~" use defaultPauseTime. The number is read with a decimal point,
			// whatever the machine's culture.
			if( !float.TryParse( numericalString, NumberStyles.Float, CultureInfo.InvariantCulture, out pauseTime ) )
			{
				pauseTime = defaultPauseTime;
			}

			return true;
		}

		return false;
	}
}
