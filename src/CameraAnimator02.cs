/*
 * Rolls this transform about z at rollSpeed degrees per second, toggles the shoutouts object on
 * each note trigger, and while it is active pushes it along z.
 */
using UnityEngine;
public class CameraAnimator02 : MonoBehaviour {
  [SerializeField] private float rollSpeed;
  [SerializeField] private float shoutoutSpeed;
  [SerializeField] private BeatSampler shoutoutStartEnd;
  bool shoutoutsActive = false;
  [SerializeField] private GameObject shoutouts;
  void Update() {
    transform.rotation *= Quaternion.Euler (0f, 0f, rollSpeed * Time.deltaTime);

    if (shoutoutStartEnd.Play ()) {
      shoutoutsActive = !shoutoutsActive;
      shoutouts.SetActive (shoutoutsActive);
    }
    if (shoutoutsActive) {
      Vector3 pos = shoutouts.transform.localPosition;
      // Mathf.Max keeps z at 4.75 or beyond, so a negative speed stops there.
      pos.z = Mathf.Max (4.75f, pos.z + Time.deltaTime * shoutoutSpeed);
      shoutouts.transform.localPosition = pos;
    }
  }
}
