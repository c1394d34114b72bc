// Stand-in for Firebase Cloud Messaging: there is no push service here, so the host hands the app
// a token or a notification, and a subscribed topic is recorded and printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Messaging
{
	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
		public static readonly List<string> Topics = new List<string>();

		public static void Subscribe(string topic)
		{
			Topics.Add(topic);
			Debug.Log("FirebaseMessaging: subscribed to " + topic);
		}

		public static void DeliverToken(string token) => TokenReceived?.Invoke(null, new TokenReceivedEventArgs { Token = token });

		public static void DeliverMessage(string title, string body) =>
			MessageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = new FirebaseMessage { Notification = new FirebaseNotification { Title = title, Body = body } } });
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; set; }
	}

	public class FirebaseMessage
	{
		public FirebaseNotification Notification { get; set; }
	}

	public class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
	}
}
