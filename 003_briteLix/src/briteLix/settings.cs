using System;
using System.Windows.Forms;

namespace briteLix
{
    // Deployment settings: the deployments folder, the e-mail notification details and the width of the small deployment.
    public class settings : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxDeploymentPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxGUID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxRedirectURL;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxEmailAddress;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown widthUpDown;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public String m_deploymentPath, m_EmailNotifications, m_RedirectURL, m_emailAddress;
        public int _widthValue;

        public settings(String deploymentPath, String emailNotificationsGUID, String redirectURL, String emailAddress, int width)
        {
            InitializeComponent();
            m_deploymentPath = textBoxDeploymentPath.Text = deploymentPath;
            m_EmailNotifications = textBoxGUID.Text = emailNotificationsGUID;
            m_RedirectURL = textBoxRedirectURL.Text = redirectURL;
            m_emailAddress = textBoxEmailAddress.Text = emailAddress;
            _widthValue = width;
            widthUpDown.Value = width;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_deploymentPath = textBoxDeploymentPath.Text;
            m_EmailNotifications = textBoxGUID.Text;
            m_RedirectURL = textBoxRedirectURL.Text;
            m_emailAddress = textBoxEmailAddress.Text;
            _widthValue = (int)widthUpDown.Value;
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDeploymentPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxGUID = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxRedirectURL = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxEmailAddress = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.widthUpDown = new System.Windows.Forms.NumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Text = "Deployments folder:";
            // 
            // textBoxDeploymentPath
            // 
            this.textBoxDeploymentPath.Location = new System.Drawing.Point(170, 12);
            this.textBoxDeploymentPath.Name = "textBoxDeploymentPath";
            this.textBoxDeploymentPath.Size = new System.Drawing.Size(220, 20);
            this.textBoxDeploymentPath.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Text = "E-mail notifications GUID:";
            // 
            // textBoxGUID
            // 
            this.textBoxGUID.Location = new System.Drawing.Point(170, 41);
            this.textBoxGUID.Name = "textBoxGUID";
            this.textBoxGUID.Size = new System.Drawing.Size(220, 20);
            this.textBoxGUID.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Text = "Redirect URL:";
            // 
            // textBoxRedirectURL
            // 
            this.textBoxRedirectURL.Location = new System.Drawing.Point(170, 70);
            this.textBoxRedirectURL.Name = "textBoxRedirectURL";
            this.textBoxRedirectURL.Size = new System.Drawing.Size(220, 20);
            this.textBoxRedirectURL.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 102);
            this.label4.Text = "E-mail address:";
            // 
            // textBoxEmailAddress
            // 
            this.textBoxEmailAddress.Location = new System.Drawing.Point(170, 99);
            this.textBoxEmailAddress.Name = "textBoxEmailAddress";
            this.textBoxEmailAddress.Size = new System.Drawing.Size(220, 20);
            this.textBoxEmailAddress.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 131);
            this.label5.Text = "Small deployment width:";
            // 
            // widthUpDown
            // 
            this.widthUpDown.Location = new System.Drawing.Point(170, 128);
            this.widthUpDown.Name = "widthUpDown";
            this.widthUpDown.Size = new System.Drawing.Size(220, 20);
            this.widthUpDown.TabIndex = 4;
            this.widthUpDown.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(234, 161);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(315, 161);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            // 
            // settings
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(404, 196);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxDeploymentPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxGUID);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxRedirectURL);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxEmailAddress);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.widthUpDown);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "settings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Deployment Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
