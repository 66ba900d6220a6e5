// Stand-in for the engine's WWW (not the engine): a real HTTP GET, done when the request is created,
// so it is finished before the coroutine that yields it resumes (next frame). The setting GAME_SERVER
// (for example http://127.0.0.1:8085), read at each request, sends it to that server with the URL's
// path and query kept.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string url;
		public string text = string.Empty;
		/// <summary>Null on success; the status ("404 Not Found") or the failure's message otherwise.</summary>
		public string error;
		bool _image;
		Texture2D _texture;

		public WWW(string __url)
		{
			url = __url;
			string __target = __url;
			string __server = Environment.GetEnvironmentVariable("GAME_SERVER");
			try
			{
				if (!string.IsNullOrEmpty(__server))
					__target = __server.TrimEnd('/') + new Uri(__url).PathAndQuery;
				using (HttpResponseMessage __response = _client.GetAsync(__target).GetAwaiter().GetResult())
				{
					text = __response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					string __type = __response.Content.Headers.ContentType != null ? __response.Content.Headers.ContentType.MediaType : null;
					_image = __type != null && __type.StartsWith("image/");
					if (!__response.IsSuccessStatusCode)
						error = (int)__response.StatusCode + " " + __response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public bool isDone { get { return true; } }

		/// <summary>A blank texture for an image response, else null.</summary>
		public Texture2D texture
		{
			get
			{
				if (_texture == null && _image && error == null)
					_texture = new Texture2D(1, 1);
				return _texture;
			}
		}

		/// <summary>Escapes as a form field: spaces become '+' (System.Net.WebUtility.UrlEncode).</summary>
		public static string EscapeURL(string __s)
		{
			return WebUtility.UrlEncode(__s);
		}
	}
}
