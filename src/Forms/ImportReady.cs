/*
 * A three-button question dialog built in code. Each button carries its own DialogResult, so
 * pressing any of them closes the form, and the caller reads Yes, No or Cancel from ShowDialog.
 */
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    /// <summary>
    /// Asked before Import All starts: Yes backs up the destination database first, No imports
    /// without a backup, Cancel stops the run.
    /// </summary>
    public class ImportReady : DevExpress.XtraEditors.XtraForm
    {
        public ImportReady(Main owner)
        {
            Text = AppInfo.FullAppName;
            ClientSize = new System.Drawing.Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            Label labelQuestion = new Label();
            labelQuestion.SetBounds(12, 12, 396, 60);
            labelQuestion.Text = "The import is ready to start.\n\nBack up the destination database before importing?";

            Button buttonYes = new Button { Name = "buttonBackup", Text = "Back up first", DialogResult = DialogResult.Yes };
            buttonYes.SetBounds(12, 90, 120, 28);
            Button buttonNo = new Button { Name = "buttonNoBackup", Text = "Import only", DialogResult = DialogResult.No };
            buttonNo.SetBounds(150, 90, 120, 28);
            Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonCancel.SetBounds(288, 90, 120, 28);

            Controls.AddRange(new Control[] { labelQuestion, buttonYes, buttonNo, buttonCancel });
            // Enter picks the backup, so the default path backs up before importing. Esc and
            // closing the window both give Cancel, which stops the run.
            AcceptButton = buttonYes;
            CancelButton = buttonCancel;
        }
    }
}
