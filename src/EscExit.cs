/*
 * Quits when Escape is released or once the audio reaches beat 381.
 */
using UnityEngine;
public class EscExit : MonoBehaviour {
  void Update () {
    if (Input.GetKeyUp (KeyCode.Escape)) {
      Application.Quit ();
    } else if (BeatSampler.CurrentParameter () >= 381f) {
      Application.Quit ();
    }
  }
}
