using System;
using System.Windows.Forms;

namespace briteLix
{

    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.createDeploymentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openlocaldeploymentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageDeploymentsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importChromaKeysxmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importChromaKeyMaterialsxmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.searchReplacePathsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ftpSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.smallDeploymentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.layerViews = new System.Windows.Forms.DataGridView();
            this.myActive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zindex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.permutationGridView = new System.Windows.Forms.DataGridView();
            this.permVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.permName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.chromakeysFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.savedialogSaveDeployment = new System.Windows.Forms.SaveFileDialog();
            this.chooseDeploymentFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.movepermDown = new System.Windows.Forms.Button();
            this.movepermUp = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonRemovePermutation = new System.Windows.Forms.Button();
            this.buttonAddPerm = new System.Windows.Forms.Button();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layerViews)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.permutationGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.settingsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(973, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.createDeploymentToolStripMenuItem,
            this.openlocaldeploymentsToolStripMenuItem,
            this.manageDeploymentsMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(39, 21);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.loadToolStripMenuItem.Text = "Open";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(228, 6);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(228, 6);
            // 
            // createDeploymentToolStripMenuItem
            // 
            this.createDeploymentToolStripMenuItem.Name = "createDeploymentToolStripMenuItem";
            this.createDeploymentToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.createDeploymentToolStripMenuItem.Text = "Create Deployment...";
            this.createDeploymentToolStripMenuItem.Click += new System.EventHandler(this.createDeploymentToolStripMenuItem_Click);
            // 
            // openlocaldeploymentsToolStripMenuItem
            // 
            this.openlocaldeploymentsToolStripMenuItem.Name = "openlocaldeploymentsToolStripMenuItem";
            this.openlocaldeploymentsToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.openlocaldeploymentsToolStripMenuItem.Text = "Open Local Deployments...";
            this.openlocaldeploymentsToolStripMenuItem.Click += new System.EventHandler(this.openlocaldeploymentsToolStripMenuItem_Click);
            // 
            // manageDeploymentsMenuItem
            // 
            this.manageDeploymentsMenuItem.Name = "manageDeploymentsMenuItem";
            this.manageDeploymentsMenuItem.Size = new System.Drawing.Size(231, 22);
            this.manageDeploymentsMenuItem.Text = "Manage Deployments...";
            this.manageDeploymentsMenuItem.Click += new System.EventHandler(this.manageDeploymentsMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(228, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importChromaKeysxmlToolStripMenuItem,
            this.importChromaKeyMaterialsxmlToolStripMenuItem,
            this.toolStripSeparator5,
            this.searchReplacePathsToolStripMenuItem,
            this.toolStripSeparator4,
            this.ftpSettings,
            this.smallDeploymentToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(66, 21);
            this.settingsToolStripMenuItem.Text = "Options";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // importChromaKeysxmlToolStripMenuItem
            // 
            this.importChromaKeysxmlToolStripMenuItem.Name = "importChromaKeysxmlToolStripMenuItem";
            this.importChromaKeysxmlToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.importChromaKeysxmlToolStripMenuItem.Text = "Import ChromaKeys.xml";
            this.importChromaKeysxmlToolStripMenuItem.Click += new System.EventHandler(this.importChromaKeysxmlToolStripMenuItem_Click);
            // 
            // importChromaKeyMaterialsxmlToolStripMenuItem
            // 
            this.importChromaKeyMaterialsxmlToolStripMenuItem.Name = "importChromaKeyMaterialsxmlToolStripMenuItem";
            this.importChromaKeyMaterialsxmlToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.importChromaKeyMaterialsxmlToolStripMenuItem.Text = "Import ChromaKeyMaterials.xml";
            this.importChromaKeyMaterialsxmlToolStripMenuItem.Click += new System.EventHandler(this.importChromaKeyMaterialsxmlToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(260, 6);
            // 
            // searchReplacePathsToolStripMenuItem
            // 
            this.searchReplacePathsToolStripMenuItem.Name = "searchReplacePathsToolStripMenuItem";
            this.searchReplacePathsToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.searchReplacePathsToolStripMenuItem.Text = "Search/Replace Paths...";
            this.searchReplacePathsToolStripMenuItem.Click += new System.EventHandler(this.searchReplacePathsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(260, 6);
            // 
            // ftpSettings
            // 
            this.ftpSettings.Name = "ftpSettings";
            this.ftpSettings.Size = new System.Drawing.Size(263, 22);
            this.ftpSettings.Text = "FTP Configuration...";
            this.ftpSettings.Click += new System.EventHandler(this.ftpSettings_Click);
            // 
            // smallDeploymentToolStripMenuItem
            // 
            this.smallDeploymentToolStripMenuItem.Name = "smallDeploymentToolStripMenuItem";
            this.smallDeploymentToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.smallDeploymentToolStripMenuItem.Text = "Deployment Settings...";
            this.smallDeploymentToolStripMenuItem.Click += new System.EventHandler(this.smallDeploymentToolStripMenuItem_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 505);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(973, 23);
            this.progressBar1.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.layerViews);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.permutationGridView);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(973, 480);
            this.splitContainer1.SplitterDistance = 321;
            this.splitContainer1.TabIndex = 7;
            // 
            // layerViews
            // 
            this.layerViews.AllowUserToAddRows = false;
            this.layerViews.AllowUserToDeleteRows = false;
            this.layerViews.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.layerViews.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.layerViews.ColumnHeadersHeight = 30;
            this.layerViews.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.myActive,
            this.name,
            this.Count,
            this.zindex});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.layerViews.DefaultCellStyle = dataGridViewCellStyle2;
            this.layerViews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layerViews.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.layerViews.Location = new System.Drawing.Point(0, 0);
            this.layerViews.Name = "layerViews";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.layerViews.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.layerViews.RowHeadersVisible = false;
            this.layerViews.RowHeadersWidth = 50;
            this.layerViews.RowTemplate.Height = 30;
            this.layerViews.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.layerViews.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.layerViews.ShowEditingIcon = false;
            this.layerViews.Size = new System.Drawing.Size(321, 438);
            this.layerViews.TabIndex = 1;
            this.layerViews.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.layerViews_CellContentClick);
            this.layerViews.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.layerViews_CellEndEdit);
            this.layerViews.SelectionChanged += new System.EventHandler(this.layerViews_SelectionChanged);
            // 
            // myActive
            // 
            this.myActive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.myActive.FalseValue = "false";
            this.myActive.HeaderText = "Visible";
            this.myActive.IndeterminateValue = "false";
            this.myActive.Name = "myActive";
            this.myActive.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.myActive.TrueValue = "true";
            this.myActive.Width = 43;
            // 
            // name
            // 
            this.name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.name.HeaderText = "Name";
            this.name.Name = "name";
            this.name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Count
            // 
            this.Count.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Count.HeaderText = "Count";
            this.Count.Name = "Count";
            this.Count.ReadOnly = true;
            this.Count.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // zindex
            // 
            this.zindex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.zindex.HeaderText = "Z-Index";
            this.zindex.Name = "zindex";
            this.zindex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.moveDownButton);
            this.panel2.Controls.Add(this.moveUpButton);
            this.panel2.Controls.Add(this.buttonAdd);
            this.panel2.Controls.Add(this.buttonRemove);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 438);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(321, 42);
            this.panel2.TabIndex = 0;
            // 
            // permutationGridView
            // 
            this.permutationGridView.AllowUserToAddRows = false;
            this.permutationGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.permutationGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.permutationGridView.ColumnHeadersHeight = 30;
            this.permutationGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.permVisible,
            this.permName});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.permutationGridView.DefaultCellStyle = dataGridViewCellStyle5;
            this.permutationGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.permutationGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.permutationGridView.Location = new System.Drawing.Point(0, 0);
            this.permutationGridView.MultiSelect = false;
            this.permutationGridView.Name = "permutationGridView";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.permutationGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.permutationGridView.RowHeadersVisible = false;
            this.permutationGridView.RowTemplate.Height = 30;
            this.permutationGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.permutationGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.permutationGridView.Size = new System.Drawing.Size(648, 438);
            this.permutationGridView.TabIndex = 1;
            this.permutationGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.permutationGridView_CellContentClick);
            this.permutationGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.permutationGridView_CellEndEdit);
            this.permutationGridView.SelectionChanged += new System.EventHandler(this.permutationGridView_SelectionChanged);
            this.permutationGridView.Click += new System.EventHandler(this.permutationGridView_Click);
            this.permutationGridView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.permutationGridView_MouseDoubleClick);
            // 
            // permVisible
            // 
            this.permVisible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.permVisible.FalseValue = "false";
            this.permVisible.HeaderText = "Visible";
            this.permVisible.IndeterminateValue = "false";
            this.permVisible.Name = "permVisible";
            this.permVisible.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.permVisible.TrueValue = "true";
            this.permVisible.Width = 62;
            // 
            // permName
            // 
            this.permName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.permName.HeaderText = "Permutation Name";
            this.permName.Name = "permName";
            this.permName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.movepermDown);
            this.panel1.Controls.Add(this.movepermUp);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.buttonRemovePermutation);
            this.panel1.Controls.Add(this.buttonAddPerm);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 438);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(648, 42);
            this.panel1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton2});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(919, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.Visible = false;
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // chromakeysFileDialog
            // 
            this.chromakeysFileDialog.FileName = "chromakeysFileDialog";
            this.chromakeysFileDialog.Filter = "XML Files|*.xml|All Files|*.*";
            // 
            // moveDownButton
            // 
            this.moveDownButton.Enabled = false;
            this.moveDownButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.moveDownButton.Image = global::briteLix.Properties.Resources.draw_arrow_down;
            this.moveDownButton.Location = new System.Drawing.Point(231, 3);
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.Size = new System.Drawing.Size(39, 37);
            this.moveDownButton.TabIndex = 8;
            this.moveDownButton.TabStop = false;
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // moveUpButton
            // 
            this.moveUpButton.Enabled = false;
            this.moveUpButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.moveUpButton.Image = global::briteLix.Properties.Resources.draw_arrow_up;
            this.moveUpButton.Location = new System.Drawing.Point(191, 3);
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.Size = new System.Drawing.Size(39, 37);
            this.moveUpButton.TabIndex = 7;
            this.moveUpButton.TabStop = false;
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdd.Image = global::briteLix.Properties.Resources.dialog_more;
            this.buttonAdd.Location = new System.Drawing.Point(3, 1);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(70, 39);
            this.buttonAdd.TabIndex = 5;
            this.buttonAdd.Text = "Add...";
            this.buttonAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRemove.Image = global::briteLix.Properties.Resources.dialog_close;
            this.buttonRemove.Location = new System.Drawing.Point(74, 2);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(111, 38);
            this.buttonRemove.TabIndex = 6;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // movepermDown
            // 
            this.movepermDown.Enabled = false;
            this.movepermDown.Image = global::briteLix.Properties.Resources.draw_arrow_down;
            this.movepermDown.Location = new System.Drawing.Point(538, 4);
            this.movepermDown.Name = "movepermDown";
            this.movepermDown.Size = new System.Drawing.Size(39, 36);
            this.movepermDown.TabIndex = 4;
            this.movepermDown.UseVisualStyleBackColor = true;
            this.movepermDown.Click += new System.EventHandler(this.movepermDown_Click);
            // 
            // movepermUp
            // 
            this.movepermUp.Enabled = false;
            this.movepermUp.Image = global::briteLix.Properties.Resources.draw_arrow_up;
            this.movepermUp.Location = new System.Drawing.Point(498, 4);
            this.movepermUp.Name = "movepermUp";
            this.movepermUp.Size = new System.Drawing.Size(39, 36);
            this.movepermUp.TabIndex = 3;
            this.movepermUp.UseVisualStyleBackColor = true;
            this.movepermUp.Click += new System.EventHandler(this.movepermUp_Click);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Image = global::briteLix.Properties.Resources.document_import_2;
            this.button1.Location = new System.Drawing.Point(147, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(171, 38);
            this.button1.TabIndex = 2;
            this.button1.Text = "Import Permutation...";
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonRemovePermutation
            // 
            this.buttonRemovePermutation.Enabled = false;
            this.buttonRemovePermutation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRemovePermutation.Image = global::briteLix.Properties.Resources.dialog_close;
            this.buttonRemovePermutation.Location = new System.Drawing.Point(318, 3);
            this.buttonRemovePermutation.Name = "buttonRemovePermutation";
            this.buttonRemovePermutation.Size = new System.Drawing.Size(174, 38);
            this.buttonRemovePermutation.TabIndex = 1;
            this.buttonRemovePermutation.Text = "Remove Permutation";
            this.buttonRemovePermutation.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRemovePermutation.UseVisualStyleBackColor = true;
            this.buttonRemovePermutation.Click += new System.EventHandler(this.buttonRemovePermutation_Click);
            // 
            // buttonAddPerm
            // 
            this.buttonAddPerm.Enabled = false;
            this.buttonAddPerm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAddPerm.Image = global::briteLix.Properties.Resources.dialog_more;
            this.buttonAddPerm.Location = new System.Drawing.Point(3, 2);
            this.buttonAddPerm.Name = "buttonAddPerm";
            this.buttonAddPerm.Size = new System.Drawing.Size(143, 39);
            this.buttonAddPerm.TabIndex = 0;
            this.buttonAddPerm.Text = "Add Permutation...";
            this.buttonAddPerm.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddPerm.UseVisualStyleBackColor = true;
            this.buttonAddPerm.Click += new System.EventHandler(this.buttonAddPerm_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "chromaColours";
            this.toolStripButton1.ToolTipText = "Change Chroma Colours";
            this.toolStripButton1.Visible = false;
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "toolStripButton2";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(973, 528);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZenbeRel Room Styler Set Up";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layerViews)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.permutationGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonRemovePermutation;
        private System.Windows.Forms.Button buttonAddPerm;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.DataGridView layerViews;
        private System.Windows.Forms.DataGridView permutationGridView;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importChromaKeysxmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importChromaKeyMaterialsxmlToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog chromakeysFileDialog;
        private System.Windows.Forms.ToolStripMenuItem createDeploymentToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog savedialogSaveDeployment;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openlocaldeploymentsToolStripMenuItem;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.DataGridViewCheckBoxColumn permVisible;
        private System.Windows.Forms.DataGridViewTextBoxColumn permName;
        private System.Windows.Forms.ToolStripMenuItem searchReplacePathsToolStripMenuItem;
        private System.Windows.Forms.Button movepermDown;
        private System.Windows.Forms.Button movepermUp;
        private System.Windows.Forms.DataGridViewCheckBoxColumn myActive;
        private System.Windows.Forms.DataGridViewTextBoxColumn name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Count;
        private System.Windows.Forms.DataGridViewTextBoxColumn zindex;
        private System.Windows.Forms.ToolStripMenuItem smallDeploymentToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog chooseDeploymentFolderDialog;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripMenuItem manageDeploymentsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ftpSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        public class ProgressBox : Form
        {
            public ProgressBar pBar;
            public Label lbl;
            public System.Threading.Thread updateThread;

            public int progressPercent = 0;

            public ProgressBox()
            {
                this.Width = 250;
                this.Height = 250;

                pBar = new ProgressBar();
                pBar.Width = 200;
                pBar.Location = new System.Drawing.Point(0, 60);

                lbl = new Label();
                lbl.Location = new System.Drawing.Point(0, 30);
                lbl.Text = "Processing...";

                this.Controls.Add(lbl);
                this.Controls.Add(pBar);
            }
        }

        public class ChromaColour
        {

            public string name;
            public int red, green, blue;
            public ConstantEntry[] Constants;
            public MaterialEntry[] Materials;

            public ChromaColour(string newName, string newRed, string newGreen, string newBlue)
            {
                name = newName;
                red = Convert.ToInt32(newRed);
                green = Convert.ToInt32(newGreen);
                blue = Convert.ToInt32(newBlue);

                Constants = new ConstantEntry[0];
                Materials = new MaterialEntry[0];
            }


            public void AddMaterialEntry(MaterialEntry newMaterialEntry)
            {
                MaterialEntry[] TempArray = new MaterialEntry[Materials.Length + 1];
                int ctr = 0;
                for (; ctr < Materials.Length; ctr++)
                {
                    TempArray[ctr] = Materials[ctr];
                }
                TempArray[ctr] = newMaterialEntry;
                Materials = TempArray;
            }

            public void AddConstantEntry(ConstantEntry newConstantEntry)
            {
                ConstantEntry[] TempArray = new ConstantEntry[Constants.Length + 1];
                int ctr = 0;
                for (; ctr < Constants.Length; ctr++)
                {
                    TempArray[ctr] = Constants[ctr];
                }
                TempArray[ctr] = newConstantEntry;
                Constants = TempArray;
            }
        }

        public class Viewpoint
        {
            public string DeploymentRootFolder = "";
            public string FileCameraName = "";
            public string FullCameraName = "";
            public string AssociatedBitmap = "";
            public System.Collections.Generic.List<RenderedConstant> RenderedConstants = new System.Collections.Generic.List<RenderedConstant>();
            public System.Collections.Generic.List<RenderedConstant> RenderedChromas = new System.Collections.Generic.List<RenderedConstant>();
            public System.Collections.Generic.List<OvenGroup> ovenGroups = new System.Collections.Generic.List<OvenGroup>();
            public ChromaColour[] ChromaColours = new ChromaColour[0];

            public int DoorPos = -1, OvenPos = -1, HandlePos = -1, GlassPanelPos = -1, SlidingPanelPos = -1, RangeRoomElementPos = -1;

            public Viewpoint(string newRoot, string newFileName, string newFullName, string newBitmap)
            {
                DeploymentRootFolder = newRoot;
                FileCameraName = newFileName;
                FullCameraName = newFullName;
                AssociatedBitmap = newBitmap;
            }

            public void ProcessHandles(int matCtr)
            {
                string XMLloc = DeploymentRootFolder + "\\html_deployment\\" + FileCameraName + "\\Renderings\\DoorHandles\\DoorHandleMaterialPermutations.xml";
                System.Xml.XPath.XPathDocument mrfDataDoc = new System.Xml.XPath.XPathDocument(XMLloc);
                System.Xml.XPath.XPathNavigator nav = mrfDataDoc.CreateNavigator();
                System.Xml.XPath.XPathNodeIterator iter = nav.Select("/DoorHandleChromaToMaterialMapping/DoorHandleMaterialPermutations");
                int materialCtr = 0;
                while (iter.MoveNext())
                {
                    MaterialEntry newMaterial = new MaterialEntry();
                    string handle = DeploymentRootFolder + "\\html_deployment\\" + FileCameraName + "\\" + iter.Current.GetAttribute("BitmapName", "").Replace('/', '\\');
                    newMaterial.ConstantEntryID = materialCtr++;

                    ConstantEntry newConstant = new ConstantEntry();
                    int renderedConstant = -1;
                    RenderedConstant renderConstant = new RenderedConstant(handle);
                    if (renderConstant.LoadImage())
                    {
                        renderedConstant = AddRenderedConstant(renderConstant);
                    }

                    string chroma = DeploymentRootFolder + "\\html_deployment\\" + FileCameraName + "\\" + iter.Current.GetAttribute("MatchingChroma", "").Replace('/', '\\');
                    int renderedChroma = -1;
                    RenderedConstant renderChroma = new RenderedConstant(chroma);
                    if (renderChroma.LoadImage())
                    {
                        renderedChroma = AddRenderedChroma(renderChroma);
                    }

                    newConstant.RenderedConstantIndex = renderedConstant - 1;
                    newConstant.RenderedChromaIndex = renderedChroma - 1;


                    newMaterial.Name = iter.Current.GetAttribute("Name", "");
                    ChromaColours[matCtr].AddConstantEntry(newConstant);
                    ChromaColours[matCtr].AddMaterialEntry(newMaterial);
                }
            }

            public string GetDoorThumbnail(int doorRangeIndex)
            {

                for (int ctr = 0; ctr < ChromaColours.Length; ctr++)
                {
                    if (ChromaColours[ctr].name == "Doors")
                    {
                        MaterialEntry me = ChromaColours[ctr].Materials[doorRangeIndex];
                        return ChromaColours[ctr].Constants[me.ConstantEntryID].ThumbnailPath;
                    }

                }

                return null;

            }

            public int AddRenderedConstant(RenderedConstant newConstant)
            {
                RenderedConstants.Add(newConstant);
                return RenderedConstants.Count; // This subtle change makes the count one more than the index, so if there are 0 items, then a value of 0 is returned indicating nothing was addded.
            }

            public int AddRenderedChroma(RenderedConstant newChroma)
            {
                RenderedChromas.Add(newChroma);
                return RenderedChromas.Count; // This subtle change makes the count one more than the index, so if there are 0 items, then a value of 0 is returned indicating nothing was addded.
            }


            public void EnsurePath(string path)
            {
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }
        }

        public class Viewpoints
        {
            public string Version = "", ExportDate = "", ExportedBy = "";
            public Viewpoint[] Views = new Viewpoint[0];

            public Viewpoints() { }

            public Viewpoints(string newVersion, string newDate, string newExportedBy)
            {
                Version = newVersion;
                ExportDate = newDate;
                ExportedBy = newExportedBy;
            }
            public void AddViewpoint(Viewpoint newView)
            {
                Viewpoint[] TempArray2 = new Viewpoint[Views.GetLength(0) + 1];
                Views.CopyTo(TempArray2, 0);
                TempArray2[TempArray2.GetLength(0) - 1] = newView;
                Views = TempArray2;
            }

            public int GetPosition(int viewctr, string name)
            {
                for (int matCounter = 0; matCounter < Views[viewctr].ChromaColours.Length; matCounter++)
                {
                    if (Views[viewctr].ChromaColours[matCounter].name == name)
                    {
                        return matCounter;
                    }
                }

                return -1;
            }
        }


        #region Internal usage classes
        public class RenderedConstant
        {

            public string fileName;
            public System.Drawing.Bitmap constantImage;

            public RenderedConstant(string newFileName)
            {
                fileName = newFileName;              
            }

            public bool LoadImage()
            {
                try
                {
                    constantImage = new System.Drawing.Bitmap(fileName);
                    return true;
                }
                catch (System.ArgumentException)
                {
                    return false;
                }
            }
        }
        public class Material
        {


        }
        public class ConstantEntry
        {

            public int Index, RenderedConstantIndex, RenderedChromaIndex;
            public bool BackgroundGenerated, RangeGenerated;
            public string ThumbnailPath;
        }

        public class MaterialEntry
        {
            public int Index = -1;
            public string Name = "Undefined";
            public int ConstantEntryID = -1, LightMaskEntryID = -1, DoorRangeIndex = -1;
            public int OvenID = -1;
            public bool RangeGenerated, BackgroundGenerated;
        }

        #endregion //internal usage classes

        private struct ConstantElement
        {
            public string _permPath;
            public string _chromaPath;
            public string _thumbnailPath;
        };
        private struct DoorElement
        {
            public string _name;
            public string _thumbnailPath;
            public string _chromaPath;
            public string _permPath;
        };
    }
}
