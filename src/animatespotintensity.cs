/*
 * Raises the light's intensity by speed per second and scales the cone to the same fraction of
 * coneMax; past max it clamps and removes this component, so both stop changing.
 */
using UnityEngine;
public class animatespotintensity : MonoBehaviour {
  [SerializeField] private float speed;
  [SerializeField] private float max;
  [SerializeField] private Transform cone;
  [SerializeField] private float coneMax;
  void Update () {
    GetComponent<Light>().intensity += Time.deltaTime * speed;
    float relation = Mathf.Min (GetComponent<Light>().intensity / max, 1f);
    cone.localScale = Vector3.one * relation * coneMax;
    if (GetComponent<Light>().intensity > max) {
      GetComponent<Light>().intensity = max;
      Destroy (this);
    }
  }
}
