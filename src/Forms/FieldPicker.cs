/*
 * A fixed-size modal dialog that lists the given strings; OK, Enter or a double-click stores the
 * selected string in SelectedAlias and returns OK, while Cancel or Escape returns Cancel.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    /// <summary>
    /// Lets the user pick one name from a list (a field or a column). SelectedAlias holds the
    /// choice once ShowDialog returns OK.
    /// </summary>
    public class FieldPicker : DevExpress.XtraEditors.XtraForm
    {
        private readonly ListBox listItems = new ListBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        /// <summary>
        /// This stays null unless OK closes the dialog with an item selected.
        /// </summary>
        internal string SelectedAlias { get; private set; }

        public FieldPicker(List<string> items, string title)
        {
            Text = title;
            ClientSize = new System.Drawing.Size(360, 320);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;

            listItems.Name = "listItems";
            listItems.SetBounds(12, 12, 336, 260);
            // The items are listed in their given order, and duplicates appear as separate
            // entries.
            listItems.Items.AddRange(items.ToArray());
            // A double-click runs the OK handler, so the same empty-selection check applies.
            listItems.DoubleClick += (s, e) => buttonOK.PerformClick();

            buttonOK.Name = "buttonOK";
            buttonOK.Text = "OK";
            buttonOK.SetBounds(192, 284, 75, 25);
            buttonOK.Click += (s, e) =>
            {
                // Nothing picked is the same as no answer: the dialog stays open.
                if (listItems.SelectedItem == null)
                    return;
                SelectedAlias = listItems.SelectedItem.ToString();
                // Setting DialogResult closes the modal form, and ShowDialog then returns OK.
                DialogResult = DialogResult.OK;
            };

            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = "Cancel";
            // The button's DialogResult alone closes the dialog, so no handler is needed.
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(273, 284, 75, 25);

            Controls.AddRange(new Control[] { listItems, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }
    }
}
