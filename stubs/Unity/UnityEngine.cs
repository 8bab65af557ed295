// Stand-in for the Unity engine: only the members of UnityEngine that src/ uses, plus a small host
// (Engine) that plays frames as the Unity player would. Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

namespace UnityEngine {

public class Object {
	internal bool destroyed;

	public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

	/// Clones the prefab's components with their field values and brings the copy alive.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// Only components are cloned, by a shallow field copy, and position and rotation are
		// ignored, unlike Unity, which copies the whole object and places it there.
		GameObject source = (GameObject)original;
		GameObject copy = new GameObject { tag = source.tag };
		foreach (Component c in source.components) {
			Component clone = (Component)c.MemberwiseClone();
			clone.gameObject = copy;
			copy.components.Add(clone);
		}
		Engine.Spawn(copy);
		return copy;
	}

	public static void Destroy(Object o) {
		// The object counts as destroyed at once, unlike Unity, which delays destruction until
		// after the current Update loop.
		o.destroyed = true;
		GameObject go = o as GameObject;
		if (go != null) foreach (Component c in go.components) c.destroyed = true;
	}

	public static void DestroyImmediate(Object o) { Destroy(o); }

	public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }

	public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
}

public class MonoBehaviour : Component {
	internal bool started;
}

public class GameObject : Object {
	public string tag;
	internal bool kept;
	internal readonly List<Component> components = new List<Component>();

	public T AddComponent<T>() where T : Component, new() {
		T c = new T();
		c.gameObject = this;
		components.Add(c);
		if (Engine.live.Contains(this)) Engine.Call(c, "Awake");
		return c;
	}

	public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && c) as T; }

	public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.live.Where(g => g && g.tag == tag).ToArray(); }
}

public struct Vector3 { public static readonly Vector3 zero; }

public struct Quaternion { public static readonly Quaternion identity; }

public struct Rect { public Rect(float x, float y, float width, float height) {} }

public class HideInInspector : Attribute {}

/// A real HTTP GET; text is "" when it fails. Https trusts the roots in trusted alone, as a device
/// with only those installed would.
public class WWW : IDisposable {
	public static readonly X509Certificate2Collection trusted = new X509Certificate2Collection();
	readonly HttpClient client;
	readonly System.Threading.Tasks.Task<string> request;

	public WWW(string url) {
		SocketsHttpHandler handler = new SocketsHttpHandler();
		handler.SslOptions.CertificateChainPolicy = new X509ChainPolicy { TrustMode = X509ChainTrustMode.CustomRootTrust };
		handler.SslOptions.CertificateChainPolicy.CustomTrustStore.AddRange(trusted);
		client = new HttpClient(handler);
		request = client.GetStringAsync(url);
	}

	public void Dispose() { client.Dispose(); }

	public bool isDone { get { return request.IsCompleted; } }

	public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

public static class SystemInfo {
	public static readonly string deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
	public static readonly string deviceName = Environment.MachineName;
	public static readonly string deviceModel = "Unity stand-in";
}

public static class Screen {
	public static int width = 1080;
	public static int height = 1920;
	public static float dpi = 320;
}

public static class Time {
	public static float deltaTime;
}

public static class Application {
	public static string loadedLevelName { get; internal set; }

	public static void LoadLevel(string name) { Engine.pendingLevel = name; }

	/// <summary>
	/// Prints the address, unlike Unity, which opens it in the device's browser.
	/// </summary>
	public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
}

public static class GUI {
	/// The label of the button that the host clicks in the next frame.
	public static string click;
	/// What was drawn this frame: box texts, and button labels in brackets.
	public static readonly List<string> drawn = new List<string>();

	public static void Box(Rect position, string text) { drawn.Add(text); }

	public static bool Button(Rect position, string text) {
		drawn.Add("[" + text + "]");
		return click == text;
	}
}

/// The host's part: the scene's live objects, the levels, and the frame loop.
public static class Engine {
	public static readonly Dictionary<string, Func<GameObject[]>> levels = new Dictionary<string, Func<GameObject[]>>();
	public static readonly List<GameObject> live = new List<GameObject>();
	static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
	internal static string pendingLevel;

	/// Ends the running game: every object goes, kept or not.
	public static void Clear() {
		live.Clear();
		coroutines.Clear();
		pendingLevel = null;
	}

	internal static void Spawn(GameObject go) {
		live.Add(go);
		foreach (Component c in go.components.ToArray()) if (c) Call(c, "Awake");
	}

	internal static object Call(Component c, string method) {
		MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try { return m == null ? null : m.Invoke(c, null); }
		catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); return null; }
	}

	static MonoBehaviour[] Behaviours() { return live.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray(); }

	public static void Frame(float deltaTime) {
		Time.deltaTime = deltaTime;
		foreach (MonoBehaviour b in Behaviours()) if (b && !b.started) {
			b.started = true;
			IEnumerator routine = Call(b, "Start") as IEnumerator;
			if (routine != null && routine.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(b, routine));
		}
		foreach (MonoBehaviour b in Behaviours()) if (b) Call(b, "Update");
		foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in coroutines.ToArray()) {
			WWW w = r.Value.Current as WWW;
			if (!r.Key || (w == null || w.isDone) && !r.Value.MoveNext()) coroutines.Remove(r);
		}
		GUI.drawn.Clear();
		foreach (MonoBehaviour b in Behaviours()) if (b) Call(b, "OnGUI");
		GUI.click = null;
		live.RemoveAll(g => !g);
		if (pendingLevel != null) {
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject g in live) if (!g.kept) Object.Destroy(g);
			live.RemoveAll(g => !g);
			Application.loadedLevelName = level;
			foreach (GameObject g in levels[level]()) Spawn(g);
		}
	}
}

}
