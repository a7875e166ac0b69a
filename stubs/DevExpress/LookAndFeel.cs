// Stands in for DevExpress (DevExpress.LookAndFeel): skin settings kept as plain holders; the
// controls draw in the plain Windows Forms style whatever skin is named.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
	public enum LookAndFeelStyle { }

	public class UserLookAndFeel
	{
		public string SkinName { get; set; } = "";
		public LookAndFeelStyle Style { get; set; }
		public bool UseDefaultLookAndFeel { get; set; } = true;
	}

	/// <summary>The application-wide skin, placed on a form's components container.</summary>
	public class DefaultLookAndFeel : Component
	{
		public DefaultLookAndFeel(IContainer container)
		{
			container?.Add(this);
		}

		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
	}
}

namespace DevExpress.LookAndFeel.Helpers
{
	public class ContainerUserLookAndFeel : UserLookAndFeel { }
}
