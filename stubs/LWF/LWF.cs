// Stand-in for LWF, the Flash-animation renderer (LWF.LWF, LWF.Movie, LWF.Button, LWF.UnityRenderer): draws nothing.
// Movies play by the clock at 30 frames a second. Each label a movie is sent to is a span of 30 frames (one second); reaching given
// points of a span fires the events that the animations carry (see Movie.Timelines); a span with an end event stops at its last
// frame, others loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LWF
{
	public class Button
	{
		public string name;
	}

	public class Movie
	{
		public const int LabelFrames = 30;

		// Events of the animations, where no LWF data says otherwise: the first rule whose movie linkage and label patterns match
		// ("*" at an end: any prefix or suffix) gives the events fired at points 0..1 of the label's span. The host may add its own.
		public static readonly List<(string movie, string label, (string name, float at)[] events)> Timelines = new List<(string, string, (string, float)[])>
		{
			("*", "Idle*", new (string, float)[0]),
			("*", "Run", new (string, float)[0]),
			("*", "Loop", new (string, float)[0]),
			("comic*", "*", new[] { ("end_of_comic", 1f) }),
			("*", "Attack*", new[] { ("hit_monster", 0.5f), ("end_of_atk", 1f) }),
			("*", "Skill*", new[] { ("hit_monster", 0.5f), ("end_of_skill", 1f), ("end_of_atk", 1f) }),
			("*", "First_skill", new[] { ("end_of_first_skill", 1f) }),
			("*", "Damage", new[] { ("on_hurt", 0.3f), ("end_of_hurt", 1f) }),
			("*", "Death", new[] { ("end_of_death", 1f) }),
			("*", "Move_dash", new[] { ("run_in_complete", 1f), ("end_of_dash", 1f) }),
			("*", "Move_back", new[] { ("run_out_complete", 1f) }),
			("*", "Defult_load", new[] { ("onload_complete", 1f) }),
			("*", "Win", new[] { ("end_of_win", 1f) }),
			("*", "treasure", new[] { ("show_item", 0.5f), ("end_of_tresure", 1f) }),
			("*", "splash*", new[] { ("end_of_splash", 1f) }),
			("*", "efx_*", new[] { ("end_of_efx", 1f) }),
			("*", "*Buff", new[] { ("end_of_skill", 1f) }),
			("*", "Revive", new[] { ("end_of_skill", 1f) }),
			// Any other label: a skill of the hero or a friend (named after the skill), which strikes halfway.
			("*", "*", new[] { ("hit_monster", 0.5f), ("end_of_skill", 1f) }),
		};

		public readonly LWF lwf;
		public readonly Movie parent;
		public readonly string name, linkageName;
		public bool visible = true;
		public int depth;
		readonly List<Movie> children = new List<Movie>();
		readonly List<string> labels = new List<string>();
		int frame = 1, jumps;
		bool playing = true;

		internal Movie(LWF lwf, Movie parent, string linkageName, string name)
		{
			this.lwf = lwf; this.parent = parent; this.linkageName = linkageName; this.name = name;
		}

		public int currentFrame => frame;
		public int totalFrames => Math.Max(1, labels.Count) * LabelFrames;
		public bool isPlaying => playing;
		public string currentLabel { get { int i = (frame - 1) / LabelFrames; return i < labels.Count ? labels[i] : null; } }

		public Movie AttachMovie(string linkageName, string attachName, int attachDepth = -1, bool reorder = false,
			Action<Movie> load = null, Action<Movie> postLoad = null, Action<Movie> unload = null,
			Action<Movie> enterFrame = null, Action<Movie> update = null, Action<Movie> render = null)
		{
			children.RemoveAll(m => m.name == attachName);
			var movie = new Movie(lwf, this, linkageName, attachName) { depth = attachDepth >= 0 ? attachDepth : children.Count };
			children.Add(movie);
			load?.Invoke(movie);
			postLoad?.Invoke(movie);
			return movie;
		}
		public void DetachMovie(string attachName) => children.RemoveAll(m => m.name == attachName);
		public Movie SearchAttachedMovie(string attachName) => children.Find(m => m.name == attachName);

		public Movie GotoLabel(string label)
		{
			int i = labels.IndexOf(label);
			if (i < 0) { labels.Add(label); i = labels.Count - 1; }
			return GotoFrame(i * LabelFrames + 1);
		}
		public Movie GotoFrame(int frameNo)
		{
			frame = Mathf.Clamp(frameNo, 1, totalFrames);
			jumps++;
			FireEvents();
			return this;
		}
		public Movie GotoAndPlay(string label) => GotoLabel(label).Play();
		public Movie GotoAndPlay(int frameNo) => GotoFrame(frameNo).Play();
		public Movie GotoAndStop(string label) => GotoLabel(label).Stop();
		public Movie GotoAndStop(int frameNo) => GotoFrame(frameNo).Stop();
		public Movie Play() { playing = true; return this; }
		public Movie Stop() { playing = false; return this; }

		// One frame of the clock: this movie, then the movies attached to it.
		internal void Step()
		{
			if (playing)
			{
				int spanStart = (frame - 1) / LabelFrames * LabelFrames;
				if (frame < spanStart + LabelFrames)
				{
					frame++;
					int before = jumps;
					FireEvents();
					if (before == jumps && frame == spanStart + LabelFrames && Array.Exists(Events(), e => e.at >= 1f)) playing = false;
				}
				else { frame = spanStart + 1; FireEvents(); }
			}
			foreach (var child in children.ToArray()) child.Step();
		}

		(string name, float at)[] Events()
		{
			var label = currentLabel;
			if (label != null) foreach (var t in Timelines) if (Match(t.movie, linkageName) && Match(t.label, label)) return t.events;
			return new (string, float)[0];
		}
		static bool Match(string pattern, string s) => pattern == "*" || (pattern.EndsWith("*") ? s.StartsWith(pattern.TrimEnd('*'))
			: pattern.StartsWith("*") ? s.EndsWith(pattern.TrimStart('*')) : s == pattern);

		void FireEvents()
		{
			int spanStart = (frame - 1) / LabelFrames * LabelFrames, before = jumps;
			foreach (var e in Events())
			{
				if (spanStart + Mathf.Clamp(Mathf.RoundToInt(e.at * LabelFrames), 1, LabelFrames) != frame) continue;
				lwf.DispatchEvent(e.name, this);
				if (jumps != before) return;
			}
		}

		internal IEnumerable<Movie> Tree() { yield return this; foreach (var c in children.ToArray()) foreach (var m in c.Tree()) yield return m; }
	}

	public class LWF
	{
		public float frameRate = 30f;
		public readonly string name;
		public readonly Movie rootMovie;
		readonly Dictionary<string, List<Action<Movie, Button>>> handlers = new Dictionary<string, List<Action<Movie, Button>>>();
		float time;

		public LWF(string name)
		{
			this.name = name;
			rootMovie = new Movie(this, null, "_root", "_root");
		}

		public void AddEventHandler(string eventName, Action<Movie, Button> handler)
		{
			if (!handlers.TryGetValue(eventName, out var list)) handlers[eventName] = list = new List<Action<Movie, Button>>();
			list.Add(handler);
		}
		public void RemoveEventHandler(string eventName, Action<Movie, Button> handler) { if (handlers.TryGetValue(eventName, out var list)) list.Remove(handler); }
		public void ClearEventHandler(string eventName) => handlers.Remove(eventName);
		public void DispatchEvent(string eventName, Movie movie = null, Button button = null)
		{
			if (handlers.TryGetValue(eventName, out var list)) foreach (var h in list.ToArray()) h(movie ?? rootMovie, button);
		}

		public Movie SearchMovieInstance(string instanceName)
		{
			foreach (var m in rootMovie.Tree()) if (m.name == instanceName) return m;
			return null;
		}

		// Advances the movies by the frames that fit in the elapsed time.
		public void Exec(float deltaTime)
		{
			time += deltaTime;
			float frameTime = 1f / frameRate;
			while (time >= frameTime)
			{
				time -= frameTime;
				rootMovie.Step();
			}
		}
	}
}

namespace LWF
{
	// LWF's Unity renderer caches (scripts name them both as LWF.UnityRenderer.X and, under `using LWF;`, as UnityRenderer.X).
	public static class UnityRenderer
	{
		public class TextureContext
		{
			public Material material = new Material();
		}

		public class CacheItem<T> where T : new()
		{
			readonly T entity = new T();
			public T Entity() => entity;
		}

		// Textures by name; nothing is drawn, so nothing fills it.
		public class ResourceCache
		{
			static ResourceCache instance;
			public readonly Dictionary<string, CacheItem<TextureContext>> textureCache = new Dictionary<string, CacheItem<TextureContext>>();
			public static ResourceCache SharedInstance() => instance ?? (instance = new ResourceCache());
		}
	}
}
