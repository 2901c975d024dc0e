using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ManagedExplorerComponent
{
	/// <summary>
	/// Texture explorer: the folders under a root on the left, the image files of the chosen folder
	/// (thumbnail and name) in dataGridView1 on the right.
	/// </summary>
	public class UserControl1 : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TreeView treeView1;
		public System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.DataGridViewImageColumn Thumbnail;
		private System.Windows.Forms.DataGridViewTextBoxColumn FileName;

		private static readonly string[] _imageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };
		private string _rootFilePath;

		public event DataGridViewCellMouseEventHandler cellItemHover;

		public UserControl1()
		{
			InitializeComponent();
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
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.Thumbnail = new System.Windows.Forms.DataGridViewImageColumn();
			this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.treeView1);
			this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
			this.splitContainer1.Size = new System.Drawing.Size(490, 439);
			this.splitContainer1.SplitterDistance = 160;
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.Name = "treeView1";
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Thumbnail,
            this.FileName});
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 48;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseMove);
			// 
			// Thumbnail
			// 
			this.Thumbnail.HeaderText = "Texture";
			this.Thumbnail.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
			this.Thumbnail.Name = "Thumbnail";
			this.Thumbnail.FillWeight = 40;
			// 
			// FileName
			// 
			this.FileName.HeaderText = "Name";
			this.FileName.Name = "FileName";
			// 
			// UserControl1
			// 
			this.Controls.Add(this.splitContainer1);
			this.Name = "UserControl1";
			this.Size = new System.Drawing.Size(490, 439);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		public void SetRootFilePath(string rootFilePath)
		{
			_rootFilePath = rootFilePath;
		}

		public void PopulateTreeView()
		{
			treeView1.Nodes.Clear();
			DirectoryInfo root = new DirectoryInfo(_rootFilePath);
			if (!root.Exists)
			{
				return;
			}
			TreeNode rootNode = AddFolderNode(treeView1.Nodes, root);
			rootNode.Expand();
			treeView1.SelectedNode = rootNode;
		}

		private TreeNode AddFolderNode(TreeNodeCollection nodes, DirectoryInfo folder)
		{
			TreeNode node = nodes.Add(folder.Name);
			node.Tag = folder.FullName;
			foreach (DirectoryInfo subFolder in folder.GetDirectories())
			{
				AddFolderNode(node.Nodes, subFolder);
			}
			return node;
		}

		public string GetBitmapPath(int rowIndex)
		{
			return (string)dataGridView1.Rows[rowIndex].Tag;
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			dataGridView1.Rows.Clear();
			foreach (string file in Directory.GetFiles((string)e.Node.Tag))
			{
				if (Array.IndexOf(_imageExtensions, Path.GetExtension(file).ToLower()) < 0)
				{
					continue;
				}
				Image thumbnail;
				using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
				{
					thumbnail = new Bitmap(image, 48, 48);
				}
				int row = dataGridView1.Rows.Add(thumbnail, Path.GetFileName(file));
				dataGridView1.Rows[row].Tag = file;
			}
		}

		private void dataGridView1_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (cellItemHover != null)
			{
				cellItemHover(this, e);
			}
		}
	}
}
