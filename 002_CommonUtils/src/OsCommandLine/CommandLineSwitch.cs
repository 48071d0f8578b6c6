namespace CommonUtils.OsCommandLine
{
    /// <summary>
    /// A name alone on the command line.
    /// </summary>
    public class CommandLineSwitch : CommandLineParameter
    {
    }
}
