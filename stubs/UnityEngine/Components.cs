// Stands in for the Unity engine: the components, assets and settings the scripts drive. Nothing is drawn or heard.
using System.Collections.Generic;
namespace UnityEngine {
  public class Camera : Behaviour {
    /// <summary>
    /// In this stub a new Camera already has a target texture, whereas in Unity targetTexture is
    /// null until one is assigned.
    /// </summary>
    public RenderTexture targetTexture = new RenderTexture();
  }

  public class Light : Behaviour {
    public float intensity;
  }

  public class AudioSource : Behaviour {
    public float time;
    public float volume = 1f;
    public bool isPlaying;
    public void Play() {
      time = 0f;
      isPlaying = true;
    }
    internal override void Tick(float deltaTime) {
      if (isPlaying) {
        time += deltaTime;
      }
    }
  }

  public class AnimationClip : Object {}

  public class Animation : Behaviour {
    public AnimationClip clip;
    public bool isPlaying;
    public float time;
    public bool Play(string animation) {
      isPlaying = clip != null && clip.name == animation;
      time = 0f;
      return isPlaying;
    }
    internal override void Tick(float deltaTime) {
      if (isPlaying) {
        time += deltaTime;
      }
    }
  }

  public struct Keyframe {
    public float time, value;
    public Keyframe(float time, float value) {
      this.time = time; this.value = value;
    }
  }

  public class AnimationCurve {
    public Keyframe[] keys;
    public AnimationCurve(params Keyframe[] keys) {
      this.keys = keys;
    }
    /// <summary>
    /// Interpolates in a straight line between neighbouring keys, unlike Unity, which evaluates a
    /// curve shaped by each key's tangents.
    /// </summary>
    public float Evaluate(float time) {
      if (time <= keys[0].time) {
        return keys[0].value;
      }
      for (int i = 1; i < keys.Length; ++i) {
        if (time <= keys[i].time) {
          Keyframe from = keys[i - 1], to = keys[i];
          return from.value + (to.value - from.value) * (time - from.time) / (to.time - from.time);
        }
      }
      return keys[keys.Length - 1].value;
    }
  }

  public class ParticleSystem : Component {
    public Color startColor;
  }

  public class TextMesh : Component {
    public string text;
  }

  public class Texture : Object {}
  public class Texture2D : Texture {}

  public class RenderTexture : Texture {
    public Texture source;
    public Material material;
  }

  public class Material : Object {
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public void SetInt(string name, int value) => values[name] = value;
    public void SetFloat(string name, float value) => values[name] = value;
    public void SetVector(string name, Vector4 value) => values[name] = value;
    public void SetColor(string name, Color value) => values[name] = value;
    public void SetTexture(string name, Texture value) => values[name] = value;
    public int GetInt(string name) => (int)values[name];
    public float GetFloat(string name) => (float)values[name];
    public Vector4 GetVector(string name) => (Vector4)values[name];
    public Color GetColor(string name) => (Color)values[name];
    public Texture GetTexture(string name) => (Texture)values[name];
  }

  public static class Graphics {
    /// <summary>
    /// Only records the source and material on dest and draws nothing, unlike Unity's Blit, which
    /// renders.
    /// </summary>
    public static void Blit(Texture source, RenderTexture dest, Material mat) {
      dest.source = source;
      dest.material = mat;
    }
  }

  public static class RenderSettings {
    public static float fogStartDistance, fogEndDistance;
  }
}
