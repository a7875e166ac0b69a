// Stands in for DevExpress (DevExpress.XtraEditors.Controls and .Mask): editor buttons, item
// collections, the enums the designer code sets and the editor event arguments.
using System;
using System.Collections;

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Combo }

	public enum TextEditStyles { Standard, HideTextEditor }

	public enum BorderStyles { Default, NoBorder }

	public enum CameraMenuItemVisibility { Auto }

	public class EditorButton
	{
		public EditorButton() { }

		public EditorButton(ButtonPredefines kind) { }
	}

	/// <summary>A list that tells its owner when it changes, so an editor can show its items.</summary>
	public abstract class NotifyingCollection : CollectionBase
	{
		internal event EventHandler Changed;

		protected void AddItems(IEnumerable items)
		{
			foreach (object item in items)
				InnerList.Add(item);
			OnChanged();
		}

		protected override void OnInsertComplete(int index, object value) => OnChanged();
		protected override void OnRemoveComplete(int index, object value) => OnChanged();
		protected override void OnSetComplete(int index, object oldValue, object newValue) => OnChanged();
		protected override void OnClearComplete() => OnChanged();

		private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
	}

	public class EditorButtonCollection : NotifyingCollection
	{
		public void AddRange(EditorButton[] buttons) => AddItems(buttons);
	}

	public class ComboBoxItemCollection : NotifyingCollection
	{
		public object this[int index]
		{
			get => List[index];
			set => List[index] = value;
		}

		public int Add(object item) => List.Add(item);
		public void AddRange(object[] items) => AddItems(items);
		public void AddRange(ICollection items) => AddItems(items);
	}

	public class RadioGroupItem
	{
		public RadioGroupItem(object value, string description)
		{
			Value = value;
			Description = description;
		}

		public object Value { get; set; }
		public string Description { get; set; }
	}

	public class RadioGroupItemCollection : NotifyingCollection
	{
		public RadioGroupItem this[int index] => (RadioGroupItem)List[index];
		public void AddRange(RadioGroupItem[] items) => AddItems(items);
	}

	public class ButtonPressedEventArgs : EventArgs
	{
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ClosedEventArgs : EventArgs
	{
	}

	public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
	/// <summary>Input mask settings, kept as a plain holder: the text box does not enforce them.</summary>
	public class MaskProperties
	{
		public string EditMask { get; set; } = "";
	}
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
	// Only named by a using directive in src; this keeps the namespace.
	internal static class NamespacePlaceholder { }
}

namespace DevExpress.XtraEditors.ButtonPanel
{
	// Only named by a using directive in src; this keeps the namespace.
	internal static class NamespacePlaceholder { }
}
