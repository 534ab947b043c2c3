/*
 * Connects the game to Facebook through the Facebook Unity SDK. Start initializes the SDK and
 * finds the scene's Leaderboard. Login runs two steps in order: read permissions first, then
 * publish permission, each started from the previous step's callback. LoginAndInvokeMethod stores
 * a method name that OnLoginComplete later calls on this component. The class also sends app
 * invites, shares a link and shows the leaderboard.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

namespace Calvevia.Games.PinoyMegaQuiz2 {
	public class FbManager : MonoBehaviour {

		string invokeMethodname;

		Leaderboard leaderboard;

		// Use this for initialization
		void Start () {
			// Stays null if the scene has no Leaderboard, so ShowTheLeaderboard needs one to be
			// present.
			leaderboard = FindObjectOfType<Leaderboard> ();
			if (!FB.IsInitialized) {
				// Initialize the Facebook SDK
				FB.Init (OnInitComplete, OnHideUnity);
			} else {
				
				// Already initialized
				if (FB.IsLoggedIn) {
					// Nothing is invoked here unless LoginAndInvokeMethod already stored a method
					// name.
					OnLoginComplete ();
				}
			}
		}

		public void Login() {
			LoginForReadPermission ();
		}

		public void LoginAndInvokeMethod(string methodName) {
			invokeMethodname = methodName;
			Login ();
		}

		void OnLoginComplete() {
			if (FB.IsLoggedIn && !string.IsNullOrEmpty (invokeMethodname)) {
				// MonoBehaviour.Invoke calls the named method on this component after 0.1 seconds.
				// The name is never cleared, so each later login completion calls it again.
				Invoke (invokeMethodname, 0.1f);
			}
		}

		private void OnInitComplete()
		{
		}

		private void OnHideUnity(bool isGameShown)
		{
		}

		public void InviteFriend() {
			FB.Mobile.AppInvite (new System.Uri ("https://fb.me/APP_LINK_ID"), new System.Uri ("http://studio.example/games/quiz/pmq.png"), InviteFriendCallback);
		}

		void InviteFriendCallback(IAppInviteResult result) {
		}

		public void ShowTheLeaderboard() {
			leaderboard.Show (true);
		}

		public void Share() {
			System.Uri shareLink = new System.Uri ("https://www.facebook.com/examplequizpage");
			FB.ShareLink(shareLink, "Pinoy Mega Quiz", "Pambansang quiz ng bayan!", null, ShareHandleResult);
		}

		public void ShareHandleResult(IResult result) {
			if (result == null)
				return;
		}

		void LoginForReadPermission() {
			List<string> permissions = new List<string> ();
			permissions.Add ("public_profile");
			permissions.Add ("email");
			permissions.Add ("user_friends");
			FB.LogInWithReadPermissions(permissions, LoginForReadPermissionResult);
		}

		void LoginForReadPermissionResult(ILoginResult result) {
			// The read result is not checked, so the publish step always follows.
			LoginForPublish ();
		}

		void LoginForPublish() {
			List<string> permissions = new List<string> ();
			permissions.Add ("publish_actions");
			FB.LogInWithPublishPermissions (permissions, LoginForPublishResult);
		}

		void LoginForPublishResult(ILoginResult result) {
			// OnLoginComplete checks FB.IsLoggedIn itself, so the result is not inspected here.
			OnLoginComplete ();
		}
	}

}
