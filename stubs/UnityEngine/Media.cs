// Stand-in for the Unity engine's web requests, webcam, audio and animation. Requests and image
// files are real; no sound or motion is made: each part keeps its state and tells it in ToString.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	/// <summary>file:// reads the file; http and https go through HttpClient, a GET or a form POST.</summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private volatile bool done;
		private readonly string url;
		private string _error;
		private byte[] bytes;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				}
				catch (Exception e)
				{
					_error = e.Message;
				}
				done = true;
			}
			else if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				Task.Run(() => Fetch(form));
			}
			else
			{
				_error = "unsupported URL " + url;
				done = true;
			}
		}

		private async Task Fetch(WWWForm form)
		{
			try
			{
				HttpResponseMessage answer = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				bytes = await answer.Content.ReadAsByteArrayAsync();
				if (!answer.IsSuccessStatusCode) _error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		public string error { get { return done ? _error : null; } }

		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		/// <summary>Lets go of the downloaded data.</summary>
		public void Dispose()
		{
			// Only the data is dropped. A request still running goes on in the background and sets
			// bytes again when it ends, whereas Unity's Dispose aborts the download.
			bytes = null;
		}

		/// <summary>Data that is not an image gives a small blank texture, as the engine's question-mark image.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = bytes == null ? null : Texture2D.Decode(bytes) ?? new Texture2D(8, 8);
				if (t != null) t.name = Path.GetFileName(url);
				return t;
			}
		}
	}

	public struct WebCamDevice
	{
		public string name { get; internal set; }
	}

	/// <summary>Sees the image file that the host names, or a blank frame of the asked size.</summary>
	public class WebCamTexture : Texture
	{
		private readonly Texture2D blank;
		private string framePath;
		private Texture2D frame;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// This always gives one device named Camera, whatever the machine has; Unity lists the
		/// real cameras.
		/// </summary>
		public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Camera" } }; } }

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			name = deviceName;
			blank = new Texture2D(requestedWidth, requestedHeight);
		}

		private Texture2D Frame()
		{
			if (framePath != Engine.webcamImage)
			{
				framePath = Engine.webcamImage;
				frame = framePath == null ? null : Texture2D.Decode(File.ReadAllBytes(framePath));
			}
			return frame ?? blank;
		}

		/// <summary>
		/// The size is that of the host's image, or else the requested size, even before Play;
		/// Unity reports 16 by 16 until the camera has delivered its first frame.
		/// </summary>
		public override int width { get { return Frame().width; } }

		public override int height { get { return Frame().height; } }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		public Color32[] GetPixels32() { return Frame().GetPixels32(); }

		public override string ToString() { return "webcam " + name + (isPlaying ? " playing " : " stopped ") + Path.GetFileName(framePath); }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// The length, channel count, frequency and stream flag are ignored and only the name is
		/// kept.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		private bool paused;

		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			paused = false;
		}

		public void Pause()
		{
			paused = isPlaying;
			isPlaying = false;
		}

		public void Stop()
		{
			isPlaying = false;
			paused = false;
		}

		public override string ToString()
		{
			return "AudioSource " + (clip == null ? "no clip" : clip.name) + (isPlaying ? " playing" : paused ? " paused" : " stopped") + (loop ? " loop" : "");
		}
	}

	public class Animator : Behaviour
	{
		private string state = "";

		public void Play(string stateName)
		{
			state = stateName;
		}

		public override string ToString() { return "Animator " + state; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal bool playing;

		public string name { get; internal set; }

		public float speed = 1;
		public float time;

		public override string ToString()
		{
			return name + (playing ? " playing" : " stopped") + " speed " + speed + " time " + time;
		}
	}

	public class Animation : Behaviour
	{
		[NonSerialized] private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// An unknown name throws KeyNotFoundException here; Unity's indexer gives null.
		/// </summary>
		public AnimationState this[string name] { get { return states[name]; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName };
		}

		public bool Play(string animation)
		{
			AnimationState s;
			if (!states.TryGetValue(animation, out s)) return false;
			foreach (AnimationState other in states.Values) other.playing = false;
			s.playing = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.playing = false;
				s.time = 0;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.playing;
		}

		internal override Component CloneFor(GameObject owner)
		{
			Animation a = (Animation)base.CloneFor(owner);
			a.states = states.Values.ToDictionary(s => s.name, s => new AnimationState { name = s.name });
			return a;
		}

		public override string ToString()
		{
			return "Animation " + string.Join(", ", states.Values);
		}
	}
}
