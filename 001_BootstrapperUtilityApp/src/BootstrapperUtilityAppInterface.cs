/*
 * The program drives this contract in two steps: Init reads the options, then Run acts on them.
 */
using CommonUtils.OsCommandLine;
using CommonUtils.OsDebugLog;
using CommonUtils.OsFiles;

namespace BootstrapperUtilityApp
{
    public interface BootstrapperUtilityAppInterface
    {
        ReturnCode Init(CommandLineParserInterface cmdParser);
        ReturnCode Run();
    }
}
