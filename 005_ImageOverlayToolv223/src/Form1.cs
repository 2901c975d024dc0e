/*
 * Main window of the tool: on Load it reads an ini file to find the working directory, then fills
 * the tree view and the overlay control from the XML and bitmap files found there, while a splash
 * screen runs on its own thread. The load order matters: the background image must be loaded
 * before the splash (which shows it), the chroma colour set before room elements and door ranges,
 * and room elements before door ranges (whose category takes the room element processing object).
 * The shared thumbnail list, bitmap loader and room element counter are passed into each category
 * as it is built. Tree clicks are routed by the type of the node's Tag to the matching processing
 * object. The menu copies or saves the composed bitmap.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.IO;
using System.Threading;
using System.Drawing.Imaging;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer components are released only when disposing managed resources; the base form is
		/// disposed in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.userControl11 = new ImageOverlay.UserControl1();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.menuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(848, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveImageToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.saveImageToolStripMenuItem.Text = "Save Image";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.closerToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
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
            this.splitContainer1.Panel2.Controls.Add(this.treeView1);
            this.splitContainer1.Size = new System.Drawing.Size(848, 496);
            this.splitContainer1.SplitterDistance = 718;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // userControl11
            // 
            this.userControl11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userControl11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl11.Location = new System.Drawing.Point(0, 0);
            this.userControl11.Name = "userControl11";
            this.userControl11.Size = new System.Drawing.Size(718, 496);
            this.userControl11.TabIndex = 8;
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.FullRowSelect = true;
            this.treeView1.HotTracking = true;
            this.treeView1.Indent = 15;
            this.treeView1.ItemHeight = 25;
            this.treeView1.LineColor = System.Drawing.Color.Blue;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(126, 496);
            this.treeView1.TabIndex = 9;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(848, 520);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Project Lucy";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form1_Paint);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResizeEnd += new System.EventHandler(this.Form1_ResizeEnd);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private enum ECategoryType
        {
            RoomElements=0,
            DoorRanges=1,
            DoorHandles=2,
        }

        /// <summary>
        /// Stays null until PopulateTreeView creates the set after the background image loads, so
        /// SetupDoorRanges, which reads through this property, must run after that.
        /// </summary>
        public ChromaColourSet ColourChromaSet
        {
            get { return _colourChromaSet; }
        }


		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Height divided by width, set in Form1_Load; with 785 by 533 it becomes about 0.679.
		/// </summary>
		private float fAspectRatio = 1.0f;

        private ArrayList roomElementList = new ArrayList();
        private ArrayList _bitmapItems = new ArrayList();

        private ImageOverlay.UserControl1 userControl11;
        private ArrayList _doorRangeMaterials = new ArrayList();
        private TreeView treeView1;
        private ToolStripMenuItem saveImageToolStripMenuItem;
        private ThumbnailList _thumbnailList = new ThumbnailList();
        private BitmapLoader _bitmapLoader = new BitmapLoader();
        public Bitmap testChromaBitmap;

        private Splash newSplashScreen;
        private String originalURL;
        private Bitmap backgroundImage;
        private string workingDirectory;
        /// <summary>
        /// Incremented once by SetupBackgroundImage and once by LoadRoomElements; its string form
        /// is handed to each category, so room elements get "1" and door ranges get "2".
        /// </summary>
        private int _numOfRoomElements;

        private RoomElementsCategory _roomElementsCategory;
        private Thread splashThread;
        private DoorRangeTreeviewProcessing _doorRangeProcessing;
        private RoomElementTreeviewProcessing _roomElementsProcessing;
        private DoorHandleTreeviewProcessing _doorHandleProcessing;
        private ChromaColourSet _colourChromaSet;
 
		/// <summary>
		/// Width and height are set before InitializeComponent, and Form1_Load sets the same values
		/// again.
		/// </summary>
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
            this.Width = 785;
            this.Height = 533;
		    InitializeComponent();
		}
        /// <summary>
        /// Reads ChromaKeyToolIni.xml from the executable's folder; a null XmlResolver stops
        /// external DTDs and entities from being fetched while loading.
        /// </summary>
        private bool LoadIni()
        {
            XmlDataDocument doc = new XmlDataDocument();
            doc.XmlResolver = null;

            String currentPath;
            try
            {
                currentPath=Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                doc.Load(Path.Combine(currentPath,"ChromaKeyToolIni.xml"));
            }
            catch
            {
                MessageBox.Show("Could not find ChromaKeyToolIni.xml");
                // The form closes here as well as in Form1_Load, which also calls Close on a false
                // result.
                Close();
                return false;
            }

            XPathNavigator nav = doc.CreateNavigator();

            // The move results are not checked; a failed move leaves the navigator where it was,
            // and GetAttribute returns an empty string when the attribute is absent, which is the
            // case handled below.
            nav.MoveToFirstChild();
            nav.MoveToChild("ChromaToolIni", "");
            nav.MoveToChild("WorkingDirectory", "");
            workingDirectory = nav.GetAttribute("Path", "");
 
            // An empty Path falls back to the parent of the current directory, and only its
            // existence is checked.
            if (workingDirectory.Length == 0)
            {
                workingDirectory = Path.Combine(Environment.CurrentDirectory, @"..\");
                DirectoryInfo dirInfo = new DirectoryInfo(workingDirectory);
                if (!dirInfo.Exists)
                {
                    MessageBox.Show("There is no chroma setup directory on your machine!", "Error");
                    return false;
                }
            }

 
            return true;

        }

        /// <summary>
        /// Needs a "Doors" entry in the chroma set; without one no overlays or tree nodes are added
        /// for door ranges.
        /// </summary>
        public void SetupDoorRanges()
        {

            ChromaKeyColour colour=ColourChromaSet.GetChromaColour("Doors");
            if (colour == null)
            {
                MessageBox.Show("Chroma colour cannot be found for 'Door'");
                return;
            }


            // Overlay levels in use: 0 background, 1 door ranges, 2 doors only, 3 door handles.
            this.userControl11.AddOverlay(@"Door Ranges", null, 1);
            this.userControl11.AddOverlay(@"Doors Only", null, 2);

            DoorRangeCategory rangeCategory = new DoorRangeCategory(_numOfRoomElements.ToString(), _thumbnailList, _bitmapLoader, _roomElementsProcessing, workingDirectory);

            String strippedMaterialsFile = Path.Combine(workingDirectory, @"Material Files\StrippedRangeMaterials.xml");
            rangeCategory.LoadTransparencyKeys(strippedMaterialsFile);

            String permutationFile = Path.Combine(workingDirectory, @"Renderings\Door Ranges\DoorRangePermutations.xml");

            // The tree is filled only when the permutation file loads; the transparency keys above
            // are loaded either way.
            if (rangeCategory.LoadDoorRangeXML(permutationFile))
            {
                _doorRangeProcessing = new DoorRangeTreeviewProcessing(this.userControl11, this.treeView1, rangeCategory);
                _doorRangeProcessing.PopulateTreeView(rangeCategory);
            }

        }

   
        public bool LoadDoorRangeXML()
        {
            return true;
        }
        

        /// <summary>
        /// Registers the chroma room bitmap with the shared loader, then loads two permutation
        /// files into one category before building the tree processing for it.
        /// </summary>
        public bool LoadRoomElements()
        {
            string chromaMapsPath = Path.Combine(workingDirectory, @"Renderings\Room Elements\Chroma Maps\ChromaRoom.bmp");
       
            _bitmapLoader.AddBitmap(chromaMapsPath);

            _roomElementsCategory = new RoomElementsCategory(_numOfRoomElements.ToString(),  chromaMapsPath, _thumbnailList, _bitmapLoader, _colourChromaSet, workingDirectory);
            _roomElementsCategory.LoadRoomElementsXML(Path.Combine(workingDirectory, @"Renderings\Room Elements\RoomElementPermutations.xml"));
            _roomElementsCategory.LoadRoomElementsXML(Path.Combine(workingDirectory, @"Renderings\Door Ranges\ExtraRoomElementsPermutations.xml"));


            // Door range setup uses this object, so it must exist before SetupDoorRanges runs.
            _roomElementsProcessing = new RoomElementTreeviewProcessing(this.userControl11, this.treeView1, _roomElementsCategory);

            _roomElementsProcessing.PopulateTreeview();

            _numOfRoomElements++;

            return true;
            
        }

        /// <summary>
        /// Adds the handle overlay at level 3, loads the handle material permutations and adds
        /// their nodes to the tree.
        /// </summary>
        public bool LoadDoorHandles()
        {
            this.userControl11.AddOverlay("Door Handles", null, 3);
            DoorHandlesCategory category = new DoorHandlesCategory(_thumbnailList, _bitmapLoader, _colourChromaSet, workingDirectory);

            String doorHandleMaterialsPermutationFile = Path.Combine(workingDirectory, @"Renderings\Door Handles\DoorHandleMaterialPermutations.xml");
            category.LoadDoorHandles(doorHandleMaterialsPermutationFile);

            _doorHandleProcessing = new DoorHandleTreeviewProcessing(this.userControl11, this.treeView1, category);

            _doorHandleProcessing.PopulateTreeView(category);

            return true;
        }

        
        /// <summary>
        /// Reads the "Original" attribute of the root element of the room element permutation file
        /// as the background image path.
        /// </summary>
        public bool SetupBackgroundImage()
        {
            XmlDataDocument doc = new XmlDataDocument();
            doc.XmlResolver = null;

            String path = null;
            try
            {
                path=Path.Combine(workingDirectory,@"Renderings\Room Elements\RoomElementPermutations.xml");
                doc.Load(path);
            }
            catch
            {
                MessageBox.Show("Could not find "+path);
                Close();
                return false;
            }

            XPathNavigator nav = doc.CreateNavigator();

            nav.MoveToFirstChild();
            originalURL = nav.GetAttribute("Original", "");
            if (!Path.IsPathRooted(originalURL))
            {
                // A relative path is resolved against the working directory.
                originalURL = Path.Combine(this.workingDirectory, originalURL);
            }

            // Reading the bytes into a MemoryStream means the Bitmap does not keep the image file
            // on disk open, as a Bitmap built from a path would.
            this.backgroundImage = new Bitmap(new MemoryStream(File.ReadAllBytes(originalURL)));

            this.userControl11.AddOverlay(@"Background", this.backgroundImage, 0);  //0 represents the level of the actual background image. (i.e. least depth)

            _numOfRoomElements++;

            return true;
            
        }

        /// <summary>
        /// Runs on splashThread; ShowDialog blocks that thread in its own message loop until the
        /// splash closes. The bar runs from 0 to 4 in steps of 1, matching the four PerformStep
        /// calls in PopulateTreeView.
        /// </summary>
        private void DoSplash()
        {
            this.newSplashScreen = new Splash(this.splashThread, this.backgroundImage);
            if (this.newSplashScreen == null)
            {
                MessageBox.Show("Something went wrong");
            }


            this.newSplashScreen.StartTimer();
            this.newSplashScreen.InitialiseProgressBar(0, 4, 1, 0);
            this.newSplashScreen.ShowDialog();
        }

        public bool PopulateTreeView()
        {
            Thread workerThread = this.splashThread = new Thread(DoSplash);  //Thread for splash screen

            // Built-in icons are stored at 25 by 25 and later scaled into the 16 by 16 image list.
            _thumbnailList.AddThumbnail(@"pallette", BitmapConversion.ResizeBitmap(ChromaKeyTool.Properties.Resources.pallette,25,25));
            _thumbnailList.AddThumbnail(@"raisedpan", BitmapConversion.ResizeBitmap(ChromaKeyTool.Properties.Resources.raisedpan_01_lancaster_dbl_arch,25,25));
            _thumbnailList.AddThumbnail(@"categoryarrow", BitmapConversion.ResizeBitmap(ChromaKeyTool.Properties.Resources.Category, 25, 25));
            _thumbnailList.AddThumbnail(@"Handle", BitmapConversion.ResizeBitmap(ChromaKeyTool.Properties.Resources.drawerhandle, 25, 25));

            if (SetupBackgroundImage())
            {
                // The splash is started only after the background image exists, because the Splash
                // constructor takes it.
                workerThread.Start(); // the splash shows the background image
                this._colourChromaSet = new ChromaColourSet();
                // Loaded here so that LoadRoomElements and SetupDoorRanges find the colours.
                _colourChromaSet.LoadChromaColours(Path.Combine(workingDirectory, @"Material Override Settings\ChromaKeys.xml"));

                // Polls every 10 ms until the splash form is visible, or stops if its thread has
                // ended, so PerformStep is not called on a form that is not yet shown.
                while ((newSplashScreen == null || !newSplashScreen.Visible) && workerThread.IsAlive) // until the splash is shown
                    Thread.Sleep(10);

                if (newSplashScreen == null)
                {
                    MessageBox.Show("Splash Screen not yet created");
                }
                else
                {
                    newSplashScreen.PerformStep();

                    LoadRoomElements(); //0
                    newSplashScreen.PerformStep();
                    SetupDoorRanges(); //1
                    newSplashScreen.PerformStep();
                    LoadDoorHandles();//2
     
                    // The image list is built only after every category has added its thumbnails.
                    treeView1.ImageList = _thumbnailList.CreateImageList(16, 16);
                    _thumbnailList.KillThumbnails();

                    newSplashScreen.PerformStep(); //4

                }
            }

        
            workerThread.Abort();
    
            if (newSplashScreen != null)
            {
                newSplashScreen.Close();
            }


            // The result is true whatever happened above, so Form1_Load always calls BringToFront.
            return true;

        }


        protected override void OnClosing(CancelEventArgs e)
	    {
		    base.OnClosing (e);

	    }

        /// <summary>
        /// LoadIni must succeed first, because every later path is built from workingDirectory.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            this.Width = 785;
            this.Height = 533;

            this.fAspectRatio = (float)this.Height / this.Width;
            if (!LoadIni())
            {
                Close();
                return;
            }

            if (PopulateTreeView())
            {
                this.BringToFront();
            }
        }

        /// <summary>
        /// Paint, resize, resize end and splitter moves all invalidate the overlay control so it
        /// redraws the composed image at the new size.
        /// </summary>
        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            this.userControl11.Invalidate();
 
        }

        private void Form1_ResizeEnd(object sender, EventArgs e)
        {
            this.userControl11.Invalidate();
        }

        private void drawpanel_Paint(object sender, PaintEventArgs e)
        {
            if (this.backgroundImage == null)
            {
                return;
            }

            this.userControl11.Invalidate();
        }

        /// <summary>
        /// The node's Tag type decides the handler; door range and colour permutation nodes return
        /// early, while the room element and door handle checks all run and then fall through to
        /// the repaint at the end.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            TreeNode node = e.Node;

            DoorRange range = node.Tag as DoorRange;
            if (range != null)
            {
                TreeNode parentNode = node.Parent;
                // A door range node's parent text picks between the doors-only and the full range
                // handler.
                if (parentNode.Text.CompareTo("Door Only") == 0)
                {
                    this._doorRangeProcessing.ClickedOnDoorsOnlyNode(range);
                }
                else
                {
                    this._doorRangeProcessing.ClickedOnDoorRangeNode(range);
                }
                return;
            }

            TexturePermutation perm=node.Tag as TexturePermutation;
            if (perm!=null)
            {
                TreeNode parentNode = node.Parent;

                // Colour permutation nodes sit one level below a range node, so the grandparent's
                // text decides the handler.
                if (parentNode.Parent.Text.CompareTo("Door Only") != 0)
                {
                    this._doorRangeProcessing.ClickedOnColourNode(perm);
                }
                else
                {
                    this._doorRangeProcessing.ClickedOnDoorsOnlyColourNode(perm);          
                }
                return;
            }

            RoomElementMaterial material = node.Tag as RoomElementMaterial;
            if (material != null)
            {
                _roomElementsProcessing.ClickedOnRoomElementColour(material);
            }

            DoorHandleSet set = node.Tag as DoorHandleSet;
            if (set != null)
            {
                _doorHandleProcessing.ClickedOnDoorHandleNode(set);
            }

            DoorHandleColour col = node.Tag as DoorHandleColour;
            if (col != null)
            {
                _doorHandleProcessing.ClickedOnColourNode(col);
            }

            // Redraws the overlays after a handler has changed them.
            userControl11.Invalidate();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            this.userControl11.Invalidate();
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            this.userControl11.Invalidate();

        }

        private void closerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Nothing is copied when the control has no current bitmap.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap thisImage = userControl11.GetCurrentBitmap();
            if (thisImage != null)
            {
                Clipboard.SetImage(thisImage);
            }
        }

        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Bitmap thisImage = userControl11.GetCurrentBitmap();

            if (thisImage == null)
            {
                MessageBox.Show("Could not extract bitmap size from existing overlays");
                return;

            }

            // The file format is chosen from the extension of the typed name, not from the
            // selected filter.
            SaveFileDialog savefile = new SaveFileDialog();

            // set filters - this can be done in properties as well
            savefile.Filter = "Bitmap Files (*.bmp) | *.bmp; |Jpeg Files (*.JPEG, *JPG) | *.jpeg; *.jpg |PNG Files (*.png) | *.png; |TIFF Files (*.tiff) | *.tiff; |Enhanced Metafiles (*emf) | *.emf; |Icons (*.icon) | *.icon; |EXIF (*.exif) | *.exif |All files (*.*) | *.*";
            savefile.FilterIndex = 0;
            savefile.DefaultExt = "bmp";
            savefile.Title = "Save Image";
            if (savefile.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            
            // Lowercasing lets ".JPG" match ".jpg"; for example "room.PNG" gives ".png" and saves
            // as PNG, while ".txt" shows the message below and saves nothing.
            string extension = Path.GetExtension(savefile.FileName).ToLower();
            ImageFormat saveFormat = null;

            try
            {
                if (extension.CompareTo(".jpg") == 0)
                {
                    saveFormat = ImageFormat.Jpeg;
                }
                else if (extension.CompareTo(".bmp") == 0)
                {
                    saveFormat = ImageFormat.Bmp;
                }
                else if (extension.CompareTo(".gif") == 0)
                {
                    saveFormat = ImageFormat.Gif;
                }
                else if (extension.CompareTo(".jpeg") == 0)
                {
                    saveFormat = ImageFormat.Jpeg;
                }
                else if (extension.CompareTo(".png") == 0)
                {
                    saveFormat = ImageFormat.Png;
                }
                else if (extension.CompareTo(".tiff") == 0)
                {
                    saveFormat = ImageFormat.Tiff;
                }
                else if (extension.CompareTo(".emf") == 0)
                {
                    saveFormat = ImageFormat.Emf;
                }
                else if (extension.CompareTo(".icon") == 0)
                {
                    saveFormat = ImageFormat.Icon;
                }
                else if (extension.CompareTo(".exif") == 0)
                {
                    saveFormat = ImageFormat.Exif;
                }
                else
                {
                    MessageBox.Show("Could not Save " + savefile.FileName + " because the extension could not be recognised");
                    return;
                }

                // Any exception from Save is caught and reported, and the method returns.
                thisImage.Save(savefile.FileName, saveFormat);
            }
            catch
            {
                MessageBox.Show("Could not Save " + savefile.FileName);
                return;
            }

        
        }
        }

}
