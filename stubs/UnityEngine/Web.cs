// Stands in for Unity's WWW and WWWForm: real HTTP requests (System.Net.Http) run in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	// GET for a bare url, POST (application/x-www-form-urlencoded) with a form. A coroutine yielding it resumes when it is done.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		volatile bool done;
		string body = "";
		string failure;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run(() => Fetch(form));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string text { get { return done ? body : ""; } }

		// null on success, the status or the exception message otherwise
		public string error { get { return done ? failure : null; } }

		async Task Fetch(WWWForm form)
		{
			try
			{
				HttpResponseMessage response;
				if (form == null)
					response = await client.GetAsync(url);
				else
					response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		internal void WaitDone(float seconds)
		{
			task.Wait(TimeSpan.FromSeconds(seconds));
		}
	}
}
