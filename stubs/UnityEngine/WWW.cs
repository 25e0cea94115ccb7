// Stand-in for the Unity engine's WWW: makes the real HTTP request with HttpClient (GET without a body, POST with one) and is done when the reply has arrived.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly Task task;
		byte[] data = new byte[0];
		string errorText;

		public WWW(string url, byte[] postData, Dictionary<string, string> requestHeaders)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (requestHeaders != null)
			{
				foreach (KeyValuePair<string, string> h in requestHeaders)
				{
					if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(h.Key);
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else
					{
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorText = e.InnerException?.Message ?? e.Message;
			}
			finally
			{
				request.Dispose();
			}
		}

		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string error => isDone ? errorText : null;
		public byte[] bytes => isDone ? data : new byte[0];

		public void Dispose()
		{
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}
	}
}
