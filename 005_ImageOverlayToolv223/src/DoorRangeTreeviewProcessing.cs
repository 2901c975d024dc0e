/*
 * Builds the "Door Ranges" branch of a treeview and turns clicks on its nodes into overlay
 * changes. PopulateTreeView adds a title node with "Door Only" and "Full Range" children, a
 * "Materials" node under each, and one node per door range, then shows the first range's overlays.
 * The selected range and one selected material per branch are shared state. Each click updates one
 * of them, finds the permutation in the selected range that IsCorrespondentTo the selected
 * material, and puts its bitmap on the "Door Ranges" or "Doors Only" layer. A full-range choice
 * also sets the carcass.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ImageOverlay;

namespace ChromaKeyTool
{
	/// <summary>
	/// This class attaches itself to the treeview to be filled with DoorRange and TexturePermutation objects
	/// </summary>
	internal class DoorRangeTreeviewProcessing
	{
		#region Variables

		/// <summary>
		/// Overlay control whose named layers "Door Ranges" and "Doors Only" receive the bitmaps of
		/// matched permutations.
		/// </summary>
		private UserControl1 imageOverlayControl;

		private TreeNode _titleNode;
		private TreeNode _coloursNode;
		private TreeNode _doorsOnlyNode;
		private TreeNode _fullRangeNode;
		private DoorRangeCategory _doorRangeCategory;
		private TreeView _treeviewControl;

		// Will represent materials and colours. Populate treeview with these.
		// Default values for these always refer to 'None' material and white colour
		private TexturePermutation _currentlySelectedPermutation;
		/// <summary>
		/// Material chosen under "Door Only", kept apart from the full-range material so each
		/// branch keeps its own choice.
		/// </summary>
		private TexturePermutation _currentlySelectedDoorsOnlyPermutation;
		/// <summary>
		/// Shared by both branches, so a range clicked under either branch is the one a later
		/// material click in the other branch applies to.
		/// </summary>
		private DoorRange _currentlySelectedDoorRange;
		private DoorRange _currentlySelectedDoorOnly;
		#endregion

		#region Constructors

		public DoorRangeTreeviewProcessing(UserControl1 imageOverlayTool, TreeView treeviewControl, DoorRangeCategory doorRangeCategory)
		{
			imageOverlayControl = imageOverlayTool;
			_treeviewControl = treeviewControl;
			_doorRangeCategory = doorRangeCategory;
		}

		#endregion

		#region DoorRanges

		/// <summary>
		/// Grouping nodes are tagged with this object, material nodes with a TexturePermutation and
		/// range nodes with a DoorRange.
		/// </summary>
		public void InsertTitleNode()
		{
			_titleNode = new TreeNode("Door Ranges");
			_titleNode.ImageIndex = 2;
			_titleNode.SelectedImageIndex = 2;
			_titleNode.Tag = this;

			_treeviewControl.Nodes.Add(_titleNode);

			_doorsOnlyNode = new TreeNode("Door Only");
			_doorsOnlyNode.ImageIndex = 2;
			_doorsOnlyNode.SelectedImageIndex = 2;
			_doorsOnlyNode.Tag = this;
			
			_titleNode.Nodes.Add(_doorsOnlyNode);

			_fullRangeNode = new TreeNode("Full Range");
			_fullRangeNode.ImageIndex = 2;
			_fullRangeNode.SelectedImageIndex = 2;
			_fullRangeNode.Tag = this;
			
			_titleNode.Nodes.Add(_fullRangeNode);
		}

		/// <summary>
		/// Lists the materials of the first door range only, so DoorRangeList must hold at least
		/// one range or indexing at 0 throws. With no permutations of the requested kind, no node
		/// is added. The permutation named "None" becomes the branch's current material; if several
		/// share that name the last one wins, and if none does the selection stays as it was.
		/// </summary>
		public void InsertColoursNode(TreeNode parent, bool bDoorsOnly)
		{
			// If there are no colour permutations then don't add
			DoorRange doorRange = (DoorRange) _doorRangeCategory.DoorRangeList[0];
			if(bDoorsOnly == false)
			{
				if( doorRange.TexturePermutations.Count == 0) return;
			}
			else
			{
				if(doorRange.DoorsOnlyTexturePermutations.Count == 0) return;
			}

			_coloursNode = new TreeNode("Materials");
			_coloursNode.ImageIndex = -1;
			_coloursNode.Tag = this;

			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(25,25);

			ArrayList texturePermutationList = null;
			if(bDoorsOnly == true)
				texturePermutationList = doorRange.DoorsOnlyTexturePermutations;
			else
				texturePermutationList = doorRange.TexturePermutations;

			foreach(TexturePermutation permutation in texturePermutationList)
			{
				if(permutation.HelperName.CompareTo("None")==0)
				{
					if(bDoorsOnly == true)
						_currentlySelectedDoorsOnlyPermutation = permutation;
					else
						_currentlySelectedPermutation = permutation;
				}
	
				TreeNode itemNode = new TreeNode(permutation.HelperName);

				// GetThumbnailIndex returns -1 for an unregistered name, and the node then keeps
				// the treeview's default image.
				int nImageIndex = _doorRangeCategory.ThumbNailList.GetThumbnailIndex(permutation.ThumbnailImageName);

				if(nImageIndex != -1)
				{
					itemNode.SelectedImageIndex = nImageIndex;
					itemNode.ImageIndex = nImageIndex;
				}

				itemNode.Tag = permutation;
				_coloursNode.Nodes.Add(itemNode);
			}

			parent.Nodes.Add(_coloursNode);
		}

		/// <summary>
		/// Adds every range, including those without a chroma map, then shows the doors-only
		/// overlay for the selected range. After PopulateTreeView, that is the first range with a
		/// chroma map.
		/// </summary>
		public void InsertDoorRangeNodes(TreeNode titleNode)
		{
			ArrayList doorRangeList = _doorRangeCategory.DoorRangeList;
		
			foreach (DoorRange doorRange in doorRangeList)
			{
				if(_currentlySelectedDoorRange == null)
					_currentlySelectedDoorRange = doorRange;

				TreeNode itemNode = new TreeNode(doorRange.ManufacturerName + "-" + doorRange.RangeName);
				itemNode.Tag = doorRange;
				itemNode.ImageIndex = 1;
				itemNode.SelectedImageIndex=1;

				titleNode.Nodes.Add(itemNode);
			}

			if(_currentlySelectedDoorRange != null)
			{
				ClickedOnDoorsOnlyNode(_currentlySelectedDoorRange);
			}
		}

		/// <summary>
		/// The materials nodes are built first because they set the "None" defaults that the click
		/// handlers match against; the full-range overlay is shown before the Door Only ranges are
		/// added.
		/// </summary>
		public void PopulateTreeView(DoorRangeCategory doorRangeCategory)
		{
			InsertTitleNode();

			InsertColoursNode(_fullRangeNode, false);
			InsertColoursNode(_doorsOnlyNode, true);

			ArrayList doorRangeList = _doorRangeCategory.DoorRangeList;

			foreach (DoorRange doorRange in doorRangeList)
			{
				// Ranges with an empty ChromaMapPath are left out of "Full Range" but still appear
				// under "Door Only".
				if(doorRange.ChromaMapPath.Length > 0)
				{
					if(_currentlySelectedDoorRange == null)
						_currentlySelectedDoorRange = doorRange;
				
					TreeNode itemNode = new TreeNode(doorRange.ManufacturerName + "-" + doorRange.RangeName);
					itemNode.Tag = doorRange;
					itemNode.ImageIndex = 1;
					itemNode.SelectedImageIndex=1;

					_fullRangeNode.Nodes.Add(itemNode);
				}
			}

			// Nodes also holds the Materials node when one was added, so the branch is removed
			// only when it has neither materials nor ranges.
			if(_fullRangeNode.Nodes.Count == 0)
			{
				_fullRangeNode.Remove();
			}

			if(_currentlySelectedDoorRange != null)
			{
				ClickedOnDoorRangeNode(_currentlySelectedDoorRange);
			}

			InsertDoorRangeNodes(_doorsOnlyNode);
		}

		#endregion

		#region TreeView has been clicked on

		public void ClickedOnTitleNode()
		{

		}

		public void ClickedOnColoursNode()
		{
		}

		public void ClickedOnColourNode(TexturePermutation texturePermutation)
		{
			_currentlySelectedPermutation = texturePermutation;
			
			ClickedOnDoorRangeNode(_currentlySelectedDoorRange);
		}

		public void ClickedOnDoorsOnlyColourNode(TexturePermutation texturePermutation)
		{
			_currentlySelectedDoorsOnlyPermutation = texturePermutation;

			ClickedOnDoorsOnlyNode(_currentlySelectedDoorRange);
		}

		// Get the permutation that matches the currently selected doorRange and currently selected colour
		// and use that permutation as an overlay.
		public void ClickedOnDoorRangeNode(DoorRange clickedOnDoorRange)
		{
			_currentlySelectedDoorRange = clickedOnDoorRange;

			TexturePermutation texturePermutation = null;

			// Find the overlay asscociated with the currently selected colour
			foreach(TexturePermutation potentialTexturePermutation in clickedOnDoorRange.TexturePermutations)
			{
				// Takes the first permutation of this range that corresponds to the selected
				// material; if none does, a message is shown and no layer changes.
				if(potentialTexturePermutation.IsCorrespondentTo(_currentlySelectedPermutation))
				{
					texturePermutation = potentialTexturePermutation;
					break;
				}
			}

			if(texturePermutation == null)
			{
				MessageBox.Show("Erm..we have a problem in ClickedOnDoorRangeNode()");
				return;
			}

			// The "None" material uses the range's own HelperName as the carcass key, and any
			// other material uses its own name; SetCarcass changes nothing when the Carcass
			// element has no permutation of that name.
			if(texturePermutation.HelperName.CompareTo("None")==0)
			{
				_doorRangeCategory.RoomElementsProcessing.SetCarcass(clickedOnDoorRange.HelperName);
			}
			else
			{
				_doorRangeCategory.RoomElementsProcessing.SetCarcass(texturePermutation.HelperName);
			}

			// True asks the control to redraw now, unlike the false passed in
			// RoomElementTreeviewProcessing.SetDefaults, which invalidates once at the end.
			imageOverlayControl.ReplaceOverlay("Door Ranges", texturePermutation.Bitmap, true);
			// Keeps the "Doors Only" layer in step with the full-range material without changing
			// the stored doors-only material.
			MatchDoorsOnlyWithRange(texturePermutation);
			
		}

		/// <summary>
		/// Searches the selected range's doors-only permutations for the first one that corresponds
		/// to the given full-range permutation. If none matches, it shows a message and leaves the
		/// layer as it was.
		/// </summary>
		public void MatchDoorsOnlyWithRange(TexturePermutation texturePermutation)
		{
			if(_currentlySelectedDoorRange == null)
			{
				MessageBox.Show("Cannot match Doors Only with range because there is no currently selected range");
				return;
			}

			TexturePermutation matchedPermutation = null;
			// Find the overlay asscociated with the currently selected colour
			foreach(TexturePermutation potentialPermutation in _currentlySelectedDoorRange.DoorsOnlyTexturePermutations)
			{
				if(potentialPermutation.IsCorrespondentTo(texturePermutation))
				{
					matchedPermutation = potentialPermutation;
					break;
				}
			}

			if(matchedPermutation == null)
			{
				MessageBox.Show("Cannot match DoorsOnly with range to complete range");
				return;
			}

			imageOverlayControl.ReplaceOverlay("Doors Only", matchedPermutation.Bitmap, true);				
		}

		public void ClickedOnDoorsOnlyNode(DoorRange clickedOnDoorRange)
		{
			_currentlySelectedDoorRange = clickedOnDoorRange;

			TexturePermutation texturePermutation = null;

			// Find the overlay asscociated with the currently selected colour
			foreach(TexturePermutation potentialTexturePermutation in clickedOnDoorRange.DoorsOnlyTexturePermutations)
			{
				if(potentialTexturePermutation.IsCorrespondentTo(_currentlySelectedDoorsOnlyPermutation))
				{
					texturePermutation = potentialTexturePermutation;
					break;
				}
			}

			if(texturePermutation == null)
			{
				MessageBox.Show("Erm..we have a problem in ClickedOnDoorRangeNode()");
				return;
			}

			imageOverlayControl.ReplaceOverlay("Doors Only", texturePermutation.Bitmap, true);
		}

		#endregion
	}
}
