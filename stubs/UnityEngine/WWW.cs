// Stand-in for the Unity engine (UnityEngine): WWW reading file:// URLs from disk and http(s)://HOST/PATH
// from <ServerRoot>/HOST/PATH, done one frame after it starts; AssetBundle, AudioClip and AudioSource.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class WWW : IDisposable {
		public static string ServerRoot = "stubs/server";
		readonly int frame;
		readonly byte[] data;
		readonly string err, file;

		public WWW(string url) {
			frame = Host.frameCount;
			bool local = url.StartsWith("file://", StringComparison.Ordinal);
			int schemeEnd = url.IndexOf("://", StringComparison.Ordinal);
			file = local ? url.Substring(7) : schemeEnd > 0 ? Path.Combine(ServerRoot, url.Substring(schemeEnd + 3)) : null;
			if (file != null && File.Exists(file)) data = File.ReadAllBytes(file);
			else err = file == null ? "Invalid URL: " + url : local ? "Couldn't open file " + file : "404 Not Found";
		}

		/// <summary>
		/// The version is ignored and nothing is cached: every call reads the file anew, unlike
		/// Unity's versioned cache.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return Host.frameCount > frame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return err; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
		public Texture2D texture {
			get {
				// Even a real PNG only lends its size and the pixels stay blank, unlike Unity,
				// which decodes the image.
				Texture2D t = Texture2D.FromPng(bytes) ?? new Texture2D(8, 8);
				t.name = Path.GetFileNameWithoutExtension(file ?? "");
				return t;
			}
		}
		public AssetBundle assetBundle {
			get {
				if (data == null || !isDone) return null;
				AssetBundle b = new AssetBundle();
				b.name = Path.GetFileNameWithoutExtension(file);
				return b;
			}
		}
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) {
			AudioClip c = new AudioClip();
			c.name = Path.GetFileNameWithoutExtension(file ?? "");
			c.ready = data != null;
			return c;
		}
		public void Dispose() { }
	}

	public class AssetBundle : Object { }

	public enum AudioType { MPEG = 13 }

	public class AudioClip : Object {
		internal bool ready = true;
		public bool isReadyToPlay { get { return ready; } }
	}

	// Records every clip it plays.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public List<AudioClip> played = new List<AudioClip>();
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() {
			playing = clip != null;
			if (clip != null) played.Add(clip);
		}
		public void Stop() { playing = false; }
	}
}
