// Stand-in for the Unity engine's player loop and services: Host is the stand-in's own entry for
// the program that plays the engine's part (example/, tests); Time, Application, Debug, PlayerPrefs
// (kept in a file), LayerMask, the 2D trigger colliders, renderers and audio are the engine types the
// game's scripts use. What a person would see or hear (sounds, logs) is printed through Host.Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> coroutineOwners = new List<MonoBehaviour>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>Everything the stand-ins printed since launch.</summary>
		public static readonly List<string> Output = new List<string>();
		public static bool Echo = true;

		/// <summary>Starts a fresh launch: an empty scene, time at zero, saved data read from the file.</summary>
		public static void Launch(string prefsFile)
		{
			foreach (GameObject root in GameObject.roots) root.Forget();
			GameObject.roots.Clear();
			pendingStarts.Clear();
			coroutineOwners.Clear();
			touching.Clear();
			Output.Clear();
			Time.Reset();
			MEC.Timing.Reset();
			PlayerPrefs.Load(prefsFile);
			Launched?.Invoke();
		}

		/// <summary>Lets the other stand-ins reset their state on each launch.</summary>
		public static event Action Launched;

		public static void Print(string line)
		{
			Output.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void Frame(float seconds)
		{
			foreach (MonoBehaviour mb in pendingStarts.ToArray())
			{
				if (mb.destroyed) pendingStarts.Remove(mb);
				else if (mb.isActiveAndEnabled && !mb.started)
				{
					pendingStarts.Remove(mb);
					mb.started = true;
					mb.Send("Start");
				}
			}
			Time.Advance(seconds);
			if (Time.deltaTime > 0) Triggers();
			MEC.Timing.Update();
			foreach (MonoBehaviour mb in coroutineOwners.ToArray())
				foreach (IEnumerator routine in mb.coroutines.ToArray())
					if (mb.coroutines.Contains(routine) && Ready(routine) && !routine.MoveNext()) mb.coroutines.Remove(routine);
			coroutineOwners.RemoveAll(mb => mb.coroutines.Count == 0);
		}

		static bool Ready(IEnumerator routine)
		{
			return !(routine.Current is WaitForSeconds wait) || Time.time >= wait.until;
		}

		public static List<T> AllActive<T>()
		{
			var list = new List<T>();
			foreach (GameObject root in GameObject.roots.ToArray())
				list.AddRange(root.GetComponentsInChildren<T>());
			return list;
		}

		/// <summary>
		/// Every pair of enabled circle colliders is tested with no Rigidbody2D, isTrigger or layer
		/// check. Unity sends OnTriggerEnter2D only when one collider is a trigger and one has a
		/// Rigidbody2D on layers that collide. Pairs that stop overlapping get no OnTriggerExit2D
		/// here.
		/// </summary>
		static void Triggers()
		{
			List<CircleCollider2D> colliders = AllActive<CircleCollider2D>().Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
					if (colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
			foreach (var pair in now)
			{
				if (touching.Contains(pair)) continue;
				Enter(pair.Item1, pair.Item2);
				Enter(pair.Item2, pair.Item1);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Enter(Collider2D self, Collider2D other)
		{
			if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
				if (mb.isActiveAndEnabled) mb.Send("OnTriggerEnter2D", other);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }

		internal static void Reset()
		{
			timeScale = 1f;
			time = deltaTime = unscaledTime = 0f;
		}

		internal static void Advance(float seconds)
		{
			unscaledTime += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public static class Application
	{
		public static int targetFrameRate = 30;
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print("[log] " + message); }
	}

	/// <summary>Int keys, written through to one file so a later launch finds them.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only int values are kept; Unity's PlayerPrefs also stores floats and strings.
		/// </summary>
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int tab = line.LastIndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
			}
		}

		static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			// Each change is written to the file at once, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or a normal quit.
			Save();
		}

		public static void DeleteKey(string key)
		{
			if (values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}

	public static class LayerMask
	{
		/// <summary>The project's layer names (a project setting).</summary>
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "CollectibleCollider" };

		public static string LayerToName(int layer) { return layer >= 0 && layer < layers.Length ? layers[layer] : ""; }
		public static int NameToLayer(string name) { return Array.IndexOf(layers, name); }
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}

		internal bool Overlaps(CircleCollider2D other)
		{
			Vector3 d = transform.position - other.transform.position;
			d.z = 0;
			return d.magnitude <= WorldRadius() + other.WorldRadius();
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays by printing the clip's name, the speaker's stand-in.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true;
		public int priority = 128;
		public float pitch = 1f, volume = 1f, panStereo;
		float playingUntil = -1f;

		public bool isPlaying { get { return playingUntil > Time.unscaledTime; } }

		public void Play()
		{
			if (clip == null) return;
			playingUntil = loop ? float.PositiveInfinity : Time.unscaledTime + clip.length;
			if (!mute) Host.Print("[sound] " + clip.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!mute) Host.Print("[sound] " + oneShot.name);
		}

		public void Stop() { playingUntil = -1f; }
	}
}
