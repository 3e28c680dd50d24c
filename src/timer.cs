/*
 * Shows the whole beat, exact beat, quarter-rate beat plus one, and Time.time minus audio time on
 * the TextMesh.
 */
using UnityEngine;
public class timer : MonoBehaviour {
  void Update () {
    GetComponent<TextMesh>().text =
      ((int)BeatSampler.CurrentParameter()).ToString() + " : "
      +BeatSampler.CurrentParameter().ToString() + "\n"
      +BeatSampler.CurrentParameterRichel().ToString() + "\n"
      +BeatSampler.CurrentDiscrepancy().ToString();
  }
}
