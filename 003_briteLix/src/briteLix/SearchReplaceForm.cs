using System;
using System.Windows.Forms;

namespace briteLix
{
    // Replaces a piece of text in the chroma, permutation and thumbnail paths of every permutation.
    public class SearchReplaceForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxReplace;
        private System.Windows.Forms.Button buttonReplace;
        private System.Windows.Forms.Button buttonCancel;

        private MRFData _data;

        public SearchReplaceForm(MRFData data)
        {
            InitializeComponent();
            _data = data;
        }

        private void buttonReplace_Click(object sender, EventArgs e)
        {
            if (textBoxSearch.Text.Length == 0)
            {
                MessageBox.Show("Please enter the text to search for");
                return;
            }
            foreach (Layer l in _data.layers)
            {
                foreach (Permutation p in l.permutations)
                {
                    p.ChromaPath = p.ChromaPath.Replace(textBoxSearch.Text, textBoxReplace.Text);
                    p.PermPath = p.PermPath.Replace(textBoxSearch.Text, textBoxReplace.Text);
                    p.ThumbnailPath = p.ThumbnailPath.Replace(textBoxSearch.Text, textBoxReplace.Text);
                }
            }
            _data.m_bChanged = true;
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
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxReplace = new System.Windows.Forms.TextBox();
            this.buttonReplace = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Text = "Search for:";
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Location = new System.Drawing.Point(90, 12);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(300, 20);
            this.textBoxSearch.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Text = "Replace with:";
            // 
            // textBoxReplace
            // 
            this.textBoxReplace.Location = new System.Drawing.Point(90, 41);
            this.textBoxReplace.Name = "textBoxReplace";
            this.textBoxReplace.Size = new System.Drawing.Size(300, 20);
            this.textBoxReplace.TabIndex = 1;
            // 
            // buttonReplace
            // 
            this.buttonReplace.Location = new System.Drawing.Point(234, 74);
            this.buttonReplace.Name = "buttonReplace";
            this.buttonReplace.Size = new System.Drawing.Size(75, 23);
            this.buttonReplace.TabIndex = 2;
            this.buttonReplace.Text = "Replace";
            this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(315, 74);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            // 
            // SearchReplaceForm
            // 
            this.AcceptButton = this.buttonReplace;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(404, 109);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxSearch);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxReplace);
            this.Controls.Add(this.buttonReplace);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SearchReplaceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Search/Replace Paths";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
