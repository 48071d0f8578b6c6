using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace CommonUtils.OsFiles
{
    /// <summary>
    /// FileSystemInterface over System.IO. DirectoryCopy walks the folders through the
    /// DirectoryInfoWrapperInterface given to the constructor.
    /// </summary>
    public class FileSystem : FileSystemInterface
    {
        private const string INF_DRIVER_VERSION_KEY = "DriverVer";
        private const string INF_EXTENSION_ID_KEY = "ExtensionId";

        private DirectoryInfoWrapperInterface m_directoryInfoWrapper;

        public FileSystem(DirectoryInfoWrapperInterface directoryInfoWrapper)
        {
            m_directoryInfoWrapper = directoryInfoWrapper;
        }

        #region File

        /// <summary>
        /// When close is true the stream is closed before it is returned, so only the new file is
        /// left.
        /// </summary>
        public FileStream FileCreate(string path, bool close = false)
        {
            FileStream fileStream = File.Create(path);
            if (close)
            {
                fileStream.Close();
            }

            return fileStream;
        }

        public void FileCopy(string sourceFileName, string destFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public byte[] FileReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void FileWriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Returns the offset at which the appended bytes start, that is the file's length before.
        /// </summary>
        public long FileAppendAllBytes(string path, byte[] bytes)
        {
            using (FileStream fileStream = new FileStream(path, FileMode.Append))
            {
                long offset = fileStream.Position;
                fileStream.Write(bytes, 0, bytes.Length);
                return offset;
            }
        }

        /// <summary>
        /// Writes the file back only when search occurs in it, and then returns true.
        /// </summary>
        public bool ReplaceStringInFile(string filename, string search, string replace)
        {
            string content = File.ReadAllText(filename);
            if (!content.Contains(search))
            {
                return false;
            }

            File.WriteAllText(filename, content.Replace(search, replace));
            return true;
        }

        /// <summary>
        /// Returns the MD5 of the file's bytes as lower-case hex.
        /// </summary>
        public string CalculateMD5(string filename)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(File.ReadAllBytes(filename));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        #endregion

        #region Folder

        /// <summary>
        /// A missing source throws DirectoryNotFoundException. Files already in the destination are
        /// overwritten.
        /// </summary>
        public void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            m_directoryInfoWrapper.Init(sourceDirName);
            if (!m_directoryInfoWrapper.Exists())
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // Both lists are read before the recursion, which Inits the wrapper on a subfolder.
            DirectoryInfo[] dirs = m_directoryInfoWrapper.GetDirectories();
            FileInfo[] files = m_directoryInfoWrapper.GetFiles();

            Directory.CreateDirectory(destDirName);

            foreach (FileInfo file in files)
            {
                file.CopyTo(Path.Combine(destDirName, file.Name), true);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    DirectoryCopy(subdir.FullName, Path.Combine(destDirName, subdir.Name), copySubDirs);
                }
            }
        }

        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public DirectoryInfo CreateDirectory(string path, DirectorySecurity directorySecurity)
        {
            return Directory.CreateDirectory(path, directorySecurity);
        }

        public void DeleteDirectory(string path, bool recursive)
        {
            Directory.Delete(path, recursive);
        }

        public string[] GetFilesFromDirectory(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Returns the version part of the "DriverVer = date,version" line, or string.Empty.
        /// </summary>
        public string GetVersionFromINF(string path)
        {
            string[] driverVer = GetINFValue(path, INF_DRIVER_VERSION_KEY).Split(',');
            return driverVer.Length > 1 ? driverVer[1].Trim() : string.Empty;
        }

        /// <summary>
        /// Returns the value of the "ExtensionId = {...}" line, or string.Empty.
        /// </summary>
        public string GetExtensionIDFromINF(string path)
        {
            return GetINFValue(path, INF_EXTENSION_ID_KEY);
        }

        /// <summary>
        /// Keys compare case-insensitively, as INF keys do.
        /// </summary>
        private string GetINFValue(string path, string key)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] keyValue = line.Split(new char[] { '=' }, 2);
                if (keyValue.Length == 2 && string.Equals(keyValue[0].Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return keyValue[1].Trim();
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
