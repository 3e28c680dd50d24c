/*
 * Animates properties of one material from a BeatSampler: each entry holds a table of values of
 * one kind, and the sampler value picks a table entry by its integer part and blends toward the
 * next by its fraction. Start applies the first entries; later frames apply only when the sampler
 * returns a non-negative value, so otherwise the last values stay.
 */
using UnityEngine;
public class MaterialAnimator : MonoBehaviour {
  [System.Serializable]
  private struct MaterialProperty {
    private enum Mode {
      INT,
      FLOAT,
      VECTOR,
      COLOR,
      TEXTURE,
    }
    private enum Interpolate {
      NONE,
      LINEAR,
      SPIKE,
    }
    [SerializeField] string name;
    [SerializeField] int[] iValue;
    [SerializeField] float[] fValue;
    [SerializeField] Vector4[] vValue;
    [SerializeField] Color[] cValue;
    [SerializeField] Texture2D[] tValue;
    [SerializeField] Mode whichValue;
    [SerializeField] Interpolate interpolation;
    /// <summary>
    /// For each kind, the index is clamped into the table and the last entry is returned unchanged;
    /// LINEAR blends by the fraction, SPIKE by its square, and NONE holds the entry.
    /// </summary>
    private int IValue(int id, float param) {
      id = Mathf.Clamp (id, 0, iValue.Length - 1);
      int val = iValue [id];
      if (id >= iValue.Length - 1) {
        return val;
      }
      switch(interpolation)	{
      case Interpolate.LINEAR:
        // The cast truncates toward zero, e.g. iValue {0, 3} at fraction 0.5 gives 0 + (int)1.5 =
        // 1.
        return val + (int)((iValue [id + 1] - val) * param);
      case Interpolate.SPIKE:
        return val + (int)((iValue [id + 1] - val) * param * param);
      default:
        return val;
      }
    }
    private float FValue(int id, float param) {
      id = Mathf.Clamp (id, 0, fValue.Length - 1);
      float val = fValue [id];
      if (id >= fValue.Length - 1) {
        return val;
      }
      switch(interpolation)	{
      case Interpolate.LINEAR:
        return val + (fValue [id + 1] - val) * param;
      case Interpolate.SPIKE:
        // With fValue {20, 40} and fraction 0.5, LINEAR gives 30 and SPIKE 20 + 20 * 0.25 = 25, so
        // the change bunches near the next entry.
        return val + (fValue [id + 1] - val) * param * param;
      default:
        return val;
      }
    }
    private Vector4 VValue(int id, float param) {
      id = Mathf.Clamp (id, 0, vValue.Length - 1);
      Vector4 val = vValue [id];
      if (id >= vValue.Length - 1) {
        return val;
      }
      switch(interpolation)	{
      case Interpolate.LINEAR:
        return Vector4.Lerp (val, vValue [id + 1], param);
      case Interpolate.SPIKE:
        return Vector4.Lerp (val, vValue [id + 1], param * param);
      default:
        return val;
      }
    }
    private Color CValue(int id, float param) {
      id = Mathf.Clamp (id, 0, cValue.Length - 1);
      Color val = cValue [id];
      if (id + 1 >= cValue.Length) {
        return val;
      }
      switch(interpolation)	{
      case Interpolate.LINEAR:
        return Color.Lerp (val, cValue [id + 1], param);
      case Interpolate.SPIKE:
        return Color.Lerp (val, cValue [id + 1], param * param);
      default:
        return val;
      }
    }
    /// <summary>
    /// Splits param into table index and fraction, e.g. 2.25 gives index 2 and 0.25; textures
    /// ignore the fraction and switch only at whole steps.
    /// </summary>
    public void Apply(Material mat, float param) {
      int id = (int)param;
      param = param - id;
      switch(whichValue) {
      case Mode.INT:	mat.SetInt	(name, IValue(id, param)); break;
      case Mode.FLOAT:	mat.SetFloat(name, FValue(id, param)); break;
      case Mode.VECTOR:	mat.SetVector(name, VValue(id, param)); break;
      case Mode.COLOR:	mat.SetColor(name, CValue(id, param)); break;
      case Mode.TEXTURE:  {
        id = Mathf.Clamp (id, 0, tValue.Length - 1);
        mat.SetTexture (name, tValue [id]);
      } break;
      }
    }
  }
  [SerializeField] private MaterialProperty[] properties;
  [SerializeField] private BeatSampler settings;
  [SerializeField] private Material target;
  void Start() {
    for (int i = 0; i < properties.Length; ++i) {
      properties [i].Apply (target, 0f);
    }
  }
  void Update () {
    float param = settings.Parameter ();
    if (param >= 0f) {
      for (int i = 0; i < properties.Length; ++i) {
        properties [i].Apply (target, param);
      }
    }
  }
}
