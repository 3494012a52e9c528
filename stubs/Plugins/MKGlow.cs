// Stand-in for the MK Glow camera effect (no renderer): holds the settings the game sets.
using UnityEngine;

namespace MKGlowSystem
{
	public enum MKGlowType { Selective, Fullscreen }

	public class MKGlow : MonoBehaviour
	{
		public Color FullScreenGlowTint = Color.white;
		public float GlowIntensity;
		public MKGlowType GlowType;
	}
}
