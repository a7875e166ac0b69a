/*
 * Groups the source database name, username, password and temporary file path as settable
 * properties for an export.
 */
using Act.Framework;
using Act.Framework.Lookups;
using System;

namespace EVLEVAN.DataBoss.Export
{
    class ExportPackage
    {
        public String SourceDatabase { get; set; }
        public String SourceUsername { get; set; }
        public String SourcePassword { get; set; }
        public String TempfileLocation { get; set; }
    }
}
