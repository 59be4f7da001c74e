/*
 * Blurs the camera image into renderTexture when one is assigned, then shows the unblurred image
 * if renderTextureOnly is set; otherwise it shows the blurred texture, or blurs straight to the
 * screen when no texture is assigned.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
public class Blur2RT : BlurOptimized {
	public RenderTexture renderTexture;
	public bool renderTextureOnly = true;

	void Start() {
		base.Start ();
		blurShader = Shader.Find ("Hidden/FastBlur");
		if (blurShader == null) {
			enabled = false;
		}
	}

	new public void OnRenderImage (RenderTexture source, RenderTexture destination) {
		if (renderTexture != null) {
			base.OnRenderImage (source, renderTexture);
		}
		if (renderTextureOnly) {
			Graphics.Blit (source, destination);
			return;
			} else if (renderTexture == null) {
					base.OnRenderImage (source, destination);
				} else {
						Graphics.Blit (renderTexture, destination);		
				}
	}
}
