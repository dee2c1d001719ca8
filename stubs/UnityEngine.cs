// Plain stand-in of the Unity 4 engine (UnityEngine), not Unity: only the members that the scripts, the example and the tests call.
// It runs frames, Start/FixedUpdate/Update/OnGUI, coroutines, messages and legacy animation clips; it solves no physics (the host
// sends the collisions) and renders nothing (what OnGUI draws is kept for the host to read).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x=x; this.y=y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x+b.x, a.y+b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x-b.x, a.y-b.y);
		public static Vector2 operator *(float f, Vector2 a) => new Vector2(a.x*f, a.y*f);
		public static float Distance(Vector2 a, Vector2 b) { Vector2 d=a-b; return (float)Math.Sqrt(d.x*d.x+d.y*d.y); }
		public Vector2 normalized { get { float m=Distance(this, new Vector2()); return m>1e-5f ? (1/m)*this : new Vector2(); } }
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x=x; this.y=y; this.z=z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x+b.x, a.y+b.y, a.z+b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x-b.x, a.y-b.y, a.z-b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x*f, a.y*f, a.z*f);
		public static Vector3 operator *(float f, Vector3 a) => a*f;
		public static Vector3 operator /(Vector3 a, float f) => a*(1/f);
		public float magnitude => (float)Math.Sqrt(x*x+y*y+z*z);
		public static float Distance(Vector3 a, Vector3 b) => (a-b).magnitude;
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x=x; this.y=y; this.z=z; this.w=w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		static Quaternion Axis(float fDeg, float x, float y, float z) { float s=(float)Math.Sin(fDeg*Math.PI/360); return new Quaternion(x*s, y*s, z*s, (float)Math.Cos(fDeg*Math.PI/360)); }
		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0)*Axis(x, 1, 0, 0)*Axis(z, 0, 0, 1);
		// Yaw and pitch that turn forward to f; the roll that up would give is ignored.
		public static Quaternion LookRotation(Vector3 f, Vector3 up) => Euler((float)(-Math.Asin(f.y/f.magnitude)*180/Math.PI), (float)(Math.Atan2(f.x, f.z)*180/Math.PI), 0);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
			a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x, a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w, a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y*b.z-a.z*b.y, a.z*b.x-a.x*b.z, a.x*b.y-a.y*b.x);
		public static Vector3 operator *(Quaternion q, Vector3 v) { Vector3 u=new Vector3(q.x, q.y, q.z), t=2*Cross(u, v); return v+q.w*t+Cross(u, t); }
	}
	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r=r; this.g=g; this.b=b; this.a=a; }
		public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
	}
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x=x; this.y=y; this.width=width; this.height=height; }
	}
	public struct Material { public Color color; }
	public static class Mathf {
		public const float PI=(float)Math.PI;
		public static float Tan(float f) => (float)Math.Tan(f);
	}
	public static class Random {
		static System.Random _Random=new System.Random();
		public static int Range(int iMin, int iMax) => _Random.Next(iMin, iMax);
	}
	public static class Debug { public static void Log(object o) => Console.WriteLine(o); }
	/// <summary>
	/// Fixed here, unlike Unity, where the size follows the display; every pixel number in the
	/// tests rests on 1920x1080.
	/// </summary>
	public static class Screen { public static int width=1920, height=1080; }
	public static class Time { public static float time, timeScale=1; }
	public class WaitForSeconds {
		internal float fSeconds;
		public WaitForSeconds(float fSeconds) { this.fSeconds=fSeconds; }
	}
	public enum KeyCode { Escape }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	// The host sets the keys and the mouse; a press or release counts on the first frame that sees it.
	public static class Input {
		internal static HashSet<KeyCode> aKeys=new HashSet<KeyCode>(), aLastKeys=new HashSet<KeyCode>();
		internal static bool bMouse, bLastMouse;
		public static Vector3 mousePosition;
		public static void SetKey(KeyCode key, bool bDown) { if(bDown) aKeys.Add(key); else aKeys.Remove(key); }
		public static void SetMouse(bool bDown, Vector3 pos) { bMouse=bDown; mousePosition=pos; }
		public static bool GetKeyDown(KeyCode key) => aKeys.Contains(key) && !aLastKeys.Contains(key);
		/// <summary>
		/// The button index is ignored, so every index reports the one mouse, unlike Unity, which
		/// tracks each button.
		/// </summary>
		public static bool GetMouseButtonDown(int i) => bMouse && !bLastMouse;
		public static bool GetMouseButtonUp(int i) => !bMouse && bLastMouse;
	}
	public static class PlayerPrefs {
		internal static Dictionary<string, int> aInts=new Dictionary<string, int>();
		public static int GetInt(string sKey) => aInts.TryGetValue(sKey, out int i) ? i : 0;
		public static void SetInt(string sKey, int i) => aInts[sKey]=i;
	}
	public class Object {
		public string name;
		internal bool bDestroyed;
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.bDestroyed;
		public static Object Instantiate(Object original, Vector3 pos, Quaternion rot) {
			// Only a GameObject can be cloned here; passing a component throws, unlike Unity,
			// which clones that component's object.
			GameObject obj=((GameObject)original).Clone();
			obj.name=original.name+"(Clone)";
			// The clone is always made active, unlike Unity, where a clone of an inactive object
			// stays inactive.
			obj.activeSelf=true;
			obj.transform.position=pos;
			obj.transform.rotation=rot;
			return obj;
		}
		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) => Engine.aDestroy.Add((GameObject)obj);
	}
	public class Texture : Object { }
	public class GUISkin : Object { }
	public static class GUI {
		public static GUISkin skin;
		// What OnGUI drew in the last frame, with the skin then in force.
		public static List<(Rect rect, Texture tex, GUISkin skin)> aDrawn=new List<(Rect, Texture, GUISkin)>();
		public static void DrawTexture(Rect rect, Texture tex) => aDrawn.Add((rect, tex, skin));
		// GUI rects count y from the top of the screen, the mouse from the bottom.
		public static bool Button(Rect r, string s) {
			// True on the frame the press starts inside the rect, while Unity's button reports the
			// click on release. The label is ignored, and nothing is added to aDrawn.
			float x=Input.mousePosition.x, y=Screen.height-Input.mousePosition.y;
			return Input.GetMouseButtonDown(0) && x>=r.x && x<r.x+r.width && y>=r.y && y<r.y+r.height;
		}
	}
	public class GameObject : Object {
		internal List<Component> aComps=new List<Component>();
		public Transform transform;
		internal bool activeSelf=true;
		public GameObject(string name) { this.name=name; transform=AddComponent<Transform>(); Engine.aObjects.Add(this); }
		internal bool active => activeSelf && (transform.parent==null || transform.parent.gameObject.active);
		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.aChildren.SelectMany(t => t.gameObject.Tree()));
		public T AddComponent<T>() where T : Component, new() { T c=new T(); c.gameObject=this; aComps.Add(c); return c; }
		public T GetComponent<T>() where T : class => aComps.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : class => Tree().SelectMany(g => g.aComps.OfType<T>()).ToArray();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public void SetActive(bool b) => activeSelf=b;
		public static GameObject Find(string name) => Engine.aObjects.FirstOrDefault(g => g.name==name && g.active);
		/// <summary>
		/// The options are ignored, so a message that no method takes does nothing, whereas Unity
		/// logs an error under RequireReceiver.
		/// </summary>
		public void SendMessage(string sMethod) => SendMessage(sMethod, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string sMethod, object value, SendMessageOptions options) {
			foreach(MonoBehaviour mb in aComps.OfType<MonoBehaviour>().ToList()) mb.Call(sMethod, value);
		}
		// Copies each component's fields and the children, keeping their local places.
		internal GameObject Clone() {
			GameObject obj=new GameObject(name) { activeSelf=activeSelf };
			// A memberwise copy, so fields that point to other components or objects still point
			// to the original's, unlike Unity, which remaps references inside the cloned
			// hierarchy.
			obj.aComps=aComps.Select(c => c.Copy(obj)).ToList();
			obj.transform=(Transform)obj.aComps[0];
			foreach(Transform t in transform.aChildren) { Transform child=t.gameObject.Clone().transform; child._Parent=obj.transform; obj.transform.aChildren.Add(child); }
			return obj;
		}
		internal void Kill() {
			transform.parent?.aChildren.Remove(transform);
			foreach(GameObject g in Tree().ToList()) { g.bDestroyed=true; g.aComps.ForEach(c => c.bDestroyed=true); Engine.aObjects.Remove(g); }
			Engine.aRoutines.RemoveAll(r => r.mb.bDestroyed);
		}
	}
	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		internal virtual Component Copy(GameObject obj) { Component c=(Component)MemberwiseClone(); c.gameObject=obj; return c; }
	}
	public class Transform : Component {
		public Vector3 localPosition, localScale=new Vector3(1, 1, 1);
		internal Quaternion localRotation=Quaternion.identity;
		internal Transform _Parent;
		internal List<Transform> aChildren=new List<Transform>();
		public Vector3 position {
			// The parents' scale is ignored, while Unity applies it to a child's world position.
			get => _Parent==null ? localPosition : _Parent.position+_Parent.rotation*localPosition;
			set => localPosition=_Parent==null ? value : Quaternion.Inverse(_Parent.rotation)*(value-_Parent.position);
		}
		public Quaternion rotation {
			get => _Parent==null ? localRotation : _Parent.rotation*localRotation;
			set => localRotation=_Parent==null ? value : Quaternion.Inverse(_Parent.rotation)*value;
		}
		// Keeps the world position and rotation.
		public Transform parent {
			get => _Parent;
			set { Vector3 pos=position; Quaternion rot=rotation; _Parent?.aChildren.Remove(this); _Parent=value; _Parent?.aChildren.Add(this); position=pos; rotation=rot; }
		}
		public Vector3 right => rotation*Vector3.right;
		public Vector3 up => rotation*Vector3.up;
		public Vector3 forward => rotation*Vector3.forward;
		public int childCount => aChildren.Count;
		public Transform GetChild(int i) => aChildren[i];
		/// <summary>
		/// Only direct children are matched by name; a slash path is not followed as in Unity.
		/// </summary>
		public Transform FindChild(string name) => aChildren.FirstOrDefault(t => t.gameObject.name==name);
		internal override Component Copy(GameObject obj) { Transform t=(Transform)base.Copy(obj); t._Parent=null; t.aChildren=new List<Transform>(); return t; }
	}
	public class MonoBehaviour : Component {
		internal bool bStarted;
		internal class Routine {
			internal MonoBehaviour mb; internal string sName; internal IEnumerator it; internal float fResume;
			internal void Step() {
				if(!it.MoveNext()) Engine.aRoutines.Remove(this);
				else fResume=Time.time+((it.Current as WaitForSeconds)?.fSeconds ?? 0);
			}
		}
		// Calls the method of that name, private ones too, with the value when it takes one.
		internal object Call(string sMethod, object value=null) {
			MethodInfo mi=GetType().GetMethod(sMethod, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			return mi?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length==0 ? null : new[] { value }, null);
		}
		// Runs to the first yield at once; the rest runs in the frames whose time is past the wait.
		public void StartCoroutine(string sMethod) {
			Routine r=new Routine { mb=this, sName=sMethod, it=(IEnumerator)Call(sMethod) };
			Engine.aRoutines.Add(r);
			r.Step();
		}
		public void StopCoroutine(string sMethod) => Engine.aRoutines.RemoveAll(r => r.mb==this && r.sName==sMethod);
	}
	public class Camera : Component {
		public float fieldOfView=60;
		/// <summary>
		/// The first active object with a Camera is taken, not the one tagged MainCamera as in
		/// Unity.
		/// </summary>
		public static Camera main => Engine.aObjects.Where(g => g.active).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c!=null);
		// Perspective projection, in pixels from the bottom left; z is the depth in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v=Quaternion.Inverse(transform.rotation)*(p-transform.position);
			float f=Screen.height/2f/Mathf.Tan(fieldOfView*Mathf.PI/360);
			return new Vector3(Screen.width/2f+v.x/v.z*f, Screen.height/2f+v.y/v.z*f, v.z);
		}
	}
	public class Renderer : Component { public Material material; public bool enabled=true; }
	public class TextMesh : Component { public string text; }
	public class Collider : Component { }
	public class Collision { public Collider collider; }
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity=true;
		public float mass=1;
		/// <summary>
		/// The velocity changes at once, while Unity applies the force at the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) => velocity+=force/mass*Engine.fStep;
		internal void Step() { if(useGravity) velocity.y-=9.81f*Engine.fStep; transform.position+=velocity*Engine.fStep; }
	}
	public struct AnimatorStateInfo {
		internal string sState;
		public bool IsName(string name) => name==sState;
	}
	// With no controller asset, the bool last set true names the current state, in lower case.
	public class Animator : Component {
		public float speed=1;
		Dictionary<string, bool> _Bools=new Dictionary<string, bool>();
		string _State="";
		public void SetBool(string name, bool b) { _Bools[name]=b; if(b) _State=name.ToLower(); }
		public bool GetBool(string name) => _Bools.TryGetValue(name, out bool b) && b;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int iLayer) => new AnimatorStateInfo { sState=_State };
	}
	public class AnimationCurve {
		float _t0, _v0, _t1, _v1;
		bool _bEase;
		internal float fEnd => _t1;
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve { _t0=t0, _v0=v0, _t1=t1, _v1=v1 };
		// Flat at both ends.
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { AnimationCurve c=Linear(t0, v0, t1, v1); c._bEase=true; return c; }
		public float Evaluate(float t) {
			float s=_t1>_t0 ? Math.Clamp((t-_t0)/(_t1-_t0), 0, 1) : (t<_t0 ? 0 : 1);
			return _v0+(_v1-_v0)*(_bEase ? s*s*(3-2*s) : s);
		}
	}
	public class AnimationClip : Object {
		internal Dictionary<string, AnimationCurve> aCurves=new Dictionary<string, AnimationCurve>();
		/// <summary>
		/// The path and type are ignored, so every curve moves the Animation's own transform.
		/// </summary>
		public void SetCurve(string path, Type type, string property, AnimationCurve curve) => aCurves[property]=curve;
	}
	public class Animation : Component {
		Dictionary<string, AnimationClip> _Clips=new Dictionary<string, AnimationClip>();
		AnimationClip _Playing;
		float _fStart;
		public void AddClip(AnimationClip clip, string name) => _Clips[name]=clip;
		public AnimationClip GetClip(string name) => _Clips.GetValueOrDefault(name);
		public void RemoveClip(string name) => _Clips.Remove(name);
		/// <summary>
		/// A clip that was never added throws KeyNotFoundException, while Unity returns false.
		/// </summary>
		public void Play(string name) { _Playing=_Clips[name]; _fStart=Time.time; }
		// Sets localPosition.x/.y/.z from the curves; the clip ends holding its last values.
		internal void Sample() {
			if(_Playing==null) return;
			float t=Time.time-_fStart;
			Vector3 p=transform.localPosition;
			foreach(var kv in _Playing.aCurves) {
				float v=kv.Value.Evaluate(t);
				if(kv.Key.EndsWith("x")) p.x=v; else if(kv.Key.EndsWith("y")) p.y=v; else p.z=v;
			}
			transform.localPosition=p;
			if(t>=_Playing.aCurves.Values.Max(c => c.fEnd)) _Playing=null;
		}
	}
	// The host's loop. A template (prefab) is an object that the host made inactive; its clones are active.
	public static class Engine {
		public const float fStep=0.02f;
		internal static List<GameObject> aObjects=new List<GameObject>(), aDestroy=new List<GameObject>();
		internal static List<MonoBehaviour.Routine> aRoutines=new List<MonoBehaviour.Routine>();
		static double _dTime;
		static List<T> All<T>() where T : class => aObjects.Where(g => g.active).SelectMany(g => g.aComps.OfType<T>()).ToList();
		// As in Unity, each OnGUI starts with the default skin.
		static void Call(string sMethod) {
			foreach(MonoBehaviour mb in All<MonoBehaviour>()) if(mb.bStarted && mb) { if(sMethod=="OnGUI") GUI.skin=null; mb.Call(sMethod); }
		}
		public static void Reset() {
			aObjects.Clear(); aDestroy.Clear(); aRoutines.Clear(); GUI.aDrawn.Clear(); Input.aKeys.Clear(); Input.aLastKeys.Clear(); PlayerPrefs.aInts.Clear();
			Input.bMouse=Input.bLastMouse=false;
			_dTime=Time.time=0; Time.timeScale=1;
		}
		// Frames of fStep seconds each, scaled by Time.timeScale.
		public static void Run(int iFrames) {
			for(int i=0; i<iFrames; i++) {
				for(List<MonoBehaviour> a; (a=All<MonoBehaviour>().Where(mb => !mb.bStarted).ToList()).Count>0;)
					foreach(MonoBehaviour mb in a) { mb.bStarted=true; mb.Call("Start"); }
				// Exactly one FixedUpdate and one unscaled physics step run per frame while the
				// scale is above 0, while Unity runs as many as the scaled time calls for.
				if(Time.timeScale>0) { Call("FixedUpdate"); All<Rigidbody>().ForEach(r => r.Step()); }
				Call("Update");
				foreach(MonoBehaviour.Routine r in aRoutines.ToList()) if(aRoutines.Contains(r) && Time.time+1e-4f>=r.fResume) r.Step();
				All<Animation>().ForEach(a => a.Sample());
				GUI.aDrawn.Clear();
				Call("OnGUI");
				aDestroy.ForEach(g => g.Kill());
				aDestroy.Clear();
				Input.bLastMouse=Input.bMouse;
				Input.aLastKeys=new HashSet<KeyCode>(Input.aKeys);
				_dTime+=fStep*Time.timeScale;
				Time.time=(float)_dTime;
			}
		}
	}
}
