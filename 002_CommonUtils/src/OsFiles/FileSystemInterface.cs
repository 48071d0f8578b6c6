using System.IO;
using System.IO.Compression;
using System.Security.AccessControl;

namespace CommonUtils.OsFiles
{
    /// <summary>
    /// Gathers file, folder and INF operations behind one interface, so callers can swap the
    /// implementation without touching System.IO directly.
    /// </summary>
    public interface FileSystemInterface
    {
        #region File

        FileStream FileCreate(string path, bool close = false);

        void FileCopy(string sourceFileName, string destFileName, bool overwrite);

        bool FileExists(string path);

        void DeleteFile(string path);

        byte[] FileReadAllBytes(string path);

        void FileWriteAllBytes(string path, byte[] bytes);

        long FileAppendAllBytes(string path, byte[] bytes);

        bool ReplaceStringInFile(string filename, string search, string replace);

        string CalculateMD5(string filename);

        #endregion

        #region Folder

        /// <summary>
        /// Copies a directory from a source path to a destination path.
        /// </summary>
        /// <param name="sourceDirName">The path of the source directory to copy.</param>
        /// <param name="destDirName">The path of the destination directory.</param>
        /// <param name="copySubDirs">
        /// If <c>true</c>, subdirectories will be recursively copied to the destination directory.
        /// If <c>false</c>, only the files in the top-level source directory will be copied.
        /// </param>
        void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs);

        bool DirectoryExists(string path);

        DirectoryInfo CreateDirectory(string path);

        /// <summary>
        /// Overload that also applies the given access control to the new directory.
        /// </summary>
        DirectoryInfo CreateDirectory(string path, DirectorySecurity directorySecurity);

        /// <summary>
        /// recursive decides whether a directory that still has files or subfolders is removed
        /// along with its content.
        /// </summary>
        void DeleteDirectory(string path, bool recursive);

        string[] GetFilesFromDirectory(string path, string searchPattern, SearchOption searchOption);

        #endregion

        #region Extensions

        string GetVersionFromINF(string path);

        string GetExtensionIDFromINF(string path);

        #endregion
    }
}
