/*
 * Exercises CommandLineParser registration, parsing and queries through their return codes.
 * NewParser registers a switch with id "switch" and names s and switch, and a value with id
 * "value" and names v and value, with a pipe between the names. Each test starts from a fresh
 * parser, because Parse records what it met on the registered entries.
 */
using CommonUtils.OsCommandLine;
using Xunit;

namespace BootstrapperUtilityApp.Tests
{
    public class CommandLineParserTests
    {
        private CommandLineParser NewParser()
        {
            CommandLineParser parser = new CommandLineParser();
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.AddSwitch("switch", "s|switch", "A switch"));
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.AddValue("value", "v|value", "A value"));
            return parser;
        }

        [Fact]
        public void AddSwitchAndAddValue_RejectBadRegistrations()
        {
            CommandLineParser parser = NewParser();

            // The rejections are an empty id, an id already used, and a name ("v") already owned
            // by another entry.
            Assert.Equal(CommandLineParserReturnCode.ID_EMPTY, parser.AddSwitch(string.Empty, "e", "empty id"));
            Assert.Equal(CommandLineParserReturnCode.ID_ALREADY_EXIST, parser.AddSwitch("switch", "other", "same id"));
            Assert.Equal(CommandLineParserReturnCode.PARAM_ALREADY_EXIST, parser.AddValue("new", "n|v", "name taken"));
            // Names that hold a space or an inner dash fail as parse errors.
            Assert.Equal(CommandLineParserReturnCode.ERROR_PARSING, parser.AddSwitch("space", "a b", "inner space"));
            Assert.Equal(CommandLineParserReturnCode.ERROR_PARSING, parser.AddSwitch("dash", "a-b", "inner dash"));

            // A failed registration adds nothing, so "n" stays unknown.
            Assert.Equal(CommandLineParserReturnCode.PARAM_NOT_SET, parser.Parse(new[] { "-n" }));
        }

        [Fact]
        public void Parse_ReportsBadArgumentsAndTakesBothPrefixes()
        {
            // -v with no following argument, or with an empty one, is a parse error. A bare word
            // without a - or / prefix is invalid, and an unregistered name reports PARAM_NOT_SET.
            Assert.Equal(CommandLineParserReturnCode.ERROR_PARSING, NewParser().Parse(new[] { "-v" }));
            Assert.Equal(CommandLineParserReturnCode.ERROR_PARSING, NewParser().Parse(new[] { "-v", "" }));
            Assert.Equal(CommandLineParserReturnCode.PARAM_INVALID, NewParser().Parse(new[] { "value" }));
            Assert.Equal(CommandLineParserReturnCode.PARAM_NOT_SET, NewParser().Parse(new[] { "-unknown" }));

            CommandLineParser parser = NewParser();
            // The value's argument follows its name and the switch may come after it; / works as a
            // prefix just like -.
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.Parse(new[] { "/value", "text", "-s" }));
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.GetValue("value", out string value));
            Assert.Equal("text", value);
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.IsSwitchSet("switch", out bool isSet));
            Assert.True(isSet);
        }

        [Fact]
        public void Queries_ReportWrongTypeUnknownIdAndValueNotGiven()
        {
            CommandLineParser parser = NewParser();
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.Parse(new[] { "-s" }));

            // A value that was never given reports PARAM_NOT_SET and sets the out string to empty.
            Assert.Equal(CommandLineParserReturnCode.PARAM_NOT_SET, parser.GetValue("value", out string value));
            Assert.Equal(string.Empty, value);
            // Asking a switch for a value, or asking for a value's details as a switch, gives
            // PARAM_WRONG_TYPE; an unknown id gives ID_NOT_EXIST.
            Assert.Equal(CommandLineParserReturnCode.PARAM_WRONG_TYPE, parser.GetValue("switch", out value));
            Assert.Equal(CommandLineParserReturnCode.ID_NOT_EXIST, parser.IsValueSet("missing", out bool isSet));
            Assert.Equal(CommandLineParserReturnCode.PARAM_WRONG_TYPE, parser.GetSwitchDetails("value", out CommandLineParameter details));
            Assert.Equal(CommandLineParserReturnCode.SUCCESS, parser.GetValueDetails("value", out details));
            // The details keep the names split from "v|value", in order.
            Assert.Equal(new[] { "v", "value" }, details.Parameters);
            // Help on a parser with nothing registered returns EMPTY.
            Assert.Equal(CommandLineParserReturnCode.EMPTY, new CommandLineParser().Help());
        }
    }
}
