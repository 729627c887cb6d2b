/*
 * Declares the file-system provider. It offers path helpers, existence checks, listing, loading
 * and saving streams or byte arrays, and copy, move, rename, duplicate and delete. It also offers
 * preview, download completion and filtered entry listing. Many operations exist in two forms, one
 * taking a path string and one taking a FileSystemItem.
 */
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.DTO.Functions.Collections;
using DorleNex.Shared.DTO.Interfaces;
using DorleNex.Shared.Files;
using DorleNex.Shared.Files.Collections;
using System.Collections.Generic;
using System.IO;

namespace DorleNex.Shared.Providers
{
	public interface IFileProvider
	{
		/// <summary>
		/// BasePath is the only settable path; TempPath, DocumentsPath and FilesPath are read-only.
		/// </summary>
		string BasePath { get; set; }
		string TempPath { get; }
		string DocumentsPath { get; }
		string FilesPath { get; }

		string Combine(string Path1, string Path2);
		string GetFileName(string Path);
		string GetDirectoryName(string Path);
		bool DirectoryExists(string Path);
		bool FileExists(string Path);
		void CreateDirectory(string Path);
		List<string> GetDirectories(string Path);
		List<string> GetFiles(string Path);
		/// <summary>
		/// The caller states whether the path is a folder; the signature does not work this out
		/// from the path.
		/// </summary>
		FileSystemItem GetFileSystemItem(string Path, bool IsFolder);

		Stream LoadFileAsStream(string Path);
		void SaveStreamAsFile(Stream Data, string Path);
		void SaveFile(byte[] Data, string Path);

		void Copy(string SourcePath, string ToPath);
		/// <summary>
		/// This overload adds an isFolder flag to the two-argument path copy.
		/// </summary>
		void Copy(string SourcePath, string ToPath, bool isFolder);
		void Copy(FileSystemItem Item, string ToPath);

		string GetParentDirectory(string Path);
		string GetParentDirectory(FileSystemItem Item);

		void Move(FileSystemItem aItem, string targetPath);

		void PreviewItem(FileSystemItem aItem);
		/// <summary>
		/// Receives the exception, if any, and the file name alongside the function delegate and
		/// parameters, so a single call covers both success and failure of a download.
		/// </summary>
		void HandleFinishedDownload(IAMFFunctionDelegate handler, AMFParameterValueCollection parameters, System.Exception ex, string fileName);
		string OutputPath(string FileName);
		/// <summary>
		/// Mode defaults to FileSelectionMode.Files and FilterTypes to null when omitted;
		/// IncludeParent must always be given.
		/// </summary>
		FileSystemItemCollection ListEntries(string IntialPath, bool IncludeParent, FileSelectionMode Mode = FileSelectionMode.Files, string[] FilterTypes = null);


		void CreateDirectory(string IntialPath, string Name);
		/// <summary>
		/// The path form of Delete needs an explicit folder flag, while the FileSystemItem overload
		/// takes only the item.
		/// </summary>
		void Delete(string Path, bool isFolder);
		void Delete(FileSystemItem Item);
		void Duplicate(FileSystemItem Item, string NewName);
		void Rename(FileSystemItem Item, string NewName);

		byte[] LoadFileAsByteArray(string Path);
	}
}
