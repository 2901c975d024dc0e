/*
 * Keeps one project, an MRFData object held in _appdata, made of ordered layers that each hold an
 * ordered list of permutations. The project is shown in two grids: layerViews lists the layers,
 * and permutationGridView lists the permutations of the layer whose name is stored in
 * currentLayer. Menu and button handlers change _appdata and then rebuild the grids through
 * UpdateLayerBox or PopulatePermutations. Projects come from a package definition, from chroma-key
 * XML exports, or from a binary .ars file, and are saved back to binary. Create Deployment
 * disables the form and runs CreateDeploymentVoid on a worker thread. That method checks every
 * image and calls CreateDeployment twice, once at full size and once at the small size; each call
 * runs ExtractChroma and ExtractMask for every enabled permutation and writes the layer and
 * oven-group JSON files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using System.IO;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Xml;
using System.Threading;
using System.Net.FtpClient;

namespace briteLix
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Name of the layer selected in layerViews, set by layerViews_SelectionChanged and kept
        /// current when a layer is renamed. Most permutation handlers resolve the layer from this
        /// name through GetLayer, so a null or stale name makes that lookup return null.
        /// </summary>
        public string currentLayer;
        /// <summary>
        /// Path of the .ars project last saved or loaded. Save writes straight to it when it is
        /// set. ImportChromaKeyMaterials resolves thumbnail paths against its folder, and
        /// CreateDeployment records a deployment only when it is non-empty.
        /// </summary>
        public string _filename;
        /// <summary>
        /// Read only by CreateDeployment: when it and _filename are both set, a deployment entry is
        /// appended to the XML document at this path.
        /// </summary>
        public string _xmlfilename;
        public string _chromaFilename;
        /// <summary>
        /// Resync refuses to run while this is null, because it is the ChromaKeyMaterials file that
        /// Resync re-imports from scratch.
        /// </summary>
        public string _chromaKeysFilename;
        /// <summary>
        /// Deployment name taken from QueryNameDialog; CreateDeploymentVoid joins it onto the
        /// deployments path to form the destination folder.
        /// </summary>
        public String m_name;
        public Viewpoints deployedViewpoints;
        /// <summary>
        /// Set to this in the constructor, so calls made through it, as in
        /// buttonRemovePermutation_Click, act on this same form.
        /// </summary>
        public MainForm mainForm;
        //this data is serialized out when we save out the configurator file, basically storing all the info we need to 
        //create a deployment.
        public MRFData _appdata = new MRFData();

        //width that we scale the deployment to, when rendering the small deployment
        public float _smallwidth = 480;
        /// <summary>
        /// Command-line arguments exactly as passed to the constructor, which has already copied
        /// the useful ones into _appdata.
        /// </summary>
        public string[] _args;
        /// <summary>
        /// Marks the project as having unsaved changes. MainForm_FormClosing checks m_bChanged to
        /// decide whether to offer a save, and the title bar gets a trailing asterisk as a visible
        /// cue.
        /// </summary>
        public void DeploymentChanged()
        {
            _appdata.m_bChanged = true;
            this.Text = "My Room Styler Setup *";
        }
        /// <summary>
        /// Called after a successful save: it clears the unsaved flag so closing no longer prompts,
        /// and puts the saved file name in the title.
        /// </summary>
        public void ClearChanged()
        {
            _appdata.m_bChanged = false;
            this.Text = "My Room Styler Setup : " + _filename;
        }

        /// <summary>
        /// Builds the sub-items of the New menu from the Package elements of the layer packages XML
        /// in the executable's folder. Each item keeps the package ID in its Tag, and
        /// basicLayersToolStripMenuItem_Click later reads the file again and finds the package by
        /// that ID. A missing file makes the XPathDocument constructor throw, and because this runs
        /// from the form's constructor, the form fails to build.
        /// </summary>
        public void InsertPackagesIntoMenu()
        {
            // CodeBase is a file URI rather than a plain path. Converting it through Uri.LocalPath
            // gives a normal local path, so GetDirectoryName yields the folder that holds the
            // executable.
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            string exeFolder = System.IO.Path.GetDirectoryName(new Uri(codeBase).LocalPath);
            string packagesFile = System.IO.Path.Combine(exeFolder, "ZenbeRelRoomStyler/LayerPackages.xml");
            System.Xml.XPath.XPathDocument mrfDataDoc = new System.Xml.XPath.XPathDocument(packagesFile);

            //Create a browser            
            System.Xml.XPath.XPathNavigator nav = mrfDataDoc.CreateNavigator();
            //Get the various items from the XML file
            System.Xml.XPath.XPathNodeIterator iter = nav.Select("/Packages/Package");
            while (iter.MoveNext())
            {
                string pkg = iter.Current.GetAttribute("Name", "");
                string id = iter.Current.GetAttribute("ID", "");
                ToolStripMenuItem packageMenuItem = new ToolStripMenuItem(pkg);
                // The ID stored in Tag is the only link from the menu item back to its Package
                // element; the click handler compares it with Equals against each element's ID
                // attribute.
                packageMenuItem.Tag = id;
                packageMenuItem.Text = pkg;
                // Every package item shares one click handler, which tells packages apart only
                // through the Tag set above.
                packageMenuItem.Click += new System.EventHandler(basicLayersToolStripMenuItem_Click);
                newToolStripMenuItem.DropDownItems.Add(packageMenuItem);
            }
        }
        /// <summary>
        /// Reads the command-line arguments by position: 0 is a work folder whose "deployments"
        /// subfolder becomes the deployments path, 1 is the email notifications GUID, 2 is the
        /// redirect URL and 3 is the email address. Each one is guarded by a Length check, so
        /// passing fewer arguments leaves the later fields at their MRFData defaults.
        /// </summary>
        public MainForm(string[] args)
        {
            // Must come first, because InsertPackagesIntoMenu adds items to newToolStripMenuItem,
            // which is created here.
            InitializeComponent();            
            mainForm = this;
            _args = args;
            InsertPackagesIntoMenu();
            if (args.Length > 0)
            {
                string workFolder = args[0];
                // For example, a work folder of C:\work gives a deployments path of
                // C:\work\deployments.
                _appdata.m_deploymentsPath = Path.Combine(workFolder, "deployments");
                try
                {
                    // CreateDirectory does nothing when the folder already exists. If it fails,
                    // the path is still kept and only a message is shown.
                    System.IO.Directory.CreateDirectory(_appdata.m_deploymentsPath);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Could not create the deployments directory " + _appdata.m_deploymentsPath + "(" + e.Message + ")");
                }
            }

            if (args.Length > 1)
            {
                _appdata.m_EmailNotificationsGUID = args[1];
            }

            //third arg is the redirect URL for the email
            if (args.Length > 2)
            {
                _appdata.m_RedirectURL = args[2];
            }

            //fourth arg is the email address for the email
            if (args.Length > 3)
            {
                _appdata.m_EmailAddress = args[3];
            }
        }

        /// <summary>
        /// LayerForm receives both the form and the project data. It runs modally, so any layer it
        /// adds is in _appdata once ShowDialog returns.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            LayerForm form = new LayerForm(this, _appdata);
            form.ShowDialog(this);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            // Takes the first selected row. The button is enabled only after a layer selection,
            // and SelectedRows[0] throws when nothing is selected.
            DataGridViewRow selectedRow = layerViews.SelectedRows[0];

            // Grid row indexes equal positions in _appdata.layers because UpdateLayerBox adds rows
            // in list order; removing from both at the same index keeps them aligned.
            _appdata.layers.RemoveAt(selectedRow.Index);
            layerViews.Rows.RemoveAt(selectedRow.Index);
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The button that opens this dialog is hidden in the designer, so this handler only
            // runs if that button is made visible.
            addChromaDialog d = new addChromaDialog(_appdata);
            d.ShowDialog();
        }

        private void buttonAddPerm_Click(object sender, EventArgs e)
        {
            // A null permutation argument opens PermutationForm to create a new permutation in the
            // current layer.
            PermutationForm d = new PermutationForm(this, _appdata, GetLayer(_appdata, currentLayer), null);
            DialogResult result = d.ShowDialog();
            if (result == DialogResult.Cancel)
                return;

            //assign permutations after the form has been closed as the index will potentially have changed
            Layer layer = GetLayer(_appdata, currentLayer);
            if (layer != null)
            {
                PopulatePermutations(layer._layerName);
            }

            //select the new permutation
            permutationGridView.Rows[permutationGridView.Rows.Count - 1].Selected = true;
            permutationGridView.FirstDisplayedScrollingRowIndex = permutationGridView.Rows.Count - 1;
        }

        /// <summary>
        /// Rebuilds every layer row from _appdata.layers in list order, with the columns visible,
        /// name, permutation count and z-index; all but the first are strings. The handler is then
        /// called by hand so that currentLayer and the permutation grid follow whichever row is
        /// selected after the rebuild.
        /// </summary>
        public void UpdateLayerBox()
        {
            layerViews.Rows.Clear();
            foreach (Layer l in _appdata.layers)
            {
                object[] rows = new object[] { l.bEnabled, l._layerName, l.permutations.Count.ToString(), l._zIndex.ToString() };
                layerViews.Rows.Add(rows);
            }
            // Drops any cell edit that was in progress, so a half-typed value is not committed
            // against a row that has just been replaced.
            layerViews.CancelEdit();
            layerViews_SelectionChanged(layerViews, EventArgs.Empty);
        }

        private void buttonRemovePermutation_Click(object sender, EventArgs e)
        {
            // Asks for confirmation before touching anything; any answer other than Yes leaves the
            // layer unchanged.
            DialogResult result = MessageBox.Show("Are you sure you want to delete these permutation(s)?", "Delete", MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
                return;

            Layer l = GetLayer(_appdata, currentLayer);
            if (l == null)
            {
                MessageBox.Show("Please select a layer and a permutation");
                return;
            }

            // Permutations are collected first and removed afterwards, so the grid row indexes
            // used in the lookups still match list positions while the loop runs.
            List<Permutation> toDelete = new List<Permutation>();
            int i = 0;
            for (i = 0; i < permutationGridView.SelectedRows.Count; i++)
            {
                // Row index is used as the list position; this holds because PopulatePermutations
                // adds one row per permutation in list order.
                Permutation p = l.GetPermutation(permutationGridView.SelectedRows[i].Index);
                if (p == null)
                {
                    MessageBox.Show("Could not find permutation " + permName);
                }
                else
                {
                    toDelete.Add(p);
                }
            }

            // Removes by reference, so the right object goes even if another permutation in the
            // layer has the same name.
            foreach (Permutation p in toDelete)
            {
                l.permutations.Remove(p);
            }

            //now change the count on the layer
            foreach (DataGridViewRow row in layerViews.Rows)
            {
                DataGridViewCellCollection layerRow = row.Cells;
                DataGridViewCell name = layerRow[1];
                DataGridViewCell count = layerRow[2];

                string tmpLayerName = name.Value as string;
                if (tmpLayerName == l._layerName)
                {
                    //get the count, decrement it and update grid
                    string countText = count.Value as string;
                    // The count cell holds the string written by UpdateLayerBox. It is lowered by
                    // one, which matches the single row that the designer's MultiSelect=false
                    // allows to be selected.
                    int permutationCount = int.Parse(countText);
                    permutationCount--;
                    count.Value = permutationCount.ToString();
                }
            }
            // Rebuilds the permutation rows, then marks the project as changed so closing will
            // offer a save.
            mainForm.PopulatePermutations(l._layerName);
            mainForm.DeploymentChanged();
        }


        /// <summary>
        /// Linear search that returns the first layer whose name matches exactly. With duplicate
        /// names the earlier layer always wins, and null is returned when nothing matches.
        /// </summary>
        public Layer GetLayer(MRFData data, string name)
        {
            foreach (Layer l in data.layers)
            {
                if (l._layerName == name)
                    return l;
            }
            return null;
        }
        /// <summary>
        /// Returns null only when there are no layers at all; an index out of range on a non-empty
        /// list makes the List indexer throw.
        /// </summary>
        public Layer GetLayer(MRFData data, int layerIndex)
        {
            if (data.layers.Count > 0)
            {
                return data.layers[layerIndex];
            }
            return null;
        }

        /// <summary>
        /// First makes sure the layer has a default permutation, then rebuilds the grid rows, then
        /// restores the remembered selection. Default priority: an existing default; else an
        /// enabled permutation named "Default"; else the first enabled one. For example, with [A
        /// disabled, B enabled, Default disabled] and no default set, B becomes the default. If no
        /// permutation is enabled, none becomes the default.
        /// </summary>
        private void PopulatePermutations(string name)
        {
            Layer l = GetLayer(_appdata, name);

            if (l == null)
            {
                return;
            }
            //check if any permutation has been set as default, if not, make the default enabled one the default, as it will crash otherwise
            bool defaultFound = false;
            foreach (Permutation p in l.permutations)
            {
                if (p._bDefault)
                {
                    defaultFound = true;
                    break;
                }
            }
            if (l.permutations.Count > 0 && defaultFound == false)
            {
                bool enabledDefaultFound = false;

                //first check that there is actually an enabled default, if not we'll make the first one the default
                foreach (Permutation p in l.permutations)
                {
                    if (p._bEnabled && p.Name == "Default")
                    {
                        p._bDefault = true;
                        enabledDefaultFound = true;
                        break;
                    }
                }
                if (enabledDefaultFound == false)
                {
                    //find the first enabled option and make that the default
                    foreach (Permutation p in l.permutations)
                    {
                        if (p._bEnabled)
                        {
                            p._bDefault = true;
                            break;
                        }
                    }
                }
            }

            // Each row shows the name plus status suffixes: "(Omit from deployment)" for a
            // disabled permutation, and otherwise "(Default)" and/or "(Hidden)", which can both
            // appear.
            permutationGridView.Rows.Clear();
            foreach (Permutation p in l.permutations)
            {
                string nameValue = p.Name;
                if (p._bEnabled == false)
                {
                    nameValue += " (Omit from deployment)";
                }
                else
                {
                    if (p._bDefault)
                    {
                        nameValue += " (Default)";
                    }
                    if (p._bHideFromMenu)
                    {
                        nameValue += " (Hidden)";
                    }
                }

                // The Visible column is the inverse of _bHideFromMenu. It holds the strings "True"
                // or "False", not bool values.
                string[] row = new string[] { p._bHideFromMenu ? "False" : "True", nameValue };
                permutationGridView.Rows.Add(row);

                // Rows are marked writable one by one, but the designer sets EditMode to
                // EditProgrammatically, so cells change only through code.
                permutationGridView.Rows[permutationGridView.Rows.Count - 1].ReadOnly = false;
                permutationGridView.Rows[permutationGridView.Rows.Count - 1].Frozen = false;
            }

            // -1 means no permutation is remembered. Otherwise the stored index is clamped to the
            // last row, for example 5 becomes 2 when only 3 rows remain. An empty grid resets it
            // to -1.
            if (l._currentPerm != -1)
            {
                permutationGridView.ClearSelection();
                if (permutationGridView.Rows.Count > 0)
                {
                    if (l._currentPerm > permutationGridView.Rows.Count - 1)
                    {
                        l._currentPerm = permutationGridView.Rows.Count - 1;
                    }
                    permutationGridView.Rows[l._currentPerm].Selected = true;
                    permutationGridView.FirstDisplayedScrollingRowIndex = l._currentPerm;
                }
                else
                {
                    l._currentPerm = -1;
                }
            }

        }

        private void layerViews_SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes also fire while rows are being cleared, with nothing selected;
            // returning here leaves currentLayer and the buttons as they were.
            if (layerViews.SelectedRows.Count == 0)
            {
                return;
            }

            //make buttons enabled
            buttonAddPerm.Enabled = true;

            DataGridViewRow selectedRow = layerViews.SelectedRows[0];
            // Column 1 holds the layer name; it is the key for every later lookup.
            string nameValue = selectedRow.Cells[1].Value as string;

            // PopulatePermutations takes the name as an argument, so it does not need currentLayer
            // to have been updated first.
            PopulatePermutations(nameValue);
            currentLayer = nameValue;

            moveUpButton.Enabled = true;
            moveDownButton.Enabled = true;
            buttonAdd.Enabled = true;
            buttonRemove.Enabled = true;
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Directory.CreateDirectory already tolerates an existing folder; the Exists check only
        /// skips the call.
        /// </summary>
        public void EnsurePath(string path)
        {
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
        }
        /// <summary>
        /// Starts an empty project but carries over the deployments path, the email GUID and the
        /// redirect URL. The email address and the FTP settings are not carried over, so they
        /// return to MRFData defaults.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            string tmpDepsPath = "";
            string tmpRedirect = "";
            string tmpEmailGUID = "";
            if (_appdata != null)
            {
                tmpDepsPath = _appdata.m_deploymentsPath;
                tmpRedirect = _appdata.m_RedirectURL;
                tmpEmailGUID = _appdata.m_EmailNotificationsGUID;
            }


            _appdata = new MRFData();
            _appdata.m_deploymentsPath = tmpDepsPath;
            _appdata.m_EmailNotificationsGUID = tmpEmailGUID;
            _appdata.m_RedirectURL = tmpRedirect;

            // Cleared explicitly because UpdateLayerBox finds no selected row in an empty layer
            // grid and so never repopulates the permutation grid.
            permutationGridView.Rows.Clear();
            UpdateLayerBox();
            this.Text = "ZenbeRel Room Styler Setup";
        }

        /// <summary>
        /// Returns false only when the file is missing, and in that case the list is not touched.
        /// Otherwise it replaces data.chromaColourList with one entry for each ChromaColour
        /// element. An empty or non-numeric colour attribute makes Convert.ToInt32 throw a
        /// FormatException.
        /// </summary>
        public bool LoadChromaKeysXML(MRFData data, string path)
        {
            if (!System.IO.File.Exists(path))
            {
                return false;
            }

            XPathDocument mrfDataDoc = new XPathDocument(path);
            XPathNavigator nav = mrfDataDoc.CreateNavigator();
            XPathNodeIterator iter = nav.Select("/ChromaKeyDefinitions/ChromaKeys/ChromaColour");


            // The list is cleared only after the file has been confirmed to exist, so a wrong path
            // keeps the earlier colours.
            data.chromaColourList.Clear();
            while (iter.MoveNext())
            {
                string itemname = iter.Current.GetAttribute("RoomElement", "");
                int r = Convert.ToInt32(iter.Current.GetAttribute("ChromaKeyRed", ""));
                int g = Convert.ToInt32(iter.Current.GetAttribute("ChromaKeyGreen", ""));
                int b = Convert.ToInt32(iter.Current.GetAttribute("ChromaKeyBlue", ""));

                data.AddChromaColour(r, g, b, itemname);
            }

            return true;
        }

        /// <summary>
        /// Merges colours by name into the target project. A colour with a new name is added, and a
        /// colour whose components differ is overwritten in place. DeploymentChanged is called only
        /// when one of these changes happens, so merging an identical file leaves the unsaved flag
        /// untouched.
        /// </summary>
        public void MergeChromaKeysXML(MRFData loadedData, MRFData mergeintoData)
        {
            foreach (briteLix.ChromaColour cc in loadedData.chromaColourList)
            {
                briteLix.ChromaColour match = mergeintoData.GetChromaColourByName(cc.name);
                if (match == null)
                {
                    DeploymentChanged();
                    //need to add it
                    mergeintoData.AddChromaColour(cc.Red, cc.Green, cc.Blue, cc.name);
                }
                else
                {
                    if (match.Red != cc.Red || match.Green != cc.Green || match.Blue != cc.Blue || match.name != cc.name)
                    {
                        DeploymentChanged();
                        match.Red = cc.Red;
                        match.Green = cc.Green;
                        match.Blue = cc.Blue;
                        match.name = cc.name;
                    }
                }
            }
        }

        private void importChromaKeysxmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog's own filter limits the choice to XML or all files.
            DialogResult result = chromakeysFileDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }
            // The file is read into a temporary MRFData so that the project's colours are merged
            // rather than replaced, which a direct LoadChromaKeysXML into _appdata would do.
            MRFData tempData = new MRFData();
            foreach (string name in chromakeysFileDialog.FileNames)
            {
                LoadChromaKeysXML(tempData, chromakeysFileDialog.FileName);
                MergeChromaKeysXML(tempData, _appdata);
            }
        }

        /// <summary>
        /// Returns the position of the first colour whose name matches exactly, or -1. Layers and
        /// permutations store this position as their chroma colour index.
        /// </summary>
        public int FindChromaColour(MRFData mrfData, string name)
        {
            int ctr = 0;
            foreach (briteLix.ChromaColour cc in mrfData.chromaColourList)
            {
                if (cc.name == name)
                {
                    return ctr;
                }
                ctr++;
            }

            return -1;
        }

        /// <summary>
        /// Builds one "Handles" layer with z-index 11 from each DoorHandleMaterialPermutations
        /// element. The bitmap and chroma attributes are joined onto the given folder, and the
        /// thumbnail path is the fixed text "Handle". When SynchronizeChromaKeysXML later runs
        /// LegacySetZIndex, the z-index becomes 14.
        /// </summary>
        public void ImportHandles(MRFData mrfData, string path, string handlesXML)
        {
            XPathDocument mrfDataDoc = new XPathDocument(handlesXML);
            XPathNavigator navHandles = mrfDataDoc.CreateNavigator();
            XPathNodeIterator iterHandles = navHandles.Select("/DoorHandleChromaToMaterialMapping/DoorHandleMaterialPermutations");
            Layer newLayer = new Layer("Handles", mrfData.GetChromaColourIndexByName("Handles"), 11);

            while (iterHandles.MoveNext())
            {
                string bitmapName = iterHandles.Current.GetAttribute("BitmapName", "");
                string chroma = iterHandles.Current.GetAttribute("MatchingChroma", "");
                string permutationName = iterHandles.Current.GetAttribute("Name", "");

                Permutation newPermutation = new Permutation(newLayer, permutationName);
                newPermutation.ThumbnailPath = "Handle";
                newPermutation.PermPath = path + "\\" + bitmapName;
                newPermutation.ChromaPath = path + "\\" + chroma;
                // The permutation's colour index comes from FindChromaColour, while the layer's
                // comes from GetChromaColourIndexByName; both look up the name "Handles" in the
                // same list.
                newPermutation.ChromaColourIndex = FindChromaColour(mrfData, "Handles");
                newLayer.AddPermutation(newPermutation);
            }
            mrfData.AddLayer(newLayer);
        }

        /// <summary>
        /// Sets each layer's z-index from its name: Background 0 (and disabled), Wall, Ceiling and
        /// Floor 2, WallTile 4, Carcass 6, Worktop, Plinth and Cornice 8, Oven 10, Doors 12,
        /// Handles 14. Any other name gets 0. It works on _appdata.layers only, not on a project
        /// that is being imported.
        /// </summary>
        private void LegacySetZIndex()
        {
            foreach (Layer l in _appdata.layers)
            {
                //could cache this value, but not going to bother as only used on legacy files
                int zindex = 0;
                switch (l._layerName)
                {
                    case "Background":
                        zindex = 0;
                        // The background is still written into deployments, because
                        // CreateDeployment skips disabled permutations but not disabled layers;
                        // this flag only reaches the JSON "enabled" field.
                        l.bEnabled = false;
                        break;
                    case "Wall":
                        zindex = 2;
                        break;
                    case "Ceiling":
                        zindex = 2;
                        break;
                    case "Floor":
                        zindex = 2;
                        break;
                    case "WallTile":
                        zindex = 4;
                        break;
                    case "Carcass":
                        zindex = 6;
                        break;
                    case "Worktop":
                        zindex = 8;
                        break;
                    case "Plinth":
                        zindex = 8;
                        break;
                    case "Cornice":
                        zindex = 8;
                        break;
                    case "Oven":
                        zindex = 10;
                        break;
                    case "Doors":
                        zindex = 12;
                        break;
                    case "Handles":
                        zindex = 14;
                        break;
                    default:
                        break;
                }

                l._zIndex = zindex;
            }
        }
        /// <summary>
        /// Clears the current project in place, through MRFData.Reset, while keeping the same
        /// _appdata object.
        /// </summary>
        public void ClearAll()
        {
            _appdata.Reset();
        }
        //imports all ChromaKeyMaterials.xml style materials
        public void ImportChromaKeyMaterials(MRFData mrfData, string filename)
        {
            string dirPath = Path.GetDirectoryName(filename);

            // Thumbnails are resolved against the folder of the current project file. When no
            // project file is set, GetDirectoryName(null) returns null and the export's own folder
            // is used instead.
            string returnDirPath = Path.GetDirectoryName(_filename);
            if(returnDirPath ==null) returnDirPath = Path.GetDirectoryName(filename);
            // On success this also replaces mrfData's colour list, which the lookups by element
            // name below rely on.
            bool loadXMLSuccess = LoadChromaKeysXML(mrfData, dirPath + "\\ChromaKeys.xml");
            if (!loadXMLSuccess)
            {
                MessageBox.Show("Could not load " + dirPath + "\\ChromaKeys.xml");
                return;

            }

            // Runs on the current project's layers, not on mrfData, so layers imported here keep
            // the z-indexes given below unless LegacySetZIndex runs again later.
            LegacySetZIndex();


            XPathDocument mrfDataDoc = new XPathDocument(filename);
            XPathNavigator nav = mrfDataDoc.CreateNavigator();
            XPathNodeIterator iterFirstLineChroma = nav.Select("/ChromaMaterialsExport/MaterialsExport");
            // The Chroma attribute of the first MaterialsExport element is the fallback chroma
            // image for constants that have no RenderedChromaIndex of their own.
            iterFirstLineChroma.MoveNext();
            string globalChromaPath = iterFirstLineChroma.Current.GetAttribute("Chroma", "");
            // Every child element of MaterialsExport is selected. Each one is later treated as a
            // layer and named after the element.
            XPathNodeIterator iterElements = nav.Select("/ChromaMaterialsExport/MaterialsExport/*"); //get elements
            List<string> renderedConstantList = new List<string>();
            List<string> renderedChromaList = new List<string>();
            List<DoorElement> doorLayerList = new List<DoorElement>();

            XPathNodeIterator iterOven = nav.Select("/ChromaMaterialsExport/MaterialsExport/Oven/Groups/Group");
            if (iterOven != null)
            {
                while (iterOven.MoveNext())
                {
                    OvenGroup grp = new OvenGroup();
                    // Each Group becomes an OvenGroup. A values attribute of "3,5,7" adds 3, 5 and
                    // 7 in that order. An empty or non-numeric entry makes int.Parse throw and
                    // stops the import.
                    grp.id = int.Parse(iterOven.Current.GetAttribute("index", ""));
                    grp.name = iterOven.Current.GetAttribute("name", "");
                    string sOvenData = iterOven.Current.GetAttribute("values", "");
                    string[] sOvenDataArray = sOvenData.Split(new char[] { ',' });
                    foreach (string s in sOvenDataArray)
                    {
                        grp.AddOvenGroup(int.Parse(s));
                    }
                    mrfData.ovenGroups.Add(grp);
                }
            }
            //add a background layer quickly, don't bother with the rest of the layers, as will use the same info later to create them
            #region Create Background Layer
            //rendered constants
            XPathNodeIterator iterRC = nav.Select("/ChromaMaterialsExport/RenderedConstants/RenderedConstant");
            string path;
            // The position in these lists is the index that the RenderedConstantIndex and
            // RenderedChromaIndex attributes refer to: the third RenderedConstant element is index
            // 2. Each path is joined onto the export folder.
            while (iterRC.MoveNext())
            {
                path = iterRC.Current.GetAttribute("RenderedImagePath", "");
                renderedConstantList.Add(dirPath + "\\" + path);
            }

            //rendered chromas
            XPathNodeIterator iterRChroma = nav.Select("/ChromaMaterialsExport/RenderedChromas/RenderedChroma");

            while (iterRChroma.MoveNext())
            {
                path = iterRChroma.Current.GetAttribute("RenderedImagePath", "");
                renderedChromaList.Add(dirPath + "\\" + path);
            }

            //add background layer
            Layer newBackground = new Layer("Background", -1, 0);
            Permutation backgroundPermutation = new Permutation(newBackground, "Background");
            backgroundPermutation.PermPath = dirPath + "\\Renderings\\RoomElements\\OriginalImage.jpeg";
            backgroundPermutation.ChromaPath = "";
            backgroundPermutation.ThumbnailPath = "";
            // Preloaded permutations are written with "preload":"True" in the layer JSON.
            backgroundPermutation._preload = true;
            newBackground.AddPermutation(backgroundPermutation);
            mrfData.layers.Add(newBackground);


            #endregion
            //create doors layer
            #region Create Door Layer
            int ctr = 0;
            // Each DoorRange becomes a door entry whose list position matches the DoorRangeIndex
            // used by materials. The running counter keeps names apart, for example "Maker -
            // Oak-0" and "Maker - Oak-1".
            XPathNodeIterator doorRanges = nav.Select("/ChromaMaterialsExport/DoorRanges/DoorRange");
            while (doorRanges.MoveNext())
            {
                string thumbnailPath = doorRanges.Current.GetAttribute("ThumbnailPath", "");
                string manufacturerName = doorRanges.Current.GetAttribute("ManufacturerName", "");
                string rangeName = doorRanges.Current.GetAttribute("RangeName", "");
                int chromaIndex = System.Convert.ToInt32(doorRanges.Current.GetAttribute("RenderedChromaIndex", ""));
                int constantIndex = System.Convert.ToInt32(doorRanges.Current.GetAttribute("RenderedConstantIndex", ""));

                DoorElement de;
                // Indexes outside the lists built above make the List indexer throw and stop the
                // import.
                de._chromaPath = renderedChromaList[chromaIndex];
                de._permPath = renderedConstantList[constantIndex];
                // Thumbnail paths are relative to the project folder, and forward slashes are
                // turned into backslashes.
                de._thumbnailPath = returnDirPath + "\\" + thumbnailPath;
                de._thumbnailPath = de._thumbnailPath.Replace('/', '\\');
                de._name = manufacturerName + " - " + rangeName + '-' + ctr;

                doorLayerList.Add(de);
                ctr++;

                //use chroma and constant to get door image
            }

            // The layer colour comes from the current project first. Only when the project has no
            // "Doors" colour does it fall back to the position in the imported list. The z-index
            // is 10.
            Layer newDoorLayer = new Layer("Doors", _appdata.GetChromaColourIndexByName("Doors"), 10);
            int chromaIndexDoor = FindChromaColour(mrfData, "Doors");
            if (newDoorLayer._chromaIndex == -1)
                newDoorLayer._chromaIndex = chromaIndexDoor;

            foreach (DoorElement d in doorLayerList)
            {
                Permutation p = new Permutation(newDoorLayer, d._name);
                p.PermPath = d._permPath;
                p.ChromaPath = d._chromaPath;
                p.ThumbnailPath = d._thumbnailPath;
                // Door permutations always take their colour index from the imported list, even
                // when the layer took it from the current project.
                p.ChromaColourIndex = chromaIndexDoor;
                p._preload = true;
                newDoorLayer.AddPermutation(p);
            }

            mrfData.AddLayer(newDoorLayer);

            #endregion
            //go through the rest of the layers
            #region Create new Layer
            int layerZ = 0;

            while (iterElements.MoveNext())
            {

                // The element name is both the layer name and the key used to look up the layer's
                // chroma colour.
                string elementName = iterElements.Current.Name;
                // the layer keeps the project's colour; a colour new to the project takes its place in the imported keys
                int layerChromaIndex = _appdata.GetChromaColourIndexByName(elementName);
                if (layerChromaIndex == -1)
                    layerChromaIndex = mrfData.GetChromaColourIndexByName(elementName);

                // A colour index that is -1 in both lists is stored as 0. The z-index starts at 0
                // for every layer made here, because layerZ never changes.
                Layer newLayer = new Layer(elementName, layerChromaIndex == -1 ? 0 : layerChromaIndex, layerZ);

                //get rendered constants/chromas
                XPathNodeIterator iterRenderedConstant = iterElements.Clone();
                XPathNodeIterator iterPermutations = iterElements.Clone();

                List<ConstantElement> constantElements = new List<ConstantElement>();

                // Goes from the element to its first child, then to the sibling named
                // ConstantMaterials, then to that element's first child. The do-while then visits
                // every following sibling, one constant each.
                iterRenderedConstant.Current.MoveToFirstChild();
                iterRenderedConstant.Current.MoveToNext("ConstantMaterials", "");
                iterRenderedConstant.Current.MoveToFirstChild();
                do
                {
                    int renderedChroma = -1;
                    string renderedConstantIndex = iterRenderedConstant.Current.GetAttribute("RenderedConstantIndex", "");
                    string renderedChromaIndex = iterRenderedConstant.Current.GetAttribute("RenderedChromaIndex", "");
                    if (renderedChromaIndex != "") //shouldn't be but just in case a version crops up with this attribute missing, it's fallback won't hurt anyway
                    {
                        renderedChroma = System.Convert.ToInt32(renderedChromaIndex);
                    }
                    string thumbnailPath = iterRenderedConstant.Current.GetAttribute("ThumbnailPath", "");
                    // Position within renderedConstantList; a missing attribute makes
                    // Convert.ToInt32 throw.
                    int ricIndex = System.Convert.ToInt32(renderedConstantIndex);

                    ConstantElement c;
                    c._thumbnailPath = thumbnailPath;
                    c._permPath = renderedConstantList[ricIndex];

                    if (renderedChroma != -1)
                    {
                        //where there are multiple chroma colours, there is no reliable way of linking
                        //the materials tag to the original chroma materials file except by guessing at the name
                        //or using the sequence of constants tag
                        c._chromaPath = renderedChromaList[renderedChroma];
                    }
                    else
                    {
                        // Constants without their own chroma use the global chroma image read from
                        // the first MaterialsExport element.
                        c._chromaPath = dirPath + "\\" + globalChromaPath;
                    }
                    constantElements.Add(c);
                }
                while (iterRenderedConstant.Current.MoveToNext());

                // The colour is looked up again in the imported list only. If it is missing, the
                // layer is dropped with a message and the loop moves on to the next element.
                layerChromaIndex = FindChromaColour(mrfData, elementName);
                if (layerChromaIndex == -1)
                {
                    MessageBox.Show("Could not find a chroma colour to match the " + elementName + " element.");
                    continue;
                }
                // Same navigation as for the constants, this time into the Materials element; each
                // child becomes one permutation.
                iterPermutations.Current.MoveToFirstChild();
                iterPermutations.Current.MoveToNext("Materials", "");
                iterPermutations.Current.MoveToFirstChild();
                do
                {
                    // ConstantEntryID is a position in constantElements, that is, the order of the
                    // ConstantMaterials children just read.
                    int constantIndex = System.Convert.ToInt32(iterPermutations.Current.GetAttribute("ConstantEntryID", ""));

                    int doorIndex = -1;
                    string doorName = iterPermutations.Current.GetAttribute("Name", "");
                    string doorRangeIndex = iterPermutations.Current.GetAttribute("DoorRangeIndex", "");

                    // A material linked to a door range takes the door permutation's name, so both
                    // permutations share a name. Its index is kept for the partner link below.
                    if (doorRangeIndex != null && doorRangeIndex != "")
                    {
                        doorIndex = System.Convert.ToInt32(doorRangeIndex);
                        doorName = doorLayerList[doorIndex]._name;
                    }

                    int genericIndex = -1;
                    // BaseUnitID is optional; without it GenericID is -1, which the layer JSON
                    // writes as "genericid":-1.
                    string genericIDIndex = iterPermutations.Current.GetAttribute("BaseUnitID", "");
                    if (genericIDIndex != "")
                    {
                        genericIndex = System.Convert.ToInt32(genericIDIndex);
                    }

                    // Thumbnail fallback order: the constant's own thumbnail, resolved against the
                    // project folder; otherwise the thumbnail of the linked door range; otherwise
                    // missing.jpg in the export folder.
                    string permThumbnailPath = constantElements[constantIndex]._thumbnailPath;
                    if (permThumbnailPath == "")
                    {
                        if (doorRangeIndex != "")
                        {
                            int drIndex = System.Convert.ToInt32(doorRangeIndex);
                            permThumbnailPath = doorLayerList[drIndex]._thumbnailPath;
                        }
                        else
                        {
                            permThumbnailPath = dirPath + "//missing.jpg";
                        }

                        //use the thumbnail from the corresponding door
                    }
                    else
                    {
                        permThumbnailPath = returnDirPath + "\\" + permThumbnailPath;
                        permThumbnailPath = permThumbnailPath.Replace('/', '\\');
                    }

                    Permutation newPermutation = new Permutation(newLayer, doorName);
                    newPermutation.ThumbnailPath = permThumbnailPath;
                    newPermutation.PermPath = constantElements[constantIndex]._permPath;
                    newPermutation.ChromaColourIndex = layerChromaIndex;
                    newPermutation.ChromaPath = constantElements[constantIndex]._chromaPath;
                    newPermutation.GenericID = genericIndex;
                    newPermutation._preload = true;
                    // Added straight to the list instead of through AddPermutation.
                    newLayer.permutations.Add(newPermutation);


                    //check for paired doors
                    if (doorIndex != -1)
                    {
                        // Finds the Doors layer built above in mrfData. The permutation position
                        // in that layer equals the DoorRange position, because the door
                        // permutations were added in that order.
                        Layer doorsLayer = GetLayer(mrfData, "Doors");
                        Permutation permDoor = doorsLayer.GetPermutation(doorIndex);
                        if (permDoor == null)
                        {
                            MessageBox.Show("Could not find door permutation");
                            // A missing door permutation ends the whole import here, so later
                            // material layers and the handles are not imported.
                            return;
                        }
                        PartnerPermutation pp = new PartnerPermutation();
                        pp._layer = newLayer;
                        pp._permutation = newPermutation;

                        // The door permutation records this material as a partner.
                        // CreateDeployment writes it into the door's "partners" JSON as this
                        // layer's name and this permutation's name.
                        permDoor.AddPartnerPermutation(pp);
                    }


                }

                while (iterPermutations.Current.MoveToNext());
                // A layer with zero or one permutation offers no choice, so it is disabled. The
                // layer is still added.
                if (newLayer.permutations.Count <= 1)
                {
                    newLayer.bEnabled = false; //turn off any layers with only one element
                }
                mrfData.AddLayer(newLayer);
            }

            #endregion

            //do the door handles
            #region Do Door Handles
            string xmlHandles = dirPath + "\\Renderings\\DoorHandles\\DoorHandleMaterialPermutations.xml";
            if (File.Exists(xmlHandles))
            {
                this.ImportHandles(mrfData, dirPath, xmlHandles);
            }

            #endregion

        }
        /// <summary>
        /// Imports the export into a temporary project and merges it into the current one by name.
        /// Colours are merged and then matched a second time, oven groups are replaced, unknown
        /// layers are appended, known layers get their settings overwritten, and permutations are
        /// matched by internal name. Matched permutations get their paths and data refreshed;
        /// unmatched ones are added at the end of the layer. Z-indexes are then reset by layer
        /// name, and the layer grid is rebuilt.
        /// </summary>
        public void SynchronizeChromaKeysXML(string chromaFileName)
        {
            //we do a mergeexisting approach, to load the file into a temp MRFDATA
            //then we import the valid entries
            MRFData tempData = new MRFData();
            string dirPath = Path.GetDirectoryName(chromaFileName);
            ImportChromaKeyMaterials(tempData, chromaFileName);

            //merge the chromakey into manual import merge list
            MergeChromaKeysXML(tempData, _appdata);
            foreach (briteLix.ChromaColour cc in tempData.chromaColourList)
            {
                briteLix.ChromaColour match = _appdata.GetChromaColourByName(cc.name);
                if (match == null)
                {
                    DeploymentChanged();
                    //need to add it
                    _appdata.AddChromaColour(cc.Red, cc.Green, cc.Blue, cc.name);
                }
                else
                {
                    match.Red = cc.Red;
                    match.Green = cc.Green;
                    match.Blue = cc.Blue;
                    match.name = cc.name;
                }
            }
            // Oven groups are replaced outright, not merged.
            _appdata.ovenGroups = tempData.ovenGroups;

            //import the layers
            List<Layer> toMerge = _appdata.layers;

            foreach (Layer importLayer in tempData.layers)
            {
                Layer runtimeLayer = GetLayer(_appdata, importLayer._layerName);
                if (runtimeLayer == null)
                {
                    toMerge.Add(importLayer);
                    continue;
                }
                List<Permutation> addEnd = new List<Permutation>();
                // Layer settings from the import win. LegacySetZIndex runs afterwards, so the
                // z-index of a known layer name is then reset once more from its name.
                runtimeLayer._layerName = importLayer._layerName;
                runtimeLayer._imagewidth = importLayer._imagewidth;
                runtimeLayer._imageheight = importLayer._imageheight;
                runtimeLayer._chromaIndex = importLayer._chromaIndex;
                runtimeLayer._zIndex = importLayer._zIndex;
                runtimeLayer.bEnabled = importLayer.bEnabled;

                foreach (Permutation importPermutation in importLayer.permutations)
                {
                    // Matching uses GetPermutationUsingInternalName with the imported name; a
                    // permutation that is not found is queued and appended later.
                    Permutation runtimePermutation = runtimeLayer.GetPermutationUsingInternalName(importPermutation.Name);
                    if (runtimePermutation == null)
                    {
                        //need to add it
                        addEnd.Add(importPermutation);
                    }
                    else
                    {
                        runtimePermutation.ChromaPath = importPermutation.ChromaPath;
                        runtimePermutation.ThumbnailPath = importPermutation.ThumbnailPath;
                        runtimePermutation.PermPath = importPermutation.PermPath;
                        // The permutation now refers to the imported layer object, whose
                        // _chromaIndex is the one ExtractChroma falls back to when the
                        // permutation's own index is -1.
                        runtimePermutation.Layer = importLayer;
                        runtimePermutation.GenericID = importPermutation.GenericID;
                        runtimePermutation.Name = importPermutation.Name;
                    }
                }
                // New permutations are appended after the loop, in import order, so existing
                // permutations keep their positions and their deployment folder numbers.
                runtimeLayer.permutations.AddRange(addEnd);
            }
            LegacySetZIndex();
            UpdateLayerBox();
        }
        private void importChromaKeyMaterialsxmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult result = chromakeysFileDialog.ShowDialog();
            if (result == DialogResult.Cancel)
                return;

            // Cancel is the only result that stops the import; any other result goes on with the
            // chosen file.
            SynchronizeChromaKeysXML(chromakeysFileDialog.FileName);
        }

        /// <summary>
        /// Searches the current layer for the first permutation with this exact name. The layer
        /// lookup is not checked, so an unresolved currentLayer throws a NullReferenceException
        /// instead of returning null.
        /// </summary>
        private Permutation GetPermutation(string name)
        {
            Layer l = GetLayer(_appdata, currentLayer);
            foreach (Permutation p in l.permutations)
            {
                if (p.Name == name)
                    return p;
            }
            return null;
        }
        /// <summary>
        /// Returns the permutation at this position in the current layer; an index outside the list
        /// makes the List indexer throw instead of returning null.
        /// </summary>
        private Permutation GetPermutation(int index)
        {
            Layer l = GetLayer(_appdata, currentLayer);
            return l.permutations[index];
        }

        private void permutationGridView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //edit the permutation

            if (permutationGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DataGridViewRow selectedRow = permutationGridView.SelectedRows[0];
            // The row index of the first selected row is used as the permutation's position, which
            // holds because rows follow list order.
            Permutation tmpPerm = GetPermutation(selectedRow.Cells[0].RowIndex);
            if (tmpPerm == null)
            {
                return;
            }
            PermutationForm form = new PermutationForm(this, _appdata, GetLayer(_appdata, currentLayer), tmpPerm);
            form.ShowDialog(this);
            // Rebuilt after the dialog closes so that changes to name, default, hidden or enabled
            // show in the row text.
            PopulatePermutations(currentLayer);
        }
        /// <summary>
        /// Builds one layer's JSON by string concatenation. Each enabled permutation gets thumbnail
        /// and image paths of the form layerIndex/position/file. Disabled permutations are left
        /// out, but iCtr still counts them, so the paths match the folders CreateDeployment
        /// creates. For example, with [A enabled, B disabled, C enabled] in layer 2, A points to
        /// 2/0/perm_0.png and C to 2/2/perm_2.png.
        /// </summary>
        public string GetLayerJSON(int layerIndex, Layer layer, string maskJSON, int width, int height)
        {
            string layerGlob = "{ \"enabled\":" + (layer.bEnabled ? 1 : 0) + ", \"maskdata\":[" + maskJSON + "], \"layername\":\"" + layer._layerName + "\", \"imagewidth\":" + width + ", \"imageheight\":" + height + ", \"zindex\":" + layer._zIndex + ", \"permutations\":[ ";
            int iCtr = 0;
            foreach (Permutation p in layer.permutations)
            {
                // The space after "[" matters: the Substring below removes the last character,
                // which is the trailing comma when there are partners and this space when there
                // are none, giving "[]".
                string layerPartners = "  \"partners\":[ ";
                foreach (PartnerPermutation pp in p._partners)
                {
                    layerPartners += "{\"layername\":\"" + pp._layer._layerName + "\", \"permname\":\"" + pp._permutation.Name + "\"},";
                }
                layerPartners = layerPartners.Substring(0, layerPartners.Length - 1);
                layerPartners += "]";

                if (p._bEnabled)
                {
                    // The preload, defaultperm and hide values are bool.ToString results written
                    // inside quotes, so they come out as "True" or "False" strings.
                    layerGlob += "{  \"name\" : \"" + p.Name + "\", \"preload\":\"" + p._preload + "\", \"defaultperm\":\"" + p._bDefault + "\", \"hide\":\"" + p._bHideFromMenu + "\", " + layerPartners + ",\"genericid\":" + p.GenericID + ",\"thumbnail\" : \"" + layerIndex + "/" + iCtr + "/" + Path.GetFileName(p.ThumbnailPath) + "\",\"image\" : \"" + layerIndex + "/" + iCtr + "/perm_" + iCtr + ".png\" },";
                }
                iCtr++;
            }
            // Drops the last permutation's comma, or the space after "[" when no permutation is
            // enabled, which leaves "[]".
            layerGlob = layerGlob.Substring(0, layerGlob.Length - 1) + "]";
            layerGlob += "}";
            return layerGlob;
        }
        /// <summary>
        /// Turns the chroma image into a run-length encoded mask JSON at the given size. A pixel is
        /// true when its R, G and B equal the permutation's colour. A run of two or more is written
        /// as "length, value," and a single pixel as just "value,". Each run is written only when
        /// the next run starts, so the final run is never written, and a fixed "X" closes the data
        /// array. For example, pixels F F F T T F give data [3, 0,2, 1, "X" ].
        /// </summary>
        public string ExtractMask(Permutation permutation, string outputPath, int jsonWidth, int jsonHeight)
        {
            System.Drawing.Bitmap inputDataImageChroma = new System.Drawing.Bitmap(permutation.ChromaPath);
            System.Drawing.Bitmap inputDataImagePerm = new System.Drawing.Bitmap(permutation.PermPath);

            System.Drawing.Bitmap outputDataImageChroma = inputDataImageChroma;
            System.Drawing.Bitmap outputDataImagePerm = inputDataImagePerm;

            // Both images are scaled to the JSON size when needed, and the originals are then
            // disposed. At the same size, the output variables point to the same bitmaps as the
            // inputs.
            if (outputDataImageChroma.Width != jsonWidth || outputDataImageChroma.Height != jsonHeight)
            {
                outputDataImageChroma = Scale(inputDataImageChroma, jsonWidth, jsonHeight);
                outputDataImagePerm = Scale(inputDataImagePerm, jsonWidth, jsonHeight);
                inputDataImageChroma.Dispose();
                inputDataImagePerm.Dispose();
            }

            // Uses the permutation's own colour index with no -1 fallback. In CreateDeployment,
            // ExtractChroma runs first and has already replaced a -1 with the layer's index.
            briteLix.ChromaColour colour = _appdata.chromaColourList[permutation.ChromaColourIndex];
            //lock the  bitmap into memory, for really really quick operations
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, outputDataImageChroma.Width, outputDataImageChroma.Height);
            System.Drawing.Imaging.BitmapData inputImageInfoChroma = outputDataImageChroma.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData inputImageInfoPerm = outputDataImagePerm.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            IntPtr ptr = inputImageInfoChroma.Scan0;
            // With Format32bppArgb each row is exactly four bytes per pixel, so the stride times
            // the height covers every pixel with no padding.
            int bytes = inputImageInfoChroma.Stride * inputImageInfoChroma.Height;
            byte[] argbValuesChroma = new byte[bytes];
            System.Runtime.InteropServices.Marshal.Copy(ptr, argbValuesChroma, 0, bytes);

            IntPtr ptr2 = inputImageInfoPerm.Scan0;
            int bytes2 = inputImageInfoPerm.Stride * inputImageInfoPerm.Height;
            byte[] argbValuesPerm = new byte[bytes2];
            System.Runtime.InteropServices.Marshal.Copy(ptr2, argbValuesPerm, 0, bytes2);

            int iCtr = 0;
            int w = outputDataImageChroma.Width;
            int h = outputDataImageChroma.Height;

            // The mask is indexed by byte offset and only every fourth slot is used. The reading
            // loop below steps by four from 0, so the two loops stay aligned.
            bool[] boolMask = new bool[bytes];
            int step = 4; //one pixel of B, G, R, A bytes
            int lastIndex = 2; //begin on R colour

            int red = colour.Red, green = colour.Green, blue = colour.Blue;
            while (lastIndex < bytes)
            {
                //go through chroma, work out if it's of right colour
                if (argbValuesChroma[lastIndex] == red && argbValuesChroma[lastIndex - 1] == green && argbValuesChroma[lastIndex - 2] == blue)
                {
                    boolMask[iCtr] = (argbValuesChroma[lastIndex] == red && argbValuesChroma[lastIndex - 1] == green && argbValuesChroma[lastIndex - 2] == blue);
                }
                else
                {
                    boolMask[iCtr] = false;
                }
                lastIndex += step;
                iCtr += step;
            }

            // Width and height are the requested size, which is also the size the images were
            // scaled to above.
            string GlobalOutputBuffer = "{ \"width\": " + jsonWidth + ", \"height\" : " + jsonHeight + ", \"data\": [";


            int trueSeqLength = 0, falseSeqLength = 0;
            bool bLastRead = false;

            for (int ctr = 0; ctr < bytes; ctr += step)
            {
                // Example with a leading match: when the very first pixel is true, falseSeqLength
                // is still 0, so a lone "0," is written before the true run begins.
                if (boolMask[ctr])
                {
                    //this value is true
                    if (bLastRead)
                    {
                        trueSeqLength++;
                    }
                    else
                    {
                        if (falseSeqLength >= 2)
                        {
                            GlobalOutputBuffer += falseSeqLength + ", 0,";
                        }
                        else
                        {
                            GlobalOutputBuffer += "0,";
                        }
                        falseSeqLength = 0;
                        trueSeqLength++;

                        bLastRead = true;
                    }
                }
                else
                {
                    if (!bLastRead)
                    {
                        falseSeqLength++;
                    }
                    else
                    {
                        if (trueSeqLength >= 2)
                        {
                            GlobalOutputBuffer += trueSeqLength + ", 1,";
                        }
                        else
                        {
                            GlobalOutputBuffer += "1,";
                        }
                        trueSeqLength = 0;
                        falseSeqLength++;
                        bLastRead = false;
                    }
                }
            }

            // Both bitmaps are unlocked and disposed here; the permutation image was only locked,
            // never read.
            outputDataImageChroma.UnlockBits(inputImageInfoChroma);
            outputDataImagePerm.UnlockBits(inputImageInfoPerm);

            outputDataImageChroma.Dispose();
            outputDataImagePerm.Dispose();

            // The "X" entry closes the array after the trailing comma left by the last written
            // run.
            GlobalOutputBuffer += " \"X\" ]}";
            return GlobalOutputBuffer;
        }



        /// <summary>
        /// Draws the whole source into a new bitmap of the requested size using high-quality
        /// interpolation. The caller owns both bitmaps and must dispose the source itself.
        /// </summary>
        public System.Drawing.Bitmap Scale(System.Drawing.Bitmap bitmapToBeScaled, int newWidth, int newHeight)
        {
            System.Drawing.Bitmap newBitmap = new System.Drawing.Bitmap(newWidth, newHeight);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newBitmap))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
                g.DrawImage(bitmapToBeScaled, new System.Drawing.Rectangle(0, 0, newWidth, newHeight));
            }
            return newBitmap;
        }
        /// <summary>
        /// Writes a PNG the size of the source images. Where the chroma pixel matches the
        /// permutation's colour, the output has the permutation pixel at full alpha; elsewhere it
        /// is fully transparent. For example, a matching pixel over a permutation pixel of
        /// (10,20,30) becomes (10,20,30,255). Returns false only when the two source images differ
        /// in size.
        /// </summary>
        public bool ExtractChroma(Permutation permutation, string outputPath)
        {


            System.Drawing.Bitmap inputDataImageChroma = new System.Drawing.Bitmap(permutation.ChromaPath);
            System.Drawing.Bitmap inputDataImagePerm = new System.Drawing.Bitmap(permutation.PermPath);
            // A -1 colour index is replaced by the layer's index, and the new value stays in the
            // permutation afterwards.
            if(permutation.ChromaColourIndex == -1)
            {
                permutation.ChromaColourIndex = permutation.Layer._chromaIndex;
            }
            briteLix.ChromaColour colour = _appdata.chromaColourList[permutation.ChromaColourIndex];

            System.Drawing.Bitmap outputDataImageChroma = null;
            System.Drawing.Bitmap outputDataImagePerm = null;
            if (inputDataImageChroma.Width != inputDataImagePerm.Width || inputDataImageChroma.Height != inputDataImagePerm.Height)
            {
                // This runs on the deployment worker thread, so the progress bar is reset through
                // Invoke on the UI thread before the error is reported.
                progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = 0; }));
                MessageBox.Show("FATAL ERROR - Chroma and Constant images size mismatch. Layer: " + permutation.Layer._layerName + " and Permutation: " + permutation.Name);
                inputDataImageChroma.Dispose();
                inputDataImagePerm.Dispose();
                return false;
            }
            {
                // New blank bitmaps the size of the sources. Every pixel is overwritten in the
                // loop below, so their starting content does not matter.
                outputDataImageChroma = new System.Drawing.Bitmap(inputDataImageChroma.Width, inputDataImageChroma.Height);
                outputDataImagePerm = new System.Drawing.Bitmap(inputDataImageChroma.Width, inputDataImageChroma.Height);
            }


            //lock the  bitmap into memory, for really really quick operations
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, inputDataImageChroma.Width, inputDataImageChroma.Height);
            System.Drawing.Imaging.BitmapData inputImageInfoChroma = inputDataImageChroma.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData inputImageInfoPerm = inputDataImagePerm.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData outputImageInfoChroma = outputDataImageChroma.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData outputImageInfoPerm = outputDataImagePerm.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            IntPtr ptr = inputImageInfoChroma.Scan0;
            int bytes = inputImageInfoChroma.Stride * inputImageInfoChroma.Height;
            byte[] argbValuesChroma = new byte[bytes];
            System.Runtime.InteropServices.Marshal.Copy(ptr, argbValuesChroma, 0, bytes);

            IntPtr ptr2 = inputImageInfoPerm.Scan0;
            int bytes2 = inputImageInfoPerm.Stride * inputImageInfoPerm.Height;
            byte[] argbValuesPerm = new byte[bytes2];
            System.Runtime.InteropServices.Marshal.Copy(ptr2, argbValuesPerm, 0, bytes2);

            IntPtr output1 = outputImageInfoChroma.Scan0;
            int output1bytes = outputImageInfoChroma.Stride * outputImageInfoChroma.Height;
            byte[] argbValuesChromaOutput = new byte[output1bytes];
            // The output bytes are copied out first so that the buffer has the output bitmap's
            // exact stride and length before the loop fills it.
            System.Runtime.InteropServices.Marshal.Copy(output1, argbValuesChromaOutput, 0, output1bytes);

            IntPtr output2 = outputImageInfoPerm.Scan0;
            int output2bytes = outputImageInfoPerm.Stride * outputImageInfoPerm.Height;
            byte[] argbValuesPermOutput = new byte[output2bytes];
            System.Runtime.InteropServices.Marshal.Copy(output2, argbValuesPermOutput, 0, output2bytes);


            bool[] boolData2 = new bool[output1bytes];
            int step = 4; //one pixel of B, G, R, A bytes
            int lastIndex = 2; //begin on R colour

            int red = colour.Red, green = colour.Green, blue = colour.Blue;
            while (lastIndex < bytes)
            {
                //go through chroma, work out if it's of right colour
                if (argbValuesChroma[lastIndex] == red && argbValuesChroma[lastIndex - 1] == green && argbValuesChroma[lastIndex - 2] == blue)
                {
                    // A matching pixel takes the permutation's B, G and R bytes; the alpha byte
                    // sits one position above R.
                    argbValuesChromaOutput[lastIndex] = argbValuesPerm[lastIndex];
                    argbValuesChromaOutput[lastIndex - 1] = argbValuesPerm[lastIndex - 1];
                    argbValuesChromaOutput[lastIndex - 2] = argbValuesPerm[lastIndex - 2];
                    argbValuesChromaOutput[lastIndex + 1] = 255;

                    argbValuesPermOutput[lastIndex] = 255;
                    argbValuesPermOutput[lastIndex - 1] = 0;
                    argbValuesPermOutput[lastIndex - 2] = 0;
                    argbValuesPermOutput[lastIndex + 1] = 128;


                    boolData2[lastIndex - 2] = (argbValuesChroma[lastIndex] == red && argbValuesChroma[lastIndex - 1] == green && argbValuesChroma[lastIndex - 2] == blue);
                }
                else
                {
                    argbValuesChromaOutput[lastIndex] = 0;
                    argbValuesChromaOutput[lastIndex - 1] = 0;
                    argbValuesChromaOutput[lastIndex - 2] = 0;
                    argbValuesChromaOutput[lastIndex + 1] = 0;


                    argbValuesPermOutput[lastIndex] = 0;
                    argbValuesPermOutput[lastIndex - 1] = 0;
                    argbValuesPermOutput[lastIndex - 2] = 0;
                    argbValuesPermOutput[lastIndex + 1] = 0;

                    boolData2[lastIndex - 2] = false;
                }
                lastIndex += step;
            }

            // Bytes are copied back before UnlockBits, and the bitmap must be unlocked before Save
            // can write it.
            System.Runtime.InteropServices.Marshal.Copy(argbValuesChromaOutput, 0, output1, output1bytes);
            outputDataImageChroma.UnlockBits(outputImageInfoChroma);
            outputDataImageChroma.Save(outputPath, System.Drawing.Imaging.ImageFormat.Png);

            System.Runtime.InteropServices.Marshal.Copy(argbValuesPermOutput, 0, output2, output2bytes);
            outputDataImagePerm.UnlockBits(outputImageInfoPerm);

            // The inputs stay locked until the output is saved; they are unlocked only now, just
            // before disposal.
            inputDataImageChroma.UnlockBits(inputImageInfoChroma);
            inputDataImagePerm.UnlockBits(inputImageInfoPerm);
            inputDataImageChroma.Dispose();
            inputDataImagePerm.Dispose();
            outputDataImageChroma.Dispose();
            outputDataImagePerm.Dispose();

            return true;
        }
        /// <summary>
        /// Writes one object per project colour with the keys Name, Red, g and b, then drops the
        /// last comma before closing the array.
        /// </summary>
        public string GetColoursJSON()
        {
            string GlobColourString = " \"colours\":[";
            foreach (briteLix.ChromaColour cc in _appdata.chromaColourList)
            {
                GlobColourString += "{ \"Name\":\"" + cc.name + "\", \"Red\":" + cc.Red + ", \"g\":" + cc.Green + ", \"b\":" + cc.Blue + " },";
            }
            GlobColourString = GlobColourString.Substring(0, GlobColourString.Length - 1);
            GlobColourString += "] ";
            return GlobColourString;
        }
        /// <summary>
        /// Writes ovengroups.JSON into the given folder, overwriting any existing file. A group
        /// with id 1, name "A" and values 3 and 5 becomes { "id":1, "name":"A", "data":[3,5]},.
        /// With no groups at all, the final Remove drops the space after "[" and leaves "[] }".
        /// </summary>
        public void WriteOvenGroupsJSON(string path)
        {
            string ovenGroupsBuffer = "{ \"ovengroups\":[ ";
            foreach (OvenGroup grp in _appdata.ovenGroups)
            {
                ovenGroupsBuffer += "{ \"id\":" + grp.id + ", \"name\":\"" + grp.name + "\", \"data\":[";

                foreach (int i in grp.ovenGroup)
                {
                    ovenGroupsBuffer += "" + i + ",";
                }
                // Removes the comma after the last value of this group.
                ovenGroupsBuffer = ovenGroupsBuffer.Remove(ovenGroupsBuffer.Length - 1);
                ovenGroupsBuffer += "]},";
            }
            ovenGroupsBuffer = ovenGroupsBuffer.Remove(ovenGroupsBuffer.Length - 1);
            ovenGroupsBuffer += "] }";

            StreamWriter sw = new StreamWriter(path + "\\ovengroups.JSON");
            sw.WriteLine(ovenGroupsBuffer);
            sw.Close();
        }

        /// <summary>
        /// Copies every file in a folder and, when asked, its subfolders recursively.
        /// FileInfo.CopyTo with overwrite set to false throws if a file of the same name already
        /// exists in the destination.
        /// </summary>
        private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }
        /// <summary>
        /// Writes a complete deployment into a folder derived from packagename. Layer i goes to
        /// subfolder i, and permutation j of it goes to i\j. Images, masks and thumbnails are
        /// produced there, then layers.json and ovengroups.JSON. Returns false after showing a
        /// message on any failure. It runs on the worker thread, so every progress bar change goes
        /// through Invoke.
        /// </summary>
        public bool CreateDeployment(int width, int height, string packagename, string suffix)
        {
            //File name modifications
            string savePath = packagename;
            string path = Path.GetDirectoryName(savePath);
            // Example: a packagename of C:\deps\Kitchen gives C:\deps\Kitchen\mrfdata, or
            // C:\deps\Kitchen\mrfdata_small when the suffix is "_small".
            path = path + "\\" + Path.GetFileNameWithoutExtension(savePath);
            path = path + "\\mrfdata" + suffix;
            //Make new deployment folder here

            try
            {
                System.IO.Directory.CreateDirectory(path);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message.ToString());
                return false;
            }
            //Create subdirs

            int layerCount = 0;
            //Create folder structure
            foreach (Layer l in _appdata.layers)
            {
                // One folder per layer, numbered by list position, which matches the layerIndex
                // that GetLayerJSON writes into image paths.
                System.IO.Directory.CreateDirectory(path + "\\" + layerCount + "");
                layerCount++;
            }

            string GlobalOutputBuffer = "{ \"layers\": [";

            //count for the progress bar
            int count = _appdata.layers.Count;
            progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Maximum = _appdata.layers.Count; }));
            try
            {
                int layerIndex = 0;                
                {
                    foreach (Layer l in _appdata.layers)
                    {
                        progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Text = l._layerName; }));
                        int permCounter = 0;
                        string maskText = "";
                        foreach (Permutation p in l.permutations)
                        {
                            // Disabled permutations still advance the counter, so folder numbers
                            // stay equal to list positions and to the iCtr used in GetLayerJSON.
                            if (p._bEnabled == false)
                            {
                                permCounter++;
                                continue;
                            }
                            string permPath = path + "\\" + layerIndex + "\\" + permCounter;
                            string maskOutput = layerIndex + "\\" + permCounter;
                            if (!System.IO.Directory.Exists(permPath))
                            {
                                System.IO.Directory.CreateDirectory(permPath);
                            }

                            string maskJSONData = permPath + "\\perm_" + permCounter + "-mask.JSON";

                            // An empty ChromaPath, as on the background, means the permutation
                            // image is used as it is; otherwise it is cut out by chroma colour.
                            if (p.ChromaPath != "")
                            {
                                string outputDataImageName = (permPath + "\\perm_" + permCounter + ".png").Replace('\\', Path.DirectorySeparatorChar);
                                if (!System.IO.File.Exists(p.PermPath))
                                {
                                    MessageBox.Show("In layer " + l._layerName + ", " + p.PermPath + " does not exist");
                                    return false;
                                }
                                if (!System.IO.File.Exists(p.ChromaPath))
                                {
                                    MessageBox.Show("In layer " + l._layerName + ", " + p.ChromaPath + " does not exist");
                                    return false;
                                }

                                // A -1 index is refused here, before ExtractChroma could fall back
                                // to the layer's colour index.
                                if (p.ChromaColourIndex == -1)
                                {
                                    MessageBox.Show("Chroma Colour Index = -1");
                                    return false;
                                }
                                
                                bool success = ExtractChroma(p, outputDataImageName);
                                if (!success) return false;

                                // The PNG just written is reopened to check its size.
                                // Image.FromFile keeps the file locked, so it is disposed before
                                // the scaled copy is saved over the same path.
                                System.Drawing.Bitmap jpegImage = System.Drawing.Image.FromFile(outputDataImageName) as System.Drawing.Bitmap;
                                if (jpegImage.Width != width || jpegImage.Height != height)
                                {
                                    System.Drawing.Bitmap tempPNG = Scale(jpegImage, width, height);
                                    jpegImage.Dispose();
                                    tempPNG.Save(outputDataImageName, System.Drawing.Imaging.ImageFormat.Png);
                                    tempPNG.Dispose();
                                }
                                else
                                {
                                    jpegImage.Dispose();
                                }

                                // ExtractMask reads the source images again and scales them to the
                                // target size, so the mask always has the final dimensions. Each
                                // mask is followed by a comma that is trimmed after the loop.
                                maskText += ExtractMask(p, maskJSONData, width, height) + ",";
                            }
                            else
                            {
                                // Any exception while loading, scaling or saving is reported as a
                                // missing file and ends the deployment.
                                try
                                {
                                    System.Drawing.Bitmap jpegImage = System.Drawing.Image.FromFile(p.PermPath) as System.Drawing.Bitmap;
                                    if (jpegImage.Width != width || jpegImage.Height != height)
                                    {
                                        System.Drawing.Bitmap tempPNG = Scale(jpegImage, width, height);
                                        tempPNG.Save((path + "\\" + layerIndex + "\\" + permCounter + "\\perm_" + permCounter + ".png").Replace('\\', Path.DirectorySeparatorChar), System.Drawing.Imaging.ImageFormat.Png);
                                        tempPNG.Dispose();
                                    }
                                    else
                                    {
                                        jpegImage.Save((path + "\\" + layerIndex + "\\" + permCounter + "\\perm_" + permCounter + ".png").Replace('\\', Path.DirectorySeparatorChar), System.Drawing.Imaging.ImageFormat.Png);
                                    }
                                    jpegImage.Dispose();
                                }
                                catch (System.Exception)
                                {
                                    MessageBox.Show("Error:" + p.PermPath + " does not exist");
                                    return false;                                    
                                }
                            }

                            //raw thumbnail copying - does not need to change the values at all (as it's saved in the JSON)
                            //some keys that aren't present (like OG data) will crash this thumbnail bit, so need to either check them all in advance or condition all of them.

                            p.ThumbnailPath = p.ThumbnailPath.Replace('/', '\\');
                            if (System.IO.File.Exists(p.ThumbnailPath))
                            {
                                string oldPath = p.ThumbnailPath;
                                string newPath = permPath + "\\" + System.IO.Path.GetFileName(p.ThumbnailPath);
                                // File.Copy without overwrite throws when the target already
                                // exists; the outer catch turns that into a message and a false
                                // result.
                                System.IO.File.Copy(oldPath, newPath);
                            }

                            permCounter++;
                        }
                        //pump out the JSON mask data
                        int maskLength = maskText.Length;
                        // Removes the comma after the last mask; a layer without masks passes an
                        // empty string.
                        if (maskLength > 0)
                        {
                            maskText = maskText.Substring(0, maskLength - 1);
                        }

                        GlobalOutputBuffer += GetLayerJSON(layerIndex, l, maskText, width, height);

                        GlobalOutputBuffer += ",";

                        progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = layerIndex; }));
                        layerIndex++;
                    }
                }

                progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = count; }));
                // CreateDeploymentVoid refuses an empty layer list, so a trailing comma is always
                // there to drop.
                GlobalOutputBuffer = GlobalOutputBuffer.Substring(0, GlobalOutputBuffer.Length - 1) + "]";
                GlobalOutputBuffer += "}";

                StreamWriter mySW = new StreamWriter(path + "\\layers.json");
                mySW.WriteLine(GlobalOutputBuffer);
                mySW.Close();

                WriteOvenGroupsJSON(path);

                // The deployment is recorded only when both the XML path and a non-empty project
                // file name are set. A deployment element stamped with the current time and
                // containing the parent of the mrfdata folder is appended under
                // /iChooseSetup/deployments, which is created if absent.
                if (_xmlfilename != null && _filename != null && _filename.Length > 0)
                {
                    string deploymentFileName = _xmlfilename;
                    string deploymentFilePath = Path.GetDirectoryName(deploymentFileName);
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        doc.Load(deploymentFileName);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                        return false;
                    }
                    XmlNode root = doc.SelectSingleNode("/iChooseSetup");
                    if (root != null)
                    {
                        XmlNode deployments = root.SelectSingleNode("deployments");
                        if (deployments == null)
                            deployments = root.AppendChild(doc.CreateElement("deployments"));
                        {
                            XmlNode deploymentNode = deployments.AppendChild(doc.CreateElement("deployment"));
                            if (deploymentNode != null)
                            {
                                XmlNode textNode = doc.CreateTextNode(Path.GetDirectoryName(path));
                                XmlAttribute attrActive = doc.CreateAttribute("on");
                                attrActive.Value = DateTime.Now.ToString();
                                deploymentNode.Attributes.Append(attrActive);
                                deploymentNode.AppendChild(textNode);
                            }
                        }
                    }
                    // Saved even when no iChooseSetup root was found; in that case the document is
                    // written back unchanged.
                    doc.Save(_xmlfilename);
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            // Reached only on success; failures return earlier and leave the bar where it was,
            // except the size mismatch inside ExtractChroma.
            progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = 0; }));
            return true;
        }

        /// <summary>
        /// Runs on a worker thread started by the Create Deployment menu. It checks the whole
        /// project, fills in missing defaults, picks the output sizes, writes the full and small
        /// deployments, and copies the HTML files. Every failed check shows a message and returns
        /// before anything is written.
        /// </summary>
        private void CreateDeploymentVoid()
        {
            int width = -1;
            int height = -1;
            if (_appdata != null && _appdata.layers.Count == 0)
            {
                MessageBox.Show("There are no layers to export");
                return;
            }
            foreach (Layer l in _appdata.layers)
            {
                // The size is taken from the first layer whose first permutation has an existing
                // chroma image. The background, with an empty ChromaPath, fails File.Exists and is
                // skipped.
                if (l.permutations.Count > 0 && System.IO.File.Exists(l.permutations[0].ChromaPath))
                {
                    System.Drawing.Bitmap jpegImage = System.Drawing.Image.FromFile(l.permutations[0].ChromaPath) as System.Drawing.Bitmap;
                    width = jpegImage.Width;
                    height = jpegImage.Height;
                    jpegImage.Dispose();
                    break;
                }
            }
            if (width == -1 || height == -1)
            {
                MessageBox.Show("Could not establish the image size, so cannot create deployment");
                return;
            }

            foreach (Layer l in _appdata.layers)
            {
                foreach (Permutation p in l.permutations)
                {
                    if (File.Exists(p.PermPath) == false)
                    {
                        MessageBox.Show("Layer " + l._layerName + " has got a permutation " + p.Name + " that links to a non-existing permutation bitmap: " + p.PermPath, "Deployment Cancelled");
                        return;
                    }

                    // The background is checked only for its permutation image; it has no chroma
                    // image or thumbnail to check.
                    if (l._layerName != "Background")
                    {
                        if (File.Exists(p.ChromaPath) == false)
                        {
                            MessageBox.Show("Layer " + l._layerName + " has got a permutation " + p.Name + " that links to a non-existing chroma bitmap: " + p.ChromaPath, "Deployment Cancelled");
                            return;
                        }

                        if (File.Exists(p.ThumbnailPath) == false)
                        {
                            // A missing thumbnail is only a warning: answering Yes carries on, and
                            // CreateDeployment then skips copying it.
                            if (MessageBox.Show("Layer " + l._layerName + " has got a permutation " + p.Name + " that links to a non-existing thumbnail: " + p.ThumbnailPath + ". Would you like to ignore it and continue?", "Deployment Warning",
                        MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }

                }
            }

            foreach (Layer l in _appdata.layers)
            {
                foreach (Permutation p in l.permutations)
                {
                    // Every chroma and permutation image must match the reference size exactly;
                    // one mismatch cancels the whole deployment.
                    if (p.ChromaPath.Length > 0 && File.Exists(p.ChromaPath))
                    {

                        System.Drawing.Bitmap jpegImage = System.Drawing.Image.FromFile(p.ChromaPath) as System.Drawing.Bitmap;
                        if (jpegImage.Width != width || jpegImage.Height != height)
                        {
                            MessageBox.Show("Warning: Layer " + l._layerName + " has a permutation (" + p.Name + ") with image dimensions " + jpegImage.Width + "X" + jpegImage.Height + ", but we are working with the dimensions " + width + "X" + height);
                            jpegImage.Dispose();
                            return;
                        }
                        jpegImage.Dispose();
                    }

                    if (File.Exists(p.PermPath))
                    {
                        System.Drawing.Bitmap jpegImage = System.Drawing.Image.FromFile(p.PermPath) as System.Drawing.Bitmap;
                        if (jpegImage.Width != width || jpegImage.Height != height)
                        {
                            MessageBox.Show("Warning: Layer " + l._layerName + " has a permutation (" + p.Name + ") with image dimensions " + jpegImage.Width + "X" + jpegImage.Height + ", but we are working with the dimensions " + width + "X" + height);
                            jpegImage.Dispose();
                            return;
                        }
                        jpegImage.Dispose();
                    }

                }
            }

            // Uses the same default rules as PopulatePermutations. This is needed because that
            // method only ran for layers that were shown in the grid.
            foreach (Layer l in _appdata.layers)
            {
                bool defaultDefined = false;
                foreach (Permutation p in l.permutations)
                {
                    if (p._bDefault)
                    {
                        defaultDefined = true;
                        break;
                    }
                }
                if (l.permutations.Count > 0 && defaultDefined == false)
                {
                    bool enabledDefaultFound = false;

                    //first check that there is actually an enabled default, if not we'll make the first one the default
                    foreach (Permutation p in l.permutations)
                    {
                        if (p._bEnabled && p.Name == "Default")
                        {
                            p._bDefault = true;
                            enabledDefaultFound = true;
                            break;
                        }
                    }
                    if (enabledDefaultFound == false)
                    {
                        //find the first enabled option and make that the default
                        foreach (Permutation p in l.permutations)
                        {
                            if (p._bEnabled)
                            {
                                p._bDefault = true;
                                break;
                            }
                        }
                    }
                }
            }

            //do the scaling filename updates
            float ratio = (float)height / (float)width;

            if (width > 1100)
            {
                width = 1000;
                height = (int)Math.Round((width * ratio));
            }

            // CreateDeployment treats this as a file name, so the output lands in
            // deploymentsPath\m_name\mrfdata and deploymentsPath\m_name\mrfdata_small.
            string destPath = System.IO.Path.Combine(_appdata.m_deploymentsPath, m_name);
            if (!CreateDeployment(width, height, destPath, ""))
                return;

            //create small deployment
            float swidth = _smallwidth;
            float sheight = _smallwidth * ratio;
            int iheight = (int)Math.Round(sheight);

            string suffix = "_small";
            // The small deployment is built only when the full one succeeded.
            if (!CreateDeployment((int)swidth, iheight, destPath, suffix))
                return;

            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase; //prefixed with file:\\\
            string exeFolder = Path.GetDirectoryName(new Uri(codeBase).LocalPath);
            // The HTML template folder sits in a subfolder of the executable's folder.
            string htmlFolder = Path.Combine(exeFolder, Path.Combine("ZenbeRelRoomStyler", "html"));
            bool folderexists = System.IO.Directory.Exists(htmlFolder);
            if (folderexists == false)
            {
                MessageBox.Show("The folder " + exeFolder + " does not exist therefore no html will be copied over");
                return;
            }

            {
                //Now copy over the .html files
                System.IO.DirectoryInfo dinfo = new System.IO.DirectoryInfo(htmlFolder);
                System.IO.FileInfo[] fileArray = dinfo.GetFiles();
                foreach (System.IO.FileInfo f in fileArray)
                {
                    string destFile = System.IO.Path.Combine(destPath, System.IO.Path.GetFileName(f.FullName));
                    try
                    {
                        //do a check on the email HTML file, which is a bit of a special case.
                        if (System.IO.Path.GetFileName(f.FullName) == "mrf.html" && _appdata.m_EmailNotificationsGUID != null && _appdata.m_EmailNotificationsGUID.Length > 0)
                        {
                            // The mrf.html template has its {mrsguid}, {redirecturl} and
                            // {emailaddress} placeholders replaced. A null redirect URL or email
                            // address makes String.Replace remove that placeholder. Without a GUID
                            // the file is copied unchanged.
                            string content = System.IO.File.ReadAllText(f.FullName);
                            content = content.Replace("{mrsguid}", _appdata.m_EmailNotificationsGUID);
                            content = content.Replace("{redirecturl}", _appdata.m_RedirectURL);
                            content = content.Replace("{emailaddress}", _appdata.m_EmailAddress);

                            System.IO.File.WriteAllText(destFile, content);
                        }
                        else
                        {
                            // File.Copy does not overwrite, so a file already in the destination
                            // raises an exception. The catch reports it and goes on to the next
                            // file.
                            System.IO.File.Copy(f.FullName, destFile);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Could not copy " + f.FullName + " to " + destFile + "(" + e.Message + ")");
                    }
                }
                // The folder reported is the deployment root that holds both mrfdata folders and
                // the HTML files.
                MessageBox.Show("Deployment Created at " + destPath);
            }

        }

        /// <summary>
        /// Makes sure a deployments folder is set, asking for one when needed, then asks for a
        /// deployment name and runs CreateDeploymentVoid on a new thread while the form is
        /// disabled.
        /// </summary>
        private void createDeploymentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_appdata.m_deploymentsPath == null || _appdata.m_deploymentsPath.Length == 0)
            {
                chooseDeploymentFolderDialog.Description = "Please set a deployments directory";
                if (chooseDeploymentFolderDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                _appdata.m_deploymentsPath = chooseDeploymentFolderDialog.SelectedPath;
            }
            QueryNameDialog dlg = new QueryNameDialog(_appdata.m_deploymentsPath);
            dlg.ShowDialog();
            // cancel is set to 1 by QueryNameDialog when the user backs out, so no thread is
            // started.
            if (dlg.cancel == 1)
            {
                return;
            }
            m_name = dlg.m_name;

            ThreadStart createDeploymentThread = new ThreadStart(CreateDeploymentVoid);
            // the deployment reads the project while it runs: no edits until it is done
            createDeploymentThread += delegate { BeginInvoke(new MethodInvoker(delegate { Enabled = true; })); };
            // ThreadStart is a multicast delegate, so the appended delegate runs on the worker
            // right after CreateDeploymentVoid returns, including its early returns, and
            // BeginInvoke hands the re-enable back to the UI thread.
            Thread t = new Thread(createDeploymentThread);
            // Disabled before Start, so the re-enable queued at the end of the thread cannot run
            // before it.
            Enabled = false;
            t.Start();
        }

        private void permutationGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            string name = dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string;

            Layer l = GetLayer(_appdata, currentLayer);
        }


        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Serialises the whole MRFData object graph with BinaryFormatter. FileMode.Create
        /// truncates any existing file.
        /// </summary>
        public void SaveBinary(string filename)
        {
            IFormatter formatter = new BinaryFormatter();
            Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
            formatter.Serialize(stream, _appdata);
            stream.Close();
       }
        /// <summary>
        /// Saves to the known project file, or asks for a path when there is none. Cancelling the
        /// dialog returns before ClearChanged, so the project still counts as changed.
        /// </summary>
        public void Save()
        {
            if (_filename != null && _filename.Length > 0)
            {
                SaveBinary(_filename);
                
            }
            else
            {
                SaveFileDialog savedialog = new SaveFileDialog();
                if(_appdata != null && !string.IsNullOrEmpty(_appdata.m_deploymentsPath))
                {
                    // The dialog opens in the parent of the deployments folder; for example,
                    // C:/work/deployments opens at C:\work.
                    savedialog.InitialDirectory = Path.GetDirectoryName(_appdata.m_deploymentsPath.Replace('/', '\\'));
                }
                savedialog.Filter = "ars files (*.ars)|*.ars|All files (*.*)|*.*";
                savedialog.FilterIndex = 0;

                if (savedialog.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                SaveBinary(savedialog.FileName);
                _filename = savedialog.FileName;
                
            }
            ClearChanged();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            try
            {
                dlg.Filter = "ars files (*.ars)|*.ars|All files (*.*)|*.*";
                dlg.FilterIndex = 0;                

            }
            catch (Exception ex)
            {
            }
            // Save As always asks for a path, even when a project file is already known, and the
            // new path becomes _filename.
            if (_appdata != null && !string.IsNullOrEmpty(_appdata.m_deploymentsPath))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(_appdata.m_deploymentsPath.Replace('/', '\\'));
            }
            if (dlg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            SaveBinary(dlg.FileName);
            _filename = dlg.FileName;
            ClearChanged();
        }

        /// <summary>
        /// Deserialises an .ars file through ArsFileBinder. _appdata is replaced only once
        /// deserialisation has finished, so a failed load keeps the old project. Image sizes on
        /// every layer are reset to -1 after loading. Any exception is shown and gives false.
        /// </summary>
        public bool LoadFile(string filename)
        {

            try
            {
                // FileMode.Open throws when the file does not exist; the catch below reports it.
                using (Stream openFileStream = System.IO.File.Open(filename, FileMode.Open))
                {
                    BinaryFormatter deserializer = new BinaryFormatter();
                    deserializer.Binder = new ArsFileBinder();
                    _appdata = (MRFData)deserializer.Deserialize(openFileStream);
                }
                // The grid is rebuilt before the sizes are reset; the grid does not show sizes, so
                // the order has no visible effect.
                UpdateLayerBox();
                foreach (Layer l in _appdata.layers)
                {
                    l._imageheight = -1;
                    l._imagewidth = -1;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading file (" + filename + "):" + ex.Message);
                return false;
            }
            return true;
        }

        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "ars files (*.ars)|*.ars|All files (*.*)|*.*";

            dlg.FilterIndex = 0;
            if (_appdata != null)
            {
                // A null deployments path is normalised to an empty string, so the Length check
                // below cannot throw.
                if (_appdata.m_deploymentsPath == null)
                {
                    _appdata.m_deploymentsPath = "";
                }
                if (_appdata.m_deploymentsPath.Length > 0)
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(_appdata.m_deploymentsPath.Replace('/', '\\'));
                }
            }

            if (dlg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // On failure LoadFile has already shown its own message, so a second message follows
            // here.
            if (LoadFile(dlg.FileName) == false)
            {
                MessageBox.Show("Could not load " + dlg.FileName);
                return;
            }
            // The title and _filename change only after a successful load.
            this.Text = "ZenbeRel Room Styler Setup : " + dlg.FileName;
            _filename = dlg.FileName;
        }

        private void openToolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void mergeChromaKeyToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Imports permutations from single-permutation XML files. For each Meta element, either a
        /// dialog picks the target layers, when the element has no Layer children, or each Layer
        /// child names its own target layer. Image file names are resolved against the folder of
        /// the XML file.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            dlg.FilterIndex = 0;
            if (_appdata != null)
            {
                if (_appdata.m_deploymentsPath == null)
                {
                    _appdata.m_deploymentsPath = "";
                }
                if (_appdata.m_deploymentsPath.Length > 0)
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(_appdata.m_deploymentsPath.Replace('/', '\\'));
                }
            }
            dlg.Multiselect = true;

            if (dlg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            foreach (string filename in dlg.FileNames)
            {
                string path = Path.GetDirectoryName(filename);

                XPathDocument mrfDataDoc = new XPathDocument(filename);

                //Create a browser            
                XPathNavigator nav = mrfDataDoc.CreateNavigator();
                XPathNodeIterator iter = nav.Select("/SinglePermutation/Meta");
                Layer selectedLayer = GetLayer(_appdata, currentLayer);

                bool bRefresh = false;
                while (iter.MoveNext())
                {
                    string permutationName = iter.Current.GetAttribute("Name", "");
                    string permutationPermFileName = iter.Current.GetAttribute("PermFilename", "");
                    string permutationChromaFileName = iter.Current.GetAttribute("ChromaFilename", "");

                    // The Layer children decide which of the two import styles applies.
                    XPathNodeIterator internalIter = iter.Current.Select("./Layer");
                    if (internalIter.Count == 0)
                    {
                        //apply legacy behaviour, just render this into the existing layers
                        SinglePermutationImport layerDialog = new SinglePermutationImport(_appdata);
                        layerDialog.ShowDialog();
                        // A null layer list from the dialog skips this Meta element without adding
                        // anything.
                        if (layerDialog.m_layerList != null)
                        {
                            foreach (Layer l in layerDialog.m_layerList)
                            {
                                Layer tempLayer = GetLayer(_appdata, l._layerName);
                                if (tempLayer != null)
                                {
                                    Permutation newPerm = new Permutation(selectedLayer, permutationName);

                                    newPerm.PermPath = path + System.IO.Path.DirectorySeparatorChar + permutationPermFileName;
                                    if (permutationChromaFileName.Length > 0)
                                    {
                                        newPerm.ChromaPath = path + System.IO.Path.DirectorySeparatorChar + permutationChromaFileName;
                                    }
                                    else
                                    {
                                        newPerm.ChromaPath = "";
                                    }
                                    newPerm.ChromaColourIndex = l._chromaIndex;
                                    l.AddPermutation(newPerm);
                                    bRefresh = true;
                                }
                                else
                                {
                                    MessageBox.Show("Could not find layer " + l._layerName + " (ignoring)");
                                }
                            }
                            // This style carries no thumbnail information, hence the reminder to
                            // set thumbnails.
                            MessageBox.Show("Please Note: Remember to set a thumbnail for each layer of this permutation");
                        }
                    }
                    else if (internalIter.Count > 0)
                    {
                        while (internalIter.MoveNext())
                        {
                            string layerName = internalIter.Current.GetAttribute("LayerName", "");
                            string permName = internalIter.Current.GetAttribute("Name", "");
                            string thumbnailName = internalIter.Current.GetAttribute("Thumbnail", "");

                            Layer tempLayer = GetLayer(_appdata, layerName);
                            if (tempLayer != null)
                            {
                                Permutation newPerm = new Permutation(selectedLayer, permName);
                                // PermFilename and ChromaFilename come from the Meta element and
                                // are shared by every Layer child; each child supplies only its
                                // own name and thumbnail.
                                newPerm.PermPath = path + System.IO.Path.DirectorySeparatorChar + permutationPermFileName;
                                if (permutationChromaFileName.Length > 0)
                                {
                                    newPerm.ChromaPath = path + System.IO.Path.DirectorySeparatorChar + permutationChromaFileName;
                                }
                                else
                                {
                                    newPerm.ChromaPath = "";
                                }
                                if (thumbnailName.Length > 0)
                                {
                                    newPerm.ThumbnailPath = path + System.IO.Path.DirectorySeparatorChar + thumbnailName;
                                }
                                else
                                {
                                    newPerm.ThumbnailPath = "";
                                }
                                // The colour index comes from the layer the permutation is added
                                // to.
                                newPerm.ChromaColourIndex = tempLayer._chromaIndex;

                                tempLayer.AddPermutation(newPerm);
                            }
                            else
                            {
                                // An unknown layer name is skipped with a message; other Layer
                                // children are still imported.
                                MessageBox.Show("Could not find layer " + layerName + " (ignoring)");
                            }
                        }

                        bRefresh = true;
                    }
                    else
                    {
                        Permutation newPerm = new Permutation(selectedLayer, permutationName);

                        newPerm.PermPath = path + System.IO.Path.DirectorySeparatorChar + permutationPermFileName;
                        newPerm.ChromaPath = path + System.IO.Path.DirectorySeparatorChar + permutationChromaFileName;
                        newPerm.ThumbnailPath = "Not Implemented";
                        newPerm.ChromaColourIndex = selectedLayer._chromaIndex;

                        selectedLayer.AddPermutation(newPerm);
                        bRefresh = true;
                    }
                }

                // The layer grid is rebuilt once per file so that the permutation counts are up to
                // date.
                if (bRefresh)
                {
                    UpdateLayerBox();
                }
            }
        }

        //prompt on file exit
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Asks only when there are unsaved changes. No closes without saving. Yes calls Save,
            // and even a cancelled save dialog still lets the form close, because e.Cancel is
            // never set.
            if (_appdata.m_bChanged)
            {
                DialogResult result = MessageBox.Show("There have been some changes, would you like to resave the final deployment?", "Save?", MessageBoxButtons.YesNo);
                if (result == DialogResult.No)
                {
                    return;
                }

                Save();
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Save();
        }
        /// <summary>
        /// Enables the remove and move buttons on any selection change; nothing shown here disables
        /// them again.
        /// </summary>
        private void permutationGridView_SelectionChanged(object sender, EventArgs e)
        {
            buttonRemovePermutation.Enabled = true;
            movepermUp.Enabled = true;
            movepermDown.Enabled = true;
        }

        /// <summary>
        /// Needs a registered ChromaKeyMaterials file. It deletes the current project file, starts
        /// an empty MRFData that does not keep the deployments path, and rebuilds the project from
        /// that export.
        /// </summary>
        private void Resync()
        {
            if (_chromaKeysFilename == null)
            {
                MessageBox.Show("There is currently no chroma key materials file name registered to sync with, please use \"Import\" ChromaKeyMaterials.xml");
                return;
            }

            if (_filename != null)
                System.IO.File.Delete(_filename);

            _appdata = new MRFData();
            permutationGridView.Rows.Clear();
            UpdateLayerBox();
            this.Text = "ZenbeRel Room Styler Setup";
            if (_chromaKeysFilename != null)
            {
                SynchronizeChromaKeysXML(_chromaKeysFilename);
            }
            else
            {
                MessageBox.Show("There is currently no chroma key materials file name registered to sync with, please use \"Import\" ChromaKeyMaterials.xml");

            }

        }
        private void resynchronizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only a Yes answer runs Resync.
            DialogResult result = MessageBox.Show("Resynchronizing is only intended for backwards compatibility and will cause any changes you have made to the previously synchronized permutations to be reverted back to the original batch render, are you sure you want resynchronize?", "Warning", MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
                return;
            this.Resync();
        }

        private void layerViews_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            // The checkbox edit is committed first so that the cell value read below is the new
            // state rather than the old one.
            dg.CommitEdit(DataGridViewDataErrorContexts.Commit);

            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                //layer enabled
                Layer l = GetLayer(_appdata, e.RowIndex);
                if (l == null)
                {
                    MessageBox.Show("Cannot find corresponding layer");
                    return;
                }
                // The cell may hold a bool from UpdateLayerBox or the designer's "true"/"false"
                // strings. Convert.ToString gives "True" or "true", and bool.Parse accepts either
                // case.
                string enabledText = Convert.ToString(dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                if (enabledText != null)
                {
                    l.bEnabled = bool.Parse(enabledText);
                }
            }
        }
        /// <summary>
        /// Renames are passed on to MRFData so that partner links stored on permutations keep
        /// pointing at the renamed layer.
        /// </summary>
        public void UpdatePartnerPermutations(string oldlayername, string newlayername)
        {
            _appdata.UpdatePartnerPermutationsOfNewLayerName(oldlayername, newlayername);
        }
        private void layerViews_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = sender as DataGridView;
            Layer l = GetLayer(_appdata, e.RowIndex);
            if (l == null)
            {
                return;
            }
            // Column 3 is the z-index: Convert.ToInt32 maps a null value to 0 and throws on
            // non-numeric text.
            if (e.ColumnIndex == 3)
            {
                l._zIndex = System.Convert.ToInt32(dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string);
            }
            else if (e.ColumnIndex == 1)
            {
                //check if this layer is used by any other layer as a partner permutation, if so, update it
                string oldlayername = l._layerName;
                // Column 1 is the name. The old name is kept so that partner links can be updated,
                // and currentLayer follows the new name so permutation handlers still find the
                // layer.
                l._layerName = dg.Rows[e.RowIndex].Cells[1].Value as string;
                this.UpdatePartnerPermutations(oldlayername, l._layerName);
                currentLayer = l._layerName;
            }
        }

        /// <summary>
        /// Remembers the clicked row in the layer's _currentPerm, so PopulatePermutations reselects
        /// it when the layer is shown again.
        /// </summary>
        private void permutationGridView_Click(object sender, EventArgs e)
        {
            //remember the selected permutation

            if (permutationGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DataGridViewRow selectedRow = permutationGridView.SelectedRows[0];
            Permutation tmpPerm = GetPermutation(selectedRow.Cells[0].RowIndex);
            if (tmpPerm == null)
            {
                return;
            }

            Layer l = GetLayer(_appdata, currentLayer);
            l._currentPerm = selectedRow.Cells[0].RowIndex;
        }

        private void moveUpButton_Click(object sender, EventArgs e)
        {
            if (layerViews.SelectedRows.Count == 0)
            {
                return;
            }
            // The loop only reads the first selected row; with full-row selection that is the row
            // being moved.
            int index = 0;
            for (int ctr = 0; ctr < layerViews.SelectedRows.Count; ctr++)
            {
                index = layerViews.SelectedRows[ctr].Index;
                break;
            }
            // Swaps the layer with the one above it in the list. List order sets the deployment
            // folder numbers; the z-index is left unchanged.
            if (index > 0)
            {
                Layer l = GetLayer(_appdata, index);
                if (l != null)
                {
                    Layer temp = _appdata.layers[index];
                    _appdata.layers.RemoveAt(index);
                    _appdata.layers.Insert(index - 1, temp);
                }
                // Rebuilding the grid resets the selection, so the moved row is selected again at
                // its new position.
                UpdateLayerBox();
                layerViews.ClearSelection();
                layerViews.Rows[index - 1].Selected = true;
            }
        }

        private void moveDownButton_Click(object sender, EventArgs e)
        {
            if (layerViews.SelectedRows.Count == 0)
            {
                return;
            }
            int index = 0;
            for (int ctr = 0; ctr < layerViews.SelectedRows.Count; ctr++)
            {
                index = layerViews.SelectedRows[ctr].Index;
                break;
            }
            // The last row cannot move down; the move swaps with the following layer and reselects
            // it.
            if (index < layerViews.Rows.Count - 1)
            {
                Layer l = GetLayer(_appdata, index);
                if (l != null)
                {
                    Layer temp = _appdata.layers[index];
                    _appdata.layers.RemoveAt(index);
                    _appdata.layers.Insert(index + 1, temp);
                }
                UpdateLayerBox();
                layerViews.ClearSelection();
                layerViews.Rows[index + 1].Selected = true;
            }
        }

        private void permutationGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }


        private void searchReplacePathsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchReplaceForm s = new SearchReplaceForm(_appdata);
            s.ShowDialog();
        }

        private void movepermUp_Click(object sender, EventArgs e)
        {
            if (permutationGridView.SelectedRows.Count == 0)
            {
                return;
            }
            int index = 0;
            for (int ctr = 0; ctr < permutationGridView.SelectedRows.Count; ctr++)
            {
                index = permutationGridView.SelectedRows[ctr].Index;
                break;
            }

            Layer l = GetLayer(_appdata, currentLayer);
            if (l == null)
            {
                MessageBox.Show("Please select a layer first");
                return;
            }

            // Row 0 cannot move up; otherwise the permutation swaps with the one above, which also
            // swaps their deployment folder numbers.
            if (index > 0)
            {
                Permutation p = l.GetPermutation(index);
                if (p != null)
                {
                    Permutation temp = p;
                    l.permutations.RemoveAt(index);
                    l.permutations.Insert(index - 1, temp);
                }
                PopulatePermutations(currentLayer);
                permutationGridView.ClearSelection();
                // PopulatePermutations restores the remembered row, so the selection is then
                // overridden to follow the moved permutation.
                permutationGridView.Rows[index - 1].Selected = true;
            }
        }

        private void movepermDown_Click(object sender, EventArgs e)
        {
            if (permutationGridView.SelectedRows.Count == 0)
            {
                return;
            }
            int index = 0;
            for (int ctr = 0; ctr < permutationGridView.SelectedRows.Count; ctr++)
            {
                index = permutationGridView.SelectedRows[ctr].Index;
                break;
            }
            // The last row cannot move down. The layer check happens only after the bounds check
            // here.
            if (index < permutationGridView.Rows.Count - 1)
            {
                Layer l = GetLayer(_appdata, currentLayer);
                if (l == null)
                {
                    MessageBox.Show("Please select a layer");
                    return;
                }

                Permutation temp = l.permutations[index];
                l.permutations.RemoveAt(index);
                l.permutations.Insert(index + 1, temp);
                PopulatePermutations(currentLayer);
                permutationGridView.ClearSelection();
                permutationGridView.Rows[index + 1].Selected = true;
            }
        }

        /// <summary>
        /// Null settings are passed to the dialog as empty strings. Whatever the dialog holds when
        /// it closes is copied back into the project unconditionally, along with the small
        /// deployment width.
        /// </summary>
        private void smallDeploymentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string emailAddress = _appdata.m_EmailAddress == null ? "" : _appdata.m_EmailAddress;
            string deploymentsPath = _appdata.m_deploymentsPath == null ? "" : _appdata.m_deploymentsPath;
            string guid = _appdata.m_EmailNotificationsGUID == null ? "" : _appdata.m_EmailNotificationsGUID;
            string redirect = _appdata.m_RedirectURL == null ? "" : _appdata.m_RedirectURL;
            settings s = new settings(deploymentsPath, guid, redirect, emailAddress, (int)_smallwidth);
            s.ShowDialog();
            _smallwidth = s._widthValue;

            _appdata.m_deploymentsPath = s.m_deploymentPath;
            _appdata.m_EmailNotificationsGUID = s.m_EmailNotifications;
            _appdata.m_RedirectURL = s.m_RedirectURL;
            _appdata.m_EmailAddress = s.m_emailAddress;

        }
        /// <summary>
        /// Replaces the project with the package whose ID matches the clicked item's Tag. Each
        /// Layer element adds a colour, named after the layer, from its ChromaRed, ChromaGreen and
        /// ChromaBlue attributes, plus a layer pointing at that colour with the given z-index.
        /// Missing or non-numeric attributes make int.Parse throw.
        /// </summary>
        private void basicLayersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null)
            {
                return;
            }
            string id = item.Tag as string;
            if (id == null)
            {
                return;
            }

            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            string exeFolder = System.IO.Path.GetDirectoryName(new Uri(codeBase).LocalPath);
            string packagesFile = System.IO.Path.Combine(exeFolder, "ZenbeRelRoomStyler/LayerPackages.xml");
            System.Xml.XPath.XPathDocument mrfDataDoc = new System.Xml.XPath.XPathDocument(packagesFile);

            //Create a browser            
            System.Xml.XPath.XPathNavigator nav = mrfDataDoc.CreateNavigator();
            //Get the various items from the XML file
            System.Xml.XPath.XPathNodeIterator iter = nav.Select("/Packages/Package");
            while (iter.MoveNext())
            {
                string pkg = iter.Current.GetAttribute("Name", "");
                string tempid = iter.Current.GetAttribute("ID", "");
                if (tempid.Equals(id))
                {
                    // Reset runs for every package with this ID, so if the file lists the same ID
                    // twice, only the last matching package remains.
                    _appdata.Reset();
                    System.Xml.XPath.XPathNodeIterator iterLayer = iter.Current.Select("./Layer");
                    while (iterLayer.MoveNext())
                    {

                        string name = iterLayer.Current.GetAttribute("Name", "");
                        string zindex = iterLayer.Current.GetAttribute("ZIndex", "");
                        string enabled = iterLayer.Current.GetAttribute("Enabled", "");
                        string r = iterLayer.Current.GetAttribute("ChromaRed", "");
                        string g = iterLayer.Current.GetAttribute("ChromaGreen", "");
                        string b = iterLayer.Current.GetAttribute("ChromaBlue", "");


                        briteLix.ChromaColour newColour = new briteLix.ChromaColour(int.Parse(r), int.Parse(g), int.Parse(b));
                        newColour.name = name;
                        _appdata.chromaColourList.Add(newColour);
                        // The layer's colour index is the position of the colour just added, so
                        // colours and layers line up in creation order.
                        Layer newLayer = new Layer(name, _appdata.chromaColourList.Count - 1, int.Parse(zindex));

                        _appdata.AddLayer(newLayer);
                    }
                }
            }
            UpdateLayerBox();
        }

        private void openlocaldeploymentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_appdata.m_deploymentsPath == null)
            {
                MessageBox.Show("There is no deployment path currently set");
                return;
            }
            try
            {
                // Starting a process with a folder path opens that folder in the shell's default
                // file browser; failures are reported, not thrown.
                System.Diagnostics.Process.Start(_appdata.m_deploymentsPath);
            }
            catch (Exception ee)
            {
                MessageBox.Show("Could not open explorer to path " + _appdata.m_deploymentsPath + "(" + ee.Message + ")");
            }
        }
        private void manageDeploymentsMenuItem_Click(object sender, EventArgs e)
        {
            if (_appdata.m_deploymentsPath == null)
            {
                MessageBox.Show("Please set a path for your local deployments");
                return;
            }

            // Only null values are rejected, so empty strings left by the FTP dialog still count
            // as set.
            bool valid = _appdata.m_servername != null && _appdata.m_username != null && _appdata.m_password != null;
            if(valid)
            {
                ManageDeployments md = new ManageDeployments(_appdata);
                try
                {
                    // Any exception from assigning Parent is ignored, and the window is shown
                    // modelessly either way.
                    md.Parent = this;
                }
                catch (Exception ie)
                {

                }
                md.Show();
            }
            else
            {
                MessageBox.Show("Please set a valid servername, username and password for the remote server you are deploying to");
            }
        }

        private void ftpSettings_Click(object sender, EventArgs e)
        {
            // The dialog starts from the stored FTP settings, and every field is copied back once
            // it closes, whichever way it was closed.
            FTPSettings fs = new FTPSettings(_appdata.m_FTPConfigurationName, _appdata.m_servername, _appdata.m_username, _appdata.m_password, _appdata.m_portnumber, _appdata.m_initdirectory, _appdata.m_wwwrootdirectory);
            fs.ShowDialog();
            _appdata.m_FTPConfigurationName = fs.m_configurationname;
            _appdata.m_username = fs.m_username;
            _appdata.m_servername = fs.m_servername;
            _appdata.m_password = fs.m_password;
            _appdata.m_portnumber = fs.m_portnumber;
            _appdata.m_initdirectory = fs.m_ftpinitdirectory;
            _appdata.m_wwwrootdirectory = fs.m_wwwroot;
        }
    }
}
