namespace CommonUtils.OsCommandLine
{
    /// <summary>
    /// One registered entry: its id, its names and whether Parse met one of them. Parameters is a
    /// field because AddSwitchValue fills it through out.
    /// </summary>
    public class CommandLineParameter
    {
        public string[] Parameters;

        public string Id { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public bool IsSet { get; set; }
    }
}
