/*
 * Concrete ACT custom sub-entity that passes construction straight to CustomSubEntity.
 */
using Act.Framework.CustomEntities;

namespace EVLEVAN.DataBoss.Import
{
    public sealed class CustomTableRecord : CustomSubEntity
    {
        public CustomTableRecord(CustomSubEntityInitializationState state) : base(state) { }
    }
}
