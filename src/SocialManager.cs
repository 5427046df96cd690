/*
 * Keeps one persistent manager for sharing a score on Facebook under Android through the Prime31
 * plugin. PostScoreToFacebook opens the share dialog directly or, when there is no valid session,
 * starts a login, and sessionOpenedEvent then opens the same dialog. Awake attaches the
 * FacebookManager handlers once for the surviving instance, and OnDisable detaches them. Apart
 * from opening the session, the handlers only write to the log.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


public class SocialManager : Singleton<SocialManager>
{
	void Awake()
	{
		// A scene loaded again brings a second manager; only the first one stays and listens.
		if(instance != null && instance != this)
		{
			// Destroying the duplicate runs its OnDisable, but -= with that object's own delegates
			// leaves the first manager's subscriptions in place.
			Destroy(transform.gameObject);
			return;
		}
		// Setting instance here makes the inherited Instance getter return this manager without
		// searching the scene.
		instance = this;
		DontDestroyOnLoad(transform.gameObject);
		Enable();
	}
	
	public void PostScoreToFacebook() {		
		// Without a session the post happens in two steps: the login now, and the dialog later
		// from sessionOpenedEvent.
		if(!FacebookAndroid.isSessionValid())
			LoginToFacebook();
		else
			ShowPostMessageDialog();
	}
	
	public void LoginToFacebook() {
		// Only a read permission is requested; the post goes through the user-facing dialog in
		// ShowPostMessageDialog.
		string[] permissions = { "user_games_activity" };
		FacebookAndroid.loginWithReadPermissions( permissions );
	}
	
	public void ShowPostMessageDialog() {
		string linkURL = "http://www.starwardmovie.example";
		string name = "Starward: Drone Defender";
		// The score is formatted with thousands separators, so 1234567 becomes "1,234,567".
		string description = "I scored " + GameManager.score.ToString("#,##0") + " playing Drone Defender, the official mobile app for the movie \"Starward\" starring Jane Doe.";
		string picture = "http://cdn.studio.example/starward/Starward.png";
		string caption = string.Empty;
		var parameters = new Dictionary<string,string>();
		parameters.Add( "link", linkURL );
		parameters.Add( "name", name );
		parameters.Add( "picture", picture );
		parameters.Add( "caption", caption );
		parameters.Add( "description", description );
		// The keys are the fields of the stream.publish feed dialog; its outcome comes back
		// through the dialog events wired in Enable.
		FacebookAndroid.showDialog( "stream.publish", parameters );
	}
	
	void Enable()
	{
		// Called only from Awake, so the handlers are attached once per surviving manager.
		Debug.Log( "SocialManager.OnEnable()" );
		
		// Listen to all Facebook events
		FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		FacebookManager.loginFailedEvent += loginFailedEvent;
		// Handler names do not follow event names: dialogCompletedWithUrlEvent goes to
		// dialogCompletedEvent, and dialogCompletedEvent goes to facebokDialogCompleted.
		FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedEvent;
		FacebookManager.dialogFailedEvent += dialogFailedEvent;
		FacebookManager.dialogCompletedEvent += facebokDialogCompleted;
		FacebookManager.dialogDidNotCompleteEvent += dialogDidNotCompleteEvent;
		FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
		FacebookManager.restRequestCompletedEvent += restRequestCompletedEvent;
		FacebookManager.restRequestFailedEvent += restRequestFailedEvent;
		FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
	}
	
	
	
	void OnDisable()
	{
		// Must remove the same method groups that Enable added; a handler missed here would keep
		// this object referenced from the static events.
		Debug.Log( "SocialManager.OnDisable()" );
		
		// Remove all event handlers
		FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
		FacebookManager.dialogCompletedEvent -= facebokDialogCompleted;
		FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedEvent;
		FacebookManager.dialogDidNotCompleteEvent -= dialogDidNotCompleteEvent;
		FacebookManager.dialogFailedEvent -= dialogFailedEvent;
		FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
		FacebookManager.restRequestCompletedEvent -= restRequestCompletedEvent;
		FacebookManager.restRequestFailedEvent -= restRequestFailedEvent;
		FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;
		FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
	}
	
	void sessionOpenedEvent()
	{
		Debug.Log( "Social manager: Successfully logged in to Facebook" );
		// Runs on any session opening, so a login started elsewhere also opens the share dialog.
		ShowPostMessageDialog();
	}
	
	
	void loginFailedEvent( string error )
	{
		Debug.Log( "Social manager: Facebook login failed: " + error );
	}
	
	void dialogCompletedEvent(string url)
	{
		Debug.Log("Social manager: dialogCompletedEvent: " + url);
	}
	
	
	void dialogFailedEvent(string error)
	{
		Debug.Log("Social manager: dialogFailedEvent: " + error);		
	}
	
	void facebokDialogCompleted()
	{
		Debug.Log("Social manager: facebokDialogCompleted");
	}
	
	
	void dialogDidNotCompleteEvent()
	{
		Debug.Log("Social manager: facebookDialogDidntComplete");
	}
	
	void graphRequestCompletedEvent( object obj )
	{
		Debug.Log("Social manager: graphRequestCompletedEvent");
		// Dumps the whole result object to the log.
		Prime31.Utils.logObject(obj);
	}
	
	void facebookCustomRequestFailed( string error )
	{
		Debug.Log("Social manager: facebookCustomRequestFailed failed: " + error);
	}
	
	void restRequestCompletedEvent( object obj )
	{
		Debug.Log("Social manager: restRequestCompletedEvent");
		Prime31.Utils.logObject(obj);
	}
	
	
	void restRequestFailedEvent( string error )
	{
		Debug.Log("Social manager: restRequestFailedEvent failed: " + error);
	}
	
	
	void facebookComposerCompletedEvent( bool didSucceed )
	{
		Debug.Log("Social manager: facebookComposerCompletedEvent did succeed: " + didSucceed);
	}
	
	
	void reauthorizationSucceededEvent()
	{
		Debug.Log("Social manager: reauthorizationSucceededEvent");
	}
	
	
	void reauthorizationFailedEvent( string error )
	{
		Debug.Log("Social manager: reauthorizationFailedEvent: " + error);
	}
	
}
