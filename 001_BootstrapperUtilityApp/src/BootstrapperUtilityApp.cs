/*
 * Copies a bootstrapper bundle, its setup XML, an optional comma-separated list of extra files and
 * a sibling Extensions folder into a bundle cache directory, driven by command-line options. Main
 * has ParseCMD register every option and parse the arguments, requires a log path, then passes the
 * parser to RunBootstrapperUtilityApp, which either shows help or calls Init and then Run on the
 * app. When the pre-install switch is set, Init has InitPreInstall store the paths in fields and
 * mark the phase, and Run then hands those fields to PreInstall. Each failure becomes a
 * ReturnCode, and Main turns it into the process exit code.
 */
using System;
using System.IO;
using CommonUtils.OsCommandLine;
using CommonUtils.OsDebugLog;
using CommonUtils.OsFiles;
using static BootstrapperUtilityApp.BootstrapperUtilityAppDefs;

namespace BootstrapperUtilityApp
{
    /// <summary>
    /// UNKNOWN is the enum's zero value, so a phase field that is never assigned reads as UNKNOWN,
    /// and Run then copies nothing.
    /// </summary>
    public enum InstallPhase
    {
        UNKNOWN,
        PRE_INSTALL
    }

    public class BootstrapperUtilityApp : BootstrapperUtilityAppInterface
    {
        /// <summary>
        /// Every copy and directory check goes through m_fileSystem, and every message goes through
        /// m_logger; Path is only used to build path strings.
        /// </summary>
        private LoggerInterface m_logger;
        private FileSystemInterface m_fileSystem;
        /// <summary>
        /// The constructor does not set this field, so it stays UNKNOWN until InitPreInstall sets
        /// PRE_INSTALL; Run checks it to decide whether to copy anything.
        /// </summary>
        private InstallPhase m_installPhase;
        /// <summary>
        /// The four path fields start as empty strings and are only filled by InitPreInstall
        /// through out arguments.
        /// </summary>
        private string m_setupXmlPath;
        private string m_bundlePath;
        private string m_bundleCachePath;
        /// <summary>
        /// Holds a comma-separated list of extra file paths and may stay empty when the option is
        /// not given.
        /// </summary>
        private string m_additionalFiles;

        public BootstrapperUtilityApp(LoggerInterface logger, FileSystemInterface fileSystem)
        {
            m_logger = logger;
            m_fileSystem = fileSystem;
            m_setupXmlPath = string.Empty;
            m_bundlePath = string.Empty;
            m_bundleCachePath = string.Empty;
            m_additionalFiles = string.Empty;
        }

        /// <summary>
        /// Setup xml, bundle path and cache path are required, while additional files may be absent
        /// (PARAM_NOT_SET is accepted).
        /// </summary>
        private ReturnCode InitPreInstall(CommandLineParserInterface cmdParser)
        {
            // The phase is set before any value is read, but if a read fails, Init returns the
            // error and RunBootstrapperUtilityApp stops before Run, so the half-filled fields are
            // not used on that path.
            m_installPhase = InstallPhase.PRE_INSTALL;
            CommandLineParserReturnCode ret = cmdParser.GetValue(CMD_SETUP_XML_ID, out m_setupXmlPath);
            if (ret != CommandLineParserReturnCode.SUCCESS)
            {
                m_logger.Log(LogLevel.Error, String.Format("Failed to get argument \"{0}\", error code: {1}", CMD_SETUP_XML_ID, ret));
                return ReturnCode.ERROR;
            }

            ret = cmdParser.GetValue(CMD_BUNDLE_PATH_ID, out m_bundlePath);
            if (ret != CommandLineParserReturnCode.SUCCESS)
            {
                m_logger.Log(LogLevel.Error, String.Format("Failed to get argument \"{0}\", error code: {1}", CMD_BUNDLE_PATH_ID, ret));
                return ReturnCode.ERROR;
            }

            ret = cmdParser.GetValue(CMD_BUNDLE_CACHE_PATH_ID, out m_bundleCachePath);
            if (ret != CommandLineParserReturnCode.SUCCESS)
            {
                m_logger.Log(LogLevel.Error, String.Format("Failed to get argument \"{0}\", error code: {1}", CMD_BUNDLE_CACHE_PATH_ID, ret));
                return ReturnCode.ERROR;
            }

            ret = cmdParser.GetValue(CMD_ADDITIONAL_FILES_ID, out m_additionalFiles);
            // PARAM_NOT_SET is tolerated here because the file list is optional; PreInstall skips
            // the list when it is null or empty.
            if (ret != CommandLineParserReturnCode.SUCCESS && ret != CommandLineParserReturnCode.PARAM_NOT_SET)
            {
                m_logger.Log(LogLevel.Error, String.Format("Failed to get argument \"{0}\", error code: {1}", CMD_ADDITIONAL_FILES_ID, ret));
                return ReturnCode.ERROR;
            }

            return ReturnCode.SUCCESS;
        }

