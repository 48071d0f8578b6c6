namespace CommonUtils.OsCommandLine
{
    /// <summary>
    /// A name followed by one argument, which Parse stores in Value.
    /// </summary>
    public class CommandLineValue : CommandLineParameter
    {
        public string Value { get; set; } = string.Empty;
    }
}
