// Stand-ins for the camera image effects (UnityStandardAssets.ImageEffects) and the outline highlight
// component (Outline): components that keep their settings and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public float blurSize = 3;
		public int blurIterations = 2;
		public Shader blurShader;

		public void Start () { }

		public void OnRenderImage (RenderTexture source, RenderTexture destination) => Graphics.Blit (source, destination);
	}

	public class ScreenSpaceAmbientOcclusion : MonoBehaviour { }

	public class NoiseAndGrain : MonoBehaviour { }

	public class Antialiasing : MonoBehaviour { }
}

public class Outline : MonoBehaviour { }
