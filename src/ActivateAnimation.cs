/*
 * On enable, sets the required Animation's clip to the configured clip and plays it.
 */
using UnityEngine;
[RequireComponent (typeof(Animation))]
public class ActivateAnimation : MonoBehaviour {
  [SerializeField] private AnimationClip targetClip;
  void OnEnable () {
    animation.clip = targetClip;
    animation.Play(targetClip.name);
  }
}
