/*
 * Exposes a subset of System.Xml.XmlDocument operations as interface methods: loading from a file
 * or a string, saving, creating and inserting nodes, and XPath selection. The XmlNamespaceManager
 * overloads serve XPath expressions that use namespace prefixes.
 */
using System.Xml;

namespace CommonUtils.OsFiles
{
    public interface XmlDocumentWrapperInterface
    {
        void Load(string fileName);
        void LoadXml(string xml);
        void Save(string fileName);

        XmlNode AppendChild(XmlNode newChild);
        XmlDeclaration CreateXmlDeclaration(string version, string encoding, string standalone);
        XmlElement GetDocumentElement();
        XmlNode InsertBefore(XmlNode newChild, XmlNode refChild);
        XmlNode InsertAfter(XmlNode newChild, XmlNode refChild);
        XmlElement CreateElement(string name);
        XmlNode SelectSingleNode(string xpath);
        XmlNode SelectSingleNode(string xpath, XmlNamespaceManager nsmgr);
        XmlNodeList SelectNodes(string xpath);
        XmlNodeList SelectNodes(string xpath, XmlNamespaceManager nsmgr);
    }
}
