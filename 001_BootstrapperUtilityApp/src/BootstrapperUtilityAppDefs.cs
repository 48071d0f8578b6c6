/*
 * Defines the command line as string constants, with one ID, one alias string and one description
 * for each option. ParseCMD registers each option from its three constants, and the app later
 * reads values back by the ID alone, so an ID must match between registration and lookup.
 */
namespace BootstrapperUtilityApp
{
    public static class BootstrapperUtilityAppDefs
    {
        public const string PROGRAM_NAME    = "BootstrapperUtilityApp";
        /// <summary>
        /// PROGRAM_DESC goes to the parser as the program description, together with PROGRAM_NAME
        /// and the assembly version.
        /// </summary>
        public const string PROGRAM_DESC    = "This program provides a pre/post install actions for the INF installer." +
                                              "\nBootstrapperUtilityApp {-preinstall | -postinstall} -s SetupXml -a \"[file1] [file2]..\" -b BundlePath -c BundleCachePath -l LogPath [-h]";

        public const string CMD_PRE_INSTALL_ID  = "pre_install";
        public const string CMD_SETUP_XML_ID        = "setupXml";
        public const string CMD_ADDITIONAL_FILES_ID = "additionalFiles";
        public const string CMD_BUNDLE_PATH_ID      = "bundlePath";
        public const string CMD_BUNDLE_CACHE_PATH_ID    = "bundleCachePath";
        public const string CMD_LOG_PATH_ID             = "logPath";
        public const string CMD_HELP_ID                 = "help";

        /// <summary>
        /// Most alias strings pair a short and a long spelling separated by |, matching the -s, -a,
        /// -b, -c, -l and -h forms in the usage line; the pre-install switch has only one spelling.
        /// </summary>
        public const string CMD_PRE_INSTALL_PARAMS          = "preinstall";
        public const string CMD_SETUP_XML_PARAMS            = "s|setupxml";
        public const string CMD_ADDITIONAL_FILES_PARAMS     = "a|additionalfiles";
        public const string CMD_BUNDLE_PATH_PARAMS          = "b|bundlepath";
        public const string CMD_BUNDLE_CACHE_PATH_PARAMS    = "c|bundlecachepath";
        public const string CMD_LOG_PATH_PARAMS             = "l|logpath";
        public const string CMD_HELP_PARAMS                 = "h|help";

        public const string CMD_PRE_INSTALL_DESC            = "Trigger pre install actions";
        public const string CMD_SETUP_XML_DESC              = "Path of setup.xml file";
        public const string CMD_ADDITIONAL_FILES_DESC       = "Additional files";
        public const string CMD_BUNDLE_PATH_DESC            = "Path of WirelessSetup.exe file";
        public const string CMD_BUNDLE_CACHE_PATH_DESC      = "Path of bundle cache directory";
        public const string CMD_LOG_PATH_DESC               = "Path of log file";
        public const string CMD_HELP_DESC                   = "Show this help message";
    }
}
