/*
 * Contract for zipping a directory into an archive and extracting an archive into a directory. The
 * longer CreateFromDirectory overload adds a System.IO.Compression.CompressionLevel and whether to
 * include the base directory.
 */
using System.IO.Compression;

namespace CommonUtils.OsFiles
{
    public interface ZipFileWrapperInterface
    {
        void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName);
        void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName, CompressionLevel compressionLevel, bool includeBaseDirectory);
        void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName);
    }
}
