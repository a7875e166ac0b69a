// Stand-in for the CRM's SDK (Act.Framework, Act.Tools): namespaces the project's
// usings name that hold no type of this stand-in, so that those usings resolve.
namespace Act.Framework.Attributes { internal static partial class NamespaceMarker { } }
namespace Act.Framework.BusinessRules { internal static partial class NamespaceMarker { } }
namespace Act.Framework.Collections { internal static partial class NamespaceMarker { } }
namespace Act.Framework.Logging { internal static partial class NamespaceMarker { } }
namespace Act.Framework.MetaData { internal static partial class NamespaceMarker { } }
namespace Act.Framework.Packager { internal static partial class NamespaceMarker { } }
namespace Act.Framework.RecordDescriptors { internal static partial class NamespaceMarker { } }
namespace Act.Tools { internal static partial class NamespaceMarker { } }
namespace Act.Framework.ActivityAccessors { internal static partial class NamespaceMarker { } }
namespace Act.Framework.Linking { internal static partial class NamespaceMarker { } }
namespace Act.Framework.CompanyMembers { internal static partial class NamespaceMarker { } }
namespace Act.Framework.OpportunityMembers { internal static partial class NamespaceMarker { } }
namespace Act.Framework.CompanyEntity { internal static partial class NamespaceMarker { } }
