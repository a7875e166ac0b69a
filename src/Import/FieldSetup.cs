/*
 * Data holder for one import field: its name, ACT! data type, length, decimal settings and custom
 * flag.
 */
namespace EVLEVAN.DataBoss.Import
{
  public class FieldSetup
  {
    public string Fieldname { get; set; }
    public Act.Framework.Database.FieldDataType FieldType { get; set; }
    public int FieldLength { get; set; }
    public int Dec_Prefix { get; set; }
    public int Dec_Suffix { get; set; }
    public bool IsCustom { get; set; }

  }
}
