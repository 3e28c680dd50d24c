// Stands in for the Unity engine: time, input, quitting, the frame loop and the scene loader's field setting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine {
  public enum KeyCode {
    Escape = 27,
  }

  public static class Time {
    public static float time, deltaTime;
  }

  public static class Input {
    internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
    public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    public static void Release(KeyCode key) => released.Add(key);
    internal static void ReadTerminal() {
      while (!Console.IsInputRedirected && Console.KeyAvailable) {
        if (Console.ReadKey(true).Key == ConsoleKey.Escape) {
          Release(KeyCode.Escape);
        }
      }
    }
  }

  public static class Application {
    internal static bool quitting;
    /// <summary>
    /// Only sets a flag, which makes the current Frame return false and every later Frame return at
    /// once. Unity's Quit closes the player and is ignored in the editor.
    /// </summary>
    public static void Quit() => quitting = true;
  }

  public static class Engine {
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Object> doomed = new List<Object>();
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void NewScene() {
      objects.ForEach(o => o.destroyed = true);
      objects.Clear();
      doomed.Clear();
      Time.time = 0f;
      Application.quitting = false;
      RenderSettings.fogStartDistance = RenderSettings.fogEndDistance = 0f;
    }

    public static bool Frame(float deltaTime) {
      if (Application.quitting) {
        return false;
      }
      Input.ReadTerminal();
      Time.deltaTime = deltaTime;
      Time.time += deltaTime;
      var behaviours = objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
      behaviours.Where(b => b.isActiveAndEnabled).ToList().ForEach(b => b.Tick(deltaTime));
      var scripts = behaviours.OfType<MonoBehaviour>().ToList();
      foreach (var script in scripts) {
        if (!script.isActiveAndEnabled) {
          script.running = false;
        } else if (!script.running) {
          script.running = true;
          // OnEnable waits for the first Frame in which the script is active, which comes after
          // its fields are set. Unity calls OnEnable inside AddComponent and calls OnDisable on
          // disabling, which this loop never does.
          Call(script, "OnEnable");
        }
      }
      foreach (var script in scripts.Where(s => s.running && !s.started)) {
        script.started = true;
        Call(script, "Start");
      }
      foreach (var script in scripts.Where(s => s.running && s.isActiveAndEnabled)) {
        Call(script, "Update");
      }
      foreach (var camera in behaviours.OfType<Camera>().Where(c => c.isActiveAndEnabled)) {
        foreach (var script in camera.gameObject.components.OfType<MonoBehaviour>().Where(s => s.running && s.isActiveAndEnabled)) {
          Call(script, "OnRenderImage", new RenderTexture { name = camera.gameObject.name }, camera.targetTexture);
        }
      }
      foreach (var obj in doomed) {
        obj.destroyed = true;
        (obj as Component)?.gameObject.components.Remove((Component)obj);
        objects.Remove(obj as GameObject);
      }
      doomed.Clear();
      Input.released.Clear();
      return !Application.quitting;
    }

    private static void Call(MonoBehaviour script, string method, params object[] args) =>
      script.GetType().GetMethod(method, Members)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);

    public static T Set<T>(T target, object fields) {
      foreach (var property in fields.GetType().GetProperties()) {
        FieldInfo field = target.GetType().GetField(property.Name, Members);
        field.SetValue(target, Convert(property.GetValue(fields), field.FieldType));
      }
      return target;
    }

    private static object Convert(object value, Type type) {
      if (value == null || type.IsInstanceOfType(value)) {
        return value;
      }
      if (type.IsEnum) {
        return Enum.Parse(type, (string)value);
      }
      if (type.IsArray) {
        var from = (Array)value;
        var array = Array.CreateInstance(type.GetElementType(), from.Length);
        for (int i = 0; i < from.Length; ++i) {
          array.SetValue(Convert(from.GetValue(i), type.GetElementType()), i);
        }
        return array;
      }
      return Set(Activator.CreateInstance(type, true), value);
    }
  }
}
