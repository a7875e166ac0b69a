/*
 * Builds a table mapping each phone template ID to its name for one record type, read from the
 * framework's template manager.
 */
using Act.Framework;
using Act.Framework.Database;
using System.Collections;

namespace EVLEVAN.DataBoss.ACT
{
  internal class PhoneTypes
  {
    internal static Hashtable GetPhoneTypes(ActFramework ACTFM, RecordType recordType)
    {
      TemplateManager templates = ACTFM.Templates;
      PhoneTemplateCollection phoneTemplates = templates.GetPhoneTemplates(recordType);
      Hashtable hashtable = new Hashtable();
      foreach (PhoneTemplate phoneTemplate in phoneTemplates)
      {
            // Only the first template for each ID is kept, so a repeated ID never makes Add throw.
            if (!hashtable.ContainsKey(phoneTemplate.ID))
            {
                hashtable.Add(phoneTemplate.ID, phoneTemplate.Name);
            }
      }
      return hashtable;
    }
  }
}
