/*
 * Reads column metadata that a MutableEntityFieldDescriptor holds in non-public fields. It
 * reflects on the descriptor's "_s" field, then copies four fields from that object into a new
 * AssociatedFieldData.
 */
using Act.Framework.MutableEntities;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace EVLEVAN.DataBoss.ACT
{
  internal class TypeColumData
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static AssociatedFieldData GetAssociatedColumnID(MutableEntityFieldDescriptor mutableEntityFieldDescriptor)
    {
      AssociatedFieldData associatedFieldData = new AssociatedFieldData();
      // These defaults are returned unchanged when the runtime type declares no "_s" field.
      // ColumnName is given no default here.
      associatedFieldData.ColumnID = Guid.Empty;
      associatedFieldData.TableName = "";
      associatedFieldData.AssociatedColumnValue = Guid.Empty;
      FieldInfo fieldInfo = mutableEntityFieldDescriptor.GetType().GetField("_s", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (fieldInfo != null)
      {
        // Only the presence of "_s" is checked. A null value, or a missing inner field, makes
        // GetType or GetValue throw instead of returning the defaults.
        object data = fieldInfo.GetValue(mutableEntityFieldDescriptor);
        FieldInfo dataField = data.GetType().GetField("_columnID", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Each cast needs the field's stored type to match: Guid for the two IDs and string for
        // the two names. Otherwise the cast throws.
        associatedFieldData.ColumnID = (Guid)dataField.GetValue(data);
        dataField = data.GetType().GetField("_associatedColumnValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        associatedFieldData.AssociatedColumnValue = (Guid)dataField.GetValue(data);
        dataField = data.GetType().GetField("_tableName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        associatedFieldData.TableName = (string)dataField.GetValue(data);
        dataField = data.GetType().GetField("_columnName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        associatedFieldData.ColumnName = (string)dataField.GetValue(data);
      }
      return associatedFieldData;
    }
  }
}
