// Stands in for DevExpress (DevExpress.Utils): appearance settings kept as plain holders, the
// focus-rectangle setting and the hyperlink click event of the label controls.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False }

	public enum HorzAlignment { }

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseBackColor { get; set; }
		public bool UseTextOptions { get; set; }
	}

	public class TextOptions
	{
		public HorzAlignment HAlignment { get; set; }
	}

	public class AppearanceObject
	{
		private readonly AppearanceOptions options;

		public AppearanceObject() : this(new AppearanceOptions()) { }

		protected AppearanceObject(AppearanceOptions options)
		{
			this.options = options;
		}

		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public AppearanceOptions Options => options;
		public TextOptions TextOptions { get; } = new TextOptions();
	}

	public class HyperlinkClickEventArgs : EventArgs
	{
	}

	public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
}

namespace DevExpress.Utils.Menu
{
	// Only named by a using directive in src; this keeps the namespace.
	internal static class NamespacePlaceholder { }
}

namespace DevExpress.Data
{
	// Only named by a using directive in src; this keeps the namespace.
	internal static class NamespacePlaceholder { }
}
