/*
 * An XML reader that reports every node's namespace as empty. GetClass.DeserializeXML builds its
 * serializer with an empty default namespace, so elements match by name whatever namespaces the
 * XML declares.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace XMLStream
{
    /// <summary>
    /// ==============================================================================================
    /// VERSION 4.4
    /// 
    /// MOD: 08/31/2015 - Strip Namespace When Deserializing
    /// </summary>

    class StripNamespace : XmlTextReader
    {

        public StripNamespace(TextReader reader) : base(reader) { }

        public override string NamespaceURI
        {
            get
            {
                return "";
            }
        }
    }
}
