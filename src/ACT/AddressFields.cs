/*
 * Holds one postal address as plain strings: three street lines, city, state, country and zip
 * code, all settable.
 */
namespace EVLEVAN.DataBoss.ACT
{
    class AddressFields
    {
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Zipcode { get; set; }
    }
}
