using System;
using System.Windows.Forms;

namespace briteLix
{
    // Adds a layer: its name, chroma colour and z-index.
    public class LayerForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox dropdownColourList;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown zIndexUpDown;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private MainForm _mainform;
        private MRFData _data;

        public LayerForm(MainForm mainForm, MRFData data)
        {
            InitializeComponent();
            _mainform = mainForm;
            _data = data;
            foreach (ChromaColour colour in _data.chromaColourList)
                dropdownColourList.Items.Add(colour.name);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (textBoxName.Text.Length == 0 || _data.GetLayer(textBoxName.Text) != null)
            {
                MessageBox.Show("Please give the layer a name that no other layer has");
                return;
            }
            _data.AddLayer(new Layer(textBoxName.Text, dropdownColourList.SelectedIndex, (int)zIndexUpDown.Value));
            _mainform.UpdateLayerBox();
            _mainform.DeploymentChanged();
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
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dropdownColourList = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.zIndexUpDown = new System.Windows.Forms.NumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.zIndexUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(110, 12);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(200, 20);
            this.textBoxName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 44);
            this.label2.Text = "Chroma Colour:";
            // 
            // dropdownColourList
            // 
            this.dropdownColourList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropdownColourList.Location = new System.Drawing.Point(110, 41);
            this.dropdownColourList.Name = "dropdownColourList";
            this.dropdownColourList.Size = new System.Drawing.Size(200, 21);
            this.dropdownColourList.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 73);
            this.label3.Text = "Z-Index:";
            // 
            // zIndexUpDown
            // 
            this.zIndexUpDown.Location = new System.Drawing.Point(110, 71);
            this.zIndexUpDown.Name = "zIndexUpDown";
            this.zIndexUpDown.Size = new System.Drawing.Size(80, 20);
            this.zIndexUpDown.TabIndex = 2;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(154, 104);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(235, 104);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            // 
            // LayerForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(324, 139);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dropdownColourList);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.zIndexUpDown);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LayerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Layer";
            ((System.ComponentModel.ISupportInitialize)(this.zIndexUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