        private ReturnCode PreInstall(string bundlePath, string bundleCachePath, string setupXmlPath, string additionalFiles)
        {
            try
            {
                // Copy the bundle to the bundle cache
                m_logger.Log(LogLevel.Standard, "Copy WirelessSetup.exe to Package Cache directory");
                // Each destination is the cache directory plus the source's file name, e.g.
                // C:\in\WirelessSetup.exe with cache D:\cache gives D:\cache\WirelessSetup.exe;
                // every copy call in this method passes true as its last argument.
                m_fileSystem.FileCopy(bundlePath, Path.Combine(bundleCachePath, Path.GetFileName(bundlePath)), true);
                
                // Copy the setup.xml to the bundle cache
                m_logger.Log(LogLevel.Standard, "Copy setup.xml to Package Cache directory");
                m_fileSystem.FileCopy(setupXmlPath, Path.Combine(bundleCachePath, Path.GetFileName(setupXmlPath)), true);

                // Copy additional files
                if (!string.IsNullOrEmpty(additionalFiles))
                {
                    // Only commas separate entries, and each entry is trimmed with blank ones
                    // skipped, so "a.txt, ,b.dll" copies a.txt and b.dll.
                    string[] filesArr = additionalFiles.Split(',');
                    foreach (string file in filesArr)
                    {
                        string fileNorm = file.Trim();
                        if (fileNorm.Length > 0)
                        {
                            m_logger.Log(LogLevel.Standard, "Copy \"" + fileNorm + "\" to Package Cache directory");
                            m_fileSystem.FileCopy(fileNorm, Path.Combine(bundleCachePath, Path.GetFileName(fileNorm)), true);
                        }
                    }
                }

                // Copy the Extensions folder to the bundle cache (if exist)
                m_logger.Log(LogLevel.Standard, "Copy Extensions folder if exist");
                // Extensions is looked for next to the bundle file, e.g. C:\in\Extensions for
                // C:\in\WirelessSetup.exe, and is copied as an Extensions subfolder of the cache;
                // a missing folder is not an error.
                string extensionsPath = Path.Combine(Path.GetDirectoryName(bundlePath), "Extensions");
                if (m_fileSystem.DirectoryExists(extensionsPath))
                {
                    m_fileSystem.DirectoryCopy(extensionsPath, Path.Combine(bundleCachePath, "Extensions"), true);
                }
            }
            catch (Exception e)
            {
                // Any exception from a copy ends the method at that point: files copied before it
                // stay in the cache and the remaining copies are not tried.
                m_logger.Log(LogLevel.Error, e);
                return ReturnCode.ERROR;
            }

            return ReturnCode.SUCCESS;
        }

