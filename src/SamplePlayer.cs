/*
 * Plays this object's AudioSource whenever the BeatSampler triggers a note.
 */
using UnityEngine;
public class SamplePlayer : MonoBehaviour {
  [SerializeField] private BeatSampler settings;
  void Update () {
    if (settings.Play ()) {
      GetComponent<AudioSource>().Play ();
    }
  }
}
