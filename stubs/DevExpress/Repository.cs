// Stands in for DevExpress (DevExpress.XtraEditors.Repository): the editors' property holders.
// An editor that owns one listens to Changed and shows what is set; a grid column's item is used
// by the grid stand-in when a cell of that column is edited.
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		private BorderStyles borderStyle;

		internal event EventHandler Changed;

		public string Name { get; set; } = "";
		/// <summary>
		/// AutoHeight is only stored here, and no editor reads it. In DevExpress it makes the
		/// editor's height follow its font and borders.
		/// </summary>
		public bool AutoHeight { get; set; } = true;
		public bool AllowFocused { get; set; } = true;

		/// <summary>
		/// Changed is raised, but no editor here applies the border style. In DevExpress, NoBorder
		/// draws the editor without a border.
		/// </summary>
		public BorderStyles BorderStyle
		{
			get => borderStyle;
			set { borderStyle = value; OnChanged(); }
		}

		public void BeginInit() { }

		public void EndInit() => OnChanged();

		protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		private char passwordChar;
		private int maxLength;

		public char PasswordChar
		{
			get => passwordChar;
			set { passwordChar = value; OnChanged(); }
		}

		public int MaxLength
		{
			get => maxLength;
			set { maxLength = value; OnChanged(); }
		}

		public MaskProperties Mask { get; } = new MaskProperties();
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		private TextEditStyles textEditStyle;

		public RepositoryItemButtonEdit()
		{
			Buttons.Changed += (s, e) => OnChanged();
		}

		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

		public TextEditStyles TextEditStyle
		{
			get => textEditStyle;
			set { textEditStyle = value; OnChanged(); }
		}
	}

	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		private bool sorted;

		public RepositoryItemComboBox()
		{
			Items.Changed += (s, e) => OnChanged();
		}

		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

		public bool Sorted
		{
			get => sorted;
			set { sorted = value; OnChanged(); }
		}

		/// <summary>Raised when the drop-down list of an editor using these properties closes.</summary>
		public event ClosedEventHandler Closed;

		internal void RaiseClosed(object editor, ClosedEventArgs e) => Closed?.Invoke(editor, e);
	}

	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
	{
		private bool isFloatValue = true;

		public bool IsFloatValue
		{
			get => isFloatValue;
			set { isFloatValue = value; OnChanged(); }
		}
	}

	public class BaseRepositoryItemCheckEdit : RepositoryItem
	{
		private string caption = "";

		public string Caption
		{
			get => caption;
			set { caption = value; OnChanged(); }
		}
	}

	public class RepositoryItemCheckEdit : BaseRepositoryItemCheckEdit { }

	public class RepositoryItemPictureEdit : RepositoryItem
	{
		public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
	}

	public class RepositoryItemRadioGroup : RepositoryItem
	{
		public RepositoryItemRadioGroup()
		{
			Items.Changed += (s, e) => OnChanged();
		}

		public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
		private int minimum;
		private int maximum = 100;

		public int Minimum
		{
			get => minimum;
			set { minimum = value; OnChanged(); }
		}

		public int Maximum
		{
			get => maximum;
			set { maximum = value; OnChanged(); }
		}
	}

	public class RepositoryItemCollection : System.Collections.CollectionBase
	{
		public void AddRange(RepositoryItem[] items)
		{
			foreach (RepositoryItem item in items)
				List.Add(item);
		}
	}
}
