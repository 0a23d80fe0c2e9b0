// Stand-in for the Unity engine's built-in components (UnityEngine.Renderer, SpriteRenderer, Camera, Collider, BoxCollider, Rigidbody,
// ParticleSystem, AudioSource, Animator, Animation) and physics queries (Physics, Ray, RaycastHit, Collision, LayerMask): nothing is drawn,
// heard or simulated; the components keep their settings.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity sets isVisible when any camera renders the object; this stub reports only enabled
		/// and active.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Material material { get; set; } = new Material();
		public Material sharedMaterial { get => material; set => material = value; }
		public Material[] materials { get => new[] { material }; set => material = value?.FirstOrDefault(); }
		public Material[] sharedMaterials { get => materials; set => materials = value; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		/// <summary>
		/// Unity computes a world-space box from the mesh; this stub takes the transform's position
		/// and lossy scale as the box.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		// The scene's camera: the first enabled camera tagged MainCamera; a scene always has one.
		public static Camera main
		{
			get
			{
				var cam = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
				if (cam != null) return cam;
				// Unity gives null when no enabled camera is tagged MainCamera; this stub builds
				// one.
				var g = new GameObject("Main Camera") { tag = "MainCamera" };
				g.transform.position = new Vector3(0, 0, -10);
				// It draws the world: NGUI leaves its UI layer to the UI's own camera.
				var made = g.AddComponent<Camera>();
				made.cullingMask = ~LayerMask.GetMask("UI");
				return made;
			}
		}
		public static Camera current => main;
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public float aspect => (float)Screen.width / Screen.height;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = Color.black;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect => new Rect(0, 0, pixelWidth, pixelHeight);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public RenderTexture targetTexture { get; set; }
		// An orthographic view centred on the camera: the screen's height spans 2 * orthographicSize world units.
		float UnitsPerPixel => 2f * orthographicSize / Screen.height;
		/// <summary>
		/// Every camera is treated as an unrotated orthographic one here, even with orthographic
		/// false, whereas Unity projects through the perspective frustum and the camera's rotation.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
		public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
		public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
		public Ray ScreenPointToRay(Vector3 p) { var o = ScreenToWorldPoint(p); o.z = transform.position.z; return new Ray(o, transform.forward) { unseen = ~cullingMask }; }
		public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
		public void Render() { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 relativeVelocity { get; internal set; }
	}
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool detectCollisions { get; set; } = true;
		/// <summary>
		/// The force is dropped and velocity stays as it was, where Unity applies it in the next
		/// physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		/// <summary>
		/// Unity moves a kinematic body during the next physics step; this stub sets the position
		/// at once.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;
		public void Sleep() { }
		public void WakeUp() { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		// The layers the camera that made the ray doesn't draw: here, where every camera shares one space, its rays miss them.
		internal int unseen;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}
	public struct LayerMask
	{
		public int value { get; set; }
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		/// <summary>
		/// Only Default and UI are known here; every other name, built-in or project layer, gives
		/// -1, which Unity would resolve.
		/// </summary>
		public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
		public static string LayerToName(int layer) => layer == 0 ? "Default" : layer == 5 ? "UI" : "";
		public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | (1 << l));
	}
	// No physics world: rays hit the enabled box colliders whose box (position and scale) the ray passes through, on the layers its camera draws.
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			var hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
			=> Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
			=> Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1)
			=> Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled && (layerMask & ~ray.unseen & (1 << c.gameObject.layer)) != 0)
				.Select(c => new { c, d = Hit(ray, c) }).Where(h => h.d >= 0 && h.d <= maxDistance).OrderBy(h => h.d)
				.Select(h => new RaycastHit { collider = h.c, distance = h.d, point = ray.GetPoint(h.d), normal = -ray.direction }).ToArray();
		static float Hit(Ray ray, BoxCollider box)
		{
			var t = box.transform;
			var half = Vector3.Scale(box.size, t.lossyScale) * 0.5f;
			var min = t.position + box.center - new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			var max = t.position + box.center + new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) return -1; continue; }
				float a = (min[i] - o) / d, b = (max[i] - o) / d;
				tmin = Math.Max(tmin, Math.Min(a, b)); tmax = Math.Min(tmax, Math.Max(a, b));
			}
			return tmin <= tmax ? tmin : -1;
		}
	}

	public class ParticleSystem : Component
	{
		public float startLifetime { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		public float startDelay { get; set; }
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public int particleCount => 0;
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public bool isPaused { get; private set; }
		public void Play() => Play(true);
		public void Play(bool withChildren) { isPlaying = true; isPaused = false; }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { isPlaying = false; isPaused = false; }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { isPaused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public bool IsAlive() => isPlaying;
		public bool IsAlive(bool withChildren) => isPlaying;
		public void Emit(int count) { }
	}

	// Plays nothing: isPlaying stays false.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get; set; }
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public bool isPlaying => false;
		public void Play() { }
		public void Play(ulong delay) { }
		public void PlayDelayed(float delay) { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { }
		public void Pause() { }
		public void UnPause() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class RuntimeAnimatorController : Object { }
	public class AnimationClip : Object { public float length { get; set; } public bool legacy { get; set; } public string clipName => name; }
	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
		public float length => 0f;
		/// <summary>
		/// This stub never matches a state name and reports normalizedTime 1, so every state looks
		/// finished, where Unity reports the animator's real state.
		/// </summary>
		public bool IsName(string name) => false;
		public bool loop => false;
	}
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		readonly System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>();
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters.Remove(name);
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { }
		public void CrossFade(string stateName, float transitionDuration) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = 1f };
	}
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public class AnimationState { public string name { get; internal set; } public float speed { get; set; } = 1f; public float time { get; set; } public float length => 0f; public float normalizedTime { get; set; } public WrapMode wrapMode { get; set; } public AnimationClip clip { get; internal set; } }
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying => false;
		public AnimationState this[string name] => new AnimationState { name = name };
		/// <summary>
		/// These always give false, where Unity gives true when it starts the clip.
		/// </summary>
		public bool Play() => false;
		public bool Play(string animation) => false;
		public void CrossFade(string animation) { }
		public void Stop() { }
		public void Stop(string name) { }
		public bool IsPlaying(string name) => false;
		public void AddClip(AnimationClip clip, string newName) { }
		public IEnumerator GetEnumerator() => new AnimationState[0].GetEnumerator();
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}
	// Evaluates its keys with Hermite curves between them, as Unity does.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() : this(new Keyframe[0]) { }
		public int length => keys.Length;
		public Keyframe this[int index] => keys[index];
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }
		/// <summary>
		/// Unity refuses a key at a time that already has one and returns -1; this stub adds the
		/// duplicate and returns the first index at that time.
		/// </summary>
		public int AddKey(float time, float value) { keys = keys.Append(new Keyframe(time, value)).OrderBy(k => k.time).ToArray(); return Array.FindIndex(keys, k => k.time == time); }
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			// preWrapMode and postWrapMode are ignored: times outside the keys are clamped to the
			// end values, where Unity also loops or ping-pongs.
			if (time <= keys[0].time) return keys[0].value;
			if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0; while (keys[i + 1].time < time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			var s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
	}
}
