// Stand-in for Unity's UnityEngine.WWW and WWWForm: real HTTP GET and POST through one shared
// HttpClient, and file:// URLs read from disk, done in the background; a coroutine that yields a
// WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		byte[] data;
		string failure;
		readonly Task fetch;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			fetch = Task.Run(() => Fetch(form));
		}

		public string url { get; }
		// A Unity frame lasts real time and the host's do not: asked while the request is in flight, it
		// waits for it up to one step of the host's clock.
		public bool isDone { get { if (!done) fetch.Wait(TimeSpan.FromSeconds(Host.Step)); return done; } }
		bool done { get { return fetch.IsCompleted; } }
		public float progress { get { return done ? 1f : 0f; } }
		// Null on success; set on a failed request, a missing file or a non-success status.
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !isDone; } }

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

		async Task Fetch(WWWForm form)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					string path = FilePath(url);
					if (File.Exists(path)) data = File.ReadAllBytes(path);
					else failure = "Couldn't open file " + path;
				}
				else
				{
					using (HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.Content()))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							failure = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
					}
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		static string FilePath(string url)
		{
			string path = Uri.UnescapeDataString(url.Substring("file:".Length).TrimStart('/'));
			bool drive = path.Length >= 2 && path[1] == ':';
			return drive ? path : "/" + path;
		}
	}

	public class WWWForm
	{
		readonly List<(string field, byte[] contents, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add((fieldName, contents, fileName, mimeType));
		}

		// Sent as multipart/form-data, as Unity sends a form with files.
		internal HttpContent Content()
		{
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (var f in files)
			{
				ByteArrayContent part = new ByteArrayContent(f.contents ?? new byte[0]);
				part.Headers.ContentType = new MediaTypeHeaderValue(f.mimeType ?? "application/octet-stream");
				content.Add(part, f.field, f.fileName ?? f.field + ".dat");
			}
			return content;
		}
	}
}
