// Stand-in for Firebase Messaging: keeps the token and message handlers; no push token or message ever arrives, so they never fire.
using System;

namespace Firebase.Messaging
{
	public sealed class FirebaseMessage
	{
		public string From { get; set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
