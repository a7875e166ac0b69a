/*
 * A login dialog that collects a username and password and reports OK or Cancel through
 * DialogResult, copying the typed text into its fields only on OK.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVLEVAN.DataBoss.Forms
{
    public class LoginForm : XtraForm
    {
        private IContainer components;

        /// <summary>
        /// Within this class, set only by the login button's handler, together with Password.
        /// </summary>
        internal string Username;

        internal string Password;

        private SimpleButton buttonLogin;

        private PictureEdit pictureEdit1;

        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;

        private SimpleButton buttonCancel;

        private Label labelDatabase;

        private Label label2;

        private TextEdit textUsername;

        private TextEdit textPassword;

        private Label label1;

        public LoginForm()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Username = textUsername.Text;
            Password = textPassword.Text;
            // Assigned after the fields are copied, because setting DialogResult closes a form
            // shown with ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Leaves Username and Password as they were.
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab order runs username, password, login, then cancel; the password box masks input with
        /// '*'.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginForm));
            buttonLogin = new SimpleButton();
            pictureEdit1 = new PictureEdit();
            defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(components);
            buttonCancel = new SimpleButton();
            labelDatabase = new Label();
            label2 = new Label();
            textUsername = new TextEdit();
            textPassword = new TextEdit();
            label1 = new Label();
            ((ISupportInitialize)pictureEdit1.Properties).BeginInit();
            ((ISupportInitialize)textUsername.Properties).BeginInit();
            ((ISupportInitialize)textPassword.Properties).BeginInit();
            SuspendLayout();

            buttonLogin.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonLogin.Appearance.Font = new Font("", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            buttonLogin.Appearance.ForeColor = Color.Black;
            buttonLogin.Appearance.Options.UseFont = true;
            buttonLogin.Appearance.Options.UseForeColor = true;
            buttonLogin.Location = new Point(186, 198);
            buttonLogin.LookAndFeel.SkinName = "";
            buttonLogin.LookAndFeel.UseDefaultLookAndFeel = false;
            buttonLogin.Name = "";
            buttonLogin.ShowFocusRectangle = DefaultBoolean.False;
            buttonLogin.Size = new Size(83, 28);
            buttonLogin.TabIndex = 2;
            buttonLogin.Text = "";
            buttonLogin.Click += new EventHandler(buttonOK_Click);

            pictureEdit1.EditValue = resources.GetObject("");
            pictureEdit1.Location = new Point(2, -1);
            pictureEdit1.Name = "";
            pictureEdit1.Properties.BorderStyle = BorderStyles.NoBorder;
            pictureEdit1.Properties.ShowCameraMenuItem = CameraMenuItemVisibility.Auto;
            pictureEdit1.Size = new Size(371, 69);
            pictureEdit1.TabIndex = 4;

            defaultLookAndFeel.LookAndFeel.SkinName = "";

            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Appearance.Font = new Font("", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            buttonCancel.Appearance.ForeColor = Color.Black;
            buttonCancel.Appearance.Options.UseFont = true;
            buttonCancel.Appearance.Options.UseForeColor = true;
            buttonCancel.Location = new Point(275, 198);
            buttonCancel.LookAndFeel.SkinName = "";
            buttonCancel.LookAndFeel.UseDefaultLookAndFeel = false;
            buttonCancel.Name = "";
            buttonCancel.ShowFocusRectangle = DefaultBoolean.False;
            buttonCancel.Size = new Size(83, 28);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "";
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            labelDatabase.AutoSize = true;
            labelDatabase.Location = new Point(76, 122);
            labelDatabase.Name = "";
            labelDatabase.Size = new Size(59, 13);
            labelDatabase.TabIndex = 6;
            labelDatabase.Text = "";

            label2.AutoSize = true;
            label2.Location = new Point(76, 148);
            label2.Name = "";
            label2.Size = new Size(57, 13);
            label2.TabIndex = 7;
            label2.Text = "";

            textUsername.Location = new Point(141, 119);
            textUsername.Name = "";
            textUsername.Size = new Size(153, 20);
            textUsername.TabIndex = 0;

            textPassword.Location = new Point(141, 145);
            textPassword.Name = "";
            textPassword.Properties.PasswordChar = '*';
            textPassword.Size = new Size(153, 20);
            textPassword.TabIndex = 1;

            label1.AutoSize = true;
            label1.Location = new Point(83, 85);
            label1.Name = "";
            label1.Size = new Size(204, 13);
            label1.TabIndex = 5;
            label1.Text = "";

            Appearance.BackColor = Color.White;
            Appearance.Options.UseBackColor = true;
            ClientSize = new Size(370, 238);
            ControlBox = false;
            Controls.Add(label1);
            Controls.Add(textPassword);
            Controls.Add(textUsername);
            Controls.Add(label2);
            Controls.Add(labelDatabase);
            Controls.Add(pictureEdit1);
            Controls.Add(buttonLogin);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("");
            MaximizeBox = false;
            Name = "";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "";
            TopMost = true;
            ((ISupportInitialize)pictureEdit1.Properties).EndInit();
            ((ISupportInitialize)textUsername.Properties).EndInit();
            ((ISupportInitialize)textPassword.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
