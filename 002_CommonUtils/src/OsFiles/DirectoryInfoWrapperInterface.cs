/*
 * Directory contract: Init takes a path, followed by an existence check and listings of
 * subdirectories and files.
 */
using System.IO;

namespace CommonUtils.OsFiles
{
    public interface DirectoryInfoWrapperInterface
    {
        void Init(string path);
        bool Exists();
        DirectoryInfo[] GetDirectories();
        FileInfo[] GetFiles();
    }
}
