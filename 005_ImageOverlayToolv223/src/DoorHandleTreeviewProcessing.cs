/*
 * Builds the door-handle branch of a TreeView and keeps the overlay control showing the handle
 * bitmap that matches the user's picks. PopulateTreeView adds a title node, then a Materials node
 * listing the first set's permutations, then one node per handle set. The two click handlers share
 * the current set and the current permutation. Picking a material keeps the set, picking a set
 * keeps the material by helper name, and each ends by replacing the "Door Handles" overlay.
 */
using ImageOverlay;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for DoorHandleTreeviewProcessing.
	/// </summary>
	internal class DoorHandleTreeviewProcessing
	{
		private UserControl1 imageOverlayControl;
		private TreeNode _titleNode;
		private TreeNode _coloursNode;
		private TreeNode _doorHandlesNode;
		private DoorHandlesCategory _doorHandlesCategory;
		private TreeView _treeviewControl;

		private TexturePermutation _currentlySelectedPermutation;	
		private DoorHandleSet _currentlySelectedDoorHandleSet;

		public DoorHandleTreeviewProcessing(UserControl1 imageOverlayTool, TreeView treeviewControl, DoorHandlesCategory doorHandleCategory)
		{
			imageOverlayControl = imageOverlayTool;
			_treeviewControl = treeviewControl;
			
			// Store the actual range
			_doorHandlesCategory = doorHandleCategory;
		}

		public void InsertTitleNode()
		{
			_titleNode = new TreeNode("Door Handles");

			_titleNode.ImageIndex = 2;
			_titleNode.SelectedImageIndex = 2;
			// Nodes carry their handler in Tag: the title and Materials nodes hold this object,
			// colour nodes a DoorHandleColour and set nodes the DoorHandleSet itself.
			_titleNode.Tag = this;

			_treeviewControl.Nodes.Add(_titleNode);
		}

		public void InsertColoursNode()
		{
			_coloursNode = new TreeNode("Materials");
			
			_coloursNode.ImageIndex = -1;
			_coloursNode.Tag = this;

			ImageList images = new ImageList();
			images.ImageSize = new Size(25,25);
		
			// Determine what the initial permutation colour is
			DoorHandleSet firstDoorHandleSet = (DoorHandleSet)_doorHandlesCategory.DoorHandleSet[0];
			_currentlySelectedPermutation = (TexturePermutation)firstDoorHandleSet.TexturePermutations[0];
			_currentlySelectedDoorHandleSet = firstDoorHandleSet;

			foreach (TexturePermutation permutation in firstDoorHandleSet.TexturePermutations)
			{
				TreeNode colourNode = new TreeNode(permutation.HelperName);
				
				int index = _doorHandlesCategory.ThumbNailList.GetThumbnailIndex(permutation.ThumbnailImageName);
				// A result of -1 leaves the node with the tree's default image.
				if ( index != -1)
				{
					colourNode.SelectedImageIndex = index;
					colourNode.ImageIndex = index;
				}
				
				colourNode.Tag = new DoorHandleColour(permutation);
				_coloursNode.Nodes.Add(colourNode);
			}
			_titleNode.Nodes.Add(_coloursNode);

			// include the first image in the overlays.
			imageOverlayControl.ReplaceOverlay( "Door Handles", _currentlySelectedPermutation.Bitmap, true );			
		}

		public void InsertDoorHandlesNode()
		{			
			ArrayList doorSetList = _doorHandlesCategory.DoorHandleSet;

			foreach (DoorHandleSet doorHandleSet in doorSetList)
			{				
				TreeNode doorNode = new TreeNode(doorHandleSet.DoorHandleSetName);
				doorNode.Tag = doorHandleSet;
				
				doorNode.ImageIndex = 3;
				doorNode.SelectedImageIndex = 3;
				_titleNode.Nodes.Add(doorNode);
			}
		}

		/// <summary>
		/// Order matters: the other two methods add under _titleNode, and the Materials step sets
		/// the selection that later clicks start from.
		/// </summary>
		public void PopulateTreeView(DoorHandlesCategory doorHandlesCategory)
		{
			InsertTitleNode();			
			InsertColoursNode();	
			InsertDoorHandlesNode();
		}

		public void ClickedOnTitleNode()
		{
			
		}
		public void ClickedOnColoursNode()
		{			
		}

		public void ClickedOnColourNode(DoorHandleColour texturePermutation)
		{
			// Re-running the set handler with the unchanged set swaps in that set's permutation
			// with the same helper name, or its first permutation if none matches.
			_currentlySelectedPermutation = texturePermutation.TexturePermutation;

			// This will cause the doors to render the same colour.
			ClickedOnDoorHandleNode(_currentlySelectedDoorHandleSet);

		}

		public void ClickedOnDoorHandleNode(DoorHandleSet clickedOnDoorHandleSet)
		{
			_currentlySelectedDoorHandleSet = clickedOnDoorHandleSet;

			// find the current permutation in the given door set.
			TexturePermutation found = null;
			// Matching is by helper name only. For example, a current "Chrome" picks the clicked
			// set's "Chrome" permutation, and without one the set's first permutation is used, so
			// every set needs at least one.
			foreach (TexturePermutation texturePermutation in clickedOnDoorHandleSet.TexturePermutations)
			{
				if (texturePermutation.IsCorrespondentTo( _currentlySelectedPermutation ))
				{
					found = texturePermutation;
					break;
				}
			}

			// If nothing matched, fallback on 0.
			if ( found == null )
			{
				found = (TexturePermutation)clickedOnDoorHandleSet.TexturePermutations[0];
			}

			// Store the permutation.
			_currentlySelectedPermutation = found;

			// We will use the currently selected colour as the helper name to find the door range permutation.
			imageOverlayControl.ReplaceOverlay( "Door Handles", found.Bitmap, true );			
            
		}
	}

}
