/*
 * Lists the address templates ACT defines for a given record type as a table from template ID to
 * template name.
 */
using System.Collections;

using Act.Framework;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.Users;
using Act.Framework.BusinessRules;
using Act.Framework.Teams;

namespace EVLEVAN.DataBoss.ACT
{
    class AddressTypes
    {

        internal static Hashtable GetAddressTypes(ActFramework ACTFM, RecordType recordType)
        {
            TemplateManager templateTypeManager = ACTFM.Templates;
            AddressTemplateCollection addressTemplateCollection = templateTypeManager.GetAddressTemplates(recordType);

            Hashtable addressTypes = new Hashtable();

            // Unlike the user and priority lookups, the stored value is the template's name
            // string, not the template object. A repeated ID keeps the first name.
            foreach (AddressTemplate adressTemplate in addressTemplateCollection)
            {
                if (addressTypes.ContainsKey(adressTemplate.ID) == false)
                    addressTypes.Add(adressTemplate.ID, adressTemplate.Name);
            }

            return addressTypes;
        }

    }
}
