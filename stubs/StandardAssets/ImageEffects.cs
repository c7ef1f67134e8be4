// Stand-in for the Standard Assets camera effects (UnityStandardAssets.ImageEffects, .CinematicEffects): no renderer here, so each keeps its settings and enabled state.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Fisheye : MonoBehaviour
	{
		public float strengthX = 0.05f;
		public float strengthY = 0.05f;
	}

	public class Colorblind : MonoBehaviour
	{
		public int Type;
	}

	public class GlowEffect : MonoBehaviour
	{
	}
}

namespace UnityStandardAssets.CinematicEffects
{
	public class LensAberrations : MonoBehaviour
	{
	}
}
