/*
 * ReturnCodes maps SUCCESS to 0 and ERROR to 1. SFXDefs holds string constants for an assembly
 * name, a zip file name, an XML file name and "Executable".
 */
namespace SFX
{
    public enum ReturnCodes
    {
        SUCCESS = 0,
        ERROR = 1
    }

    public static class SFXDefs
    {
        public const string ASSEMBLY_NAME = "SFX";

        public const string CONTENT_ZIP = "content.zip";
        public const string CONFIG_XML = "config.xml";
        public const string CONFIG_XML_EXE = "Executable";
    }
}
