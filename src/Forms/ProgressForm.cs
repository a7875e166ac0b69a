/*
 * Shows a small window, centred, always on top and with no control box, that holds a status line,
 * a sub-status line and a progress bar, which callers update through the internal methods. The
 * constructor builds the controls in InitializeComponent, and the update methods need that to have
 * run.
 */
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    public class ProgressForm : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private Label labelStatus;
        private DevExpress.XtraEditors.ProgressBarControl progressBar;
        private Label labelSubStatus;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;

        public ProgressForm()
        {
            InitializeComponent();
        }

        internal void UpdateStatusText(string msgTextIn) => labelStatus.Text = msgTextIn;

        internal void UpdateSubStatusText(string msgTextIn) => labelSubStatus.Text = msgTextIn;

        internal void UpdateProgressBar(int valuein, bool forceRefresh = false)
        {
            progressBar.EditValue = valuein;
            // Refresh repaints the bar right away instead of waiting for the message loop.
            if (forceRefresh) progressBar.Refresh();
        }

        internal void UpdateProgressBar(int valuein, string msgTextIn)
        {
            progressBar.EditValue = valuein;
            labelStatus.Text = msgTextIn;
        }

        /// <summary>
        /// The minimum and maximum set the range EditValue is drawn against, so with 0 and 200, a
        /// value of 50 fills a quarter of the bar.
        /// </summary>
        internal void SetProgressMinimum(int valuein) => progressBar.Properties.Minimum = valuein;
        internal void SetProgressMaximum(int valuein) => progressBar.Properties.Maximum = valuein;

        internal void RefreshAll()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The components container owns the look-and-feel component, so disposing it
                // releases that component too.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            labelStatus = new Label();
            labelSubStatus = new Label();
            progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(components);
            ((System.ComponentModel.ISupportInitialize)(progressBar.Properties)).BeginInit();
            SuspendLayout();
            // 
            // labelStatus
            // 
            labelStatus.Location = new System.Drawing.Point(12, 13);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new System.Drawing.Size(415, 16);
            labelStatus.TabIndex = 0;
            // 
            // label2
            // 
            labelSubStatus.Location = new System.Drawing.Point(12, 32);
            labelSubStatus.Name = "label2";
            labelSubStatus.Size = new System.Drawing.Size(415, 16);
            labelSubStatus.TabIndex = 2;
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(12, 51);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(415, 24);
            progressBar.TabIndex = 1;
            // 
            // defaultLookAndFeel
            // 
            defaultLookAndFeel.LookAndFeel.SkinName = "Metropolis";
            // 
            // ProgressForm
            // 
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            ClientSize = new System.Drawing.Size(444, 120);
            ControlBox = false;
            Controls.Add(labelSubStatus);
            Controls.Add(progressBar);
            Controls.Add(labelStatus);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "ProgressForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Working...";
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(progressBar.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}
