/*
 * Tests FileSystem on real files in a fresh temp folder, using the real DirectoryInfoWrapper so
 * that DirectoryCopy walks actual directories. The constructor prepares src with an empty sub
 * folder, and Dispose removes the whole folder.
 */
using System;
using System.IO;
using System.Text;
using CommonUtils.OsFiles;
using Xunit;

namespace BootstrapperUtilityApp.Tests
{
    public class FileSystemTests : IDisposable
    {
        private string m_dir;
        private FileSystem m_fileSystem;

        public FileSystemTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "fs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_dir, "src", "sub"));
            m_fileSystem = new FileSystem(new DirectoryInfoWrapper());
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        private string InDir(string path)
        {
            return Path.Combine(m_dir, path);
        }

        [Fact]
        public void DirectoryCopy_CopiesSubfoldersOnlyWhenAskedAndOverwrites()
        {
            File.WriteAllText(InDir("src/top.txt"), "top");
            File.WriteAllText(InDir("src/sub/inner.txt"), "inner");

            // The first copy leaves sub out. The second copies into the now existing dest and adds
            // sub, showing that a repeat copy into a filled destination works.
            m_fileSystem.DirectoryCopy(InDir("src"), InDir("dest"), false);
            Assert.True(File.Exists(InDir("dest/top.txt")));
            Assert.False(Directory.Exists(InDir("dest/sub")));

            m_fileSystem.DirectoryCopy(InDir("src"), InDir("dest"), true);
            Assert.Equal("inner", File.ReadAllText(InDir("dest/sub/inner.txt")));

            // A missing source throws before the destination is created or written.
            Assert.Throws<DirectoryNotFoundException>(() => m_fileSystem.DirectoryCopy(InDir("missing"), InDir("dest"), true));
        }

        [Fact]
        public void InfReaders_FindTheirLineWhateverTheKeyCase()
        {
            // The keys are written in cases other than DriverVer and ExtensionId to test the
            // case-insensitive match. The version is the trimmed text after the comma, here
            // 1.2.3.4.
            File.WriteAllText(InDir("ext.inf"), "[Version]\r\ndriverver = 05/06/2020, 1.2.3.4\r\nEXTENSIONID = {0A1B2C3D-0000-0000-0000-000000000001}\r\n");
            // An INF with neither key makes both readers return empty.
            File.WriteAllText(InDir("plain.inf"), "[Version]\r\nSignature = \"$WINDOWS NT$\"\r\n");

            Assert.Equal("1.2.3.4", m_fileSystem.GetVersionFromINF(InDir("ext.inf")));
            Assert.Equal("{0A1B2C3D-0000-0000-0000-000000000001}", m_fileSystem.GetExtensionIDFromINF(InDir("ext.inf")));
            Assert.Equal(string.Empty, m_fileSystem.GetVersionFromINF(InDir("plain.inf")));
            Assert.Equal(string.Empty, m_fileSystem.GetExtensionIDFromINF(InDir("plain.inf")));
        }

        [Fact]
        public void FileRules_ReplaceAppendAndMD5()
        {
            string path = InDir("file.txt");
            File.WriteAllText(path, "abc abc");

            // Every b is replaced, so "abc abc" becomes "axc axc". The second call finds no b and
            // returns false without writing.
            Assert.True(m_fileSystem.ReplaceStringInFile(path, "b", "x"));
            Assert.Equal("axc axc", File.ReadAllText(path));
            Assert.False(m_fileSystem.ReplaceStringInFile(path, "b", "y"));

            // The returned offset is the old length: "axc axc" is 7 bytes, so the appended "!!"
            // starts at 7.
            Assert.Equal(7, m_fileSystem.FileAppendAllBytes(path, Encoding.ASCII.GetBytes("!!")));
            Assert.Equal("axc axc!!", File.ReadAllText(path));

            File.WriteAllText(path, "abc");
            // The expected hash is the standard MD5 of "abc" in lower-case hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", m_fileSystem.CalculateMD5(path));
        }
    }
}
