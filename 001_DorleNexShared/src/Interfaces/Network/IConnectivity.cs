namespace DorleNex.Shared.Interfaces.Network
{
	/// <summary>
	/// NetworkClient consults this only before login, and other requests skip it.
	/// </summary>
	public interface IConnectivity
	{
		/// <summary>
		/// Determines whether this instance is connected.
		/// </summary>
		bool IsConnected();
	}
}
