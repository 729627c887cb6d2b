namespace DorleNex.Shared.Interfaces
{
    /// <summary>
    /// Marks a provider of platform or network services.
    /// </summary>
    public interface IAMFProvider
    {
    }
}
