/*
 * Particle behaviour that gets an IPoolService through Init and is reset by Clear.
 */
using Welnevan.Controller.Services.PoolService;

namespace Welnevan.View
{
	public interface ICanvasParticleBehaviour
	{
		void Init(IPoolService poolService);

		void Clear();
	}
}
