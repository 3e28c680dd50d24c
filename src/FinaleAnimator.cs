/*
 * From beat 346 of the audio on, each frame pushes the fog start and end distances outward at
 * fogSpeed, shows the message and raises the three lights toward their target intensities.
 */
using UnityEngine;
public class FinaleAnimator : MonoBehaviour {
  [SerializeField] private GameObject message;
  [SerializeField] private Light sun;
  [SerializeField] private Light sky;
  [SerializeField] private Light bounce;
  [SerializeField] private float sunIntensity;
  [SerializeField] private float skyIntensity;
  [SerializeField] private float bounceIntensity;
  [SerializeField] private float fogSpeed = 8f;
  [SerializeField] private float sunSpeed = 1f;
  [SerializeField] private float skySpeed = 1f;
  [SerializeField] private float bounceSpeed = 1f;
  void Update () {
    float time = BeatSampler.CurrentParameter ();
    // Beat 346 is 138.4 seconds of audio at 2.5 beats per second.
    if (time > 346f) {
      RenderSettings.fogStartDistance += Time.deltaTime * fogSpeed;
      RenderSettings.fogEndDistance += Time.deltaTime * fogSpeed;
      if (!message.activeSelf) {
        message.SetActive (true);
      }
      // Mathf.Min caps each light at its target, and a light already above it drops to the target
      // at once.
      sun.intensity = Mathf.Min (sun.intensity + Time.deltaTime * sunSpeed, sunIntensity);
      sky.intensity = Mathf.Min (sky.intensity + Time.deltaTime * skySpeed, skyIntensity);
      bounce.intensity = Mathf.Min (bounce.intensity + Time.deltaTime * bounceSpeed, bounceIntensity);
    }
  }
}