        /// <summary>
        /// Must run before Run, because Run only acts on the phase and paths stored here; without
        /// the pre-install switch nothing is stored and SUCCESS is returned.
        /// </summary>
        public ReturnCode Init(CommandLineParserInterface cmdParser)
        {
            m_logger.Log(LogLevel.Debug, "Init()");
            // The switch is optional, so PARAM_NOT_SET is treated like an unset switch.
            CommandLineParserReturnCode cmdParserRet = cmdParser.IsSwitchSet(CMD_PRE_INSTALL_ID, out bool isPreInstall);
            if (cmdParserRet != CommandLineParserReturnCode.SUCCESS && cmdParserRet != CommandLineParserReturnCode.PARAM_NOT_SET)
            {
                m_logger.Log(LogLevel.Error, String.Format("Failed to get argument \"{0}\", error code: {1}", CMD_PRE_INSTALL_ID, cmdParserRet));
                return ReturnCode.ERROR;
            }

            // Pre-install is the only branch, so without that switch the phase stays UNKNOWN
            // whatever else was passed.
            if (isPreInstall == true)
            {
                ReturnCode ret = InitPreInstall(cmdParser);
                if (ret != ReturnCode.SUCCESS)
                {
                    m_logger.Log(LogLevel.Error, "Failed to initialize PreInstall, error code: " + ret);
                    return ret;
                }
            }

            return ReturnCode.SUCCESS;
        }

        /// <summary>
        /// Returns SUCCESS without touching any file unless Init set the PRE_INSTALL phase.
        /// </summary>
        public ReturnCode Run()
        {
            m_logger.Log(LogLevel.Debug, "Run()");
            ReturnCode ret = ReturnCode.SUCCESS;

            if (m_installPhase == InstallPhase.PRE_INSTALL)
            {
                ret = PreInstall(m_bundlePath, m_bundleCachePath, m_setupXmlPath, m_additionalFiles);
            }

            return ret;
        }
    }

