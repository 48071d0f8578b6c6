/*
 * Contract for running a file with one argument string and returning an integer result.
 */
using System.Security.Permissions;

namespace CommonUtils.OsExecute
{
    public interface OsExecuteInterface
    {
        int Run(string openFile, string args);
    }
}
