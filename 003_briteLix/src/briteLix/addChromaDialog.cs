using System;
using System.Drawing;
using System.Windows.Forms;

namespace briteLix
{
    // Lists the chroma colours and adds one: a name and a colour.
    public class addChromaDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBoxColours;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Panel colourSwab;
        private System.Windows.Forms.Button buttonColour;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ColorDialog colorDialog1;

        private MRFData _data;

        public addChromaDialog(MRFData data)
        {
            InitializeComponent();
            _data = data;
            PopulateColours();
        }

        private void PopulateColours()
        {
            listBoxColours.Items.Clear();
            foreach (ChromaColour colour in _data.chromaColourList)
                listBoxColours.Items.Add(colour.name + " (" + colour.Red + ", " + colour.Green + ", " + colour.Blue + ")");
        }

        private void buttonColour_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = colourSwab.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
                colourSwab.BackColor = colorDialog1.Color;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (textBoxName.Text.Length == 0)
            {
                MessageBox.Show("Please name the chroma colour");
                return;
            }
            Color colour = colourSwab.BackColor;
            _data.AddChromaColour(colour.R, colour.G, colour.B, textBoxName.Text);
            _data.m_bChanged = true;
            textBoxName.Text = "";
            PopulateColours();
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
            this.listBoxColours = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.colourSwab = new System.Windows.Forms.Panel();
            this.buttonColour = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // listBoxColours
            // 
            this.listBoxColours.Location = new System.Drawing.Point(12, 12);
            this.listBoxColours.Name = "listBoxColours";
            this.listBoxColours.Size = new System.Drawing.Size(300, 160);
            this.listBoxColours.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 185);
            this.label1.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(60, 182);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(140, 20);
            this.textBoxName.TabIndex = 1;
            // 
            // colourSwab
            // 
            this.colourSwab.BackColor = System.Drawing.Color.LawnGreen;
            this.colourSwab.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colourSwab.Location = new System.Drawing.Point(206, 180);
            this.colourSwab.Name = "colourSwab";
            this.colourSwab.Size = new System.Drawing.Size(24, 24);
            // 
            // buttonColour
            // 
            this.buttonColour.Location = new System.Drawing.Point(237, 180);
            this.buttonColour.Name = "buttonColour";
            this.buttonColour.Size = new System.Drawing.Size(75, 23);
            this.buttonColour.TabIndex = 2;
            this.buttonColour.Text = "Colour...";
            this.buttonColour.Click += new System.EventHandler(this.buttonColour_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(156, 214);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(237, 214);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            // 
            // addChromaDialog
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(324, 249);
            this.Controls.Add(this.listBoxColours);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.colourSwab);
            this.Controls.Add(this.buttonColour);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "addChromaDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chroma Colours";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
