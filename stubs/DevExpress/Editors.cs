// Stands in for DevExpress (DevExpress.XtraEditors): the form, buttons, labels and editors, each a
// thin subclass of the nearest Windows Forms control. BaseControl, BaseStyleControl, BaseButton and
// BaseEdit are interfaces here, so that each editor can keep its own Windows Forms base.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public interface BaseControl
	{
		UserLookAndFeel LookAndFeel { get; }
	}

	public interface BaseStyleControl : BaseControl
	{
		AppearanceObject Appearance { get; }
	}

	public interface BaseButton : BaseStyleControl
	{
		DialogResult DialogResult { get; set; }
	}

	public interface BaseEdit
	{
		object EditValue { get; set; }
	}

	public class XtraForm : Form
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}

	public class XtraScrollableControl : ScrollableControl
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public LookAndFeel.Helpers.ContainerUserLookAndFeel LookAndFeel { get; } = new LookAndFeel.Helpers.ContainerUserLookAndFeel();
	}

	public class PanelControl : Panel
	{
		public new BorderStyles BorderStyle
		{
			get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
			set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
		}
	}

	public class GroupControl : GroupBox { }

	public class SimpleButton : Button, BaseButton
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public DefaultBoolean ShowFocusRectangle { get; set; }

		public bool AllowFocus
		{
			get => GetStyle(ControlStyles.Selectable);
			set => SetStyle(ControlStyles.Selectable, value);
		}

		protected override bool ShowFocusCues => ShowFocusRectangle != DefaultBoolean.False && base.ShowFocusCues;
	}

	public enum LabelAutoSizeMode { Default, None }

	public class LabelControlAppearanceOptions : AppearanceOptions { }

	public class LabelControlAppearanceObject : AppearanceObject
	{
		public LabelControlAppearanceObject() : base(new LabelControlAppearanceOptions()) { }

		protected LabelControlAppearanceObject(LabelControlAppearanceOptions options) : base(options) { }

		public new LabelControlAppearanceOptions Options => (LabelControlAppearanceOptions)base.Options;
	}

	public class LabelControl : Label, BaseStyleControl
	{
		private LabelAutoSizeMode autoSizeMode;

		public LabelControl()
		{
			AutoSize = true;
		}

		public LabelControlAppearanceObject Appearance { get; } = new LabelControlAppearanceObject();
		AppearanceObject BaseStyleControl.Appearance => Appearance;
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

		/// <summary>None keeps the size that is set; any other mode sizes the label to its text.</summary>
		public LabelAutoSizeMode AutoSizeMode
		{
			get => autoSizeMode;
			set
			{
				autoSizeMode = value;
				AutoSize = value != LabelAutoSizeMode.None;
			}
		}

		public event HyperlinkClickEventHandler HyperlinkClick;

		protected void OnHyperlinkClick(HyperlinkClickEventArgs e) => HyperlinkClick?.Invoke(this, e);
	}

	public class HyperlinkLabelControlAppearanceOptions : LabelControlAppearanceOptions { }

	public class HyperlinkLabelControlAppearanceObject : LabelControlAppearanceObject
	{
		public HyperlinkLabelControlAppearanceObject() : base(new HyperlinkLabelControlAppearanceOptions()) { }

		public new HyperlinkLabelControlAppearanceOptions Options => (HyperlinkLabelControlAppearanceOptions)base.Options;
	}

	/// <summary>A label drawn as a link; a click on it raises HyperlinkClick as well as Click.</summary>
	public class HyperlinkLabelControl : LabelControl
	{
		public HyperlinkLabelControl()
		{
			ForeColor = Color.Blue;
			Cursor = Cursors.Hand;
		}

		public new HyperlinkLabelControlAppearanceObject Appearance { get; } = new HyperlinkLabelControlAppearanceObject();

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			OnHyperlinkClick(new HyperlinkClickEventArgs());
		}
	}

	public class TextEdit : TextBox, BaseEdit
	{
		private readonly RepositoryItemTextEdit properties;

		public TextEdit() : this(new RepositoryItemTextEdit()) { }

		protected TextEdit(RepositoryItemTextEdit properties)
		{
			this.properties = properties;
			properties.Changed += (s, e) => ApplyProperties();
		}

		public RepositoryItemTextEdit Properties => properties;

		public object EditValue
		{
			get => Text;
			set => Text = value?.ToString() ?? "";
		}

		protected virtual void ApplyProperties()
		{
			PasswordChar = properties.PasswordChar;
			// A MaxLength of 0 or less gives the TextBox default limit of 32767 characters,
			// whereas DevExpress takes a MaxLength of 0 as no limit.
			MaxLength = properties.MaxLength > 0 ? properties.MaxLength : 32767;
		}
	}

	/// <summary>A text box with a small button at its right end that raises ButtonClick.</summary>
	public class ButtonEdit : TextEdit
	{
		/// <summary>
		/// One fixed button is always shown, whatever Properties.Buttons holds. DevExpress draws
		/// one button for each EditorButton there, in that button's kind, such as a drop-down arrow
		/// for Combo.
		/// </summary>
		private readonly Button button = new Button { Dock = DockStyle.Right, Width = 22, Text = "...", Cursor = Cursors.Default, TabStop = false, FlatStyle = FlatStyle.Flat, BackColor = SystemColors.Control };

		public ButtonEdit() : base(new RepositoryItemButtonEdit())
		{
			Controls.Add(button);
			button.Click += (s, e) => OnButtonClick(new ButtonPressedEventArgs());
		}

		public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

		public event ButtonPressedEventHandler ButtonClick;

		protected virtual void OnButtonClick(ButtonPressedEventArgs e) => ButtonClick?.Invoke(this, e);

		protected override void ApplyProperties()
		{
			base.ApplyProperties();
			// Any style other than Standard only makes the text read-only. In DevExpress,
			// HideTextEditor hides the text area and leaves the buttons.
			ReadOnly = Properties.TextEditStyle != TextEditStyles.Standard;
		}
	}

	public class ComboBoxEdit : ComboBox, BaseEdit
	{
		public ComboBoxEdit()
		{
			Properties.Changed += (s, e) => ApplyProperties();
		}

		public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();

		public object EditValue
		{
			get => SelectedIndex >= 0 ? SelectedItem : Text;
			set
			{
				int index = value == null ? -1 : Items.IndexOf(value);
				if (index >= 0)
					SelectedIndex = index;
				else
					Text = value?.ToString() ?? "";
			}
		}

		protected override void OnDropDownClosed(EventArgs e)
		{
			base.OnDropDownClosed(e);
			Properties.RaiseClosed(this, new ClosedEventArgs());
		}

		private void ApplyProperties()
		{
			string text = Text;
			BeginUpdate();
			Items.Clear();
			foreach (object item in Properties.Items)
				Items.Add(item);
			Sorted = Properties.Sorted;
			EndUpdate();
			DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			EditValue = text;
		}
	}

	public class CheckEdit : CheckBox, BaseEdit
	{
		public CheckEdit()
		{
			Properties.Changed += (s, e) => Text = Properties.Caption;
		}

		public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

		public object EditValue
		{
			get => Checked;
			set => Checked = Convert.ToBoolean(value);
		}
	}

	public class SpinEdit : NumericUpDown, BaseEdit
	{
		public SpinEdit()
		{
			// The range is fixed to that of int, so no value outside it can be entered. A
			// DevExpress SpinEdit has no bound while its MinValue and MaxValue are both 0.
			Minimum = int.MinValue;
			Maximum = int.MaxValue;
			Properties.Changed += (s, e) => DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
		}

		public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

		public object EditValue
		{
			get => Value;
			set => Value = Convert.ToDecimal(value);
		}
	}

	public class PictureEdit : PictureBox, BaseEdit
	{
		private object editValue;

		public PictureEdit()
		{
			SizeMode = PictureBoxSizeMode.Zoom;
		}

		public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

		/// <summary>An Image, or the bytes of one.</summary>
		public object EditValue
		{
			get => editValue;
			set
			{
				editValue = value;
				Image = value is byte[] bytes && bytes.Length > 0 ? Image.FromStream(new MemoryStream(bytes)) : value as Image;
			}
		}
	}

	/// <summary>A borderless panel of radio buttons, one per item, side by side.</summary>
	public class RadioGroup : Panel, BaseEdit
	{
		public RadioGroup()
		{
			Properties.Changed += (s, e) => BuildButtons();
			Resize += (s, e) => PlaceButtons();
		}

		public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

		public int SelectedIndex
		{
			get
			{
				for (int i = 0; i < Controls.Count; i++)
					if (((RadioButton)Controls[i]).Checked)
						return i;
				return -1;
			}
			set
			{
				for (int i = 0; i < Controls.Count; i++)
					((RadioButton)Controls[i]).Checked = i == value;
			}
		}

		public object EditValue
		{
			get => SelectedIndex >= 0 ? Properties.Items[SelectedIndex].Value : null;
			set
			{
				for (int i = 0; i < Properties.Items.Count; i++)
					if (Equals(Properties.Items[i].Value, value))
						SelectedIndex = i;
			}
		}

		private void BuildButtons()
		{
			if (Controls.Count == Properties.Items.Count)
				return;
			int selected = SelectedIndex;
			Controls.Clear();
			foreach (RadioGroupItem item in Properties.Items)
			{
				var radio = new RadioButton { Text = item.Description, AutoSize = false, TabStop = Properties.AllowFocused };
				Controls.Add(radio);
			}
			SelectedIndex = selected;
			PlaceButtons();
		}

		private void PlaceButtons()
		{
			int count = Controls.Count;
			for (int i = 0; i < count; i++)
				Controls[i].SetBounds(i * Width / count, 0, Width / count, Height);
		}
	}

	public class ProgressBarControl : ProgressBar, BaseEdit
	{
		public ProgressBarControl()
		{
			Properties.Changed += (s, e) =>
			{
				Minimum = Properties.Minimum;
				Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
			};
		}

		public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();

		/// <summary>The position; a value outside the bar's range is shown at its nearest end.</summary>
		public object EditValue
		{
			get => Value;
			set => Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToInt32(value)));
		}
	}
}
