// Part of the stand-in for the Unity engine: WWW (real HTTP), WWWForm and text-file asset bundles.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		internal Task task;
		internal bool seen, done;
		byte[] data;
		string err;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			string target = Rebase(url);
			List<KeyValuePair<string, string>> fields = form == null ? null : new List<KeyValuePair<string, string>>(form.fields);
			task = Task.Run(() => Fetch(target, fields));
			Engine.wwws.Add(this);
		}

		static string Rebase(string url)
		{
			// Here UNITY_WWW_BASE replaces scheme and host, keeping path and query; Unity requests
			// the URL as given.
			string b = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
			Uri u;
			if (string.IsNullOrEmpty(b) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
			return b.TrimEnd('/') + u.PathAndQuery;
		}

		async Task Fetch(string url, List<KeyValuePair<string, string>> fields)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(fields == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (fields != null) req.Content = new FormUrlEncodedContent(fields);
				using (HttpResponseMessage res = await http.SendAsync(req))
				{
					byte[] body = await res.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/" + res.Version.Major + "." + res.Version.Minor + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> kv in res.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> kv in res.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					data = body;
					headers = h;
					if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 here; Unity reports fractions while loading.
		/// </summary>
		public float progress { get { return seen || done ? 1f : 0f; } }
		public string error { get { return done || seen ? err : null; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public Dictionary<string, string> responseHeaders { get { return headers; } }

		public Texture2D texture
		{
			get
			{
				if (data == null) return null;
				Texture2D t = new Texture2D();
				t.LoadImage(data);
				return t;
			}
		}

		/// <summary>
		/// The body is read as a list of asset names, one per line; Unity parses a real bundle.
		/// </summary>
		public AssetBundle assetBundle { get { return err != null || data == null ? null : new AssetBundle(text); } }

		public void Dispose() { }

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class AssetBundle : Object
	{
		readonly HashSet<string> names = new HashSet<string>();

		internal AssetBundle(string list)
		{
			foreach (string l in list.Split('\n'))
				if (l.Trim() != "") names.Add(l.Trim());
		}

		public Object LoadAsset(string name, Type type)
		{
			if (!names.Contains(name) || !(type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D))) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
