/*
 * Tests the file browser opened from the menu: creating, renaming and deleting a folder,
 * duplicating and sharing a file, and moving a selection into another folder. OpenFiles signs in,
 * seeds the Files folder under the personal folder and opens the browser, and the later steps
 * address rows by number and dialogs by option index or button text.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace WelteFen.Tests
{
    public class FileBrowserTests : PhoneTest
    {
        // The menu's Files item (row 8, in GENERAL), after putting the given files in the app's Files folder.
        void OpenFiles(params string[] names)
        {
            SignIn("ada", "ada-pass");
            // A name ending in a slash becomes a folder, and any other name becomes a file whose
            // content is its own name.
            var files = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Files");
            foreach (var name in names)
                if (name.EndsWith("/"))
                    Directory.CreateDirectory(Path.Combine(files, name));
                else
                    File.WriteAllText(Path.Combine(files, name), name);
            Run("tap MainContent_Header_ToggleButton");
            Run("item list 8");
        }

        [Fact]
        public void AFolderIsCreatedRenamedAndDeleted()
        {
            OpenFiles();
            Run("tap createFolderButton");
            Run("type edit Reports");
            Assert.Contains("row 0: Reports |", Run("dialog OK"));
            Run("tap AMFFileItem_AccessoryButton 0");
            Run("dialog 0");
            Run("type edit Old");
            Assert.Contains("row 0: Old |", Run("dialog OK"));
            Run("hold list 0");
            Assert.DoesNotContain("row 0:", Run("dialog 0"));
        }

        [Fact]
        public void AFileWithNoExtensionIsDuplicatedWithCopyAtTheEndAndSharedThroughTheFileProvider()
        {
            OpenFiles("README");
            Run("tap AMFFileItem_AccessoryButton 0");
            // Option 4 of the accessory menu duplicates the file; with no extension to keep, _copy
            // goes at the end of the whole name.
            Run("dialog 4");
            Assert.Contains("row 1: README_copy |", Run("dialog OK"));
            Run("tap AMFFileItem_AccessoryButton 0");
            Assert.Contains("STREAM=content://com.melrivo.erpmobile.fileprovider/", Run("dialog Export"));
            Run("tap AMFFileItem_AccessoryButton 0");
            Assert.Contains("STREAM=[content://com.melrivo.erpmobile.fileprovider/", Run("dialog Email"));
        }

        // The row of the folder with that name (folders come in the file system's order).
        string RowOf(string folder) => Regex.Match(Screen, $@"row (\d+): (\[ \] \| )?{folder}\r?\n").Groups[1].Value;

        [Fact]
        public void SelectedFilesAndFoldersMoveToTheFolderPickedInTheDialogEvenOneNamedLikeIt()
        {
            OpenFiles("Archive/", "Arch/", "a.txt");
            Run("tap selectButton");
            // RowOf finds Arch by its position because folder order depends on the file system,
            // and its pattern needs the line to end right after the name, so Arch never matches
            // the row of Archive.
            Run("check list " + RowOf("Arch"));
            Run("check list 2");
            Run("tap moveButton");
            Assert.Contains("row 0: <AMFMore_RowIconImage:tab_new> | ..", Run("item list " + RowOf("Archive")));
            Assert.DoesNotContain("a.txt", Run("tap selectButton"));
            Run("item list 0");
            Assert.Contains("row 1: Arch |", Screen);
            Assert.Contains("row 2: a.txt |", Screen);
        }
    }
}
