// LanguageSelection and the scene components, each on a GameObject as a scene sets it up, after the player's boot.
using System.IO;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Appends a word to Got for each message it receives, so the asserts can check which messages
	/// arrived and in what order.
	/// </summary>
	public class Receiver : MonoBehaviour
	{
		public string Got = "";
		void Hit() { Got += "hit "; }
		void OnPress( bool down ) { Got += down ? "down " : "up "; }
		void OnClick() { Got += "click "; }
	}

	static GameObject Make( string name, bool active = true )
	{
		GameObject go = new GameObject( name );
		go.SetActive( active );
		return go;
	}

	/// <summary>
	/// Every clip is 10 seconds long, and its state takes the clip's name; the first clip becomes
	/// the default that Play() starts.
	/// </summary>
	static Animation Clips( GameObject go, params string[] names )
	{
		Animation an = go.AddComponent<Animation>();
		foreach( string n in names ) an.AddClip( new AnimationClip( n, 10f ), n );
		return an;
	}

	static TextAsset Lang( string name ) { return new TextAsset( name, File.ReadAllText( Path.Combine( Player.DataDir, "Localization", name + ".txt" ) ) ); }

	[Fact]
	public void LanguageSelectionListsLanguagesAndSetsTheChosenOne()
	{
		TestGame.Boot();
		GameObject go = Make( "Language", false );
		Localization loc = go.AddComponent<Localization>();
		// The null entry is skipped, as the items assert below shows: only the two loaded
		// languages are listed.
		loc.languages = new[] { Lang( "English" ), null, Lang( "Japanese" ) };
		UIPopupList list = go.AddComponent<UIPopupList>();
		go.AddComponent<LanguageSelection>();
		go.SetActive( true );
		Host.Step();
		Assert.Equal( new[] { "English", "Japanese" }, list.items );
		Assert.Equal( "English", list.selection );
		list.selection = "Japanese";
		Assert.Equal( "Japanese", Localization.instance.currentLanguage );
	}

	[Fact]
	public void BillboardFacesItsCameraOrTheGameCamera()
	{
		TestGame.Boot();
		Transform own = Make( "Billboard" ).AddComponent<Billboard>().transform;
		own.rotation = Quaternion.Euler( 0, 0, 45 );
		Camera cam = Make( "Cam" ).AddComponent<Camera>();
		cam.transform.rotation = Quaternion.Euler( 10, 20, 0 );
		Billboard keepZ = Make( "KeepZ" ).AddComponent<Billboard>();
		keepZ.TargetCamera = cam;
		keepZ.IsNotZ = true;
		keepZ.transform.rotation = Quaternion.Euler( 0, 0, 30 );
		Host.Step();
		Assert.Equal( GameController.Instance.GameCamera.transform.rotation, own.rotation );
		// The expected angles take X and Y from the camera's rotation (10, 20) and keep the
		// object's own Z of 30.
		Assert.InRange( Vector3.Distance( new Vector3( 10, 20, 30 ), keepZ.transform.eulerAngles ), 0f, 0.01f );
	}

	[Theory]
	[InlineData( 0.9f, "BananaLargeEffect" )]
	[InlineData( 0.8f, "BananaMediamEffect" )]
	[InlineData( 0.5f, "BananaSmallEffect" )]
	[InlineData( 0.48f, null )]
	public void BananaEffectPlaysOneSizeByItsValue( float value, string playing )
	{
		TestGame.Boot();
		GameObject go = Make( "Banana" );
		// Each clip runs for 10 seconds of scaled time before Animation.Advance turns it off, so a
		// clip started during the two steps is still enabled when checked.
		Animation an = Clips( go, "BananaSmallEffect", "BananaMediamEffect", "BananaLargeEffect" );
		go.AddComponent<BananaEffect>().testnum = value;
		Host.Step( 2 );
		foreach( string n in new[] { "BananaSmallEffect", "BananaMediamEffect", "BananaLargeEffect" } ) Assert.Equal( n == playing, an.IsPlaying( n ) );
	}

	[Fact]
	public void MeterEasesTowardItsValue()
	{
		TestGame.Boot();
		Meter m = Make( "Meter" ).AddComponent<Meter>();
		m.transform.localPosition = new Vector3( -190, 124, 0 );
		m.transform.localScale = new Vector3( 0.4f, 0.1f, 1 );
		m.testnum = 1;
		Host.Run( 1 );
		Assert.InRange( m.transform.localPosition.y, 160f, 170f );
		Host.Run( 10 );
		Assert.Equal( 189f, m.transform.localPosition.y, 0.1f );
		Assert.Equal( 4.5f, m.transform.localScale.y, 0.01f );
	}

	[Theory]
	[InlineData( true, true, "Hit", "hit ", "" )]
	[InlineData( false, true, "Hit", "", "hit " )]
	[InlineData( true, false, "Hit", "", "" )]
	[InlineData( true, true, "", "", "" )]
	public void AnimatedMessageSendsItsMethodOnTheEvent( bool target, bool enabled, string method, string targetGot, string ownGot )
	{
		TestGame.Boot();
		GameObject go = Make( "Anim" );
		Receiver own = go.AddComponent<Receiver>(), other = Make( "Target" ).AddComponent<Receiver>();
		AnimatedMessage am = go.AddComponent<AnimatedMessage>();
		am.m_TargetObject = target ? other.gameObject : null;
		am.m_IsEnable = enabled;
		am.m_TargetMethod = method;
		AnimationClip clip = new AnimationClip( "Open", 0.5f );
		// At 0.2 s of the 0.5 s clip, the event sends CallSendMessage to every MonoBehaviour on
		// go; Run(1) covers the whole clip.
		clip.AddEvent( new AnimationEvent { time = 0.2f, functionName = "CallSendMessage" } );
		go.AddComponent<Animation>().AddClip( clip, "Open" );
		go.animation.Play();
		Host.Run( 1 );
		Assert.Equal( targetGot, other.Got );
		Assert.Equal( ownGot, own.Got );
	}

	[Fact]
	public void UIMsgShowsTheNumberedMessageAndTheCrowdLater()
	{
		TestGame.Boot();
		GameObject root = Make( "UIMsg" );
		string[] names = { "00_FinePlay", "01_Pashi", "02_Zusa", "03_Wahh", "04_Wahh", "05_Wahh", "06_Wahh" };
		foreach( string n in names )
		{
			GameObject c = Make( n );
			c.transform.parent = root.transform;
			// Every child starts at local (5, 5, 5), so the later asserts show which positions
			// UIMsg has overwritten.
			c.transform.localPosition = new Vector3( 5, 5, 5 );
			Clips( c, "Show" );
		}
		UIMsg msg = root.AddComponent<UIMsg>();
		Host.Step();
		Assert.False( root.transform.FindChild( "00_FinePlay" ).gameObject.activeSelf );
		msg.PlayMsg( UIMsg.MSG_KIND.PASHI, new Vector3( 10, 20, 0 ) );
		Transform pashi = root.transform.FindChild( "01_Pashi" );
		Assert.True( pashi.gameObject.activeSelf && pashi.animation.isPlaying );
		// The given point keeps its x and y, but z comes out as 1 for this kind, while FINE_PLAY
		// below keeps 0.
		Assert.Equal( new Vector3( 10, 20, 1 ), pashi.localPosition );

		msg.PlayMsg( UIMsg.MSG_KIND.FINE_PLAY, new Vector3( 30, 40, 0 ) );
		Assert.Equal( new Vector3( 30, 40, 0 ), root.transform.FindChild( "00_FinePlay" ).localPosition );
		// After five more steps the crowd is still hidden, and after two more all four crowd
		// children are shown, the last one still at its starting position.
		Host.Step( 5 );
		Assert.False( root.transform.FindChild( "03_Wahh" ).gameObject.activeSelf );
		Host.Step( 2 );
		for( int i = 3; i < 7; i++ ) Assert.True( root.transform.FindChild( names[ i ] ).gameObject.activeSelf );
		Assert.Equal( new Vector3( 5, 5, 5 ), root.transform.FindChild( "06_Wahh" ).localPosition );

		Camera cam = GameController.Instance.GameCamera;
		// The world point is at the camera's position, half a view height up and 100 further along
		// z.
		msg.PlayMsgWorld( UIMsg.MSG_KIND.ZUSA, cam.transform.position + new Vector3( 0, cam.orthographicSize, 100 ) );
		Assert.Equal( new Vector3( 0, 400, 1 ), root.transform.FindChild( "02_Zusa" ).localPosition );
	}

	[Fact]
	public void UIButtonColoursAndGreysWhenDisabled()
	{
		TestGame.Boot();
		GameObject go = Make( "Button" );
		go.AddComponent<BoxCollider>();
		exSprite sprite = go.AddComponent<exSprite>();
		UIButton b = go.AddComponent<UIButton>();
		Host.Step();
		go.SendMessage( "OnHover", true );
		Host.Run( 0.3f );
		Assert.Equal( b.hover, sprite.color );
		go.SendMessage( "OnPress", true );
		Host.Run( 0.3f );
		Assert.Equal( b.pressed, sprite.color );
		// After the button is disabled, a hover-off message must not restore any colour; it stays
		// greyed, and its collider is switched off.
		b.isEnabled = false;
		Host.Run( 0.3f );
		go.SendMessage( "OnHover", false );
		Host.Run( 0.3f );
		Assert.Equal( b.disabledColor, sprite.color );
		Assert.False( go.collider.enabled );
	}

	[Fact]
	public void KeyBindingPressesAndClicksAButtonThatSetsItsTargetActive()
	{
		TestGame.Boot();
		GameObject target = Make( "Panel" ), go = Make( "Button" );
		Receiver r = go.AddComponent<Receiver>();
		go.AddComponent<UIButtonActivate>().target = target;
		// The panel was made active, so each state that is asserted later shows whether the
		// button's click reached UIButtonActivate.
		go.GetComponent<UIButtonActivate>().state = false;
		go.AddComponent<UIButtonKeyBinding>().keyCode = KeyCode.Return;
		UICamera.inputHasFocus = true;
		Host.KeyPress( KeyCode.Return );
		// While input has focus, the key is ignored: the panel stays active and the receiver gets
		// no messages.
		Host.Step( 3 );
		Assert.True( target.activeSelf );
		Assert.Equal( "", r.Got );
		UICamera.inputHasFocus = false;
		Host.KeyPress( KeyCode.Return );
		Host.Step( 3 );
		Assert.False( target.activeSelf );
		// Without focus, the key produces press down, press up and click in that order, and the
		// click sets the panel to state, which is false.
		Assert.Equal( "down up click ", r.Got );
	}

	[Fact]
	public void SampleInfoShowsItsTextsAndItsButtonOpensTheSite()
	{
		TestGame.Boot();
		Make( "Info" ).AddComponent<SampleInfo>();
		Host.Step();
		Assert.Contains( "gui: button \"http://itween.pixelplacement.com\"", Host.Log );
		Assert.Equal( 2, Host.Log.FindAll( l => l.StartsWith( "gui: label" ) ).Count );
		// Clicking the site button must log a url line that opens the same address the button
		// shows.
		Host.ClickGUIButton( "http://itween.pixelplacement.com" );
		Host.Step();
		Assert.Contains( "url: http://itween.pixelplacement.com", Host.Log );
	}
}
