// Stands in for DevExpress (DevExpress.XtraGrid): a grid control over a DataGridView bound to the
// same DataTable, with its view, columns and events. Row handles are positions in the table's
// default view, which is the order the grid shows.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
	public class GridControl : DataGridView
	{
		public const int InvalidRowHandle = int.MinValue;

		private BaseView mainView;

		public GridControl()
		{
			AutoGenerateColumns = false;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			DataError += (s, e) => e.ThrowException = false;
		}

		public BaseView MainView
		{
			get => mainView;
			set
			{
				mainView = value;
				if (value != null)
					value.GridControl = this;
			}
		}

		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

		public BaseViewCollection ViewCollection { get; } = new BaseViewCollection();

		/// <summary>The DataTable (or DataView) shown; setting it lays out the main view's columns.</summary>
		public new object DataSource
		{
			get => base.DataSource;
			set
			{
				base.DataSource = value;
				(mainView as GridView)?.ShowColumns();
			}
		}

		internal DataView RowsView => base.DataSource is DataTable table ? table.DefaultView : base.DataSource as DataView;
	}

	public class BaseViewCollection : CollectionBase
	{
		public void AddRange(BaseView[] views)
		{
			foreach (BaseView view in views)
				List.Add(view);
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
	}

	public class GridColumn : Component
	{
		private bool visible;

		public string Caption { get; set; } = "";
		public string FieldName { get; set; } = "";
		public string Name { get; set; } = "";
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		/// <summary>
		/// Setting VisibleIndex does not change Visible here. In DevExpress, a VisibleIndex of 0 or
		/// more shows the column.
		/// </summary>
		public int VisibleIndex { get; set; } = -1;
		public int Width { get; set; } = 75;
		public RepositoryItem ColumnEdit { get; set; }

		public bool Visible
		{
			get => visible;
			set
			{
				visible = value;
				if (!value)
					VisibleIndex = -1;
			}
		}
	}

	public class GridColumnCollection : CollectionBase
	{
		/// <summary>The column bound to the given field, or null.</summary>
		public GridColumn this[string fieldName]
		{
			get
			{
				foreach (GridColumn column in List)
					if (column.FieldName == fieldName)
						return column;
				return null;
			}
		}

		public int Add(GridColumn column) => List.Add(column);

		public void AddRange(GridColumn[] columns)
		{
			foreach (GridColumn column in columns)
				List.Add(column);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public abstract class BaseView : Component, ISupportInitialize
	{
		private GridControl gridControl;

		public string Name { get; set; } = "";

		public GridControl GridControl
		{
			get => gridControl;
			set
			{
				if (gridControl == value)
					return;
				gridControl = value;
				if (value != null)
					Attach(value);
			}
		}

		public void BeginInit() { }

		public void EndInit() { }

		protected abstract void Attach(GridControl grid);
	}

	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int focusedRowHandle)
		{
			FocusedRowHandle = focusedRowHandle;
		}

		public int FocusedRowHandle { get; }
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
		{
			RowHandle = rowHandle;
			Column = column;
			Value = value;
		}

		public int RowHandle { get; }
		public GridColumn Column { get; }
		public object Value { get; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridOptionsView
	{
		public bool ShowGroupPanel { get; set; } = true;
	}

	public class RowCellStyleEventArgs : EventArgs
	{
		public RowCellStyleEventArgs(int rowHandle, GridColumn column, DevExpress.Utils.AppearanceObject appearance)
		{
			RowHandle = rowHandle;
			Column = column;
			Appearance = appearance;
		}

		public int RowHandle { get; }
		public GridColumn Column { get; }
		public DevExpress.Utils.AppearanceObject Appearance { get; }
	}

	public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

	public class GridView : BaseView
	{
		private int focusedRow = GridControl.InvalidRowHandle;
		private ComboBox shownCombo;

		public GridOptionsView OptionsView { get; } = new GridOptionsView();
		public GridColumnCollection Columns { get; } = new GridColumnCollection();

		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event CellValueChangedEventHandler CellValueChanged;
		public event RowCellStyleEventHandler RowCellStyle;

		public int RowCount => GridControl?.RowsView?.Count ?? 0;

		/// <summary>The row of the current cell; the first row while no cell is current.</summary>
		public int FocusedRowHandle
		{
			get
			{
				int row = GridControl?.CurrentCellAddress.Y ?? -1;
				if (row >= 0)
					return row;
				return RowCount > 0 ? 0 : GridControl.InvalidRowHandle;
			}
			set
			{
				DataGridView grid = GridControl;
				if (grid == null || value < 0 || value >= grid.Rows.Count)
					return;
				foreach (DataGridViewCell cell in grid.Rows[value].Cells)
					if (cell.Visible)
					{
						grid.CurrentCell = cell;
						break;
					}
			}
		}

		/// <summary>The open cell editor, or null when no cell is being edited.</summary>
		public BaseEdit ActiveEditor => GridControl?.EditingControl == null ? null : new CellEditor(GridControl.EditingControl);

		public DataRow GetDataRow(int rowHandle) => IsDataRow(rowHandle) ? GridControl.RowsView[rowHandle].Row : null;

		public object GetRowCellValue(int rowHandle, GridColumn column) => column == null ? null : GetDataRow(rowHandle)?[column.FieldName];

		/// <summary>
		/// Gives only the value's ToString, with no display format or editor text applied.
		/// DevExpress gives the text the cell shows.
		/// </summary>
		public string GetRowCellDisplayText(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column)?.ToString() ?? "";

		/// <summary>Writes the value into the bound row and raises CellValueChanged.</summary>
		public void SetRowCellValue(int rowHandle, GridColumn column, object value)
		{
			DataRow row = GetDataRow(rowHandle);
			if (row == null || column == null)
				return;
			row[column.FieldName] = value ?? DBNull.Value;
			CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
		}

		/// <summary>
		/// Only repaints the grid. DevExpress's RefreshData reloads the rows from the data source.
		/// </summary>
		public void RefreshData() => GridControl?.Invalidate();

		private bool IsDataRow(int rowHandle) => GridControl?.RowsView != null && rowHandle >= 0 && rowHandle < GridControl.RowsView.Count;

		/// <summary>Shows the grid's columns, or one per table column when none are laid out.</summary>
		internal void ShowColumns()
		{
			DataGridView grid = GridControl;
			DataView rows = GridControl.RowsView;
			grid.Columns.Clear();
			if (Columns.Count == 0 && rows != null)
				foreach (DataColumn dataColumn in rows.Table.Columns)
					Columns.Add(new GridColumn { Caption = dataColumn.Caption, FieldName = dataColumn.ColumnName, Name = "col" + dataColumn.ColumnName, Visible = true, VisibleIndex = Columns.Count });
			foreach (GridColumn column in Columns)
			{
				// Only a combo box item gets its own cell kind. Any other ColumnEdit, such as a
				// check or spin item, is shown and edited as plain text, where DevExpress paints
				// and edits the cell with that item's editor.
				DataGridViewColumn shown = column.ColumnEdit is RepositoryItemComboBox
					? new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing }
					: (DataGridViewColumn)new DataGridViewTextBoxColumn();
				shown.Name = column.FieldName;
				shown.DataPropertyName = column.FieldName;
				shown.HeaderText = column.Caption;
				shown.Width = column.Width;
				shown.ReadOnly = !column.OptionsColumn.AllowEdit;
				shown.Visible = column.Visible;
				shown.Tag = column;
				grid.Columns.Add(shown);
			}
			foreach (GridColumn column in Columns)
				if (column.Visible && column.VisibleIndex >= 0 && column.VisibleIndex < grid.Columns.Count)
					grid.Columns[column.FieldName].DisplayIndex = column.VisibleIndex;
		}

		protected override void Attach(GridControl grid)
		{
			grid.CurrentCellChanged += (s, e) =>
			{
				int previous = focusedRow;
				focusedRow = FocusedRowHandle;
				if (previous != focusedRow)
					FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(focusedRow));
			};
			grid.CellValueChanged += (s, e) =>
			{
				if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
					CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, ColumnAt(e.ColumnIndex), grid[e.ColumnIndex, e.RowIndex].Value));
			};
			grid.CellFormatting += (s, e) =>
			{
				if (e.RowIndex < 0 || e.ColumnIndex < 0)
					return;
				if (grid[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell combo && e.Value != null && !combo.Items.Contains(e.Value))
					combo.Items.Add(e.Value);
				if (RowCellStyle == null)
					return;
				var appearance = new DevExpress.Utils.AppearanceObject();
				RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, ColumnAt(e.ColumnIndex), appearance));
				// Only a back color is carried over, and it is a solid fill that prefers
				// BackColor2. DevExpress fills from BackColor to BackColor2 as a gradient and also
				// applies the ForeColor and Font a handler sets.
				if (!appearance.BackColor2.IsEmpty)
					e.CellStyle.BackColor = appearance.BackColor2;
				else if (!appearance.BackColor.IsEmpty)
					e.CellStyle.BackColor = appearance.BackColor;
			};
			grid.CellBeginEdit += (s, e) =>
			{
				if (grid[e.ColumnIndex, e.RowIndex] is DataGridViewComboBoxCell combo && ColumnAt(e.ColumnIndex)?.ColumnEdit is RepositoryItemComboBox items)
				{
					object value = combo.Value;
					combo.Items.Clear();
					foreach (object item in items.Items)
						combo.Items.Add(item);
					if (value != null && value != DBNull.Value && !combo.Items.Contains(value))
						combo.Items.Add(value);
				}
			};
			grid.EditingControlShowing += (s, e) =>
			{
				if (shownCombo != null)
					shownCombo.DropDownClosed -= ComboClosed;
				shownCombo = e.Control as ComboBox;
				if (shownCombo != null)
					shownCombo.DropDownClosed += ComboClosed;
			};
		}

		private void ComboClosed(object sender, EventArgs e)
		{
			DataGridView grid = GridControl;
			if (grid.CurrentCell != null && ColumnAt(grid.CurrentCell.ColumnIndex)?.ColumnEdit is RepositoryItemComboBox items)
				items.RaiseClosed(ActiveEditor, new DevExpress.XtraEditors.Controls.ClosedEventArgs());
		}

		private GridColumn ColumnAt(int index) => GridControl.Columns[index].Tag as GridColumn;

		/// <summary>The grid's open cell editor seen as an editor: its value is the text or item shown.</summary>
		private sealed class CellEditor : BaseEdit
		{
			private readonly Control editor;

			public CellEditor(Control editor)
			{
				this.editor = editor;
			}

			public object EditValue
			{
				get => editor is ComboBox combo && combo.SelectedItem != null ? combo.SelectedItem : editor.Text;
				set => editor.Text = value?.ToString() ?? "";
			}
		}
	}
}
