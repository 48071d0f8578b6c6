/*
 * Result codes whose integer values Main returns as the process exit code.
 */
namespace BootstrapperUtilityApp
{
    public enum ReturnCode
    {
        SUCCESS = 0,
        ERROR = 1, 
        MISSING_ARG = 2,
    };
}
