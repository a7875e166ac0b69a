/*
 * Builds a fixed-size About dialog entirely in code. The constructor sets up the window, picks a
 * licence label from the licence passed in, and places one label and one OK button at absolute
 * bounds.
 */
using System.Reflection;
using System.Windows.Forms;
using DeployLX.Licensing.v5;

namespace EVLEVAN.DataBoss.Forms
{
    /// <summary>
    /// Shows the program's name, its version and the state of its licence.
    /// </summary>
    public class AboutForm : DevExpress.XtraEditors.XtraForm
    {
        public AboutForm(SecureLicense license, AssemblyName assemblyName)
        {
            Text = "About " + AppInfo.FullAppName;
            ClientSize = new System.Drawing.Size(380, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            string licenseState;
            // The null check comes first, so IsTrial is read only on a real licence object; any
            // licence that is not a trial shows as registered.
            if (license == null)
                licenseState = "Not licensed";
            else if (license.IsTrial)
                licenseState = "Trial Version";
            else
                licenseState = "Registered Version";

            Label labelInfo = new Label();
            labelInfo.Name = "labelInfo";
            labelInfo.SetBounds(12, 12, 356, 90);
            labelInfo.Text = AppInfo.FullAppName + "\n" + assemblyName.Name + " " + assemblyName.Version + "\nLicense: " + licenseState;

            Button buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            buttonOK.SetBounds(293, 113, 75, 25);

            Controls.AddRange(new Control[] { labelInfo, buttonOK });
            // OK is both the accept and the cancel button, so Enter, Esc and a click all close the
            // dialog with DialogResult.OK.
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
        }
    }
}
