/*
 * Pairs an alias name with a display name; its text form is the alias alone.
 */
namespace EVLEVAN.DataBoss
{
    class FieldDescriptorEx
    {
        public string AliasName { get; set; }
        public string DisplayName { get; set; }

        public override string ToString()
        {
            return AliasName;
        }
    }
}
