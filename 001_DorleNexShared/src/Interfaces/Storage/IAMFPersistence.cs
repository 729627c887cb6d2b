/*
 * Pairs blocking and Task-returning forms of the synchronise and reset operations.
 */
using System.Threading.Tasks;

namespace DorleNex.Shared.Interfaces.Storage
{
	public interface IAMFPersistence
	{
		void Synchronise();
		void Reset();

		Task SynchroniseAsync();
		Task ResetAsync();
	}
}
