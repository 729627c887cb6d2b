/*
 * Resolves a service by its type; T must be a reference type.
 */
namespace DorleNex.Shared.Bootstrapping
{
    public interface IContainer
    {
        T Get<T>() where T : class;
    }
}
