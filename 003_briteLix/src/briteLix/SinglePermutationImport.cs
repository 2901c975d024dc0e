using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace briteLix
{
    // Chooses the layers an imported single permutation goes into; m_layerList is null when cancelled.
    public class SinglePermutationImport : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox checkedListLayers;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public List<Layer> m_layerList = null;
        private MRFData _data;

        public SinglePermutationImport(MRFData data)
        {
            InitializeComponent();
            _data = data;
            foreach (Layer l in _data.layers)
                checkedListLayers.Items.Add(l._layerName);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_layerList = new List<Layer>();
            foreach (string name in checkedListLayers.CheckedItems)
                m_layerList.Add(_data.GetLayer(name));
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
            this.checkedListLayers = new System.Windows.Forms.CheckedListBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Text = "Import the permutation into these layers:";
            // 
            // checkedListLayers
            // 
            this.checkedListLayers.CheckOnClick = true;
            this.checkedListLayers.Location = new System.Drawing.Point(12, 28);
            this.checkedListLayers.Name = "checkedListLayers";
            this.checkedListLayers.Size = new System.Drawing.Size(298, 154);
            this.checkedListLayers.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(154, 192);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(235, 192);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // SinglePermutationImport
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(324, 227);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkedListLayers);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SinglePermutationImport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Permutation";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
