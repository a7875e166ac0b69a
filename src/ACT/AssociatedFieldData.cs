using System;

namespace EVLEVAN.DataBoss.ACT
{
    /// <summary>
    /// Describes a linked record. It holds which column links it, the GUID value stored there, and
    /// where that value lives.
    /// </summary>
    class AssociatedFieldData
    {
        public Guid ColumnID { get; set; }        // ColumnID for the Associate Column i.e. CompanyID , ContactID, ActivityID
        public Guid AssociatedColumnValue { get; set; }     // Value for the Associate Column i.e. the Company ID, Contact ID
        public string  TableName { get; set; }         // Table for the Associate Column Value 
        public string ColumnName { get; set; }        // Column for the Associate Column Value
    }

}
