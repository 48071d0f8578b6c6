/*
 * Contract for CommandLineParser: set the program texts, register switches and values by id with
 * '|'-separated names, call Parse, then query the results. Every call except InitCommandLineParser
 * returns a CommandLineParserReturnCode.
 */
namespace CommonUtils.OsCommandLine
{
    public interface CommandLineParserInterface
    {
        void InitCommandLineParser(string programName, string programDescription, string programVersion);
        CommandLineParserReturnCode AddSwitch(string id, string parameters, string description);
        CommandLineParserReturnCode AddValue(string id, string parameters, string description);
        CommandLineParserReturnCode GetValue(string id, out string value);
        CommandLineParserReturnCode IsSwitchSet(string id, out bool isSet);
        CommandLineParserReturnCode IsValueSet(string id, out bool isSet);
        CommandLineParserReturnCode Parse(string[] cmdLineArgs);
        CommandLineParserReturnCode Help();
    }

    /// <summary>
    /// SUCCESS is 0 and the other codes follow in declaration order, so adding a member in the
    /// middle changes their numbers.
    /// </summary>
    public enum CommandLineParserReturnCode
    {
        SUCCESS = 0,
        ERROR,
        PARAM_ALREADY_EXIST,
        PARAM_NOT_SET,
        PARAM_WRONG_TYPE,
        PARAM_INVALID,
        ID_ALREADY_EXIST,
        ID_EMPTY,
        ID_NOT_EXIST,
        ERROR_PARSING,
        EMPTY
    }
}
