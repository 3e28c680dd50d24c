/*
 * Places drivegroup's children in a helix along a cubic Bezier curve built from this object's
 * first four children. A growing progress slides each child from 0 toward its share of the curve.
 */
using UnityEngine;
public class Twister : MonoBehaviour {
  [SerializeField] private AnimationCurve radius;
  protected float progress = 0f;
  [SerializeField] private Transform drivegroup;
  [SerializeField] protected float progressionSpeed = 0f;
  [SerializeField] private float revolutions = 2f;
  [SerializeField] private float spread = -2f;
  /// <summary>
  /// Evaluates the curve by repeated linear blends, giving p0 at 0 and p3 at 1.
  /// </summary>
  private Vector3 Sample(float parameter) {
    Vector3 p0 = transform.GetChild(0).localPosition;
    Vector3 p1 = transform.GetChild(1).localPosition;
    Vector3 p2 = transform.GetChild(2).localPosition;
    Vector3 p3 = transform.GetChild(3).localPosition;
    p0 = (p1 - p0) * parameter + p0;
    p1 = (p2 - p1) * parameter + p1;
    p2 = (p3 - p2) * parameter + p2;
    p0 = (p1 - p0) * parameter + p0;
    p1 = (p2 - p1) * parameter + p1;
    return (p1 - p0) * parameter + p0;
  }
  protected void Update() {
    progress += progressionSpeed * Time.deltaTime;
    Vector3 prev = Vector3.zero;
    int childcount = drivegroup.childCount;
    for (int i = 0; i < childcount; ++i) {
      // Seeding by index gives each child the same random offsets every frame, so the spread does
      // not flicker.
      Random.seed = i;
      // With 5 children and progress 0.5, children 0 to 2 sit at 0, child 3 at 0.25 and child 4 at
      // 0.5; at progress 1 they spread evenly over 0..1.
      float parameter = Mathf.Clamp01 (i * (1f / (childcount - 1)) - 1f + progress);
      Vector3 p = Sample (parameter);
      if (parameter >= 0f) {
        Vector3 normal = (prev - p);
        float square = normal.sqrMagnitude;
        // A child whose point equals the previous one has no direction and keeps its last
        // placement.
        if (square == 0f) {
          continue;
        }
        Vector3 axis = normal / Mathf.Sqrt (square);
        Vector3 angle0 = Vector3.Cross (axis, Vector3.forward).normalized;
        Vector3 angle1 = Vector3.Cross (axis, angle0).normalized;
        float theta = parameter * revolutions * Mathf.PI * 2f;
        float R = radius.Evaluate (parameter);
        float x2 = R + Random.value * spread;
        float y2 = R + Random.value * spread;
        Vector3 pc = p + axis * Random.value * spread + x2 * Mathf.Sin(theta) * angle0 + y2 * Mathf.Cos(theta) * angle1;
        Vector3 pcGlobal = transform.TransformPoint (pc);
        drivegroup.GetChild(i).LookAt (pcGlobal, -angle1);
        drivegroup.GetChild(i).position = pcGlobal;
      }
      prev = p;
    }
  }
}
