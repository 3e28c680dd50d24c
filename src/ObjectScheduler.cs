/*
 * On each note trigger of an entry's own BeatSampler, flips the active state of its GameObjects
 * and the enabled flag of its components. Entries are checked in order every frame and do not
 * affect each other.
 */
using UnityEngine;
public class ObjectScheduler : MonoBehaviour {
  [System.Serializable]
  private struct ObjectSchedulerEntry {
    [SerializeField] private BeatSampler toggle;
    [SerializeField] private GameObject[] targets;
    [SerializeField] private Behaviour[] components;
    public void Update() {
      if (toggle.Play ()) {
        for (int i = 0; i < targets.Length; ++i) {
          targets [i].SetActive (!targets [i].activeSelf);
        }
        for (int i = 0; i < components.Length; ++i) {
          components [i].enabled = !components [i].enabled;
        }
      }
    }
  }
  [SerializeField] private ObjectSchedulerEntry[] entries;
  void Update () {
    for (int i = 0; i < entries.Length; ++i) {
      entries [i].Update ();
    }
  }
}
