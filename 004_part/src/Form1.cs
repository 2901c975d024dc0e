/*
 * Runs the main window of a material editor: the user picks texture bitmaps or flat colours for
 * each room-element category, saves those choices, and exports material definition files plus an
 * XML index of them. On load it reads the output path from the command line and reads an XML ini
 * for directories, reflector choices and categories, checking each category against a default
 * material file. It then loads the binary choices file, or creates one if none exists. The left
 * explorer control supplies bitmaps through a rebuilt context menu, the right grid shows one row
 * per category, and a double-click opens a per-category editor. Export writes three .mat variants
 * per material and records the variant paths on each Material before the XML index reads them, so
 * the tree output must run before the XML output. The two modified flags drive the title bar, the
 * clear prompt and the save prompt on close.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using JalneLia;
using System.Runtime.Serialization.Formatters.Binary;

namespace Material_Editor
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Left panel holds the explorer control and right panel holds the category grid; the
		/// splitter starts 490 pixels from the left.
		/// </summary>
		private System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Explorer control whose own grid lists texture bitmaps; its selected rows are what
		/// ContextMenu_AddTo adds to a category.
		/// </summary>
		private ManagedExplorerComponent.UserControl1 userControl11;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportMaterialsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveSetupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Category grid with one row per MaterialsCollection; PopulateCategoryList stores the
        /// collection in each row's Tag, which the double-click and colour handlers read back.
        /// </summary>
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn RoomElement;
        private DataGridViewTextBoxColumn Quantity;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private System.ComponentModel.IContainer components = null;
         // array of material collections
        ArrayList _roomElementList = new ArrayList();
		ArrayList categoryNames = new ArrayList();
		ArrayList menuItemList = new ArrayList();
		/// <summary>
		/// Filled by LoadReflectorChoices with one ReflectorChoice per ReflectorChoice element in
		/// the ini.
		/// </summary>
		public ArrayList _reflectorChoicesList = new ArrayList();
        private ColorDialog colorDialog1;
        private ContextMenuStrip colourcontextMenuStrip;
		/// <summary>
		/// Set by Modified, cleared by ClearModified and LoadSetupFile; NewSetup and
		/// Form1_FormClosing read it to decide whether to ask the user.
		/// </summary>
		public bool _modified = false;
		/// <summary>
		/// Set by Modified and LoadSetupFile; cleared by ClearModified and at the start of a
		/// successful Export pass.
		/// </summary>
		public bool _modifiedexport = false;
		/// <summary>
		/// Row index under the mouse in the explorer grid, updated from that control's hover event.
		/// </summary>
		int currentRow = -1;
        /// <summary>
        /// Created in Form1_Load and attached to the explorer grid; cms_Opening rebuilds its items
        /// each time it opens.
        /// </summary>
        private ContextMenuStrip contextMenu;
		// info directories
		private string _defaultTextureDirectory = null;
		private string _doorsXMLInputDirectory = null;
		private string _matOutputDirectory = null;
		private string _materialsFileDefaults = null;

		private System.Collections.ArrayList _shaderNames = new System.Collections.ArrayList();
		/// <summary>
		/// Built in Form1_Load as choicesset.chs inside _outputCHSPath; it is the target of the
		/// startup save and the closing save.
		/// </summary>
		private string _savedPath = null; // will either be the full chs path, or argument passed at start

        string[] filesToDeleteOnClear = { "ChromaKeyMaterials.xml" };

		/// <summary>
		/// The three path lists are created before InitializeComponent because Export clears them
		/// and needs them non-null.
		/// </summary>
		public Form1()
		{
			
            _exportedMaterialPaths = new ArrayList();
            _exportedLightmaskMaterialPaths = new ArrayList();
            _exportedConstantPaths = new ArrayList();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
		}

		/// <summary>
		/// Disposes the designer component container when the form is disposed explicitly, then
		/// lets the base form release its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the split layout, the two-column read-only category grid and the File/Help menus,
		/// and wires the grid mouse events, menu clicks, Load and FormClosing to the handlers
		/// below.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.userControl11 = new ManagedExplorerComponent.UserControl1();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.RoomElement = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Quantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.loadSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exportMaterialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.userControl11);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.dataGridView1);
			this.splitContainer1.Size = new System.Drawing.Size(772, 439);
			this.splitContainer1.SplitterDistance = 490;
			this.splitContainer1.TabIndex = 0;
			// 
			// userControl11
			// 
			this.userControl11.Dock = System.Windows.Forms.DockStyle.Fill;
			this.userControl11.Location = new System.Drawing.Point(0, 0);
			this.userControl11.Name = "userControl11";
			this.userControl11.Size = new System.Drawing.Size(490, 439);
			this.userControl11.TabIndex = 1;
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
			this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RoomElement,
            this.Quantity});
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.Location = new System.Drawing.Point(0, 0);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersWidth = 32;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new System.Drawing.Size(278, 439);
			this.dataGridView1.TabIndex = 0;
			this.dataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDown);
			this.dataGridView1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
			this.dataGridView1.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDoubleClick);
			// 
			// RoomElement
			// 
			this.RoomElement.HeaderText = "Element";
			this.RoomElement.Name = "RoomElement";
			this.RoomElement.ReadOnly = true;
			// 
			// Quantity
			// 
			this.Quantity.HeaderText = "Quantity";
			this.Quantity.Name = "Quantity";
			this.Quantity.ReadOnly = true;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(772, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.toolStripSeparator1,
            this.loadSetupToolStripMenuItem,
            this.toolStripSeparator2,
            this.exportMaterialsToolStripMenuItem,
            this.saveSetupToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.newToolStripMenuItem.Text = "Clear Choices";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(163, 6);
			// 
			// loadSetupToolStripMenuItem
			// 
			this.loadSetupToolStripMenuItem.Name = "loadSetupToolStripMenuItem";
			this.loadSetupToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.loadSetupToolStripMenuItem.Text = "Import CHS...";
			this.loadSetupToolStripMenuItem.Click += new System.EventHandler(this.loadSetupToolStripMenuItem_Click);
			// 
			// saveSetupToolStripMenuItem
			// 
			this.saveSetupToolStripMenuItem.Name = "saveSetupToolStripMenuItem";
			this.saveSetupToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.saveSetupToolStripMenuItem.Text = "Save Current";
			this.saveSetupToolStripMenuItem.Click += new System.EventHandler(this.saveSetupToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(163, 6);
			// 
			// exportMaterialsToolStripMenuItem
			// 
			this.exportMaterialsToolStripMenuItem.Name = "exportMaterialsToolStripMenuItem";
			this.exportMaterialsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.exportMaterialsToolStripMenuItem.Text = "Save Material Files";
			this.exportMaterialsToolStripMenuItem.Click += new System.EventHandler(this.exportMaterialsToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(163, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
			this.aboutToolStripMenuItem.Text = "About...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// Form1
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(772, 463);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form1";
			this.Text = "melreFen Materials: Designed to help you sell";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Resets both dirty flags and rebuilds the title without the trailing star, adding only
		/// the file name part of _savedPath when one is set.
		/// </summary>
		public void ClearModified()
		{
			_modified = false;
			_modifiedexport = false;
			this.Text = "BrasaFen Materials: Designed to help you sell";
			if (_savedPath != null)
				this.Text = this.Text + " - " + Path.GetFileName(_savedPath);
		}
		/// <summary>
		/// Marks the choices as changed for both saving and export, and adds the saved file name
		/// and a star to the title.
		/// </summary>
		public void Modified()
		{
			_modified = true;
			_modifiedexport = true;
			this.Text = "BrasaFen Materials: Designed to help you sell" + " - " + Path.GetFileName(_savedPath) + " *";
		}
		/// <summary>
		/// Taken from the ini WorkingDirectory element, otherwise set by DefineInputOutputPaths to
		/// the parent of the executable's directory.
		/// </summary>
		public String _workingDirectory = null;
		/// <summary>
		/// Second command-line argument if one is given, otherwise the executable's directory; the
		/// choices file is saved here and the export menu passes it on.
		/// </summary>
		public String _outputCHSPath = null;
		/// <summary>
		/// Adds every bitmap selected in the explorer grid to the given category as a new Material.
		/// Defaults come from the collection first, then FullPath and MyBitmap are set, so those
		/// two values win over anything the defaults assign.
		/// </summary>
		private void AddBitmapToMaterial(MaterialsCollection imageListToAddTo)
		{
			int numRows = userControl11.dataGridView1.SelectedRows.Count;

			for (int i = 0; i < numRows; i++)
			{
				Material mat = new Material();

				// The selected row's Index is its position in the explorer grid, which
				// GetBitmapPath uses to look up the file path.
				int indexOfRow = userControl11.dataGridView1.SelectedRows[i].Index;
				
				string fullPath = userControl11.GetBitmapPath(indexOfRow);
				// The image is loaded into memory here, so an unreadable or non-image path throws
				// before the material is added.
				Bitmap myBitmap = new Bitmap(fullPath);
				imageListToAddTo.GiveMaterialDefaults(mat);

				mat.FullPath = fullPath;
				mat.MyBitmap = myBitmap;
				imageListToAddTo.Add(mat);
			}
			// The dirty flag and the grid refresh happen once for the whole batch, so the category
			// count column shows the new total.
			this.Modified();
			PopulateCategoryList();
		}
		/// <summary>
		/// Handles a click on one of the "Add To" items that cms_Opening creates.
		/// </summary>
		private void ContextMenu_AddTo(Object sender, EventArgs e)
		{
			ToolStripItem t = (ToolStripItem)sender;
			// The Tag is the list index stored as a string in cms_Opening; it is only valid while
			// _roomElementList keeps the order it had when the menu opened.
			int indexInToMaterialLibrary = Convert.ToInt32(t.Tag);

			AddBitmapToMaterial((MaterialsCollection)_roomElementList[indexInToMaterialLibrary]);
		}
        /// <summary>
        /// Rebuilds the category grid from scratch, writing each collection's name and material
        /// count and keeping the collection in the row Tag.
        /// </summary>
        private void PopulateCategoryList()
        {
            DataGridViewRowCollection rows = dataGridView1.Rows;
            rows.Clear();

            int count = _roomElementList.Count;
            for (int i = 0; i < count; i++)
            {
                // Rows.Add with no arguments appends one empty row, and because the grid was just
                // cleared, that row has index i.
                rows.Add();

                MaterialsCollection matColl = (MaterialsCollection)_roomElementList[i];

                rows[i].Tag = matColl;
                DataGridViewTextBoxCell nameCell = (DataGridViewTextBoxCell)rows[i].Cells[0];
                nameCell.Value = matColl.RoomElementName;
                DataGridViewTextBoxCell countCell = (DataGridViewTextBoxCell)rows[i].Cells[1];
                countCell.Value = matColl.Count;
            }


        }
		/// <summary>
		/// Rebuilds the explorer context menu on every opening, so its items match the current
		/// categories and their names. Clearing the items drops the earlier items together with
		/// their click handlers.
		/// </summary>
		private void cms_Opening(object sender, CancelEventArgs e)
		{
			Control ctrl = contextMenu.SourceControl;
			ToolStripDropDownItem dropDownOwner = contextMenu.OwnerItem as ToolStripDropDownItem;

			contextMenu.Items.Clear();

			int count = _roomElementList.Count;
			for (int i = 0; i < count; i++)
			{
				MaterialsCollection mc = (MaterialsCollection)_roomElementList[i];
				string category = "Add To " + mc.RoomElementName;
				contextMenu.Items.Add(category);
				// Item i carries its list index as a string so ContextMenu_AddTo can find the
				// target collection; for example, item 2 reads "Add To" plus the third category's
				// name.
				contextMenu.Items[i].Tag = i.ToString();
				contextMenu.Items[i].Click += new EventHandler(ContextMenu_AddTo);
			}
			e.Cancel = false; // assume not cancelling for us....
		}

   
		
         /// <summary>
         /// Receives hover events from the explorer control (hooked up in Form1_Load) and remembers
         /// the row index.
         /// </summary>
         private void dataGridView1_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            currentRow = e.RowIndex;

        }


        /// <summary>
        /// Reads each configured directory from the Path attribute of a named child of the ini's
        /// document element and falls back to locations derived from the executable. Each
        /// MoveToParent returns the navigator to the document element so the next MoveToChild looks
        /// in the same place, and the method leaves the navigator there for
        /// CreateMaterialsCollections.
        /// </summary>
        private void DefineInputOutputPaths(System.Xml.XPath.XPathNavigator iniNavigator)
        {
            iniNavigator.MoveToFirstChild();

            if(iniNavigator.MoveToChild("InitialDirectory", ""))
            {
                _defaultTextureDirectory = iniNavigator.GetAttribute("Path", "");
                iniNavigator.MoveToParent();
            }
            if(iniNavigator.MoveToChild("MaterialFileOutputPath", ""))
            {
                _matOutputDirectory = iniNavigator.GetAttribute("Path", "");
                iniNavigator.MoveToParent();
            }
            if (iniNavigator.MoveToChild("DoorMaterialNameOverridePath", ""))
            {
                _doorsXMLInputDirectory = iniNavigator.GetAttribute("Path", "");
                iniNavigator.MoveToParent();
            }
            if (iniNavigator.MoveToChild("MaterialsFile", ""))
            {
                _materialsFileDefaults = iniNavigator.GetAttribute("Path", "");
                iniNavigator.MoveToParent();
            }

            if(iniNavigator.MoveToChild("WorkingDirectory", ""))
            {
                _workingDirectory = iniNavigator.GetAttribute("Path", "");
                iniNavigator.MoveToParent();
            }
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            string executablePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            // Without an ini setting, the working directory becomes the parent of the executable's
            // directory.
            if (_workingDirectory == null)
            {
                // if no working directory specified, move to "..",
                string path = "";
                // Splitting on backslashes and combining all parts but the last removes the final
                // folder. For example, C:\App\bin gives the parts C:, App and bin: i=0 gives "C:"
                // and then "C:\", i=1 gives "C:\App", and the bin part is left out.
                string[] executablePathParts = executablePath.Split(new string[] { "\\" }, StringSplitOptions.None);
                for (int i = 0; i < executablePathParts.Length - 1; i++)
                {
                    path =  System.IO.Path.Combine(path, executablePathParts[i]);
                    if(i == 0)
                    {
                        // Path.Combine does not add a separator after a bare drive such as "C:",
                        // so the separator is added by hand after the first part.
                        path += "\\";
                    }
                }
                _workingDirectory = path;                              
            }
            if (_defaultTextureDirectory == null)
            {
                // commandLineArgs[0] is the executable path, so "exe path\..\Textures" resolves to
                // a Textures folder beside the executable.
                _defaultTextureDirectory = System.IO.Path.Combine(commandLineArgs[0], "..\\Textures");
            }
            if (_matOutputDirectory == null)
            {
               
                    // Reading commandLineArgs[1] throws when no second argument was given, and the
                    // catch then uses the executable's directory instead.
                    try
                    {
                        _matOutputDirectory = System.IO.Path.Combine(commandLineArgs[1], "Material Files");
                    }
                    catch
                    {
                        _matOutputDirectory = System.IO.Path.Combine(executablePath, "Material Files");
                    }
                

            }
            
            if (_doorsXMLInputDirectory == null)
            {
               
                    try
                    {
                        _doorsXMLInputDirectory = System.IO.Path.Combine(commandLineArgs[0], "Material Override Settings");
                    }
                    catch
                    {
                        _doorsXMLInputDirectory = System.IO.Path.Combine(commandLineArgs[0], "Material Override Settings");

                    }
                

            }
            
            if(_materialsFileDefaults == null)
            {
                    // Same ".." step as for textures: the default material file is Materials.mat
                    // beside the executable.
                    _materialsFileDefaults = Path.Combine(commandLineArgs[0], "..\\Materials.mat");
                    // If the default material file is missing, the user sees a message and the
                    // form is asked to close; the method still returns normally to its caller.
                    if (!File.Exists(_materialsFileDefaults))
                    {
                        MessageBox.Show("The material file that specifies default surface properties cannot be found");
                        Close();
                    }
                
            }

        }
		/// <summary>
		/// Collects the reflector choices listed under ReflectorChoiceSection of the document
		/// element. The navigator is left inside that section, which is why LoadInitialisationFile
		/// calls MoveToRoot before reading paths.
		/// </summary>
		private void LoadReflectorChoices(System.Xml.XPath.XPathNavigator iniNavigator)
		{
			iniNavigator.MoveToFirstChild();

			// now we want the shaders into a list

			if (iniNavigator.MoveToChild("ReflectorChoiceSection", ""))
			{
				bool foundReflector = iniNavigator.MoveToChild("ReflectorChoice", "");
				while (foundReflector)
				{
					// Each ReflectorChoice element gives a shader identifier and a display name,
					// and each pair becomes one ReflectorChoice entry.
					string shaderName = iniNavigator.GetAttribute("lightworksshader", "");
					string displayName = iniNavigator.GetAttribute("displayname", "");

					if (shaderName != null && displayName != null)
					{
                        
						ReflectorChoice r = new ReflectorChoice(shaderName, displayName);
						_reflectorChoicesList.Add(r);

					}
					// MoveToNext with a name skips sibling nodes that are not ReflectorChoice
					// elements, and the loop ends when none are left.
					foundReflector = iniNavigator.MoveToNext("ReflectorChoice", "");
				}
			}
		}
        /// <summary>
        /// Creates one MaterialsCollection per AttributeAssignCategory element under
        /// DefaultMaterialCategories, using the matching block in the default material file for its
        /// starting values. The navigator must already be on the document element, as
        /// DefineInputOutputPaths leaves it.
        /// </summary>
        private void CreateMaterialsCollections(System.Xml.XPath.XPathNavigator iniNavigator)
        {
            // Parses _materialsFileDefaults once; every category name below is looked up in this
            // loader's block list.
            JalneLia.MaterialLoader loader = LoadMaterialFile(_materialsFileDefaults);

            if (iniNavigator.MoveToChild("DefaultMaterialCategories", ""))
            {
                bool foundMaterialCategory = iniNavigator.MoveToChild("AttributeAssignCategory", "");
                while (foundMaterialCategory)
                {
                    string materialName = iniNavigator.GetAttribute("MaterialName", "");
                    
                    string displayName = iniNavigator.GetAttribute("DisplayName", "");

                    // WriteXml is copied as it stands into the collection's XmlFileName and is not
                    // read elsewhere in this class.
                    string writexml = iniNavigator.GetAttribute("WriteXml", "");
                    ArrayList materialsnamelist = null;
                    // With no MaterialName attribute, the names come from nested MaterialName
                    // children, and the first Name becomes the lookup name. For example, children
                    // with Name values a and b give materialName "a" and the list [a, b].
                    if(materialName.Length == 0)
                    {
                        materialsnamelist = new ArrayList();
                        // then move to child material name list which allows for more than one definition
                        bool nextmaterialname = iniNavigator.MoveToChild("MaterialName", "");
                        while(nextmaterialname)
                        {
                            string materialNameEntry = iniNavigator.GetAttribute("Name", "");
                            if (materialName.Length == 0) materialName = materialNameEntry;
                            if (materialNameEntry != null)
                                materialsnamelist.Add(materialNameEntry);
                            // MoveToNext without a name goes to the next sibling whatever its
                            // name, so every following child is read as a name entry.
                            nextmaterialname = iniNavigator.MoveToNext();
                            
                        }
                        // Returns to the AttributeAssignCategory element so the outer MoveToNext
                        // finds the next category.
                        iniNavigator.MoveToParent();

                    }

                    // A category is kept only if its lookup name matches a block in the default
                    // material file.
                    ZenberelMaterialBlock artMat = MaterialNameExists(materialName, loader);
                    if (artMat != null)
                    {
                        // The block supplies the collection's default repeats, U and V texture
                        // sizes, reflection shader, transparency and shadow flag; materials later
                        // fall back to these when their own value is -1.
                        MaterialsCollection materialForCategory = new MaterialsCollection(displayName, materialName, artMat.NumRepeats, artMat.TextureSize, artMat.TextureSizeV, artMat.ReflectionShader, artMat.TransparencyRed, artMat.OmitFromShadow);
                        // A category defined through child elements gets the whole name list; a
                        // single-attribute category gets only its one name.
                        if (materialsnamelist != null)
                            materialForCategory.MaterialNameList = materialsnamelist;
                        else
                            materialForCategory.MaterialName = materialName;
                        materialForCategory.XmlFileName = writexml;
                        _roomElementList.Add(materialForCategory);

                    }
                    else
                        MessageBox.Show("'" + materialName + "' does not exist as attribute material name in the material file supplied");
                    foundMaterialCategory = iniNavigator.MoveToNext("AttributeAssignCategory", "");
                }
            }

        }
		/// <summary>
		/// Loads MaterialEditorIni.xml from the current directory, or else from the executable's
		/// directory. If both fail it shows a message, closes the form and returns before any
		/// setting is parsed.
		/// </summary>
		private void LoadInitialisationFile()
		{
			
			System.Xml.XmlDataDocument doc = new System.Xml.XmlDataDocument();
			// With the resolver set to null, the loader fetches no external DTDs or entities named
			// in the ini.
			doc.XmlResolver = null;
            try
            {
                try
                {

                    doc.Load("MaterialEditorIni.xml");
                }
                catch
                {
                    string directoryName = null;
                    try
                    {
                        directoryName = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                        doc.Load(directoryName + "//MaterialEditorIni.xml");
                    }
                    catch
                    {
                        MessageBox.Show("Could not find MaterialEditor.ini, even in " + directoryName);
                        this.Close();
                        return;
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not find MaterialEditor.ini");
                this.Close();
                return;
            }
			System.Xml.XPath.XPathNavigator iniNavigator = doc.CreateNavigator();

		LoadReflectorChoices(iniNavigator);

		// Order matters: reflector choices are read first, the root reset undoes the position that
		// read left behind, and path definition then leaves the navigator on the document element
		// where category creation expects it.
		iniNavigator.MoveToRoot();
		DefineInputOutputPaths(iniNavigator);
		CreateMaterialsCollections(iniNavigator);

		}
        /// <summary>
        /// Scans the loader's blocks in order and returns the first one whose Name compares equal
        /// to name, or null when no block matches.
        /// </summary>
        private ZenberelMaterialBlock MaterialNameExists(string name, JalneLia.MaterialLoader matFile)
        {
            // return material class from material file
            int numElements = matFile.materialBlockList.Count;
            for (int i = 0; i < numElements; i++)
            {
                ZenberelMaterialBlock artMat = (ZenberelMaterialBlock)matFile.materialBlockList[i];
                if (artMat.Name.CompareTo(name) == 0)
                    return artMat;

            }
            return null;
        }


        // loading a material file into a loader object for processing

        private JalneLia.MaterialLoader LoadMaterialFile(String matFileName)
        {
            // A new loader is created for each call, so each call parses the file again.
            JalneLia.MaterialLoader loader = new MaterialLoader();
            loader.Load(matFileName);
            return loader;
        }

		/// <summary>
		/// Startup order: choose the output and choices paths, attach the colour menu, read the ini
		/// and build the categories, show them, then load or create the choices file, and finally
		/// set up the explorer control and its context menu.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the executable path in element 0, so this branch is only for
            // an empty array.
            if (commandLineArgs.Length == 0)
            {
                MessageBox.Show("No working directory passed to this executable as an argument");
                this.Close();
            }
            else
            {
                if (commandLineArgs.Length > 1)
                    _outputCHSPath = commandLineArgs[1];
                else
                    _outputCHSPath = Path.GetDirectoryName(commandLineArgs[0]);
                // The choices file always has the fixed name choicesset.chs inside the output
                // path.
                _savedPath = Path.Combine(_outputCHSPath, "choicesset.chs");
                BuildColourContextMenu();
                LoadInitialisationFile();
                PopulateCategoryList();
                FileInfo fInfo = new FileInfo(_savedPath);

                // On first run, NewSetup empties the ini-built categories without prompting,
                // because _modified is still false, and SaveSetup writes them so the file exists
                // next time.
                if (fInfo.Exists == false)
                {
                    this.NewSetup();
                    this.SaveSetup(_savedPath);
                }
                else
                    this.LoadSetupFile(_savedPath);

                // so now we have everything with respect to the current setup
                // we need to work out the output directories
                string applicationLocation = System.IO.Path.GetDirectoryName(commandLineArgs[0]);

                // The explorer shows the texture directory from the ini or its fallback.
                userControl11.SetRootFilePath(_defaultTextureDirectory);
                userControl11.PopulateTreeView();
                // Hover events from the explorer grid keep currentRow up to date.
                userControl11.cellItemHover += new DataGridViewCellMouseEventHandler(dataGridView1_CellMouseMove);
                contextMenu = new ContextMenuStrip();
                contextMenu.Opening += new CancelEventHandler(cms_Opening);


                // Only the explorer grid gets the "Add To" menu; the category grid gets the colour
                // menu from BuildColourContextMenu.
                userControl11.dataGridView1.ContextMenuStrip = contextMenu;


                // Tool Strip
                ToolStrip _toolStrip = new ToolStrip();
                ToolStripDropDownButton _button = new ToolStripDropDownButton("Fruit", null, null, "Fruit");
                _toolStrip.Items.Add(_button);
                _toolStrip.Dock = DockStyle.Top;

                // ToolStrip Menu

                MenuStrip _menuStrip = new MenuStrip();
                ToolStripMenuItem _menuItem = new ToolStripMenuItem("Fruit", null, null, "Fruit");
                _menuStrip.Items.Add(_menuItem);
                _menuStrip.Dock = DockStyle.Top;
            }
        }
  
		
        /// <summary>
        /// Serialises the whole _roomElementList with BinaryFormatter. FileMode.Create truncates an
        /// existing file. The flags are cleared only after the write succeeds, and any exception is
        /// shown as a message with the flags left as they were.
        /// </summary>
        void SaveSetup(string filename)
		{
			try
			{
                
				using (Stream stream = File.Open(filename, FileMode.Create))
				{
					BinaryFormatter bin = new BinaryFormatter();
					bin.Serialize(stream, _roomElementList);
				}

				this.ClearModified();
			}
			catch(Exception x)
			{
				MessageBox.Show(x.Message);
			}
		}
        /// <summary>
        /// Saves to the fixed choicesset.chs in _outputCHSPath without asking for a name, then
        /// clears the flags whether or not SaveSetup succeeded.
        /// </summary>
        void SaveDialog()
        {
            string newfilename = Path.Combine(_outputCHSPath, "choicesset.chs");

            this.SaveSetup(newfilename);
            this.ClearModified();
            
        }
		/// <summary>
		/// Saves only when an output path is known, which Form1_Load always sets unless the
		/// argument array was empty.
		/// </summary>
		private void saveSetupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (_outputCHSPath != null)
			{
                string newfilename = Path.Combine(_outputCHSPath, "choicesset.chs");

				this.SaveSetup(newfilename);
			}
		}
        /// <summary>
        /// Reads a choices file through SetupFileBinder and replaces the category list with its
        /// contents. Deserialisation exceptions reach the caller: the Import menu catches
        /// SerializationException, but Form1_Load does not catch them.
        /// </summary>
        void LoadSetupFile(string file)
        {
            // Loaded choices have not been exported yet, so the export flag is set, while the save
            // flag is cleared because the list matches the file.
            _modifiedexport = true;
            using (Stream stream = File.Open(file, FileMode.Open))
            {
                BinaryFormatter bin = new BinaryFormatter();
                bin.Binder = new SetupFileBinder();
                _roomElementList = (ArrayList)bin.Deserialize(stream);
            }
            _modified = false;
            this.Text = "melreFen Materials: Designed to help you sell";
            // The title shows the full path of the loaded file, where ClearModified shows only the
            // file name.
            if (_savedPath != null)
                this.Text = this.Text + " - " + file;
            this.PopulateCategoryList();
        }
		/// <summary>
		/// Imports a user-chosen .chs file in place of the current choices.
		/// </summary>
		private void loadSetupToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Chroma Setup Files(*.chs)|*.chs";
			dlg.Title = "Load Chroma Setup File";
			if(dlg.ShowDialog() != DialogResult.OK)
				return;
            try
            {
                LoadSetupFile(dlg.FileName);
            }
            catch (System.Runtime.Serialization.SerializationException x)
            {
                MessageBox.Show(x.Message);
                return;
            }
            // Marking the form modified after an import means closing will prompt, and saving then
            // goes to _savedPath, not to the imported file.
            this.Modified();

		}


        /// <summary>
        /// Empties every category's materials and its custom background name but keeps the
        /// categories themselves. The prompt appears only when there are unsaved changes, and the
        /// grid is refreshed even if the user answers No.
        /// </summary>
        void NewSetup()
        {
            bool clearQuestionAnswer = true;
            if (_modified)
                clearQuestionAnswer = (MessageBox.Show("Are you sure you want to clear (your unsaved changes will be lost)?", "Unsaved Changes", MessageBoxButtons.YesNo) == DialogResult.Yes);

            if (clearQuestionAnswer)
            {
                for (int i = 0; i < this._roomElementList.Count; i++)
                {
                    MaterialsCollection materialsCollection = ((MaterialsCollection)this._roomElementList[i]);
                    materialsCollection._backgroundCustomName = null;
                    materialsCollection.Clear();
                }
                ClearModified();

            }
            PopulateCategoryList();


        }
		private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			NewSetup();
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}


        /// <summary>
        /// Cleared at the start of each export pass; OutputMaterialTree stores paths on each
        /// Material instead.
        /// </summary>
        ArrayList _exportedMaterialPaths;
        ArrayList _exportedLightmaskMaterialPaths;
        ArrayList _exportedConstantPaths;

		/// <summary>
		/// For each material k in the collection, writes three files into a subfolder named after
		/// MaterialName. For MaterialName Wall and k=2 these are Wall2.mat, constant-Wall2.mat and
		/// lightmasked-Wall2.mat. Each file has one block per entry in MaterialNameList; a block
		/// starts with the name line, then indented key = value lines, and ends with a line "  *".
		/// An empty collection writes nothing and creates no subfolder.
		/// </summary>
		private void OutputMaterialTree(MaterialsCollection collectionToOutput)
		{

			int lengthCollection = collectionToOutput.Count;

			if (lengthCollection == 0)
				return;
			System.IO.DirectoryInfo materialDirectory = new DirectoryInfo(_matOutputDirectory);

			// CreateSubdirectory places the folder under _matOutputDirectory; Export has just
			// recreated that directory, so the folder starts empty.
			if (!Directory.Exists(collectionToOutput.MaterialName))
				materialDirectory.CreateSubdirectory(collectionToOutput.MaterialName);
			string materialPath = Path.Combine(materialDirectory.FullName, collectionToOutput.MaterialName);


			for (int materialIndex = 0; materialIndex < lengthCollection; materialIndex++)
			{
                Material currentMaterial = collectionToOutput[materialIndex];
				// ChangeExtension adds .mat to the extension-less name built from MaterialName and
				// the index.
				string matfilename = Path.Combine( materialPath, collectionToOutput.MaterialName + materialIndex.ToString());

				matfilename = System.IO.Path.ChangeExtension(matfilename, ".mat");

                string lightmaskMaterialFileName = Path.Combine(materialPath, "lightmasked-" + collectionToOutput.MaterialName + materialIndex.ToString());
                lightmaskMaterialFileName = System.IO.Path.ChangeExtension(lightmaskMaterialFileName, ".mat");

                string constantMaterialFileName = Path.Combine(materialPath, "constant-" + collectionToOutput.MaterialName + materialIndex.ToString());
                constantMaterialFileName = System.IO.Path.ChangeExtension(constantMaterialFileName, ".mat");

                // The constant and lightmask paths are stored on the Material here, before the
                // files are written, so OutputMaterialPathInformation can reference them in the
                // XML index.
                currentMaterial._constantmaterialFile = constantMaterialFileName;
                currentMaterial._lightmaskMaterialFile = lightmaskMaterialFileName;
				
				StreamWriter sw = new StreamWriter(matfilename);
				try
				{
					// The same material settings are repeated under every name in the list, so
					// each listed material name gets identical properties.
					int lengthMatNameList = collectionToOutput.MaterialNameList.Count;
					for (int iterMatName = 0; iterMatName < lengthMatNameList; iterMatName++)
					{
                        string matName = (string)collectionToOutput.MaterialNameList[iterMatName];
						sw.WriteLine(matName);
                        // A reflectance line is written only when the collection has a shader; the
                        // normal file writes the material's own SurfaceReflectivity value.
                        if (collectionToOutput.Shader != null)
                        {
                            // transmit reflectance...it doesn't need to write an interpolant each time
                            sw.WriteLine("  PR_reflectance = " + collectionToOutput[materialIndex].SurfaceReflectivity);
                        }

						bool isBitmap = (collectionToOutput[materialIndex].MyBitmap != null);
						bool bumpMap = (collectionToOutput[materialIndex].BumpPath != null && collectionToOutput[materialIndex].BumpPath.Length > 0);

						// -1 means "not set": a size is resolved only for a bitmap or a
						// bump-mapped material, and a material's -1 falls back to the collection.
						// For example, a material size of -1 in a collection of 200 gives 200.
						int textureSize = -1;
						int textureSizeV = -1;

                        
							if ((textureSize == -1 && bumpMap) || isBitmap)
							{
								textureSize = collectionToOutput[materialIndex].TextureSize;
								if (textureSize == -1)
									textureSize = collectionToOutput.TextureSize;
							}
							if ((textureSizeV == -1 && bumpMap) || isBitmap)
							{
								textureSizeV = collectionToOutput[materialIndex].TextureSizeV;
								if (textureSizeV == -1)
									textureSizeV = collectionToOutput.TextureSizeV;
							}

						if (collectionToOutput[materialIndex].MyBitmap != null)
						{
							// ChangeExtension with an empty string leaves a trailing dot, which
							// Remove then strips, so C:\tex\brick.jpg is written as C:\tex\brick
							// with no extension.
							string fileNameNoBrackets = System.IO.Path.ChangeExtension(collectionToOutput[materialIndex].FullPath, "");
							fileNameNoBrackets = fileNameNoBrackets.Remove(fileNameNoBrackets.Length - 1, 1);
							sw.WriteLine("  texture = " + fileNameNoBrackets);

							// Repeats follow the same -1 fallback to the collection value and are
							// written only for bitmap materials.
							int numberOfRepeats = collectionToOutput[materialIndex].NumRepeats;
							if (numberOfRepeats == -1)
								numberOfRepeats = collectionToOutput.NumRepeats;
							sw.WriteLine("  repeats = " + numberOfRepeats);
						}
						else
						{
							// A material without a bitmap is written as its colour's R, G and B
							// bytes, each 0 to 255, separated by spaces.
							sw.WriteLine("  colour = " + collectionToOutput[materialIndex].MyColor.R + " " + collectionToOutput[materialIndex].MyColor.G + " " + collectionToOutput[materialIndex].MyColor.B);
						}

						// A transparency of -1 means use the collection's value; the result is
						// written three times, once per channel, and only when it is not exactly
						// 1.0.
						float transparency = collectionToOutput[materialIndex].Transparency;
						if (transparency == -1)
							transparency = collectionToOutput.Transparency;


						string fileNameBumpNoBrackets = null;
						// The bump texture path loses its extension in the same way as the main
						// texture.
						if (collectionToOutput[materialIndex].bumpfullpath != null && collectionToOutput[materialIndex].bumpfullpath.Length > 0)
						{
							fileNameBumpNoBrackets = System.IO.Path.ChangeExtension(collectionToOutput[materialIndex].bumpfullpath, "");
							fileNameBumpNoBrackets = fileNameBumpNoBrackets.Remove(fileNameBumpNoBrackets.Length - 1, 1);

							sw.WriteLine("  BumpMapTexture = " + fileNameBumpNoBrackets);
						}

						// In the normal file, size and sizev are left out when unresolved (-1) or
						// zero.
						if (textureSize != -1 && textureSize != 0)
							sw.WriteLine("  size = " + textureSize);

						if (textureSizeV != -1 && textureSizeV != 0)
							sw.WriteLine("  sizev = " + textureSizeV);


						// OmitFromShadow is written only when AllowLightThrough is true, and the
						// bool is written as text, giving "True".
						if (collectionToOutput[materialIndex].AllowLightThrough)
                            sw.WriteLine("  OmitFromShadow = " + collectionToOutput[materialIndex].AllowLightThrough);
						if (transparency != 1.0f)
                            sw.WriteLine("  PR_Transparency = " + transparency + ", " + transparency + ", " + transparency);
                        
                        sw.WriteLine("  *");
					}
					sw.Close();
				}
				finally { if (sw != null) sw.Dispose(); }
                // then output the constant version

                StreamWriter swCC = new StreamWriter(constantMaterialFileName);

                try
                {
                    int lengthMatNameList = collectionToOutput.MaterialNameList.Count;

                    for (int iterMatName = 0; iterMatName < lengthMatNameList; iterMatName++)
                    {
                        string matName = (string)collectionToOutput.MaterialNameList[iterMatName];
                        swCC.WriteLine(matName);
                        // The constant variant writes the literal reflectance "constant" in place
                        // of the material's own reflectivity; the texture and colour lines
                        // otherwise match the normal file.
                        if (collectionToOutput.Shader != null)
                        {
                            // constant materials....
                            swCC.WriteLine("  PR_reflectance = constant");
                        }

                        bool isBitmap = (collectionToOutput[materialIndex].MyBitmap != null);
                        bool bumpMap = (collectionToOutput[materialIndex].BumpPath != null && collectionToOutput[materialIndex].BumpPath.Length > 0);

                        int textureSize = -1;
                        int textureSizeV = -1;


                        if ((textureSize == -1 && bumpMap) || isBitmap)
                        {
                            textureSize = collectionToOutput[materialIndex].TextureSize;
                            if (textureSize == -1)
                                textureSize = collectionToOutput.TextureSize;
                        }
                        if ((textureSizeV == -1 && bumpMap) || isBitmap)
                        {
                            textureSizeV = collectionToOutput[materialIndex].TextureSizeV;
                            if (textureSizeV == -1)
                                textureSizeV = collectionToOutput.TextureSizeV;
                        }

                        if (collectionToOutput[materialIndex].MyBitmap != null)
                        {
                            string fileNameNoBrackets = System.IO.Path.ChangeExtension(collectionToOutput[materialIndex].FullPath, "");
                            fileNameNoBrackets = fileNameNoBrackets.Remove(fileNameNoBrackets.Length - 1, 1);
                            swCC.WriteLine("  texture = " + fileNameNoBrackets);

                            if (textureSize == -1)
                                textureSize = collectionToOutput.TextureSize;
                            if (textureSizeV == -1)
                                textureSizeV = collectionToOutput.TextureSizeV;

                            int numberOfRepeats = collectionToOutput[materialIndex].NumRepeats;
                            if (numberOfRepeats == -1)
                                numberOfRepeats = collectionToOutput.NumRepeats;
                            swCC.WriteLine("  repeats = " + numberOfRepeats);
                        }
                        else
                        {
                            swCC.WriteLine("  colour = " + collectionToOutput[materialIndex].MyColor.R + " " + collectionToOutput[materialIndex].MyColor.G + " " + collectionToOutput[materialIndex].MyColor.B);
                        }

                        float transparency = collectionToOutput[materialIndex].Transparency;
                        if (transparency == -1)
                            transparency = collectionToOutput.Transparency;


                        string fileNameBumpNoBrackets = null;
                        if (collectionToOutput[materialIndex].bumpfullpath != null && collectionToOutput[materialIndex].bumpfullpath.Length > 0)
                        {
                            fileNameBumpNoBrackets = System.IO.Path.ChangeExtension(collectionToOutput[materialIndex].bumpfullpath, "");
                            fileNameBumpNoBrackets = fileNameBumpNoBrackets.Remove(fileNameBumpNoBrackets.Length - 1, 1);

                            swCC.WriteLine("  BumpMapTexture = " + fileNameBumpNoBrackets);
                        }

                        // Here only -1 suppresses the size lines, so a zero size is written in the
                        // constant file.
                        if (textureSize != -1)
                            swCC.WriteLine("  size = " + textureSize);
                        if (textureSizeV != -1)
                            swCC.WriteLine("  sizev = " + textureSizeV);

                        if (collectionToOutput[materialIndex].AllowLightThrough)
                            swCC.WriteLine("  OmitFromShadow = " + collectionToOutput[materialIndex].AllowLightThrough);
                        if (transparency != 1.0f)
                        swCC.WriteLine("  PR_Transparency = " + transparency + ", " + transparency + ", " + transparency);

                        swCC.WriteLine("  *");
                    }
                    swCC.Close();
                }
                finally { if (swCC != null) swCC.Dispose(); }
                // then output the light mask version

                StreamWriter swLM = new StreamWriter(lightmaskMaterialFileName);

                try
                {
                    int lengthMatNameList = collectionToOutput.MaterialNameList.Count;

                    for (int iterMatName = 0; iterMatName < lengthMatNameList; iterMatName++)
                    {
                        string matName = (string)collectionToOutput.MaterialNameList[iterMatName];
                        swLM.WriteLine(matName);
                        // The lightmask variant keeps the material's reflectivity but has no
                        // texture or colour of its own.
                        if (collectionToOutput.Shader != null)
                            swLM.WriteLine("  PR_reflectance = " + collectionToOutput[materialIndex].SurfaceReflectivity);

                        // No image rendered
                        bool bumpMap = (collectionToOutput[materialIndex].BumpPath != null && collectionToOutput[materialIndex].BumpPath.Length > 0);

                        int textureSize = -1;
                        int textureSizeV = -1;


                        // Sizes are resolved only when a bump map exists, because this variant
                        // never writes a texture.
                        if (textureSize == -1 && bumpMap)
                        {
                            textureSize = collectionToOutput[materialIndex].TextureSize;
                            if (textureSize == -1)
                                textureSize = collectionToOutput.TextureSize;
                        }
                        if (textureSizeV == -1 && bumpMap)
                        {
                            textureSizeV = collectionToOutput[materialIndex].TextureSize;
                            if (textureSizeV == -1)
                                textureSizeV = collectionToOutput.TextureSizeV;
                        }

                        // Every lightmask block uses a fixed white colour instead of the
                        // material's texture or colour.
                        swLM.WriteLine("  colour = " + "255 255 255");

                        float transparency = collectionToOutput[materialIndex].Transparency;
                        if (transparency == -1)
                            transparency = collectionToOutput.Transparency;


                        string fileNameBumpNoBrackets = null;
                        if (collectionToOutput[materialIndex].bumpfullpath != null && collectionToOutput[materialIndex].bumpfullpath.Length > 0)
                        {
                            fileNameBumpNoBrackets = System.IO.Path.ChangeExtension(collectionToOutput[materialIndex].bumpfullpath, "");
                            fileNameBumpNoBrackets = fileNameBumpNoBrackets.Remove(fileNameBumpNoBrackets.Length - 1, 1);

                            swLM.WriteLine("  BumpMapTexture = " + fileNameBumpNoBrackets);
                        }
                        // Only the U size is written in the lightmask file; no sizev line is
                        // written.
                        if (textureSize != -1)
                            swLM.WriteLine("  size = " + textureSize);

                        if (collectionToOutput[materialIndex].AllowLightThrough)
                            swLM.WriteLine("  OmitFromShadow = " + collectionToOutput[materialIndex].AllowLightThrough);

                        if (transparency != 1.0f)
                        swLM.WriteLine("  PR_Transparency = " + transparency + ", " + transparency + ", " + transparency);

                        swLM.WriteLine("  *");
                    }
                    swLM.Close();
                }
                finally { if (swLM != null) swLM.Dispose(); }

			}


		}
		/// <summary>
		/// Only refreshes the category grid.
		/// </summary>
		private void newExportToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			PopulateCategoryList();


		}
        /// <summary>
        /// Deletes the whole material output directory, recreates it, writes every category's .mat
        /// files, then writes the XML index. It returns false after showing a message: the outer
        /// catch covers a failed delete and the inner catch covers failures while writing. It
        /// returns true when everything is written. _modified is not changed here.
        /// </summary>
        public bool Export(string workingDirectory)
		{
			DirectoryInfo materialSubDir = new DirectoryInfo(_matOutputDirectory);

            
            
            try
			{
				// Delete(true) removes the directory recursively, so files from earlier exports
				// never mix with the new ones.
				if (materialSubDir.Exists)
					materialSubDir.Delete(true);

				try
				{
					materialSubDir.Create();

					// Allow time for Directory Creation
					do
					{
						materialSubDir.Refresh();
					}
					while (!materialSubDir.Exists);

                    _exportedMaterialPaths.Clear();
                    _exportedLightmaskMaterialPaths.Clear();
                    _exportedConstantPaths.Clear();

                    _modifiedexport = false;

                    int numTypes = _roomElementList.Count;


                    // The .mat files must be written first because they set the paths that
                    // OutputMaterialsXML writes into the index.
                    for (int i = 0; i < numTypes; i++)
                    {
                        MaterialsCollection materialsCollection = (MaterialsCollection)_roomElementList[i];
                        OutputMaterialTree(materialsCollection);

                    }
                    OutputMaterialsXML(workingDirectory);

                    return true;

				}
				catch (System.Exception e) { MessageBox.Show("Exception Thrown whiel saving options (" + e.Message+")"); return false; }
			}
			catch (System.Exception e) { MessageBox.Show("There is a problem removing " + workingDirectory + ", the directory may be read-only or in use by another application (" + e.Message + ")"); return false; }
		}
		/// <summary>
		/// Exports with the index path inside _outputCHSPath; the true or false result is not used.
		/// </summary>
		private void exportMaterialsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
            string directory = this._outputCHSPath;

            string fullPath = System.IO.Path.Combine(directory, "ChromaKeyMaterials.xml");

            Export(fullPath);
		}
        /// <summary>
        /// Decides whether two materials can share one constant entry. If mat1 has a texture path,
        /// the two must agree on path, U and V size and repeats; otherwise they must agree on RGB.
        /// In both cases their bump paths must both be null or be equal. Which branch runs depends
        /// on mat1 alone.
        /// </summary>
        private bool DoTheConstantMaterialsMatch(Material mat1, Material mat2)
        {
            // one is a full path and one is a colour

            if (mat1.FullPath != null && mat1.FullPath.Length != 0)
            {
                // CompareTo against a null path returns non-zero, so a textured mat1 never matches
                // a mat2 with no path.
                if (mat1.FullPath.CompareTo(mat2.FullPath) != 0)
                    return false;
                if (mat1.TextureSize != mat2.TextureSize)
                    return false;
                if (mat1.TextureSizeV != mat2.TextureSizeV)
                    return false;
                if (mat1.NumRepeats != mat2.NumRepeats)
                    return false;
            }
            else
            {
                if (mat1.MyColor.R != mat2.MyColor.R)
                    return false;
                if (mat1.MyColor.G != mat2.MyColor.G)
                    return false;
                if (mat1.MyColor.B != mat2.MyColor.B)
                    return false;
            }
            // check defined bumps


            if (mat1.BumpPath == null && mat2.BumpPath != null)
                return false;
            if (mat1.BumpPath != null && mat2.BumpPath == null)
                return false;
            if (mat1.BumpPath != null && mat2.BumpPath != null)
            {
                if (mat1.BumpPath.Equals(mat2.BumpPath) == false)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Two materials share a lightmask entry when their reflectivity strings and bump paths
        /// match; texture and colour are not compared. For example, a red and a blue material with
        /// the same reflectivity and no bump share one entry.
        /// </summary>
        private bool DoTheLightMaskMaterialsMatch(Material mat1, Material mat2)
        {
            if (mat1.SurfaceReflectivity.CompareTo(mat2.SurfaceReflectivity) != 0)
                return false;

            // check defined bumps


            if (mat1.BumpPath == null && mat2.BumpPath != null)
                return false;
            if (mat1.BumpPath != null && mat2.BumpPath == null)
                return false;
            if (mat1.BumpPath != null && mat2.BumpPath != null)
            {
                if (mat1.BumpPath.Equals(mat2.BumpPath) == false)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Keeps the first material of each group that DoTheConstantMaterialsMatch treats as equal,
        /// in collection order, and returns null for an empty collection. For example, A, B and C
        /// where C matches A gives [A, B]. The kept material's _constantmaterialFile is the path
        /// the index records for the whole group.
        /// </summary>
        private ArrayList GatherDistinctConstantMaterials(MaterialsCollection materials)
        {
            int numMats = materials.Count;
            if (numMats == 0)
                return null;

            // gather distinct files and colour  values defined by ( texture, colour, reflectors)
            ArrayList distinctMaterials = new ArrayList();

            for (int i = 0; i < numMats; i++)
            {
                Material mat = materials[i];

                // do any materials match for the mat stored in the materials collection
                bool existingMatFound = false;
                // Every new material is compared with each kept one, so the work grows with the
                // square of the collection size.
                for (int b = 0; b < distinctMaterials.Count; b++)
                {
                    Material matb = (Material)distinctMaterials[b];

                    // compare constant materials
                    if (DoTheConstantMaterialsMatch(mat, matb))
                    {
                        existingMatFound = true;
                        break;
                    }
                }
                if (!existingMatFound)
                    distinctMaterials.Add(mat);
            }
            return distinctMaterials;
        }

        /// <summary>
        /// Same first-wins grouping as GatherDistinctConstantMaterials, but using
        /// DoTheLightMaskMaterialsMatch, so the kept material's _lightmaskMaterialFile stands for
        /// its group.
        /// </summary>
        private ArrayList GatherDistinctLightMaskMaterials(MaterialsCollection materials)
        {

            int numMats = materials.Count;
            if (numMats == 0)
                return null;

            // gather distinct files and colour  values defined by ( texture, colour, reflectors)
            ArrayList distinctMaterials = new ArrayList();

            for (int i = 0; i < numMats; i++)
            {
                Material mat = materials[i];

                // do any materials match for the mat stored in the materials collection
                bool existingMatFound = false;
                for (int b = 0; b < distinctMaterials.Count; b++)
                {
                    Material matb = (Material)distinctMaterials[b];

                    // compare light mask materials
                    if (DoTheLightMaskMaterialsMatch(mat, matb))
                    {
                        existingMatFound = true;
                        break;
                    }
                }
                if (!existingMatFound)
                    distinctMaterials.Add(mat);
            }
            return distinctMaterials;
        }

        /// <summary>
        /// OutputMaterialPathInformation
        /// 
        /// Writes the current state of a MaterialsCollection to the chroma keys configuration file
        /// 
        /// Writes out all constant, light masked and normal render materials that are part of this category
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="matCollection"></param>
        private void OutputMaterialPathInformation(XmlWriter xmlWriter, MaterialsCollection matCollection)
        {
            int numRenderMaterials = matCollection.Count;

            // The room element name is used directly as an element name, so a name that is not a
            // valid XML name makes the writer throw, and Export's inner catch reports the failure.
            xmlWriter.WriteStartElement(matCollection.RoomElementName);

            if (matCollection._backgroundCustomName != null)
                xmlWriter.WriteAttributeString("BackgroundName", matCollection._backgroundCustomName);
            else
                xmlWriter.WriteAttributeString("BackgroundName", "Default");


            // All names in the category's material name list go out as MaterialOverride entries,
            // even when the category has no materials.
            xmlWriter.WriteStartElement("ZenberelMaterialOverrides");
            for (int i = 0; i < matCollection.MaterialNameList.Count; i++)
            {
                xmlWriter.WriteStartElement("MaterialOverride");
                xmlWriter.WriteAttributeString("Name", (string)matCollection.MaterialNameList[i]);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            // An empty category closes its element here, which also keeps the null result of the
            // gather methods from being read below.
            if (numRenderMaterials == 0)
            {
                xmlWriter.WriteEndElement();
                return;
            }

            // Gather distinct constants

            ArrayList constantMaterials = GatherDistinctConstantMaterials(matCollection);
            // Entry Index values are positions in this distinct list, and the ConstantEntryID
            // values below refer to them.
            numRenderMaterials = constantMaterials.Count;

            xmlWriter.WriteComment("Each constant material will be given a RenderedConstantIndex attribute by LUA to indicate the rendered image (which is shared)");

            xmlWriter.WriteStartElement("ConstantMaterials");

            for (int i = 0; i < numRenderMaterials; i++)
            {
                Material mat = (Material)constantMaterials[i];

                xmlWriter.WriteStartElement("ConstantEntry");

                xmlWriter.WriteAttributeString("Index", i.ToString());

                xmlWriter.WriteAttributeString("MaterialFilePath", mat._constantmaterialFile);

                // A textured entry gets its image path as a thumbnail; a colour entry gets
                // separate Red, Green and Blue byte attributes instead.
                if (mat.FullPath.Length != 0)
                    xmlWriter.WriteAttributeString("ThumbnailPath", mat.FullPath);
                else
                {
                    xmlWriter.WriteAttributeString("Red", mat.MyColor.R.ToString());
                    xmlWriter.WriteAttributeString("Green", mat.MyColor.G.ToString());
                    xmlWriter.WriteAttributeString("Blue", mat.MyColor.B.ToString());
                }

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            ArrayList lightmaskMaterials = GatherDistinctLightMaskMaterials(matCollection);
            numRenderMaterials = lightmaskMaterials.Count;

            xmlWriter.WriteStartElement("LightMasks");

            for (int i = 0; i < numRenderMaterials; i++)
            {
                Material mat = (Material)lightmaskMaterials[i];

                xmlWriter.WriteStartElement("LightMaskEntry");

                xmlWriter.WriteAttributeString("Index", i.ToString());

                xmlWriter.WriteAttributeString("MaterialFilePath", mat._lightmaskMaterialFile);
                // The lightmask entry's Shader attribute carries the reflectivity string that
                // grouped it.
                xmlWriter.WriteAttributeString("Shader", mat.SurfaceReflectivity);
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("Materials");
            {
                numRenderMaterials = matCollection.Count;

                for (int i = 0; i < numRenderMaterials; i++)
                {
                    xmlWriter.WriteStartElement("Material");

                    Material mat = matCollection[i];
                    xmlWriter.WriteAttributeString("Index", i.ToString());

                    // The material's display name is its texture file name without folder or
                    // extension.
                    string materialName = System.IO.Path.GetFileName(mat.FullPath);

                    materialName = System.IO.Path.GetFileNameWithoutExtension(materialName);

                    xmlWriter.WriteAttributeString("Name", materialName);

                    if(mat._customName!= null)
                        xmlWriter.WriteAttributeString("CustomName", mat._customName);


                    // FindConstantMaterial uses the same comparer in the same argument order as
                    // the gather step, so it returns the index that step chose for this material.
                    int constantMatIndex = FindConstantMaterial(mat, constantMaterials);

                    xmlWriter.WriteAttributeString("ConstantEntryID", constantMatIndex.ToString());

                    int lightmaskMatIndex = FindLightMaskMaterial(mat, lightmaskMaterials);

                    xmlWriter.WriteAttributeString("LightMaskEntryID", lightmaskMatIndex.ToString());

                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

        }
        /// <summary>
        /// Returns the index of the first distinct constant material that matches mat, or -1 when
        /// none does.
        /// </summary>
        private int FindConstantMaterial(Material mat, ArrayList constantMaterials)
        {
            int numConstants = constantMaterials.Count;

            for (int i = 0; i < numConstants; i++)
            {
                Material constMat = (Material)constantMaterials[i];

                if (DoTheConstantMaterialsMatch(mat, constMat))
                    return i;

            }
            return -1;
        }
        /// <summary>
        /// Returns the index of the first distinct lightmask material that matches mat, or -1 when
        /// none does.
        /// </summary>
        private int FindLightMaskMaterial(Material mat, ArrayList lightmaskMaterials)
        {
            int numMats = lightmaskMaterials.Count;

            for (int i = 0; i < numMats; i++)
            {
                Material lightmaskMat = (Material)lightmaskMaterials[i];

                if (DoTheLightMaskMaterialsMatch(mat, lightmaskMat))
                    return i;

            }
            return -1;
        }
        private bool IsMaterialReflective(string shader)
        {
            if (shader.CompareTo("high gloss") == 0 ||
                shader.CompareTo("mirror") == 0 ||
                shader.CompareTo("medium gloss") == 0 ||
                shader.CompareTo("low gloss") == 0)
            {
                return true;
            }
            return false;
        }
		/// <summary>
		/// Builds the index document in memory through a navigator writer, with a root
		/// ChromaMaterialsExport element holding export time, user name and one element per
		/// category. It saves the result as ChromaKeyMaterials.xml inside _matOutputDirectory.
		/// </summary>
		private void OutputMaterialsXML(string outputPath)
		{
			DirectoryInfo matFileDir = new DirectoryInfo(_matOutputDirectory);

			if (!matFileDir.Exists)
				matFileDir.Create();

            // Write out a summary xml of all the material paths by room element quickly

            XmlDocument doc = new XmlDocument();

            XPathNavigator xpathNavigator = doc.CreateNavigator();
            // The writer commits its content to doc when it is disposed, so Save must come after
            // this using block ends.
            using (XmlWriter xmlWriter = xpathNavigator.PrependChild())
            {
                xmlWriter.WriteComment("This section comes initially from the material editor");
                xmlWriter.WriteComment("ZenbeRel: DESIGNED TO HELP YOU SELL");

                xmlWriter.WriteStartElement("ChromaMaterialsExport");
                DateTime dt = DateTime.Now;
                // This sets the UI thread's culture to en-GB for the rest of the process, so later
                // number and date formatting on this thread, including values written to .mat
                // files on later exports, uses it.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
                // Format "F" is the full long date and long time pattern of the culture just set.
                xmlWriter.WriteAttributeString("ExportedOn", dt.ToString("F"));
                xmlWriter.WriteAttributeString("ExportedBy", SystemInformation.UserName);

                xmlWriter.WriteStartElement("MaterialsExport");
                {
                    int numTypes = _roomElementList.Count;

                    for (int i = 0; i < numTypes; i++)
                    {
                        MaterialsCollection materialsCollection = (MaterialsCollection)_roomElementList[i];
                        OutputMaterialPathInformation(xmlWriter, materialsCollection);
                    }
                }
                xmlWriter.WriteEndElement();


                xmlWriter.WriteComment("LUA will also put in a list of  <RenderedConstants> that represents all the rendered constant images");
                xmlWriter.WriteEndElement();
            }
            string fullpath = Path.Combine(_matOutputDirectory, "ChromaKeyMaterials.xml");
            doc.Save(fullpath);
        }

        /// <summary>
        /// Opens the category's material list as a modal dialog, passing this form, and refreshes
        /// the counts once the dialog closes.
        /// </summary>
        private void dataGridView1_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewRow row = dataGridView1.Rows[e.RowIndex];
            MaterialsCollection matColl = (MaterialsCollection)row.Tag;
            MaterialList matListViewer = new MaterialList(matColl, this);

            matListViewer.ShowDialog();
            PopulateCategoryList();
        }

        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

        }
        /// <summary>
        /// Adds one flat-colour Material with the chosen colour to every selected category. The
        /// colour is set before GiveMaterialDefaults runs, and the grid is then rebuilt to show the
        /// new counts.
        /// </summary>
        private void ContextMenu_AddColour(Object sender, EventArgs e)
        {
            DialogResult result = colorDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                int numSelectedRows = dataGridView1.SelectedRows.Count;

                for (int i = 0; i < numSelectedRows; i++)
                {
                    MaterialsCollection collection = (MaterialsCollection)dataGridView1.SelectedRows[i].Tag;

                    Material mat = new Material();
                    mat.MyColor = colorDialog1.Color;
                    collection.GiveMaterialDefaults(mat);

                    collection.Add(mat);
                }
                PopulateCategoryList();
            }
        }
        /// <summary>
        /// Rebuilds the colour menu with its single item on each opening, so the item gets exactly
        /// one click handler.
        /// </summary>
        private void colour_Opening(object sender, CancelEventArgs e)
        {
            colourcontextMenuStrip.Items.Clear();
            colourcontextMenuStrip.Items.Add("Add Colour...");

            colourcontextMenuStrip.Items[0].Click += new EventHandler(ContextMenu_AddColour);


            e.Cancel = false; // assume not cancelling for us....
        }
        /// <summary>
        /// Attaches the colour menu to the category grid; the explorer grid gets its own menu in
        /// Form1_Load.
        /// </summary>
        private void BuildColourContextMenu()
        {
            colourcontextMenuStrip = new ContextMenuStrip();
            colourcontextMenuStrip.Opening += new CancelEventHandler(colour_Opening);


            dataGridView1.ContextMenuStrip = colourcontextMenuStrip;


            // Tool Strip
            ToolStrip _toolStrip = new ToolStrip();
            ToolStripDropDownButton _button = new ToolStripDropDownButton("Fruit", null, null, "Fruit");
            _toolStrip.Items.Add(_button);
            _toolStrip.Dock = DockStyle.Top;

            // ToolStrip Menu

            MenuStrip _menuStrip = new MenuStrip();
            ToolStripMenuItem _menuItem = new ToolStripMenuItem("Fruit", null, null, "Fruit");
            _menuStrip.Items.Add(_menuItem);
            _menuStrip.Dock = DockStyle.Top;
            
        }
        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// With no unsaved changes the answer stays Yes, so every close exports and saves; with
        /// changes, the user can answer No to skip both. Closing itself is never cancelled.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
           DialogResult cancelResult= DialogResult.Yes;
           if (_modified)
           {
               cancelResult = MessageBox.Show("Would you like to save your choices?", "Warning",
                    MessageBoxButtons.YesNo);


           }
           if (cancelResult == DialogResult.Yes)
           {
               // Export returns false on failure, and the choices are still saved afterwards.
               this.Export(_outputCHSPath);
               this.SaveSetup(_savedPath);
           }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SaveDialog();
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The About box shows the current window title.
            MessageBox.Show(this.Text, "About");
        }

        /// <summary>
        /// A right-click on a cell selects only that row before the colour menu opens, so "Add
        /// Colour..." applies to the clicked category.
        /// </summary>
        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Right == e.Button)
            {
                DataGridView.HitTestInfo hitTestInfo;
                //Get mouse location (relative to client area of grid)
                hitTestInfo = dataGridView1.HitTest(e.X, e.Y);
                // Column and row headers are ignored; only a hit on a real cell with a valid row
                // changes the selection.
                if (hitTestInfo.Type == DataGridViewHitTestType.Cell && hitTestInfo.RowIndex != -1)
                {
                    // If (for whatever reason) more than one row is selected,
                    // deselect all rows
                    for (int i = 0; i < dataGridView1.Rows.Count; i++)
                        dataGridView1.Rows[i].Selected = false;
                    dataGridView1.Rows[hitTestInfo.RowIndex].Selected = true;
                }
            }
        }


	}
}
