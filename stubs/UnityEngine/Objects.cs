// Stands in for the Unity engine: its objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine {
  public class SerializeField : Attribute {}
  public class ExecuteInEditMode : Attribute {}
  public class RequireComponent : Attribute {
    public readonly Type type;
    public RequireComponent(Type type) {
      this.type = type;
    }
  }

  public class Object {
    public string name;
    internal bool destroyed;
    internal virtual bool gone => destroyed;
    public static void Destroy(Object obj) => Engine.doomed.Add(obj);
    public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => ReferenceEquals(this, other);
    public override int GetHashCode() => base.GetHashCode();
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    internal override bool gone => destroyed || gameObject.gone;
    public Transform transform => gameObject.transform;
    public Animation animation => GetComponent<Animation>();
    public T GetComponent<T>() => gameObject.GetComponent<T>();
  }

  public class Behaviour : Component {
    public bool enabled = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    internal virtual void Tick(float deltaTime) {}
  }

  public class MonoBehaviour : Behaviour {
    internal bool running, started;
  }

  public class GameObject : Object {
    internal readonly List<Component> components = new List<Component>();
    /// <summary>
    /// The Transform is kept outside the components list, so GetComponent&lt;Transform&gt;()
    /// returns null here. In Unity it returns the object's Transform.
    /// </summary>
    public readonly Transform transform = new Transform();
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public GameObject(string name) {
      this.name = name;
      transform.gameObject = this;
      Engine.objects.Add(this);
    }
    /// <summary>
    /// Matches the exact name only, whereas Unity's Find also follows a path when the name contains
    /// '/'.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) {
      foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
        if (!components.Any(required.type.IsInstanceOfType)) {
          AddComponent(required.type);
        }
      }
      var component = (Component)Activator.CreateInstance(type, true);
      component.gameObject = this;
      components.Add(component);
      return component;
    }
  }

  public class Transform : Component {
    private Transform parentTransform;
    private readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public Transform parent {
      get => parentTransform;
      set {
        // Keeps only the world position when reparenting. Unity's parent setter also keeps the
        // world rotation and scale.
        Vector3 worldPosition = position;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
        position = worldPosition;
      }
    }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public Vector3 position {
      get => parent == null ? localPosition : parent.TransformPoint(localPosition);
      set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
    }
    public Quaternion rotation {
      get => parent == null ? localRotation : parent.rotation * localRotation;
      set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }
    public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    public Vector3 TransformPoint(Vector3 point) {
      Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
      return parent == null ? inParent : parent.TransformPoint(inParent);
    }
    private Vector3 InverseTransformPoint(Vector3 point) {
      Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
      Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
      return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
    }
  }
}
