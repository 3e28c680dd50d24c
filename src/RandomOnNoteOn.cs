/*
 * On each note trigger, moves this object to its starting local position plus a random offset
 * chosen per axis between min and max.
 */
using UnityEngine;
public class RandomOnNoteOn : MonoBehaviour {
  [SerializeField] private Vector3 min;
  [SerializeField] private Vector3 max;
  [SerializeField] private BeatSampler settings;
  private Vector3 start;
  void Start() {
    start = transform.localPosition;
  }
  void Update () {
    if (!settings.Play ()) {
      return;
    }
    // Seeding from the time makes the offset depend on the moment of the trigger.
    Random.seed = (int)(Time.time * 240f);
    transform.localPosition = start + new Vector3 (
      min.x + (max.x - min.x) * Random.value,
      min.y + (max.y - min.y) * Random.value,
      min.z + (max.z - min.z) * Random.value
    );
  }
}
