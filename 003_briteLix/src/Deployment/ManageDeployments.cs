/*
 * Shows local deployment folders beside the deployment folders on an FTP server, and lets the user
 * upload a selected local folder, delete selected remote folders, copy a folder's web address or
 * open it. Connection settings and both root paths come from the MRFData passed to the
 * constructor, and each FTP action builds its own FtpClient from them. Loading the form and the
 * Update button both fill the local grid from disk and the remote grid from a server listing.
 * Publishing runs on a BackgroundWorker that uploads recursively through FTPFolder and
 * WriteStreamToFTP, sends progress-bar and message-box calls back to the UI thread with Invoke,
 * and refreshes the remote grid at the end. The two grids' selection handlers clear each other's
 * selection, so the toolbar handlers normally see a selection on one side only.
 */
namespace briteLix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.FtpClient;
    using System.Windows.Forms;

    public class ManageDeployments : Form
    {
        private IContainer components = null;
        private DataGridView localDataGridView;
        private DataGridViewImageColumn folderImageColumn;
        private DataGridViewTextBoxColumn localDeploymentsColumn;
        private DataGridViewTextBoxColumn lastmodifiedColumn;
        private DataGridView remoteDataGridView;
        private DataGridViewImageColumn remoteFolderImageColumn;
        private DataGridViewTextBoxColumn remoteDeploymentsColumn;
        private DataGridViewTextBoxColumn remoteLastModifiedColumn;
        private Panel panel1;
        private ToolStrip toolStrip1;
        private ToolStripButton publishButton;
        private ToolStripButton updateButton;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Holds the server name, credentials, the port as a string that is parsed with int.Parse
        /// before each connection, the FTP directory holding remote deployments, the web root used
        /// to build URLs, and the local deployments path.
        /// </summary>
        private MRFData m_mrfdata;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox copyurlTextBox;
        private ToolStripButton buttonLaunch;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripProgressBar progressBar1;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton clipboardButton;
        private List<LocalName> LocalNames = new List<LocalName>();
        /// <summary>
        /// Cleared and refilled by each remote listing, in the same order as the rows added to the
        /// remote grid.
        /// </summary>
        private List<RemoteName> RemoteNames = new List<RemoteName>();

        public ManageDeployments(MRFData appdata)
        {
            this.InitializeComponent();
            this.m_mrfdata = appdata;
        }

        private void clipboardButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(this.copyurlTextBox.Text);
        }

        /// <summary>
        /// Resets the publish progress bar, then reports any exception that escaped worker_DoWork,
        /// such as a missing mrfdata folder.
        /// </summary>
        private void CompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            this.progressBar1.Value = 0;
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
        }

        private void CompleteWork2(object sender, RunWorkerCompletedEventArgs e)
        {
            this.progressBar1.Value = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Mirrors one local folder onto the server, first the files directly inside it and then
        /// each subfolder by recursion with level one higher. Failing to create the remote
        /// directory is only reported, and uploading into it still goes ahead. The bar steps once
        /// per file in the top folder, at level 0, and once per subfolder of a folder at level 2.
        /// It runs on the worker thread, so every UI call goes through Invoke.
        /// </summary>
        private void FTPFolder(FtpClient conn, string localfolder, string remotefolder, int level)
        {
            try
            {
                conn.CreateDirectory(remotefolder);
            }
            catch (Exception exception)
            {
                this.Invoke(new Action(delegate {
                    MessageBox.Show("Could not create directory " + remotefolder + "(" + exception.Message + ")");
                }));
            }
            foreach (string localFile in Directory.GetFiles(localfolder))
            {
                if (level == 0)
                {
                    this.Invoke(new Action(() => {
                        this.progressBar1.PerformStep();
                    }));
                }
                // File paths are joined with Path.Combine, while subfolder paths below are joined
                // with a literal "/".
                this.WriteStreamToFTP(conn, localFile, Path.Combine(remotefolder, Path.GetFileName(localFile)));
            }
            foreach (string localSubfolder in Directory.GetDirectories(localfolder))
            {
                string remotefilePath = remotefolder + "/" + Path.GetFileName(localSubfolder);
                if (level == 2)
                {
                    this.Invoke(new Action(() => {
                        this.progressBar1.PerformStep();
                    }));
                }
                this.FTPFolder(conn, localSubfolder, remotefilePath, level + 1);
            }
        }

        /// <summary>
        /// Builds the split layout, with local deployments on the left, remote deployments on the
        /// right and the toolbar above. It also wires every handler in this form: both
        /// SelectionChanged events, the remote grid's UserDeletingRow and KeyDown, the Publish,
        /// Update, copy and View clicks, and Load.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style3;
            DataGridViewCellStyle style2;
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style4 = new DataGridViewCellStyle();
            style3 = new DataGridViewCellStyle();
            style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style5 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.localDataGridView = new DataGridView();
            this.folderImageColumn = new DataGridViewImageColumn();
            this.localDeploymentsColumn = new DataGridViewTextBoxColumn();
            this.lastmodifiedColumn = new DataGridViewTextBoxColumn();
            this.remoteDataGridView = new DataGridView();
            this.remoteFolderImageColumn = new DataGridViewImageColumn();
            this.remoteDeploymentsColumn = new DataGridViewTextBoxColumn();
            this.remoteLastModifiedColumn = new DataGridViewTextBoxColumn();
            this.toolStrip1 = new ToolStrip();
            this.publishButton = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.updateButton = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.copyurlTextBox = new ToolStripTextBox();
            this.clipboardButton = new ToolStripButton();
            this.buttonLaunch = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.progressBar1 = new ToolStripProgressBar();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.localDataGridView).BeginInit();
            ((ISupportInitialize)this.remoteDataGridView).BeginInit();
            this.toolStrip1.SuspendLayout();
            base.SuspendLayout();
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(868, 422);
            this.panel1.TabIndex = 1;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 40);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.localDataGridView);
            this.splitContainer1.Panel2.Controls.Add(this.remoteDataGridView);
            this.splitContainer1.Size = new Size(868, 382);
            this.splitContainer1.SplitterDistance = 439;
            this.splitContainer1.TabIndex = 1;
            this.localDataGridView.AllowUserToAddRows = false;
            this.localDataGridView.AllowUserToDeleteRows = false;
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.localDataGridView.ColumnHeadersDefaultCellStyle = style;
            this.localDataGridView.ColumnHeadersHeight = 30;
            this.localDataGridView.Columns.AddRange(new DataGridViewColumn[] { this.folderImageColumn, this.localDeploymentsColumn, this.lastmodifiedColumn });
            style4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style4.BackColor = SystemColors.Window;
            style4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style4.ForeColor = SystemColors.ControlText;
            style4.SelectionBackColor = SystemColors.Highlight;
            style4.SelectionForeColor = SystemColors.HighlightText;
            style4.WrapMode = DataGridViewTriState.False;
            this.localDataGridView.DefaultCellStyle = style4;
            this.localDataGridView.Dock = DockStyle.Fill;
            this.localDataGridView.Location = new Point(0, 0);
            this.localDataGridView.Name = "localDataGridView";
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = SystemColors.Control;
            style3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style3.ForeColor = SystemColors.WindowText;
            style3.SelectionBackColor = SystemColors.Highlight;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.localDataGridView.RowHeadersDefaultCellStyle = style3;
            this.localDataGridView.RowHeadersVisible = false;
            this.localDataGridView.RowTemplate.Height = 35;
            this.localDataGridView.ScrollBars = ScrollBars.Vertical;
            this.localDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.localDataGridView.Size = new Size(439, 382);
            this.localDataGridView.TabIndex = 0;
            this.localDataGridView.SelectionChanged += new EventHandler(this.localDataGridView_SelectionChanged);
            this.folderImageColumn.HeaderText = "";
            this.folderImageColumn.Name = "folderImageColumn";
            this.folderImageColumn.ReadOnly = true;
            this.folderImageColumn.Resizable = DataGridViewTriState.True;
            this.folderImageColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.folderImageColumn.Width = 45;
            this.localDeploymentsColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.localDeploymentsColumn.FillWeight = 60f;
            this.localDeploymentsColumn.HeaderText = "Local Deployments";
            this.localDeploymentsColumn.Name = "localDeploymentsColumn";
            this.localDeploymentsColumn.Resizable = DataGridViewTriState.False;
            this.lastmodifiedColumn.FillWeight = 30f;
            this.lastmodifiedColumn.HeaderText = "Last Modified";
            this.lastmodifiedColumn.Name = "lastmodifiedColumn";
            this.remoteDataGridView.AllowUserToAddRows = false;
            this.remoteDataGridView.AllowUserToDeleteRows = false;
            this.remoteDataGridView.AllowUserToResizeColumns = false;
            this.remoteDataGridView.AllowUserToResizeRows = false;
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Control;
            style2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style2.ForeColor = SystemColors.WindowText;
            style2.SelectionBackColor = SystemColors.Highlight;
            style2.SelectionForeColor = SystemColors.HighlightText;
            style2.WrapMode = DataGridViewTriState.True;
            this.remoteDataGridView.ColumnHeadersDefaultCellStyle = style2;
            this.remoteDataGridView.ColumnHeadersHeight = 30;
            this.remoteDataGridView.Columns.AddRange(new DataGridViewColumn[] { this.remoteFolderImageColumn, this.remoteDeploymentsColumn, this.remoteLastModifiedColumn });
            style5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style5.BackColor = SystemColors.Window;
            style5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style5.ForeColor = SystemColors.ControlText;
            style5.SelectionBackColor = SystemColors.Highlight;
            style5.SelectionForeColor = SystemColors.HighlightText;
            style5.WrapMode = DataGridViewTriState.False;
            this.remoteDataGridView.DefaultCellStyle = style5;
            this.remoteDataGridView.Dock = DockStyle.Fill;
            this.remoteDataGridView.Location = new Point(0, 0);
            this.remoteDataGridView.Name = "remoteDataGridView";
            style3 = new DataGridViewCellStyle();
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = SystemColors.Control;
            style3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            style3.ForeColor = SystemColors.WindowText;
            style3.SelectionBackColor = SystemColors.Highlight;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.remoteDataGridView.RowHeadersDefaultCellStyle = style3;
            this.remoteDataGridView.RowHeadersVisible = false;
            this.remoteDataGridView.RowTemplate.Height = 35;
            this.remoteDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.remoteDataGridView.Size = new Size(425, 382);
            this.remoteDataGridView.TabIndex = 0;
            this.remoteDataGridView.SelectionChanged += new EventHandler(this.remoteDataGridView_SelectionChanged);
            this.remoteDataGridView.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.remoteDataGridView_UserDeletingRow);
            this.remoteDataGridView.KeyDown += new KeyEventHandler(this.remoteDataGridView_KeyDown);
            this.remoteFolderImageColumn.HeaderText = "";
            this.remoteFolderImageColumn.Name = "remoteFolderImageColumn";
            this.remoteFolderImageColumn.ReadOnly = true;
            this.remoteFolderImageColumn.Resizable = DataGridViewTriState.True;
            this.remoteFolderImageColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            this.remoteFolderImageColumn.Width = 45;
            this.remoteDeploymentsColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.remoteDeploymentsColumn.FillWeight = 101.269f;
            this.remoteDeploymentsColumn.HeaderText = "Remote Deployments";
            this.remoteDeploymentsColumn.Name = "remoteDeploymentsColumn";
            this.remoteLastModifiedColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.remoteLastModifiedColumn.FillWeight = 101.269f;
            this.remoteLastModifiedColumn.HeaderText = "Last Modified";
            this.remoteLastModifiedColumn.Name = "remoteLastModifiedColumn";
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.ImageScalingSize = new Size(32, 32);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.publishButton, this.toolStripSeparator2, this.updateButton, this.toolStripSeparator3, this.toolStripLabel1, this.copyurlTextBox, this.clipboardButton, this.buttonLaunch, this.toolStripSeparator4, this.progressBar1, this.toolStripSeparator5 });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(868, 40);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            this.publishButton.AutoSize = false;
            this.publishButton.Image = briteLix.Properties.Resources.view_web_browser_dom_tree;
            this.publishButton.ImageTransparentColor = Color.Magenta;
            this.publishButton.Name = "publishButton";
            this.publishButton.Size = new Size(90, 37);
            this.publishButton.Text = "Publish";
            this.publishButton.Click += new EventHandler(this.publishButton_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 40);
            this.updateButton.Image = briteLix.Properties.Resources.walllookdown;
            this.updateButton.ImageTransparentColor = Color.Magenta;
            this.updateButton.Name = "updateButton";
            this.updateButton.Size = new Size(81, 37);
            this.updateButton.Text = "Update";
            this.updateButton.Click += new EventHandler(this.updateButton_Click);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 40);
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(75, 37);
            this.toolStripLabel1.Text = "Remote URL:";
            this.copyurlTextBox.Name = "copyurlTextBox";
            this.copyurlTextBox.Size = new Size(200, 40);
            this.clipboardButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.clipboardButton.Image = briteLix.Properties.Resources.edit_copy_4;
            this.clipboardButton.ImageTransparentColor = Color.Magenta;
            this.clipboardButton.Name = "clipboardButton";
            this.clipboardButton.Size = new Size(36, 37);
            this.clipboardButton.Text = "Copy to Clipboard";
            this.clipboardButton.Click += new EventHandler(this.clipboardButton_Click);
            this.buttonLaunch.Image = briteLix.Properties.Resources.document_open_4;
            this.buttonLaunch.ImageTransparentColor = Color.Magenta;
            this.buttonLaunch.Name = "buttonLaunch";
            this.buttonLaunch.Size = new Size(68, 37);
            this.buttonLaunch.Text = "View";
            this.buttonLaunch.ToolTipText = "View this package";
            this.buttonLaunch.Click += new EventHandler(this.buttonLaunch_Click);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 40);
            this.progressBar1.AutoSize = false;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(150, 30);
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(6, 40);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(868, 422);
            base.Controls.Add(this.panel1);
            base.Name = "ManageDeployments";
            this.ShowIcon = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Manage Deployments";
            base.Load += new EventHandler(this.ManageDeployments_Load);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.localDataGridView).EndInit();
            ((ISupportInitialize)this.remoteDataGridView).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Selecting a local row clears the remote selection. That raises the remote handler with
        /// no selected rows, and its count check makes it do nothing. Publish is then enabled.
        /// </summary>
        private void localDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (this.localDataGridView.SelectedRows.Count != 0)
            {
                DataGridViewRow row = this.localDataGridView.SelectedRows[0];
                if (row != null)
                {
                    this.remoteDataGridView.ClearSelection();
                    this.publishButton.Enabled = true;
                    this.buttonLaunch.Enabled = true;
                }
            }
        }

        private void ManageDeployments_Load(object sender, EventArgs e)
        {
            this.PopulateLocalDeployments();
            this.PopulateRemoteDeployments();
        }

        /// <summary>
        /// Lists a subfolder of the deployments path only if mrf.css, mrf.html and mrf.js all exist
        /// in it; the loop stops at the first missing file. The name column shows the folder name
        /// and the date column shows the folder's own last write time as a short date.
        /// </summary>
        private void PopulateLocalDeployments()
        {
            this.localDataGridView.Rows.Clear();
            string mDeploymentsPath = this.m_mrfdata.m_deploymentsPath;
            foreach (string deploymentFolder in new List<string>(Directory.EnumerateDirectories(mDeploymentsPath)))
            {
                string path = Path.Combine(mDeploymentsPath, deploymentFolder);
                bool hasViewerFiles = true;
                string[] viewerFiles = new string[] { "mrf.css", "mrf.html", "mrf.js" };
                foreach (string viewerFile in viewerFiles)
                {
                    string fileName = Path.Combine(path, viewerFile);
                    if (!File.Exists(fileName))
                    {
                        hasViewerFiles = false;
                        break;
                    }
                }
                if (hasViewerFiles)
                {
                    DateTime lastWriteTime = File.GetLastWriteTime(deploymentFolder);
                    this.LocalNames.Add(new LocalName(Path.GetFileName(deploymentFolder), lastWriteTime));
                    object[] values = new object[] { new Bitmap(briteLix.Properties.Resources.document_open_folder), Path.GetFileName(deploymentFolder), lastWriteTime.ToShortDateString() };
                    this.localDataGridView.Rows.Add(values);
                }
            }
        }

        /// <summary>
        /// The grid is cleared before the connection is tried, so when the listing fails the grid
        /// stays empty and is disabled. The port is parsed outside the try block, so a non-numeric
        /// port is not caught here.
        /// </summary>
        private void PopulateRemoteDeployments()
        {
            this.remoteDataGridView.Rows.Clear();
            string mServername = this.m_mrfdata.m_servername;
            string mUsername = this.m_mrfdata.m_username;
            string mPassword = this.m_mrfdata.m_password;
            string mPortnumber = this.m_mrfdata.m_portnumber;
            string mInitdirectory = this.m_mrfdata.m_initdirectory;
            string mWwwrootdirectory = this.m_mrfdata.m_wwwrootdirectory;
            FtpDataConnectionType passive = FtpDataConnectionType.AutoPassive;
            using (FtpClient client = new FtpClient())
            {
                client.DataConnectionType = passive;
                client.Host = mServername;
                client.Credentials = new NetworkCredential(mUsername, mPassword);
                client.Port = int.Parse(mPortnumber);
                try
                {
                    this.RemoteNames.Clear();
                    foreach (FtpListItem item in client.GetListing(mInitdirectory))
                    {
                        // Only directory entries become rows, and files in the initial directory
                        // are skipped. The date is shown as a long date followed by a short time.
                        if (item.Type == FtpFileSystemObjectType.Directory)
                        {
                            object[] values = new object[] { new Bitmap(briteLix.Properties.Resources.document_open_remote), Path.GetFileName(item.Name), item.Modified.ToLongDateString() + " " + item.Modified.ToShortTimeString() };
                            this.RemoteNames.Add(new RemoteName(item.Name, item.Modified));
                            this.remoteDataGridView.Rows.Add(values);
                        }
                    }
                    this.remoteDataGridView.Enabled = true;
                }
                catch (Exception)
                {
                    this.remoteDataGridView.Enabled = false;
                }
            }
        }

        private void remoteDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (this.remoteDataGridView.SelectedRows.Count != 0)
            {
                DataGridViewRow row = this.remoteDataGridView.SelectedRows[0];
                if (row != null)
                {
                    this.localDataGridView.ClearSelection();
                    this.buttonLaunch.Enabled = true;
                    string mWwwrootdirectory = this.m_mrfdata.m_wwwrootdirectory;
                    string url = mWwwrootdirectory + "/" + row.Cells[1].Value + "/mrf.html";
                    this.copyurlTextBox.Text = "http://" + url;
                    this.publishButton.Enabled = false;
                }
            }
        }

        // Mono's DataGridView deletes rows on the Delete key without raising UserDeletingRow, so the grid leaves the key to this handler.
        private void remoteDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Runs the same confirmation and FTP delete as UserDeletingRow. Unless that sets
            // Cancel, it removes every selected row, taking the first one each time until none is
            // left.
            if (e.KeyCode == Keys.Delete && this.remoteDataGridView.SelectedRows.Count != 0)
            {
                DataGridViewRowCancelEventArgs args = new DataGridViewRowCancelEventArgs(this.remoteDataGridView.SelectedRows[0]);
                this.remoteDataGridView_UserDeletingRow(sender, args);
                while (!args.Cancel && this.remoteDataGridView.SelectedRows.Count != 0)
                {
                    this.remoteDataGridView.Rows.Remove(this.remoteDataGridView.SelectedRows[0]);
                }
            }
        }

        /// <summary>
        /// After one Yes, every selected row's directory under the FTP initial directory is deleted
        /// with the force flag set. A failure is shown and sets Cancel, but the loop still goes on
        /// to the remaining directories, so some may already be gone when the row removal is
        /// cancelled.
        /// </summary>
        private void remoteDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (this.remoteDataGridView.SelectedRows.Count != 0)
            {
                if (MessageBox.Show("Are you sure you want to delete this deployment from the remote server?", "Delete Deployment", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
                else
                {
                    string mServername = this.m_mrfdata.m_servername;
                    string mUsername = this.m_mrfdata.m_username;
                    string mPassword = this.m_mrfdata.m_password;
                    string mPortnumber = this.m_mrfdata.m_portnumber;
                    string mInitdirectory = this.m_mrfdata.m_initdirectory;
                    string mWwwrootdirectory = this.m_mrfdata.m_wwwrootdirectory;
                    FtpDataConnectionType passive = FtpDataConnectionType.AutoPassive;
                    List<RemoteName> list = new List<RemoteName>();
                    foreach (DataGridViewRow row in this.remoteDataGridView.SelectedRows)
                    {
                        string name = row.Cells[1].Value.ToString();
                        // Only the name matters for deletion, so the date is left at its default.
                        list.Add(new RemoteName(name, new DateTime()));
                    }
                    using (FtpClient client = new FtpClient())
                    {
                        client.DataConnectionType = passive;
                        client.Host = mServername;
                        client.Credentials = new NetworkCredential(mUsername, mPassword);
                        client.Port = int.Parse(mPortnumber);
                        foreach (RemoteName remoteName in list)
                        {
                            string dir = mInitdirectory + "/" + remoteName.Name;
                            try
                            {
                                client.DeleteDirectory(dir, true);
                            }
                            catch (Exception exception)
                            {
                                MessageBox.Show(exception.Message);
                                e.Cancel = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each click creates a new worker. Progress reaches the bar through Invoke and PerformStep
        /// in worker_DoWork and FTPFolder rather than through ReportProgress.
        /// </summary>
        private void publishButton_Click(object sender, EventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(this.worker_ProgressChanged);
            worker.RunWorkerAsync();
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompleteWork);
        }

        /// <summary>
        /// The remote selection wins and opens the web address in the shell. A local selection
        /// opens the deployment folder itself.
        /// </summary>
        private void buttonLaunch_Click(object sender, EventArgs e)
        {
            string fileName = null;
            if (this.remoteDataGridView.SelectedRows.Count > 0)
            {
                DataGridViewRow row = this.remoteDataGridView.SelectedRows[0];
                if (row == null)
                {
                    return;
                }
                fileName = "http://" + this.m_mrfdata.m_wwwrootdirectory + "/" + row.Cells[1].Value + "/mrf.html";
            }
            else if (this.localDataGridView.SelectedRows.Count > 0)
            {
                DataGridViewRow localRow = this.localDataGridView.SelectedRows[0];
                fileName = Path.Combine(this.m_mrfdata.m_deploymentsPath, localRow.Cells[1].Value.ToString());
            }
            try
            {
                Process.Start(fileName);
            }
            catch (Win32Exception exception)
            {
                // Only this one Win32Exception error code is shown, and other Win32Exceptions are
                // ignored without a message.
                if (exception.ErrorCode == -2147467259)
                {
                    MessageBox.Show(exception.Message);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            this.PopulateLocalDeployments();
            this.PopulateRemoteDeployments();
        }

        /// <summary>
        /// Reads the whole local file into memory and writes it in one call to the stream opened at
        /// the remote path. A failure is shown in a message box and only skips this file, so the
        /// caller goes on with the next one.
        /// </summary>
        public void WriteStreamToFTP(FtpClient conn, string localFilePath, string remotefilePath)
        {
            try
            {
                using (Stream stream = conn.OpenWrite(remotefilePath))
                {
                    try
                    {
                        byte[] buffer = File.ReadAllBytes(localFilePath);
                        stream.Write(buffer, 0, buffer.Length);
                    }
                    finally
                    {
                        stream.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        private void worker_DoDeleteWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Reads the local grid's selected names, then for each one checks that no directory of
        /// that name exists under the FTP initial directory before uploading it. An existing folder
        /// or a failed check shows a message and returns, which also skips the remaining selections
        /// and the final refresh, while the finally block still disposes the connection.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            string mDeploymentsPath = this.m_mrfdata.m_deploymentsPath;
            string mServername = this.m_mrfdata.m_servername;
            string mUsername = this.m_mrfdata.m_username;
            string mPassword = this.m_mrfdata.m_password;
            string mPortnumber = this.m_mrfdata.m_portnumber;
            string mInitdirectory = this.m_mrfdata.m_initdirectory;
            string mWwwrootdirectory = this.m_mrfdata.m_wwwrootdirectory;
            FtpDataConnectionType passive = FtpDataConnectionType.AutoPassive;
            List<LocalName> list = new List<LocalName>();
            foreach (DataGridViewRow row in this.localDataGridView.SelectedRows)
            {
                string name = row.Cells[1].Value.ToString();
                // Only the name is needed to build paths, so the date is left at its default.
                list.Add(new LocalName(name, new DateTime()));
            }
            FtpClient conn = new FtpClient();
            try
            {
                conn.DataConnectionType = passive;
                conn.Host = mServername;
                conn.Credentials = new NetworkCredential(mUsername, mPassword);
                conn.Port = int.Parse(mPortnumber);
                foreach (LocalName localName in list)
                {
                    string path = Path.Combine(mDeploymentsPath + "/" + localName.Name);
                    String remoteFile = mInitdirectory + "/" + localName.Name;
                    try
                    {
                        if (conn.DirectoryExists(remoteFile))
                        {
                            this.Invoke(new Action(delegate {
                                MessageBox.Show("The folder already exists on the server, please deliberately delete the existing folder first, then try publishing again");
                            }));
                            return;
                        }
                    }
                    catch (Exception exception) { this.Invoke(new Action(delegate {
                         MessageBox.Show("Error: " + exception.Message);
                        })); return; }
                    string localfolder = Path.Combine(mDeploymentsPath, localName.Name);
                    // The count of files in the deployment's mrfdata subfolder sets the bar's
                    // range. For example, 4 files give a Maximum of 11, stepped by 1. If that
                    // subfolder is missing, GetFiles throws and the exception ends the worker.
                    string[] mrfdatacount = Directory.GetFiles(Path.Combine(localfolder, "mrfdata"));
                    this.Invoke(new Action(() => {
                        this.progressBar1.Maximum = (mrfdatacount.Length * 2) + 3;
                        this.progressBar1.Step = 1;

                    }));
                    // Level 0 marks the deployment root, which is where FTPFolder steps the bar
                    // once per file.
                    this.FTPFolder(conn, localfolder, remoteFile, 0);
                }
            }
            finally
            {
                if (conn != null)
                {
                    conn.Dispose();
                }
            }
            // The refresh touches grid controls, so it is sent back to the UI thread.
            this.Invoke(new Action(delegate {
                this.PopulateRemoteDeployments();
            }));
        }

        /// <summary>
        /// Copies the reported percentage into the bar.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar1.Value = e.ProgressPercentage;
        }

        private void worker_ProgressChanged2(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar1.Value = e.ProgressPercentage;
        }
    }
}
