/*
 * Carries a stage's ID, name, description, ordinal and probability, all as strings, so numeric
 * fields are not parsed or validated here.
 */
using EVLEVAN.DataBoss.ACT;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Lookups;
using Act.Framework;

namespace EVLEVAN.DataBoss.Packages
{
    class StageCustom
    {
        public string StageID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Ordinal { get; set; }
        public string Probability { get; set; }
    }
}
