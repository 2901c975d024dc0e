using System;
using System.Drawing;
using System.Windows.Forms;

namespace Material_Editor
{
	/// <summary>
	/// Lists the materials of one category: thumbnail or colour, name, reflector choice and custom name.
	/// The reflector and custom name can be edited and materials removed.
	/// </summary>
	public class MaterialList : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.DataGridViewImageColumn Thumbnail;
		private System.Windows.Forms.DataGridViewTextBoxColumn MaterialName;
		private System.Windows.Forms.DataGridViewComboBoxColumn Reflector;
		private System.Windows.Forms.DataGridViewTextBoxColumn CustomName;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button closeButton;

		private MaterialsCollection _materials;
		private Form1 _form;

		public MaterialList(MaterialsCollection materials, Form1 form)
		{
			_materials = materials;
			_form = form;
			InitializeComponent();
			foreach (ReflectorChoice choice in _form._reflectorChoicesList)
			{
				Reflector.Items.Add(choice.DisplayName);
			}
			this.Text = materials.RoomElementName;
			PopulateList();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.Thumbnail = new System.Windows.Forms.DataGridViewImageColumn();
			this.MaterialName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Reflector = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.CustomName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.removeButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Thumbnail,
            this.MaterialName,
            this.Reflector,
            this.CustomName});
			this.dataGridView1.Location = new System.Drawing.Point(12, 12);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 40;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new System.Drawing.Size(560, 300);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			// 
			// Thumbnail
			// 
			this.Thumbnail.FillWeight = 40;
			this.Thumbnail.HeaderText = "Material";
			this.Thumbnail.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
			this.Thumbnail.Name = "Thumbnail";
			this.Thumbnail.ReadOnly = true;
			// 
			// MaterialName
			// 
			this.MaterialName.HeaderText = "Name";
			this.MaterialName.Name = "MaterialName";
			this.MaterialName.ReadOnly = true;
			// 
			// Reflector
			// 
			this.Reflector.HeaderText = "Reflector";
			this.Reflector.Name = "Reflector";
			// 
			// CustomName
			// 
			this.CustomName.HeaderText = "Custom Name";
			this.CustomName.Name = "CustomName";
			// 
			// removeButton
			// 
			this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.removeButton.Location = new System.Drawing.Point(12, 322);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(75, 23);
			this.removeButton.TabIndex = 1;
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point(497, 322);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "Close";
			// 
			// MaterialList
			// 
			this.AcceptButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(584, 357);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.closeButton);
			this.Name = "MaterialList";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void PopulateList()
		{
			dataGridView1.Rows.Clear();
			for (int i = 0; i < _materials.Count; i++)
			{
				Material material = _materials[i];
				Image thumbnail = material.MyBitmap != null ? new Bitmap(material.MyBitmap, 40, 40) : new Bitmap(40, 40);
				if (material.MyBitmap == null)
				{
					using (Graphics g = Graphics.FromImage(thumbnail))
					{
						g.Clear(material.MyColor);
					}
				}
				string name = material.FullPath.Length > 0 ? System.IO.Path.GetFileNameWithoutExtension(material.FullPath)
					: material.MyColor.R + " " + material.MyColor.G + " " + material.MyColor.B;
				string reflector = null;
				foreach (ReflectorChoice choice in _form._reflectorChoicesList)
				{
					if (choice.ShaderName == material.SurfaceReflectivity)
					{
						reflector = choice.DisplayName;
					}
				}
				int row = dataGridView1.Rows.Add(thumbnail, name, reflector, material._customName);
				dataGridView1.Rows[row].Tag = material;
			}
		}

		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}
			DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
			Material material = (Material)row.Tag;
			if (material == null)
			{
				return;
			}
			if (e.ColumnIndex == Reflector.Index)
			{
				foreach (ReflectorChoice choice in _form._reflectorChoicesList)
				{
					if (choice.DisplayName == (string)row.Cells[e.ColumnIndex].Value)
					{
						material.SurfaceReflectivity = choice.ShaderName;
					}
				}
			}
			else if (e.ColumnIndex == CustomName.Index)
			{
				material._customName = (string)row.Cells[e.ColumnIndex].Value;
			}
			_form.Modified();
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dataGridView1.SelectedRows)
			{
				_materials.Remove((Material)row.Tag);
			}
			_form.Modified();
			PopulateList();
		}
	}
}
