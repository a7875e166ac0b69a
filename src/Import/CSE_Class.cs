using Act.Framework.CustomEntities;

namespace EVLEVAN.DataBoss.Import
{
    /// <summary>
    /// Sealed sub-entity type that is passed straight to the framework's base constructor.
    /// </summary>
    public sealed class CSE_Class : CustomSubEntity
    {
        public CSE_Class(CustomSubEntityInitializationState state) : base(state) { }
    }
}
