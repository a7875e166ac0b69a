using System;
using System.IO;
using System.Xml.Serialization;

namespace XMLStream
{
    /// <summary>
    /// ==============================================================================================
    /// VERSION 4.1
    /// 
    /// MOD: 07/08/2015 - Add Code To Support Serialization and Deserialization Between the Following Platforms:
    ///                 - Windows XP, Windows 7, Windows 8, Windows 8.1, Windows 10, Xamarin Android & Xamarin iOS, Windows Phone
    ///                 - Add DeserializeXML & SerializeClass
    /// </summary>


    class GetXML
    {
        /// <summary>
        /// Output is decoded as ASCII, so any non-ASCII character in the object's strings comes
        /// back as '?' and the leading encoding mark bytes of the stream appear as '?' too.
        /// </summary>
        internal static string SerializeClass(Object ClassToSerialize)
        {
            XmlSerializer s = new XmlSerializer(ClassToSerialize.GetType());
            MemoryStream ms = new MemoryStream();
            s.Serialize(ms, ClassToSerialize);
            // ToArray is taken before Close because the buffer is not readable from a closed
            // stream.
            String serStr = System.Text.Encoding.ASCII.GetString(ms.ToArray());
            ms.Close();
            ms.Dispose();

            return serStr;
        }
    }
}
