/*
 * Runs BootstrapperUtilityAppProgram.Main end to end on real files under a per-test folder, then
 * checks return codes, cache contents and log text. The constructor makes that folder with an
 * empty cache subfolder. Tests build their inputs with WriteFile and pass paths made by InDir.
 * Dispose resets the shared logger's file path before it deletes the folder. The tests expect Main
 * to return 0 on success and 1 on a command-line or copy failure.
 */
using System;
using System.Diagnostics;
using System.IO;
using BootstrapperUtilityApp;
using CommonUtils.OsDebugLog;
using Xunit;

// The tests share Logger.Instance and the console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BootstrapperUtilityApp.Tests
{
    /// <summary>
    /// Runs the program from Main. Values may not start with '/', so every path is relative to a
    /// folder that each test makes in the current directory.
    /// </summary>
    public class BootstrapperUtilityAppProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own random folder and
        /// tests do not share files.
        /// </summary>
        private string m_dir;

        public BootstrapperUtilityAppProgramTests()
        {
            // The "N" format gives 32 hex digits with no dashes or braces, which keeps the folder
            // name plain.
            m_dir = "run_" + Guid.NewGuid().ToString("N");
            // The cache is made up front because every -c argument points here, and one test
            // asserts that it stays empty.
            Directory.CreateDirectory(Path.Combine(m_dir, "cache"));
        }

        public void Dispose()
        {
            // The -l runs leave the shared logger pointed at a file in this folder. Clearing it
            // before the delete sends later lines back to the console instead of to a folder that
            // no longer exists.
            Logger.Instance.LogFilePath = string.Empty;
            Directory.Delete(m_dir, true);
        }

        private string InDir(string path)
        {
            return Path.Combine(m_dir, path);
        }

        /// <summary>
        /// Creates any parent folders first, so nested paths such as in/Extensions/sub/sub.cat
        /// work. Returns the relative path so it can be passed straight to Main.
        /// </summary>
        private string WriteFile(string path, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(InDir(path)));
            File.WriteAllText(InDir(path), content);
            return InDir(path);
        }

        [Fact]
        public void Help_PrintsNameVersionDescriptionAndEveryOption()
        {
            // Console output is captured to read the help text. The finally restores the original
            // writer even if Main throws, because the other tests share the console.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            int ret;
            try
            {
                ret = BootstrapperUtilityAppProgram.Main(new[] { "-h", "-l", InDir("help.log") });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(0, ret);
            // The expected version comes from the built assembly's file version, so the assertion
            // follows whatever version is built.
            string version = FileVersionInfo.GetVersionInfo(typeof(BootstrapperUtilityAppProgram).Assembly.Location).FileVersion;
            Assert.Contains("BootstrapperUtilityApp " + version, output.ToString());
            Assert.Contains(BootstrapperUtilityAppDefs.PROGRAM_DESC, output.ToString());
            // Each option is checked in its printed form, with the short and long names joined by
            // a comma.
            foreach (string option in new[] { "-preinstall", "-s,-setupxml", "-a,-additionalfiles", "-b,-bundlepath", "-c,-bundlecachepath", "-l,-logpath", "-h,-help" })
            {
                Assert.Contains(option, output.ToString());
            }
        }

        [Fact]
        public void NoPhaseSwitch_DoesNothingAndSucceeds()
        {
            // Without -preinstall, Main succeeds and copies nothing into the cache.
            Assert.Equal(0, BootstrapperUtilityAppProgram.Main(new[] { "-l", InDir("run.log") }));
            Assert.Empty(Directory.GetFileSystemEntries(InDir("cache")));
        }

        [Fact]
        public void CommandLineErrors_ReturnOne()
        {
            string bundle = WriteFile("in/WirelessSetup.exe", "bundle");

            // Each of these three calls returns 1: -preinstall with no other arguments, an
            // unregistered -unknown, and a preinstall that omits -s, which the log reports as the
            // missing setupXml argument.
            Assert.Equal(1, BootstrapperUtilityAppProgram.Main(new[] { "-preinstall" }));
            Assert.Equal(1, BootstrapperUtilityAppProgram.Main(new[] { "-unknown", "-l", InDir("run.log") }));
            Assert.Equal(1, BootstrapperUtilityAppProgram.Main(new[] { "-preinstall", "-b", bundle, "-c", InDir("cache"), "-l", InDir("run.log") }));
            Assert.Contains("Failed to get argument \"setupXml\"", File.ReadAllText(InDir("run.log")));
        }

        [Fact]
        public void PreInstall_CopiesBundleSetupXmlListedFilesAndExtensions()
        {
            string bundle = WriteFile("in/WirelessSetup.exe", "new bundle");
            string setupXml = WriteFile("setup.xml", "<setup/>");
            string fileA = WriteFile("extra/a.dll", "a");
            string fileB = WriteFile("b.cat", "b");
            WriteFile("in/Extensions/ext.inf", "ext");
            WriteFile("in/Extensions/sub/sub.cat", "sub");
            // An older bundle already in the cache must be overwritten by the new one.
            WriteFile("cache/WirelessSetup.exe", "old bundle");

            // The -a list is split on commas, with a space after one comma and a trailing comma.
            // Both files are still expected in the cache, so the blank and the empty last entry
            // are tolerated.
            int ret = BootstrapperUtilityAppProgram.Main(new[] { "-preinstall", "-s", setupXml, "-a", fileA + ", " + fileB + ",", "-b", bundle, "-c", InDir("cache"), "-l", InDir("pre.log") });

            Assert.Equal(0, ret);
            Assert.Equal("new bundle", File.ReadAllText(InDir("cache/WirelessSetup.exe")));
            Assert.Equal("<setup/>", File.ReadAllText(InDir("cache/setup.xml")));
            Assert.Equal("a", File.ReadAllText(InDir("cache/a.dll")));
            Assert.Equal("b", File.ReadAllText(InDir("cache/b.cat")));
            // The Extensions folder next to the bundle is copied into cache/Extensions together
            // with its subfolders.
            Assert.Equal("ext", File.ReadAllText(InDir("cache/Extensions/ext.inf")));
            Assert.Equal("sub", File.ReadAllText(InDir("cache/Extensions/sub/sub.cat")));
            string log = File.ReadAllText(InDir("pre.log"));
            Assert.Contains("Copy setup.xml to Package Cache directory", log);
            Assert.Contains("Copy \"" + fileB + "\" to Package Cache directory", log);
            Assert.Contains("Copy Extensions folder if exist", log);
        }

        [Fact]
        public void PreInstall_WithoutListOrExtensions_AndWithAFileThatCannotBeCopied()
        {
            string bundle = WriteFile("in/WirelessSetup.exe", "bundle");
            string setupXml = WriteFile("setup.xml", "<setup/>");

            // The list is optional and a missing Extensions folder is skipped.
            Assert.Equal(0, BootstrapperUtilityAppProgram.Main(new[] { "-preinstall", "-s", setupXml, "-b", bundle, "-c", InDir("cache"), "-l", InDir("pre.log") }));
            Assert.True(File.Exists(InDir("cache/WirelessSetup.exe")) && File.Exists(InDir("cache/setup.xml")));
            // With no Extensions folder next to the bundle, none is created in the cache.
            Assert.False(Directory.Exists(InDir("cache/Extensions")));

            // A listed file that is missing ends the step; what was copied before it stays.
            File.Delete(InDir("cache/WirelessSetup.exe"));
            Assert.Equal(1, BootstrapperUtilityAppProgram.Main(new[] { "-preinstall", "-s", setupXml, "-a", InDir("missing.dll"), "-b", bundle, "-c", InDir("cache"), "-l", InDir("fail.log") }));
            // The bundle was deleted before this run, so finding it again shows that it is copied
            // before the -a list fails.
            Assert.True(File.Exists(InDir("cache/WirelessSetup.exe")));
            // The failure reaches the log with the exception's type name.
            Assert.Contains("FileNotFoundException", File.ReadAllText(InDir("fail.log")));
        }
    }
}
