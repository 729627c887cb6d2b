/*
 * A string-keyed object store with an indexer, add-or-update and synchronise.
 */
namespace DorleNex.Shared.DTO.Config
{
    public interface IKeyStore
    {
        object this[string key] { get; set; }
        void AddOrUpdate(string Key, object Value);
        void Synchronise();
    }
}
