using System;
using System.IO;
using System.Xml.Serialization;

namespace XMLStream
{
    /// <summary>
    /// ==============================================================================================
    /// VERSION 4.6
    /// 
    /// MOD: 09/25/2015 - Add Custom Deserialized Status Handling
    /// MOD: 08/22/2015 - Add Error Returning For Use When Calling This On A Server
    ///
    /// MOD: 07/08/2015 - Add Code To Support Serialization and Deserialization Between the Following Platforms:
    ///                 - Windows XP, Windows 7, Windows 8, Windows 8.1, Windows 10, Xamarin Android & Xamarin iOS, Windows Phone
    ///                 - Add DeserializeXML & SerializeClass
    /// </summary>

    class GetClass
    {
        /// <summary>
        /// Only the runtime type of ClassToDeserialize is used, so a throwaway instance of the
        /// target type is enough; its values are ignored.
        /// </summary>
        internal static DeserializedObject DeserializeXML(Object ClassToDeserialize, string XMLToSerialize)
        {
            var dsObj = new DeserializedObject();
            dsObj.IsError = false;
            dsObj.ErrorMessage = "";

            try
            {
                // The empty default namespace pairs with StripNamespace so documents written with
                // or without a namespace bind to the same type.
                var serializer = new XmlSerializer(ClassToDeserialize.GetType(), "");

                var reader = new StripNamespace(new StringReader(XMLToSerialize));

                dsObj.SerializedXML = serializer.Deserialize(reader);
            }
            catch (Exception ex)
            {
                // Any failure, including malformed XML, is reported through the result object
                // instead of thrown, so callers must check IsError.
                dsObj.IsError = true;
                dsObj.ErrorMessage = ex.ToString();

                if (ex.InnerException != null)
                    dsObj.ErrorMessage += "\r\nInnerException:" + ex.InnerException.ToString();

                // The input is echoed back so a caller can log exactly what failed to parse.
                dsObj.ErrorXML = XMLToSerialize;
            }

            return dsObj;
        }


    }
}
