// Stand-in for the engine's ParticleEmitter (not the engine): counts the bursts asked for; no particle
// is made.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		/// <summary>How many times Emit was called.</summary>
		public int emitCount;

		public void Emit() { emitCount++; }
	}
}
