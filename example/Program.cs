using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part and no more. Loads the first scene, runs frames, and feeds the
/// input read from standard input, one command a line; the game's log and each scene change are
/// printed.
/// </summary>
public static class Program
{
	const float SettleSeconds = 1f;

	public static void Main( string[] args )
	{
		EngineHost.SceneLoaded += scene => Console.WriteLine( "[Scene] " + scene );
		Application.LoadLevel( Scenes.PreTitle );
		EngineHost.RunSeconds( SettleSeconds * 3f );

		string line;
		while ( ( line = Console.ReadLine() ) != null )
		{
			string[] words = line.Trim().Split( ' ', 2, StringSplitOptions.RemoveEmptyEntries );
			if ( words.Length == 0 )
				continue;
			Console.WriteLine( "> " + line.Trim() );
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch ( words[0] )
			{
				case "click":
					Click( argument );
					break;
				case "tap":
					Input.SetTouch( new Vector2( argument == "left" ? Screen.width * 0.25f : Screen.width * 0.75f, Screen.height * 0.5f ) );
					break;
				case "type":
					TypeText( argument );
					break;
				case "open":
					Open( argument );
					break;
				case "wait":
					if ( argument.EndsWith( "s" ) )
						EngineHost.RunSeconds( float.Parse( argument.TrimEnd( 's' ), CultureInfo.InvariantCulture ) );
					else
						EngineHost.Run( int.Parse( argument ) );
					continue;
				case "quit":
					return;
				default:
					Console.WriteLine( "Unknown command: " + words[0] );
					continue;
			}
			EngineHost.RunSeconds( SettleSeconds );
		}
	}

	/// <summary>
	/// Presses the Button, or clicks the Clickable, on the active GameObject of that name (the Nth
	/// of them when a number follows the name).
	/// </summary>
	static void Click( string argument )
	{
		string[] parts = argument.Split( ' ' );
		string name = parts[0];
		int index = parts.Length > 1 ? int.Parse( parts[1] ) - 1 : 0;
		List<GameObject> found = EngineHost.FindAll( name );
		if ( index >= found.Count )
		{
			Console.WriteLine( "No active object named " + argument );
			return;
		}
		GameObject target = found[index];
		Button button = target.GetComponent<Button>();
		if ( button != null )
		{
			button.onClick.Invoke();
			return;
		}
		Clickable clickable = target.GetComponent<Clickable>();
		if ( clickable == null )
		{
			Console.WriteLine( name + " has no Button and no Clickable" );
			return;
		}
		clickable.ButtonDown();
		clickable.ButtonUp();
		clickable.Clicked();
	}

	/// <summary>
	/// Types the text into the input field on the active GameObject of that name.
	/// </summary>
	static void TypeText( string argument )
	{
		string[] parts = argument.Split( ' ', 2 );
		GameObject target = EngineHost.Find( parts[0] );
		TMPro.TMP_InputField field = target == null ? null : target.GetComponent<TMPro.TMP_InputField>();
		if ( field == null )
		{
			Console.WriteLine( "No input field named " + parts[0] );
			return;
		}
		field.text = parts.Length > 1 ? parts[1] : "";
	}

	/// <summary>
	/// Opens a dialog the way a scene's button does: DialogController.Get, then Show.
	/// </summary>
	static void Open( string dialog )
	{
		Type type = typeof( DialogController ).Assembly.GetType( dialog + "Controller" );
		if ( type == null || !typeof( DialogController ).IsAssignableFrom( type ) )
		{
			Console.WriteLine( "No dialog named " + dialog );
			return;
		}
		DialogController controller = (DialogController)typeof( DialogController ).GetMethod( "Get", Type.EmptyTypes ).MakeGenericMethod( type ).Invoke( null, null );
		controller.Show();
	}
}