    public class BootstrapperUtilityAppProgram
    {
        /// <summary>
        /// Expects a parser on which ParseCMD has already run, since it only reads values back from
        /// it.
        /// </summary>
        public static ReturnCode RunBootstrapperUtilityApp(BootstrapperUtilityAppInterface bootstrapperUtilityApp, CommandLineParserInterface cmdParser, LoggerInterface logger)
        {
            ReturnCode ret;

            // The return code of this lookup is not checked, and a set help switch wins over every
            // other option, ending with SUCCESS before Init is called.
            cmdParser.IsSwitchSet(CMD_HELP_ID, out bool showHelp);
            if (showHelp == true)
            {
                cmdParser.Help();
                return ReturnCode.SUCCESS;
            }

            logger.Log(LogLevel.Debug, "RunBootstrapperUtilityApp()");
            logger.Log(LogLevel.Debug, "Initializing bootstrapperUtilityApp");

            // Run is reached only when Init succeeds, so it never works on fields left by a failed
            // InitPreInstall.
            ret = bootstrapperUtilityApp.Init(cmdParser);
            if (ret != ReturnCode.SUCCESS)
            {
                logger.Log(LogLevel.Error, "Failed to initialize BootstrapperUtilityApp, error code: " + ret);
                return ret;
            }

            logger.Log(LogLevel.Debug, "Running bootstrapperUtilityApp");
            ret = bootstrapperUtilityApp.Run();
            if (ret != ReturnCode.SUCCESS)
            {
                logger.Log(LogLevel.Error, "Failed to run BootstrapperUtilityApp, error code: " + ret);
                return ret;
            }

            return ReturnCode.SUCCESS;
        }
        /// <summary>
        /// Registers each option in a fixed order, then parses. A failed registration throws
        /// AddParameterException, and the catch below turns it, like any other exception, into
        /// ERROR; a failed parse is logged and also gives ERROR.
        /// </summary>
        public static ReturnCode ParseCMD(string[] args, LoggerInterface logger, ref CommandLineParserInterface cmdParser)
        {
            CommandLineParserReturnCode ret;
            ReturnCode retProgram = ReturnCode.SUCCESS;
            try
            {
                // The version given to the parser is the file version of the running assembly.
                string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
                cmdParser.InitCommandLineParser(PROGRAM_NAME, PROGRAM_DESC, version);
                
                if (cmdParser.AddSwitch(CMD_PRE_INSTALL_ID, CMD_PRE_INSTALL_PARAMS, CMD_PRE_INSTALL_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_PRE_INSTALL_ID);
                }
                if (cmdParser.AddValue(CMD_SETUP_XML_ID, CMD_SETUP_XML_PARAMS, CMD_SETUP_XML_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_SETUP_XML_ID);
                }
                if (cmdParser.AddValue(CMD_ADDITIONAL_FILES_ID, CMD_ADDITIONAL_FILES_PARAMS, CMD_ADDITIONAL_FILES_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_ADDITIONAL_FILES_ID);
                }
                if (cmdParser.AddValue(CMD_BUNDLE_PATH_ID, CMD_BUNDLE_PATH_PARAMS, CMD_BUNDLE_PATH_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_BUNDLE_PATH_ID);
                }
                if (cmdParser.AddValue(CMD_BUNDLE_CACHE_PATH_ID, CMD_BUNDLE_CACHE_PATH_PARAMS, CMD_BUNDLE_CACHE_PATH_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_BUNDLE_CACHE_PATH_ID);
                }
                if (cmdParser.AddValue(CMD_LOG_PATH_ID, CMD_LOG_PATH_PARAMS, CMD_LOG_PATH_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_LOG_PATH_ID);
                }
                if (cmdParser.AddSwitch(CMD_HELP_ID, CMD_HELP_PARAMS, CMD_HELP_DESC) != CommandLineParserReturnCode.SUCCESS)
                {
                    throw new AddParameterException(CMD_HELP_ID);
                }

                // Parse runs only after all seven options are registered, so every option exists
                // before args are matched.
                ret = cmdParser.Parse(args);
                if (ret != CommandLineParserReturnCode.SUCCESS)
                {
                    logger.Log(LogLevel.Error, "Failed to parse arguments, error code: " + ret);
                    retProgram = ReturnCode.ERROR;
                }
            }
            catch (Exception e)
            {
                logger.Log(LogLevel.Error, e);
                retProgram = ReturnCode.ERROR;
            }

            return retProgram;
        }
        /// <summary>
        /// Exit codes are 0 on success, the ReturnCode value of a failed parse or run, and 1 for
        /// any exception, including a missing log path.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                CommandLineParserInterface cmdParser = new CommandLineParser();
                //Parse command line
                ReturnCode retProgram = ParseCMD(args, Logger.Instance, ref cmdParser);
                if (retProgram != ReturnCode.SUCCESS)
                {
                    Logger.Instance.Log(LogLevel.Error, "Failed to parse command line");
                    return (int)retProgram;
                }

                // The log path is required even with -h, because this check runs before
                // RunBootstrapperUtilityApp handles help; only the value is checked here, not the
                // lookup's return code.
                cmdParser.GetValue(CMD_LOG_PATH_ID, out string logPath);
                if (string.IsNullOrEmpty(logPath))
                {
                    throw new MissingArgumentException("LogPath argument is missing (-l)");
                }
                // Messages logged before this assignment, such as parse errors, are logged before
                // the log file path has been set.
                Logger.Instance.LogFilePath = logPath;
                // The concrete FileSystem is built here, while the app itself depends only on the
                // logger and file-system interfaces.
                retProgram = RunBootstrapperUtilityApp(new BootstrapperUtilityApp(Logger.Instance, new FileSystem(new DirectoryInfoWrapper())), cmdParser, Logger.Instance);
                if (retProgram != ReturnCode.SUCCESS)
                {
                    Logger.Instance.Log(LogLevel.Error, "Failed to run BootstrapperUtilityApp");
                    return (int)retProgram;
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogLevel.Error, e);
                return 1;
            }

            return 0;
        }
    }
}
