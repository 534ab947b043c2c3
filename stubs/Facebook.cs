// Stand-in for the Facebook SDK, not the real thing: nothing goes over the network. Login logs in one
// stand-in user; the Graph API queries that the game makes are answered from memory; each call prints
// one line of what it received.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		IDictionary<string, string> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult { }
	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppInviteResult : IResult { }

	class Result : IGraphResult, ILoginResult, IShareResult, IAppInviteResult
	{
		public string Error { get; set; }
		public IDictionary<string, string> ResultDictionary { get; } = new Dictionary<string, string>();
		internal string raw;
		public string RawResult { get { return raw ?? JsonSerializer.Serialize(ResultDictionary); } }
	}

	public static class FB
	{
		const string StandInId = "100001", StandInName = "Juan Dela Cruz";
		static string userId, userName;
		static readonly Dictionary<string, (string name, int score)> scores = new Dictionary<string, (string, int)>();
		static int photos;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return userId != null; } }

		/// <summary>
		/// Here onInitComplete runs at once, before Init returns; the Facebook SDK finishes Init
		/// asynchronously and calls it later.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			Console.WriteLine("[FB] Init");
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn("LogInWithReadPermissions", permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LogIn("LogInWithPublishPermissions", permissions, callback);
		}

		/// <summary>
		/// Login here always succeeds, with no dialog, and ignores the permissions asked. The SDK
		/// shows a login dialog that the player can cancel.
		/// </summary>
		static void LogIn(string call, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Console.WriteLine("[FB] " + call + " " + string.Join(",", permissions));
			LogInAs(StandInId, StandInName);
			var result = new Result();
			result.ResultDictionary["user_id"] = userId;
			callback?.Invoke(result);
		}

		/// <summary>For a test's own call only: logs in another user.</summary>
		public static void LogInAs(string id, string name)
		{
			userId = id;
			userName = name;
		}

		public static void LogOut()
		{
			userId = userName = null;
		}

		/// <summary>
		/// The SDK sends the query to the Graph API over the network and calls back when the answer
		/// arrives. Here the callback runs before API returns, and only the queries below are
		/// answered.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			Console.WriteLine("[FB] API " + method + " " + query + (formData == null ? "" : " " + string.Join(",", formData.Select(p => p.Key + "=" + p.Value))));
			var result = new Result();
			var answer = result.ResultDictionary;
			if (!IsLoggedIn) {
				result.Error = "not logged in";
			} else if (method == HttpMethod.GET && query.StartsWith("/me?")) {
				answer["id"] = userId;
				answer["first_name"] = userName.Split(' ')[0];
			} else if (method == HttpMethod.POST && query == "/me/scores" && formData != null && formData.ContainsKey("score")) {
				scores[userId] = (userName, int.Parse(formData["score"]));
				answer["success"] = "true";
			} else if (method == HttpMethod.GET && query.StartsWith("/app/scores")) {
				var data = scores.Select(s => new { score = s.Value.score, user = new { name = s.Value.name, id = s.Key } });
				result.raw = JsonSerializer.Serialize(new { data });
			} else {
				result.Error = "unsupported query " + query;
			}
			callback?.Invoke(result);
		}

		/// <summary>Takes the form's image and answers the new photo's id.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Console.WriteLine("[FB] API " + method + " " + query + " " + string.Join(",", formData.files.Select(f => f.Key + " (" + f.Value.Length + " bytes)")
				.Concat(formData.fields.Select(f => f.Key + "=" + f.Value))));
			var result = new Result();
			if (!IsLoggedIn || method != HttpMethod.POST || query != "me/photos" || !formData.files.ContainsKey("image")) {
				result.Error = "unsupported query " + query;
			} else {
				result.ResultDictionary["id"] = "photo" + (++photos);
			}
			callback?.Invoke(result);
		}

		public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Console.WriteLine("[FB] ShareLink " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\"");
			var result = new Result();
			result.ResultDictionary["posted"] = "true";
			callback?.Invoke(result);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Console.WriteLine("[FB] AppInvite " + appLinkUrl + " " + previewImageUrl);
				var result = new Result();
				result.ResultDictionary["sent"] = "true";
				callback?.Invoke(result);
			}
		}
	}
}
