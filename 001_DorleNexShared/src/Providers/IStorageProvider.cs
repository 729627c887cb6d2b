/*
 * Declares file-name-keyed storage with typed, string and database operations, most offered in
 * both blocking and Task-returning forms.
 */
using System.Threading.Tasks;

namespace DorleNex.Shared.Providers
{
	public interface IStorageProvider
	{
		void CreateDb();
		void Delete(string filename);
		Task DeleteAsync(string filename);
		void DeleteDb();
		bool Exists(string filename);
		/// <summary>
		/// The new() constraint means any type loaded here needs a public parameterless
		/// constructor.
		/// </summary>
		T Load<T>(string filename) where T : new();
		Task<T> LoadAsync<T>(string filename) where T : new();
		string LoadString(string filename);
		Task<string> LoadStringAsync(string filename);
		void Save(string filename, object data);
		Task SaveAsync(string filename, object data);
		void SaveString(string filename, string data);
		Task SaveStringAsync(string filename, string data);
	}
}
