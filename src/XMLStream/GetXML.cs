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
        /// Output is decoded as UTF-8, the encoding XmlSerializer writes the stream in.
        /// </summary>
        internal static string SerializeClass(Object ClassToSerialize)
        {
            XmlSerializer serializer = new XmlSerializer(ClassToSerialize.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.Serialize(ms, ClassToSerialize);
            // ToArray is taken before Close because the buffer is not readable from a closed
            // stream.
            String serStr = System.Text.Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            ms.Dispose();

            return serStr;
        }
    }
}
