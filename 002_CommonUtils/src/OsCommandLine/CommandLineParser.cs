/*
 * Registers named switches (flags) and values (options that take one argument), parses an argument
 * array against them, and prints a usage text. Callers first add entries with AddSwitch or
 * AddValue, each giving an id and a '|'-separated list of names such as "h|help". AddSwitchValue
 * checks the id and names and rejects any name already held by another entry. Parse then walks the
 * arguments, strips one leading '-' or '/', finds the entry owning that name, marks it set and,
 * for a value, stores the next argument. IsSwitchSet, IsValueSet and GetValue read that shared
 * state afterwards; the failures checked for are reported through CommandLineParserReturnCode plus
 * an error log line.
 */
using CommonUtils;
using CommonUtils.OsDebugLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CommonUtils.OsCommandLine
{
    public class CommandLineParser : CommandLineParserInterface
    {
        /// <summary>
        /// Together with '-' and '/', these characters may not appear inside a registered name.
        /// </summary>
        private const string WHITESPACE_CHARACTERS = " \t\n\r\f\v";

        /// <summary>
        /// Width of the names column in Help output: shorter name lists are padded with spaces to
        /// this width, longer ones are cut off at it.
        /// </summary>
        private const int PARAMS_PLACEHOLDER_SIZE = 30;

        /// <summary>
        /// Shortest accepted argument: one prefix character plus at least one name character, so a
        /// bare "-" or "/" is rejected.
        /// </summary>
        private const int MIN_ARGUMENT_SIZE = 2;

        /// <summary>
        /// Entries keyed by Id, holding their names, their IsSet flag and, for values, the parsed
        /// text. Names are unique across all entries, so a name lookup has at most one match. Parse
        /// only ever sets IsSet to true, so flags from an earlier Parse call stay set.
        /// </summary>
        private Dictionary<string, CommandLineParameter> m_switchesValues;

        public string ProgramName { get; set; } = string.Empty;

        public string ProgramDescription { get; set; } = string.Empty;

        public string ProgramVersion { get; set; } = string.Empty;

        public CommandLineParser()
        {
            m_switchesValues = new Dictionary<string, CommandLineParameter>();
        }

        /// <summary>
        /// Linear scan over every entry using exact, case-sensitive string equality on the names.
        /// If no entry has the name, the out parameter stays null and PARAM_NOT_SET is returned.
        /// </summary>
        private CommandLineParserReturnCode FindCommandLineParameter(string parameter, out CommandLineParameter commandLineParameter)
        {
            commandLineParameter = null;

            foreach (var commandLineParameterItem in m_switchesValues)
            {
                bool found = commandLineParameterItem.Value.Parameters.Contains(parameter);
                if (found)
                {
                    commandLineParameter = commandLineParameterItem.Value;
                    return CommandLineParserReturnCode.SUCCESS;
                }
            }

            return CommandLineParserReturnCode.PARAM_NOT_SET;
        }

        /// <summary>
        /// Splits on '|' and trims each piece, so " h | help " yields ["h", "help"]. Fails on an
        /// empty first piece (e.g. "" or "|h") or any piece that is empty after trimming (e.g.
        /// "h||help"). The out array is assigned even when ERROR_PARSING is returned.
        /// </summary>
        private CommandLineParserReturnCode ParseParameters(string parametersStr, out string[] parameters)
        {
            parameters = parametersStr.Split('|');

            var size = parameters.Length;
            if (size == 0 || parameters[0] == string.Empty)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to get parameters from \"" + parametersStr + "\"");
                return CommandLineParserReturnCode.ERROR_PARSING;
            }

            for (var index = 0; index < size; index++)
            {
                // clean the string
                parameters[index] = parameters[index].Trim();

                // check for an empty name, e.g. " " or the end of "h|help|"
                if (parameters[index] == string.Empty)
                {
                    Logger.Instance.Log(LogLevel.Error, "parameter " + index + " in \"" + parametersStr + "\" is empty");
                    return CommandLineParserReturnCode.ERROR_PARSING;
                }

                // check for whitespace or switch characters
                if (parameters[index].IndexOfAny(("-/" + WHITESPACE_CHARACTERS).ToCharArray()) != -1)
                {
                    Logger.Instance.Log(LogLevel.Error, "parameter \"" + parameters[index] + "\" contains space");
                    return CommandLineParserReturnCode.ERROR_PARSING;
                }
            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// Checks run in order: empty id, duplicate id, name syntax, then clashes with names
        /// already stored. The entry is added only after all of them pass, so a failed add leaves
        /// the dictionary unchanged. A null id is not caught here; Dictionary.ContainsKey throws
        /// ArgumentNullException for it.
        /// </summary>
        private CommandLineParserReturnCode AddSwitchValue(string parametersStr, CommandLineParameter commandLineParameter)
        {
            if (commandLineParameter.Id == string.Empty)
            {
                Logger.Instance.Log(LogLevel.Error, "id cannot be empty");
                return CommandLineParserReturnCode.ID_EMPTY;
            }

            bool success = m_switchesValues.ContainsKey(commandLineParameter.Id);
            if (success)
            {
                Logger.Instance.Log(LogLevel.Error, "Id \"" + commandLineParameter.Id + "\" already exist");
                return CommandLineParserReturnCode.ID_ALREADY_EXIST;
            }

            // The parsed names are written straight into the passed entry's Parameters field.
            var returnCode = ParseParameters(parametersStr, out commandLineParameter.Parameters);
            if(returnCode != CommandLineParserReturnCode.SUCCESS)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to parse parameters, error code: " + returnCode);
                return returnCode;
            }

            // need to make sure that the parameters are not existing already
            foreach (var parameter in commandLineParameter.Parameters)
            {
                CommandLineParameter tmpCommandLineParameter;
                var ret = FindCommandLineParameter(parameter, out tmpCommandLineParameter);
                if(ret == CommandLineParserReturnCode.SUCCESS)
                {
                    Logger.Instance.Log(LogLevel.Error, "Parameter \"" + parameter + "\" already exist");
                    return CommandLineParserReturnCode.PARAM_ALREADY_EXIST;
                }
            }

            // Command line parameter is ready to be added
            m_switchesValues.Add(commandLineParameter.Id, commandLineParameter);

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// T separates switches from values: asking IsSwitchSet about an id added with AddValue
        /// returns PARAM_WRONG_TYPE. isSet stays false on every failure path.
        /// </summary>
        private CommandLineParserReturnCode IsParameterSet<T>(string id, out bool isSet)
        {
            isSet = false;

            if (!m_switchesValues.ContainsKey(id))
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to find \"" + id + "\" in m_switchesValues");
                return CommandLineParserReturnCode.ID_NOT_EXIST;
            }

            if (!(m_switchesValues[id] is T))
            {
                Logger.Instance.Log(LogLevel.Error, "Parameter is of wrong type");
                return CommandLineParserReturnCode.PARAM_WRONG_TYPE;
            }

            isSet = m_switchesValues[id].IsSet;

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// On success the out parameter is the stored object itself, so changes a caller makes to
        /// it change the parser's state. On failure it is a fresh, empty CommandLineParameter
        /// rather than null.
        /// </summary>
        private CommandLineParserReturnCode GetParameterDetails<T>(string id, out CommandLineParameter commandLineParameter)
        {
            commandLineParameter = new CommandLineParameter();

            if (m_switchesValues.ContainsKey(id))
            {
                CommandLineParameter item = m_switchesValues[id];
                if (item is T)
                {
                    commandLineParameter = item;
                }
                else
                {
                    Logger.Instance.Log(LogLevel.Error, "Parameter is of wrong type");
                    return CommandLineParserReturnCode.PARAM_WRONG_TYPE;
                }
            }
            else
            {
                Logger.Instance.Log(LogLevel.Error, "ID \"" + id + "\" doesn't exist");
                return CommandLineParserReturnCode.ID_NOT_EXIST;
            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// Succeeds only for ids registered through AddSwitch; a value id gives PARAM_WRONG_TYPE.
        /// </summary>
        public CommandLineParserReturnCode GetSwitchDetails(string id, out CommandLineParameter commandLineSwitch)
        {
            return GetParameterDetails<CommandLineSwitch>(id, out commandLineSwitch);
        }

        public CommandLineParserReturnCode GetValueDetails(string id, out CommandLineParameter commandLineValue)
        {
            return GetParameterDetails<CommandLineValue>(id, out commandLineValue);
        }

        /// <summary>
        /// Help returns EMPTY unless all three of these texts are non-empty.
        /// </summary>
        public void InitCommandLineParser(string programName, string programDescription, string programVersion)
        {
            this.ProgramName = programName;
            this.ProgramDescription = programDescription;
            this.ProgramVersion = programVersion;
        }

        public CommandLineParserReturnCode IsSwitchSet(string id, out bool isSet)
        {
            isSet = false;

            var returnCode = IsParameterSet<CommandLineSwitch>(id, out isSet);
            if (returnCode != CommandLineParserReturnCode.SUCCESS)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to check if id \"" + id + "\" is set");
                return returnCode;
            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        public CommandLineParserReturnCode IsValueSet(string id, out bool isSet)
        {
            isSet = false;

            var returnCode = IsParameterSet<CommandLineValue>(id, out isSet);
            if (returnCode != CommandLineParserReturnCode.SUCCESS)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to check if id \"" + id + "\" is set");
                return returnCode;
            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// Example: AddSwitch("help", "h|help", "Show help") stores one entry under id "help" that
        /// Parse matches for -h, /h, -help and /help.
        /// </summary>
        public CommandLineParserReturnCode AddSwitch(string id, string parameters, string description)
        {
            var commandLineSwitch = new CommandLineSwitch();
            commandLineSwitch.Id = id;
            commandLineSwitch.Description = description;

            var returnCode = AddSwitchValue(parameters, commandLineSwitch);
            if (returnCode != CommandLineParserReturnCode.SUCCESS)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to add switch, error code: " + returnCode);
                return returnCode;
            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// Registered the same way as a switch, but Parse makes the entry consume the argument that
        /// follows its name.
        /// </summary>
        public CommandLineParserReturnCode AddValue(string id, string parameters, string description)
        {
            var commandLineValue = new CommandLineValue();
            commandLineValue.Id = id;
            commandLineValue.Description = description;

            var returnCode = AddSwitchValue(parameters, commandLineValue);
            if (returnCode != CommandLineParserReturnCode.SUCCESS)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to add value, error code: " + returnCode);
                return returnCode;
            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// Returns SUCCESS only for an id added with AddValue that the last Parse filled in. A
        /// registered but unseen value returns PARAM_NOT_SET with value left as the empty string.
        /// </summary>
        public CommandLineParserReturnCode GetValue(string id, out string value)
        {
            bool isSet = false;
            value = string.Empty;

            var parseReturnCode = IsValueSet(id, out isSet);
            if(parseReturnCode != CommandLineParserReturnCode.SUCCESS)
            {
                Logger.Instance.Log(LogLevel.Error, "Failed to check if id \"" + id + "\" is set");
                return parseReturnCode;
            }

            if(isSet)
            {
                CommandLineValue commandLineValue = m_switchesValues[id] as CommandLineValue;
                if(commandLineValue == null)
                {
                    Logger.Instance.Log(LogLevel.Error, "Error converting to CommandLineValue");
                    return CommandLineParserReturnCode.ERROR;
                }

                value = commandLineValue.Value;
            }
            else
            {
                Logger.Instance.Log(LogLevel.Error, "\"" + id + "\" is not set");
                return CommandLineParserReturnCode.PARAM_NOT_SET;
            }

            return CommandLineParserReturnCode.SUCCESS;
        }
        /// <summary>
        /// Example with switch "v" and value "out": for ["-v", "/out", "a.txt"], "-v" marks v and
        /// moves index to 1. "/out" takes "a.txt" as its value and moves index to 3, so the loop
        /// ends with SUCCESS. A bare "a.txt" on its own returns PARAM_INVALID. Parsing stops at the
        /// first error, and flags set before it stay set. An empty array returns SUCCESS with
        /// nothing set.
        /// </summary>
        public CommandLineParserReturnCode Parse(string[] cmdLineArgs)
        {
            var size = cmdLineArgs.Length;
            for (var index = 0; index < size;)
            {
                var commandLineArg = cmdLineArgs[index];

                // parameter must be bigger than 1 character - '/' or '-'
                if (commandLineArg.Length < MIN_ARGUMENT_SIZE ||
                    (commandLineArg[0] != '/' && commandLineArg[0] != '-'))
                {
                    Logger.Instance.Log(LogLevel.Error, "Invalid parameter: \"" + commandLineArg + "\"");
                    return CommandLineParserReturnCode.PARAM_INVALID;
                }

                // remove '/' or '-'
                commandLineArg = commandLineArg.Substring(1);

                CommandLineParameter commandLineParameter = null;
                var returnCode = FindCommandLineParameter(commandLineArg, out commandLineParameter);
                if(returnCode != CommandLineParserReturnCode.SUCCESS)
                {
                    Logger.Instance.Log(LogLevel.Error, "Failed to find parameter \"" + commandLineArg + "\"");
                    return returnCode;
                }

                // Past this check the entry is marked set before its value is looked for. A value
                // name with no usable next argument therefore stays IsSet true even though Parse
                // returns ERROR_PARSING.
                if(commandLineParameter == null)
                {
                    Logger.Instance.Log(LogLevel.Error, "commandLineParameter is null");
                    return CommandLineParserReturnCode.ERROR;
                }

                // the parameter was found
                commandLineParameter.IsSet = true;

                // check if it's a value
                if (commandLineParameter is CommandLineValue)
                {
                    // try to get value from cmdline

                    if ((index + 1) < size && cmdLineArgs[index + 1].Length > 0 &&
                        (cmdLineArgs[index + 1][0] != '-' &&
                        cmdLineArgs[index + 1][0] != '/'))
                    {
                        var commandLineValue = commandLineParameter as CommandLineValue;
                        if(commandLineValue == null)
                        {
                            Logger.Instance.Log(LogLevel.Error, "Failed to convert to CommandLineValue");
                            return CommandLineParserReturnCode.ERROR;
                        }

                        // If the same value name appears twice, the later argument overwrites the
                        // earlier one.
                        commandLineValue.Value = cmdLineArgs[index + 1];
                        index += 2; // skip the value
                    }
                    else
                    {
                        // Reached when the value name is the last argument or the next argument is
                        // empty or starts with '-' or '/'. A value such as "-5" therefore cannot be
                        // passed.
                        Logger.Instance.Log(LogLevel.Error, "There is no value for parameter: \"" + commandLineArg + "\"");
                        return CommandLineParserReturnCode.ERROR_PARSING;
                    }
                }
                else
                {
                    // A switch consumes only its own argument, and repeating it has no further
                    // effect.
                    index += 1;
                }

            }

            return CommandLineParserReturnCode.SUCCESS;
        }

        /// <summary>
        /// Prints nothing and returns EMPTY if any program text is empty or no entries exist. Each
        /// entry becomes one line: its names prefixed with '-' and joined by commas, "
        /// &lt;value&gt;" for values, padding to PARAMS_PLACEHOLDER_SIZE, a tab, then the
        /// description. For the value "o|out", "  -o,-out &lt;value&gt;" is 17 characters, so 13
        /// spaces follow it.
        /// </summary>
        public CommandLineParserReturnCode Help()
        {
            var builder = new StringBuilder();

            if(ProgramName == string.Empty)
            {
                Logger.Instance.Log(LogLevel.Error, "Program name is empty");
                return CommandLineParserReturnCode.EMPTY;
            }

            if (ProgramDescription == string.Empty)
            {
                Logger.Instance.Log(LogLevel.Error, "Program description is empty");
                return CommandLineParserReturnCode.EMPTY;
            }

            if (ProgramVersion == string.Empty)
            {
                Logger.Instance.Log(LogLevel.Error, "Program version is empty");
                return CommandLineParserReturnCode.EMPTY;
            }

            if (m_switchesValues.Count == 0)
            {
                Logger.Instance.Log(LogLevel.Error, "No switches/values were configured");
                return CommandLineParserReturnCode.EMPTY;
            }

            builder.Append(ProgramName + " " + ProgramVersion + "\n\n");

            builder.Append("Description:\n" + ProgramDescription + "\n\n");

            builder.Append("Options:\n");
            foreach (var switchValue in m_switchesValues)
            {
                // add parameters
                var parametersStr = new StringBuilder("  ");
                foreach (var param in switchValue.Value.Parameters)
                {
                    parametersStr.Append("-" + param + ",");
                }

                // remove last ','
                parametersStr = new StringBuilder(parametersStr.ToString().Substring(0, parametersStr.Length - 1));

                // is it a value?
                if (switchValue.Value is CommandLineValue)
                {
                    parametersStr.Append(" <value>");
                }

                // format to make sure everything is in place
                var parametersSpaceHolderStr = new string(' ', PARAMS_PLACEHOLDER_SIZE);
                var parametersSpaceHolderCharArray = parametersSpaceHolderStr.ToCharArray();
                // Copies at most PARAMS_PLACEHOLDER_SIZE characters over the blank template, which
                // cuts off longer name lists and pads shorter ones.
                for (var index = 0; index < parametersStr.Length && index < parametersSpaceHolderStr.Length; index++)
                {
                    parametersSpaceHolderCharArray[index] = parametersStr[index];
                }

                parametersSpaceHolderStr = new string(parametersSpaceHolderCharArray);

                builder.Append(parametersSpaceHolderStr + "\t" + switchValue.Value.Description + "\n");
            }

            // The StringBuilder is passed as an object, so its ToString text is what gets written.
            Console.WriteLine(builder);

            return CommandLineParserReturnCode.SUCCESS;
        }
    }

    /// <summary>
    /// Carries a message supplied by the caller.
    /// </summary>
    public class MissingArgumentException : System.Exception
    {
        public MissingArgumentException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Builds its message from the id that could not be added.
    /// </summary>
    public class AddParameterException : System.Exception
    {
        public AddParameterException(string id)
            : base("Failed to add parameter \"" + id + "\"")
        {
        }
    }
}
