// Stand-in for Firebase Messaging: messaging starts when the game adds its first token handler, and a device token made on this machine then arrives, once; no message ever arrives.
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

		public TokenReceivedEventArgs(string token)
		{
			Token = token;
		}
	}

	public static class FirebaseMessaging
	{
		static EventHandler<TokenReceivedEventArgs> tokenReceived;
		static bool started;

		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add
			{
				tokenReceived += value;
				if (started)
					return;
				started = true;
				tokenReceived(null, new TokenReceivedEventArgs(Guid.NewGuid().ToString("N")));
			}
			remove
			{
				tokenReceived -= value;
			}
		}

		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}
