/*
 * Sets the particle system's start color from a BeatSampler, beginning with the first sample and
 * then blending linearly between adjacent samples; a negative sampler value leaves the last color
 * in place.
 */
using UnityEngine;
public class ParticleColorAnimator : MonoBehaviour {
  [SerializeField] private BeatSampler settings;
  [SerializeField] private Color[] samples;
  private Color CValue(int id, float param) {
    id = Mathf.Clamp (id, 0, samples.Length - 1);
    Color val = samples[id];
    if (id >= samples.Length - 1) {
      return val;
    }
    return val + (samples[id + 1] - val) * param;
  }
  void Start() {
    GetComponent<ParticleSystem>().startColor = samples[0];
  }
  void Update () {
    float param = settings.Parameter ();
    if (param >= 0f) {
      int i = (int)param;
      param = param - i;
      GetComponent<ParticleSystem>().startColor = CValue(i, param);
    }
  }
}
