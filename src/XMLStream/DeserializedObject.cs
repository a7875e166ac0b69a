/*
 * Result of GetClass.DeserializeXML: the deserialized object, or error details and the XML that
 * failed.
 */
namespace XMLStream
{
    class DeserializedObject
    {
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
        public object SerializedXML { get; set; }
        public string ErrorXML { get; set; }
    }
}
