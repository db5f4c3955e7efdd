// Plain stand-in for the Unity engine: the scene's objects and components and the engine services
// that the scripts call, with no rendering. The host (example/) builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal static List<GameObject> scene = new List<GameObject>();

		public string name;

		/// <summary>
		/// Copies a GameObject with its children and components; fields that point into the copied
		/// hierarchy are pointed at the copies.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Copy(copies);
			copy.name = original.name + "(Clone)";
			foreach(Object o in copies.Values)
			{
				for(Type t = o.GetType(); o is Component && t != null; t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object v = f.GetValue(o) as Object;
						if(v != null && copies.ContainsKey(v))
						{
							f.SetValue(o, copies[v]);
						}
					}
				}
			}
			return copy;
		}

		/// <summary>
		/// Unity also destroys components and waits until the end of the frame; this stub takes
		/// only a GameObject and removes it and its children from the scene at once.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			go.Leave();
		}

		/// <summary>
		/// Unity's FindObjectOfType skips inactive objects; this stub searches every object in the
		/// scene list, active or not.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			return found.Length > 0 ? (T)found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in scene.ToArray())
			{
				if(type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach(Component c in go.components)
				{
					if(type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public Transform transform;

		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach(Component c in components)
			{
				if(c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			foreach(GameObject go in scene)
			{
				if(go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// Calls the method, whatever its visibility, on each component that has it; the value is
		/// passed when the method takes a parameter.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// Unity logs an error when no component has the method; this stub does nothing in
				// that case.
				if(m != null)
				{
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
				}
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copies[this] = copy;
			copies[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localRotation = transform.localRotation;
			foreach(Component c in components)
			{
				if(c != transform)
				{
					Component k = c.Clone();
					copy.components.Add(k);
					copies[c] = k;
				}
			}
			foreach(Transform child in transform.children.ToArray())
			{
				child.gameObject.Copy(copies).transform.parent = copy.transform;
			}
			return copy;
		}

		internal void Leave()
		{
			scene.Remove(this);
			foreach(Transform child in transform.children)
			{
				child.gameObject.Leave();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine through at once; its waits are not timed.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			while(routine.MoveNext())
			{
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;

		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;

		public Vector3 localScale = new Vector3(1, 1, 1);

		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			// Unity keeps the world position when the parent changes; this stub keeps
			// localPosition instead.
			set
			{
				if(parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if(value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Vector3 position
		{
			// Positions are only added here, unlike Unity, which also applies the parents'
			// rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		/// <summary>
		/// Exact comparison, where Unity's == treats vectors within a tiny distance as equal.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity = new Quaternion();
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	public struct Rect
	{
		public float width;
		public float height;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material
	{
		Dictionary<string, float> values = new Dictionary<string, float>();

		public void SetFloat(string property, float value)
		{
			values[property] = value;
		}

		public float GetFloat(string property)
		{
			float value;
			values.TryGetValue(property, out value);
			return value;
		}
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		/// <summary>The key that the host lets up in this frame.</summary>
		public static KeyCode keyUp = KeyCode.None;

		public static bool GetKeyUp(KeyCode key)
		{
			return key == keyUp;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static bool lockCursor;
		public static bool showCursor;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string persistentDataPath = "save";

		// True from a load until the host has built the level's scene.
		public static bool isLoadingLevel = false;

		public static string loadedLevelName;

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			isLoadingLevel = true;
			Debug.Log("LoadLevel " + name);
		}

		public static void LoadLevelAsync(string name)
		{
			LoadLevel(name);
		}

		public static void Quit()
		{
			// Only logs; Unity closes the application.
			Debug.Log("Quit");
		}
	}

	public static class Random
	{
		public static System.Random generator = new System.Random();

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}
	}

	public class WaitForSeconds
	{
		/// <summary>
		/// The seconds are ignored.
		/// </summary>
		public WaitForSeconds(float seconds)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads name.txt from the Resources folder beside the program.</summary>
		public static Object Load(string path)
		{
			TextAsset asset = new TextAsset();
			asset.name = path;
			// A missing file throws here, while Unity's Resources.Load gives null.
			asset.text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"));
			return asset;
		}
	}
}
