/*
 * Post-processes the camera image by blitting it through the material, also in edit mode.
 */
using UnityEngine;
[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]
class ColorizeAndVignette : MonoBehaviour {
  [SerializeField] private Material mat;
  void OnRenderImage(RenderTexture source, RenderTexture destination) {
    Graphics.Blit (source, destination, mat);
  }
}
