/*
 * Holds merge settings as three alias and merge-type pairs plus a flag; Serializable because
 * IOHelper stores it with BinaryFormatter.
 */
using System;

namespace EVLEVAN.DataBoss
{
    [Serializable()]
    public class MergeData
    {
        public bool IsMerge { get; set; }
        public string Alias1 { get; set; }
        public string Alias2 { get; set; }
        public string Alias3 { get; set; }
        public string MergeType1 { get; set; }
        public string MergeType2 { get; set; }
        public string MergeType3 { get; set; }
    }


}
