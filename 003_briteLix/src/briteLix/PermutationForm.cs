/*
 * A Windows Forms dialog that creates a new permutation on a given layer, or edits an existing one
 * in place. The constructor fills the chroma colour and layer dropdowns from the shared MRFData
 * and, when a permutation is passed in, loads its values and partner list into the controls.
 * Partners are kept in the grid as plain layer-name and permutation-name rows: choosing a layer
 * refills the permutation dropdown, and Add and Remove change the rows. On OK the name is checked
 * against the layer, each row is looked up again by name, and only then are the values written to
 * the permutation or a new one added to the layer.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using System.Collections.Generic;
using System.Net.FtpClient;


namespace briteLix
{
    public class PermutationForm : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Null means the dialog creates a new permutation; otherwise it is the permutation being
        /// edited, which OK changes in place.
        /// </summary>
        private Permutation _perm;
        /// <summary>
        /// Owning layer: the duplicate-name check and the default reset both walk its permutations,
        /// and a new permutation is added to it.
        /// </summary>
        private Layer _layer;
        private MRFData _data;
        private MainForm _mainform;

        /// <summary>
        /// Working partner list, rebuilt from the grid rows on OK and then handed to the
        /// permutation as its partner list.
        /// </summary>
        List<PartnerPermutation> _partners = new List<PartnerPermutation>();
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Panel colourSwab;
        private System.Windows.Forms.Button buttonChromaMap;
        private System.Windows.Forms.Button buttonPermMap;
        private System.Windows.Forms.TextBox textBoxChromaPath;
        private System.Windows.Forms.TextBox textboxPermPath;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.ComboBox dropdownColourList;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button buttonThumbnail;
        private System.Windows.Forms.TextBox textboxThumbnail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button addPartnerButton;
        private System.Windows.Forms.DataGridView datagridviewPartners;
        private System.Windows.Forms.DataGridViewTextBoxColumn layerName;
        private System.Windows.Forms.DataGridViewTextBoxColumn permName;
        private System.Windows.Forms.ComboBox layerBox;
        private System.Windows.Forms.ComboBox permSelectBox;
        private System.Windows.Forms.CheckBox permEnabled;
        private System.Windows.Forms.CheckBox menuContainer;
        private System.Windows.Forms.CheckBox defaultPermCheckbox;
        private System.Windows.Forms.Button removePartnerButton;
        private System.Windows.Forms.CheckBox preloadCheckBox;

        /// <summary>
        /// Both dropdowns are filled before any permutation values are loaded, because setting the
        /// colour index needs the colour items to exist already.
        /// </summary>
        public PermutationForm(MainForm mainForm, MRFData data, Layer layer, Permutation perm = null)
        {
            InitializeComponent();
            _mainform = mainForm;
            _data = data;
            _perm = perm;
            _layer = layer;

            foreach (ChromaColour colour in _data.chromaColourList)
                dropdownColourList.Items.Add(colour.name);

            foreach (Layer l in _data.layers)
                layerBox.Items.Add(l._layerName);

            if (_perm != null)
            {
                textBox2.Text = _perm.Name;
                // Setting the index raises dropdownColourList_SelectedIndexChanged, which paints
                // the swab, so an edited permutation opens with its colour already shown.
                dropdownColourList.SelectedIndex = _perm.ChromaColourIndex;
                textBoxChromaPath.Text = _perm.ChromaPath;
                textboxPermPath.Text = _perm.PermPath;
                textboxThumbnail.Text = _perm.ThumbnailPath;

                permEnabled.Checked = _perm._bEnabled;
                defaultPermCheckbox.Checked = _perm._bDefault;
                menuContainer.Checked = _perm._bHideFromMenu;
                preloadCheckBox.Checked = _perm._preload;

                // A fresh list of copies is used, so clearing and refilling _partners on OK never
                // touches the permutation's own list before the new one is assigned.
                _partners = new List<PartnerPermutation>();
                foreach (PartnerPermutation p in _perm._partners)
                {
                    PartnerPermutation targetPartner = new PartnerPermutation();
                    targetPartner._layer = p._layer;
                    targetPartner._permutation = p._permutation;
                    _partners.Add(targetPartner);
                   
                }
                // The grid, not _partners, is what OK reads back, so it is filled from the
                // permutation's current partners.
                UpdatePartnerPermutationsBox(_perm._partners);

            }
        }
        

        public void Save()
        {

        }

        /// <summary>
        /// Closes without writing anything, so an edited permutation keeps its old values.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The name check skips the permutation being edited (p != _perm), so keeping an unchanged
        /// name passes. In create mode _perm is null, so every permutation on the layer is
        /// compared.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            foreach (Permutation p in _layer.permutations)
            {
                if (p != _perm && p.Name == textBox2.Text)
                {
                    System.Windows.Forms.MessageBox.Show("There is already a permutation with this name on this layer, please choose another to avoid user confusion");
                    return;
                }
            }

            _mainform.DeploymentChanged();
            if (_perm != null)
            {
                // editing an existing permutation
                _partners.Clear();
                // Each row is looked up by its names; the ?. turns an unknown layer into a null
                // result as well. Any row that cannot be found stops the save with the dialog left
                // open.
                foreach (System.Windows.Forms.DataGridViewRow row in datagridviewPartners.Rows)
                {
                    string layerString = row.Cells[0].Value as string;
                    string permString = row.Cells[1].Value as string;

                    Layer layerToFind = _data.GetLayer(layerString);
                    Permutation permToAdd = layerToFind?.GetPermutation(permString);
                    if (permToAdd  == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Cannot find this permutation.");
                        return;
                    }

                    PartnerPermutation partner = new PartnerPermutation();
                    partner._layer = layerToFind;
                    partner._permutation = permToAdd;

                    _partners.Add(partner);
                }
                // Fields are written only after every partner row has been found, so a failed
                // lookup leaves the edited permutation unchanged.
                _perm.Name = textBox2.Text;
                _perm.ChromaColourIndex = dropdownColourList.SelectedIndex;
                _perm.ChromaPath = textBoxChromaPath.Text;
                _perm.PermPath = textboxPermPath.Text;
                _perm.ThumbnailPath = textboxThumbnail.Text;
                _perm._bEnabled = permEnabled.Checked;
                _perm._bHideFromMenu = menuContainer.Checked;
                _perm._preload = preloadCheckBox.Checked;
                _perm._partners = _partners;

                // Keeps at most one default per layer by clearing every permutation, this one
                // included, before setting this one. Example: if A is the default and B is saved
                // with the box checked, A becomes false and B becomes true.
                if (defaultPermCheckbox.Checked)
                {
                    foreach (Permutation p in _layer.permutations)
                        p._bDefault = false;
                }
                _perm._bDefault = defaultPermCheckbox.Checked;

                // A disabled permutation cannot stay the default. Because the others were already
                // cleared above, checking Default on a disabled permutation leaves the layer with
                // no default at all.
                if (!_perm._bEnabled)
                {
                    _perm._bDefault = false;
                }

                    
            }
            else
            {
                // creating a new permutation

                Permutation p = new Permutation(_layer, textBox2.Text);

                // copy properties from form
                p.Name = textBox2.Text;
                // InternalName is taken from the display name only on creation; the edit branch
                // never changes it.
                p.InternalName = p.Name;
                p.ChromaColourIndex = dropdownColourList.SelectedIndex;
                p.ChromaPath = textBoxChromaPath.Text;
                p.PermPath = textboxPermPath.Text;
                p.ThumbnailPath = textboxThumbnail.Text;
                // p._partners and _partners are the same list object, so the clear-and-rebuild
                // below still leaves p holding the grid's partners.
                p._partners = _partners;
                p._bEnabled = permEnabled.Checked;
                p._bHideFromMenu = menuContainer.Checked;
                p._preload = preloadCheckBox.Checked;

                _partners.Clear();
                foreach (System.Windows.Forms.DataGridViewRow row in datagridviewPartners.Rows)
                {
                    string layerString = row.Cells[0].Value as string;
                    string permString = row.Cells[1].Value as string;

                    Layer layerToFind = _data.GetLayer(layerString);
                    // A failed lookup returns before AddPermutation, so nothing is added to the
                    // layer.
                    Permutation permToAdd = layerToFind?.GetPermutation(permString);
                    if (permToAdd == null)
                    {
                        System.Windows.Forms.MessageBox.Show("Cannot find this permutation.");
                        return;
                    }

                    PartnerPermutation partner = new PartnerPermutation();
                    partner._layer = layerToFind;
                    partner._permutation = permToAdd;

                    _partners.Add(partner);
                }

                if (defaultPermCheckbox.Checked)
                {
                    foreach (Permutation perm in _layer.permutations)
                        perm._bDefault = false;
                }
                p._bDefault = defaultPermCheckbox.Checked;

                if (!p._bEnabled)
                {
                    p._bDefault = false;
                }


                // The new permutation joins the layer only after the name check and every partner
                // lookup have succeeded.
                _layer.AddPermutation(p);
            }

            // Setting DialogResult closes the modal dialog with OK. Each earlier return skips this
            // step, so the form stays open for the user to correct the input.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void dropdownColourList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = dropdownColourList.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, for example when the colour list is
            // empty, and that would not be a valid list index.
            if (index == -1)
                return;
            // The dropdown index matches chromaColourList because the constructor added the names
            // in list order.
            colourSwab.BackColor = Color.FromArgb(_data.chromaColourList[index].Red, _data.chromaColourList[index].Green, _data.chromaColourList[index].Blue);
        }

        private void buttonChromaMap_Click(object sender, EventArgs e)
        {
            // One OpenFileDialog is shared by the chroma, permutation and thumbnail buttons.
            // Cancelling it leaves the path box as it was.
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBoxChromaPath.Text = openFileDialog1.FileName;
            }

        }

        private void buttonPermMap_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textboxPermPath.Text = openFileDialog1.FileName;
            }
        }

        private void layerBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Layer selectedLayer = _data.GetLayer(layerBox.SelectedItem as string);
            if (selectedLayer == null)
            {
                System.Windows.Forms.MessageBox.Show("Cannot find this layer");
                return;
            }
                
            // The list is cleared first so that names from the previously chosen layer do not
            // remain.
            permSelectBox.Items.Clear();
            foreach (Permutation perm in selectedLayer.permutations)
            {
                permSelectBox.Items.Add(perm.Name);
            }
        }

        /// <summary>
        /// The grid holds only name strings; OK turns them back into objects by looking them up.
        /// </summary>
        public void UpdatePartnerPermutationsBox(List<PartnerPermutation> partners)
        {
            this.datagridviewPartners.Rows.Clear();
            foreach (PartnerPermutation p in partners)
            {
                string[] row = new string[] { p._layer._layerName, p._permutation.Name };
                datagridviewPartners.Rows.Add(row);
            }
        }

        /// <summary>
        /// Both a layer and a permutation must be chosen. The row stores only their names, which OK
        /// looks up again.
        /// </summary>
        private void addPartnerButton_Click(object sender, EventArgs e)
        {
            string layerName = layerBox.SelectedItem as string;
            if (layerName == null)
            {
                System.Windows.Forms.MessageBox.Show("Please select a layer");
                return;
            }

            string permName = permSelectBox.SelectedItem as string;
            if (permName == null)
            {
                System.Windows.Forms.MessageBox.Show("Please select a permutation");
                return;
            }

            

            string[] row = new string[] { layerName, permName };

            this.datagridviewPartners.Rows.Add(row);
        }

        /// <summary>
        /// With full-row selection, a selected cell counts as a selected row, so its whole partner
        /// entry is removed.
        /// </summary>
        private void removePartnerButton_Click(object sender, EventArgs e)
        {
            foreach (System.Windows.Forms.DataGridViewRow row in datagridviewPartners.SelectedRows)
            {
                datagridviewPartners.Rows.Remove(row);
            }
        }

        #region Windows Form Designer generated code

        private void buttonThumbnail_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textboxThumbnail.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the control events to the handlers above. permEnabled starts checked, so a new
        /// permutation is enabled unless the user unticks it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.colourSwab = new System.Windows.Forms.Panel();
            this.buttonChromaMap = new System.Windows.Forms.Button();
            this.buttonPermMap = new System.Windows.Forms.Button();
            this.textBoxChromaPath = new System.Windows.Forms.TextBox();
            this.textboxPermPath = new System.Windows.Forms.TextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.dropdownColourList = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.buttonThumbnail = new System.Windows.Forms.Button();
            this.textboxThumbnail = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.addPartnerButton = new System.Windows.Forms.Button();
            this.datagridviewPartners = new System.Windows.Forms.DataGridView();
            this.layerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.permName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.layerBox = new System.Windows.Forms.ComboBox();
            this.permSelectBox = new System.Windows.Forms.ComboBox();
            this.permEnabled = new System.Windows.Forms.CheckBox();
            this.menuContainer = new System.Windows.Forms.CheckBox();
            this.defaultPermCheckbox = new System.Windows.Forms.CheckBox();
            this.removePartnerButton = new System.Windows.Forms.Button();
            this.preloadCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.datagridviewPartners)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Name:";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(59, 12);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(295, 20);
            this.textBox2.TabIndex = 3;
            // 
            // colourSwab
            // 
            this.colourSwab.BackColor = System.Drawing.Color.LawnGreen;
            this.colourSwab.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.colourSwab.Location = new System.Drawing.Point(103, 42);
            this.colourSwab.Name = "colourSwab";
            this.colourSwab.Size = new System.Drawing.Size(31, 27);
            this.colourSwab.TabIndex = 5;
            // 
            // buttonChromaMap
            // 
            this.buttonChromaMap.Location = new System.Drawing.Point(13, 75);
            this.buttonChromaMap.Name = "buttonChromaMap";
            this.buttonChromaMap.Size = new System.Drawing.Size(96, 23);
            this.buttonChromaMap.TabIndex = 6;
            this.buttonChromaMap.Text = "Chroma...";
            this.buttonChromaMap.UseVisualStyleBackColor = true;
            this.buttonChromaMap.Click += new System.EventHandler(this.buttonChromaMap_Click);
            // 
            // buttonPermMap
            // 
            this.buttonPermMap.Location = new System.Drawing.Point(13, 104);
            this.buttonPermMap.Name = "buttonPermMap";
            this.buttonPermMap.Size = new System.Drawing.Size(96, 23);
            this.buttonPermMap.TabIndex = 7;
            this.buttonPermMap.Text = "Permutation...";
            this.buttonPermMap.UseVisualStyleBackColor = true;
            this.buttonPermMap.Click += new System.EventHandler(this.buttonPermMap_Click);
            // 
            // textBoxChromaPath
            // 
            this.textBoxChromaPath.Location = new System.Drawing.Point(127, 77);
            this.textBoxChromaPath.Name = "textBoxChromaPath";
            this.textBoxChromaPath.Size = new System.Drawing.Size(405, 20);
            this.textBoxChromaPath.TabIndex = 8;
            // 
            // textboxPermPath
            // 
            this.textboxPermPath.Location = new System.Drawing.Point(127, 107);
            this.textboxPermPath.Name = "textboxPermPath";
            this.textboxPermPath.Size = new System.Drawing.Size(405, 20);
            this.textboxPermPath.TabIndex = 9;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(94, 361);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(111, 23);
            this.button4.TabIndex = 10;
            this.button4.Text = "Cancel";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(12, 361);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(76, 23);
            this.button5.TabIndex = 11;
            this.button5.Text = "OK";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // dropdownColourList
            // 
            this.dropdownColourList.FormattingEnabled = true;
            this.dropdownColourList.Location = new System.Drawing.Point(140, 47);
            this.dropdownColourList.Name = "dropdownColourList";
            this.dropdownColourList.Size = new System.Drawing.Size(227, 21);
            this.dropdownColourList.TabIndex = 18;
            this.dropdownColourList.SelectedIndexChanged += new System.EventHandler(this.dropdownColourList_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(15, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 13);
            this.label5.TabIndex = 19;
            this.label5.Text = "Chroma Colour:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Image Files|*jpg|All Files|*.*";
            // 
            // buttonThumbnail
            // 
            this.buttonThumbnail.Location = new System.Drawing.Point(13, 133);
            this.buttonThumbnail.Name = "buttonThumbnail";
            this.buttonThumbnail.Size = new System.Drawing.Size(96, 23);
            this.buttonThumbnail.TabIndex = 20;
            this.buttonThumbnail.Text = "Thumbnail...";
            this.buttonThumbnail.UseVisualStyleBackColor = true;
            this.buttonThumbnail.Click += new System.EventHandler(this.buttonThumbnail_Click);
            // 
            // textboxThumbnail
            // 
            this.textboxThumbnail.Location = new System.Drawing.Point(127, 134);
            this.textboxThumbnail.Name = "textboxThumbnail";
            this.textboxThumbnail.Size = new System.Drawing.Size(405, 20);
            this.textboxThumbnail.TabIndex = 21;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 179);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Also bring in:";
            // 
            // addPartnerButton
            // 
            this.addPartnerButton.Location = new System.Drawing.Point(88, 174);
            this.addPartnerButton.Name = "addPartnerButton";
            this.addPartnerButton.Size = new System.Drawing.Size(75, 23);
            this.addPartnerButton.TabIndex = 24;
            this.addPartnerButton.Text = "Add";
            this.addPartnerButton.UseVisualStyleBackColor = true;
            this.addPartnerButton.Click += new System.EventHandler(this.addPartnerButton_Click);
            // 
            // datagridviewPartners
            // 
            this.datagridviewPartners.AllowUserToAddRows = false;
            this.datagridviewPartners.AllowUserToDeleteRows = false;
            this.datagridviewPartners.AllowUserToResizeRows = false;
            this.datagridviewPartners.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.datagridviewPartners.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.datagridviewPartners.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.layerName,
            this.permName});
            this.datagridviewPartners.Location = new System.Drawing.Point(13, 231);
            this.datagridviewPartners.Name = "datagridviewPartners";
            this.datagridviewPartners.RowHeadersVisible = false;
            this.datagridviewPartners.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.datagridviewPartners.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.datagridviewPartners.Size = new System.Drawing.Size(519, 124);
            this.datagridviewPartners.TabIndex = 25;
            // 
            // layerName
            // 
            this.layerName.HeaderText = "Layer Name";
            this.layerName.Name = "layerName";
            // 
            // permName
            // 
            this.permName.HeaderText = "Permutation Name";
            this.permName.Name = "permName";
            // 
            // layerBox
            // 
            this.layerBox.FormattingEnabled = true;
            this.layerBox.Location = new System.Drawing.Point(12, 204);
            this.layerBox.Name = "layerBox";
            this.layerBox.Size = new System.Drawing.Size(169, 21);
            this.layerBox.TabIndex = 26;
            this.layerBox.SelectedIndexChanged += new System.EventHandler(this.layerBox_SelectedIndexChanged);
            // 
            // permSelectBox
            // 
            this.permSelectBox.FormattingEnabled = true;
            this.permSelectBox.Location = new System.Drawing.Point(188, 204);
            this.permSelectBox.Name = "permSelectBox";
            this.permSelectBox.Size = new System.Drawing.Size(263, 21);
            this.permSelectBox.TabIndex = 27;
            // 
            // permEnabled
            // 
            this.permEnabled.AutoSize = true;
            this.permEnabled.Checked = true;
            this.permEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.permEnabled.Location = new System.Drawing.Point(410, 5);
            this.permEnabled.Name = "permEnabled";
            this.permEnabled.Size = new System.Drawing.Size(65, 17);
            this.permEnabled.TabIndex = 28;
            this.permEnabled.Text = "Enabled";
            this.permEnabled.UseVisualStyleBackColor = true;
            // 
            // menuContainer
            // 
            this.menuContainer.AutoSize = true;
            this.menuContainer.Location = new System.Drawing.Point(410, 28);
            this.menuContainer.Name = "menuContainer";
            this.menuContainer.Size = new System.Drawing.Size(104, 17);
            this.menuContainer.TabIndex = 29;
            this.menuContainer.Text = "Hide From Menu";
            this.menuContainer.UseVisualStyleBackColor = true;
            // 
            // defaultPermCheckbox
            // 
            this.defaultPermCheckbox.AutoSize = true;
            this.defaultPermCheckbox.Location = new System.Drawing.Point(410, 51);
            this.defaultPermCheckbox.Name = "defaultPermCheckbox";
            this.defaultPermCheckbox.Size = new System.Drawing.Size(119, 17);
            this.defaultPermCheckbox.TabIndex = 30;
            this.defaultPermCheckbox.Text = "Default Permutation";
            this.defaultPermCheckbox.UseVisualStyleBackColor = true;
            // 
            // removePartnerButton
            // 
            this.removePartnerButton.Location = new System.Drawing.Point(169, 174);
            this.removePartnerButton.Name = "removePartnerButton";
            this.removePartnerButton.Size = new System.Drawing.Size(75, 23);
            this.removePartnerButton.TabIndex = 31;
            this.removePartnerButton.Text = "Remove";
            this.removePartnerButton.UseVisualStyleBackColor = true;
            this.removePartnerButton.Click += new System.EventHandler(this.removePartnerButton_Click);
            // 
            // preloadCheckBox
            // 
            this.preloadCheckBox.AutoSize = true;
            this.preloadCheckBox.Location = new System.Drawing.Point(413, 160);
            this.preloadCheckBox.Name = "preloadCheckBox";
            this.preloadCheckBox.Size = new System.Drawing.Size(62, 17);
            this.preloadCheckBox.TabIndex = 32;
            this.preloadCheckBox.Text = "Preload";
            this.preloadCheckBox.UseVisualStyleBackColor = true;
            // 
            // PermutationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 390);
            this.Controls.Add(this.preloadCheckBox);
            this.Controls.Add(this.removePartnerButton);
            this.Controls.Add(this.defaultPermCheckbox);
            this.Controls.Add(this.menuContainer);
            this.Controls.Add(this.permEnabled);
            this.Controls.Add(this.permSelectBox);
            this.Controls.Add(this.layerBox);
            this.Controls.Add(this.datagridviewPartners);
            this.Controls.Add(this.addPartnerButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textboxThumbnail);
            this.Controls.Add(this.buttonThumbnail);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.dropdownColourList);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.textboxPermPath);
            this.Controls.Add(this.textBoxChromaPath);
            this.Controls.Add(this.buttonPermMap);
            this.Controls.Add(this.buttonChromaMap);
            this.Controls.Add(this.colourSwab);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label2);
            this.Name = "PermutationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Permutation";
            ((System.ComponentModel.ISupportInitialize)(this.datagridviewPartners)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
