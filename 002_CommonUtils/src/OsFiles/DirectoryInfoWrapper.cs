/*
 * Holds one System.IO.DirectoryInfo behind DirectoryInfoWrapperInterface and forwards existence
 * checks and the listing of child folders and files to it.
 */
using System.IO;

namespace CommonUtils.OsFiles
{
    /// <summary>
    /// Wraps the System.IO.DirectoryInfo that Init makes for the given path.
    /// </summary>
    public class DirectoryInfoWrapper : DirectoryInfoWrapperInterface
    {
        /// <summary>
        /// Null until Init runs, so Exists and both Get methods need Init first; each Init replaces
        /// the previous directory.
        /// </summary>
        private DirectoryInfo m_directoryInfo;

        public void Init(string path)
        {
            m_directoryInfo = new DirectoryInfo(path);
        }

        public bool Exists()
        {
            return m_directoryInfo.Exists;
        }

        public DirectoryInfo[] GetDirectories()
        {
            return m_directoryInfo.GetDirectories();
        }

        public FileInfo[] GetFiles()
        {
            return m_directoryInfo.GetFiles();
        }
    }
}
