/*
 * Drives the AudioSource volume from a BeatSampler value, starting at the first table entry and
 * later blending linearly between neighbouring entries.
 */
using UnityEngine;
public class AudioControl : MonoBehaviour {
  [SerializeField] private BeatSampler settings;
  [SerializeField] private float[] volumes;
  /// <summary>
  /// The integer part picks the entry and the fraction blends toward the next one; e.g. volumes {0,
  /// 1}, id 0, param 0.25 gives 0.25. The last entry is held as is.
  /// </summary>
  private float FValue(int id, float param) {
    id = Mathf.Clamp (id, 0, volumes.Length - 1);
    float val = volumes [id];
    if (id >= volumes.Length - 1) {
      return val;
    }
    return val + (volumes [id + 1] - val) * param;
  }
  void Start() {
    GetComponent <AudioSource>().volume = volumes [0];
  }
  void Update () {
    float param = settings.Parameter ();
    if (param >= 0f) {
      int i = (int)param;
      param = param - i;
      GetComponent <AudioSource>().volume = FValue(i, param);
    }
  }
}
