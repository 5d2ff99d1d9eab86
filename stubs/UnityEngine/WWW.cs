// Stand-in for the engine's WWW and WWWForm: a real HTTP POST with HttpClient, run in the background; a request started in one frame has finished by the next.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<Task> pending = new List<Task>();

		volatile bool finished;
		string errorText;
		byte[] body = new byte[0];

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(postData);
			foreach (KeyValuePair<string, string> h in headers)
			{
				if (h.Key == "Content-Type")
					request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
				else
					request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			Task task = Task.Run(() => Send(request));
			lock (pending) pending.Add(task);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				errorText = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
			finally
			{
				request.Dispose();
				finished = true;
			}
		}

		/// <summary>Waits for requests started in earlier frames, so each finishes within one frame and runs repeat exactly.</summary>
		internal static void WaitForPending()
		{
			Task[] tasks;
			lock (pending)
			{
				tasks = pending.ToArray();
				pending.Clear();
			}
			try { Task.WaitAll(tasks); } catch (AggregateException) { }
		}

		/// <summary>Null on success; a message on failure or a non-2xx status.</summary>
		public string error { get { return errorText; } }
		public byte[] bytes { get { return body; } }
		public override bool keepWaiting { get { return !finished; } }
	}

	/// <summary>A url-encoded form body.</summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
		}
	}
}
