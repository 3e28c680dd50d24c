/*
 * Orbits the camera: on enable it is reparented under the offset node; each frame this transform
 * tilts on x with a sine of the beat, yaws at rotateYspeed degrees per second and eases the node's
 * z toward rootZoomTarget.
 */
using UnityEngine;
public class CameraAnimator01 : MonoBehaviour {
  [SerializeField] private Transform cameraObject;
  [SerializeField] private Transform cameraOffsetNode;
  [SerializeField] private float rotateYspeed;
  [SerializeField] private float tiltMax;
  private float rotateY;
  [SerializeField] private float rootZoomTarget = -24f;
  void OnEnable() {
    cameraObject.parent = cameraOffsetNode;
  }
  void Update() {
    Vector3 euler = transform.rotation.eulerAngles;
    euler.x = tiltMax * Mathf.Sin(BeatSampler.CurrentParameter() * 0.5f);
    euler.y = euler.y + rotateYspeed * Time.deltaTime;
    euler.z = 0f;
    transform.rotation = Quaternion.Euler(euler);
    Vector3 localPosition = cameraOffsetNode.localPosition;
    // Each frame covers deltaTime of the remaining gap, e.g. at 0.02 s, z -10 with target -24
    // steps to -10.28.
    localPosition.z = localPosition.z + (rootZoomTarget - localPosition.z) * Time.deltaTime;
    cameraOffsetNode.localPosition = localPosition;
  }
}
