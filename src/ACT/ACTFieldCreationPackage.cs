/*
 * Carries a field prefix plus lists of new regular, address and phone fields to create together.
 */
using System.Collections.Generic;

namespace EVLEVAN.DataBoss.ACT
{
    class ACTFieldCreationPackage
    {
        public string Field_Prefix { get; set; }
        public List<ACTField> NewRegularFields { get; set; }
        public List<string> NewAddressFields { get; set; }
        public List<string> NewPhoneFields { get; set; }
    }
}
