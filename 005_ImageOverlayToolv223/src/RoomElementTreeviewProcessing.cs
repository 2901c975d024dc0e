using System;
using System.Drawing;
using System.Windows.Forms;
using ImageOverlay;


namespace ChromaKeyTool
{
	/// <summary>
	/// Encapsulates filling of 'Room Elements' treeview  with data,  and storing references to permutations / images selected in the treeview.
	/// </summary>
	public class RoomElementTreeviewProcessing
	{
		private UserControl1 _imageOverlayControl;

		// We have to keep these around to get roomElement objects when the treeview is
		// clicked
		private TreeNode _titleNode;
		private RoomElementsCategory _roomElementsCategory;
		private TreeView _treeviewControl;
		
		public RoomElementTreeviewProcessing(UserControl1 imageOverlayTool, TreeView treeviewControl, RoomElementsCategory roomElementsCategory)
		{
			_imageOverlayControl = imageOverlayTool;
			_treeviewControl = treeviewControl;
			_roomElementsCategory = roomElementsCategory;
		}

		private RoomElementNode GetRoomElement(string roomElementName)
		{
			foreach(RoomElementNode roomElementNode in _roomElementsCategory.RoomElements)
			{
				if(roomElementNode.RoomElementName.CompareTo(roomElementName)==0)
				{
					// Found it
					return roomElementNode;
				}
			}
			return null;
		}
		
		public bool SetCarcass(string bitmapName )
		{
			// Returns false and leaves the overlay unchanged when there is no "Carcass" element or
			// no permutation with that HelperName.
			RoomElementNode carcassRoomElement = GetRoomElement("Carcass");
			if(carcassRoomElement!=null)
			{
				TexturePermutation carcassPermutation = carcassRoomElement.FindBitmapName(bitmapName);
				if(carcassPermutation!= null)
				{				
					_imageOverlayControl.ReplaceOverlay("Carcass", carcassPermutation.Bitmap, true);
					return true;
				}
			}
			
			return false;
		}

		
		private void InsertRoomElementsNode()
		{
			_titleNode = new TreeNode("Room Elements");
			_titleNode.ImageIndex = 2;
			_titleNode.SelectedImageIndex = 2;
			_titleNode.Tag = this;

			_treeviewControl.Nodes.Add(_titleNode);

		}

		private void SetDefaults()
		{
			foreach(RoomElementNode roomElementNode in _roomElementsCategory.RoomElements)
			{
				// Elements without permutations keep the empty overlay added by
				// InsertRoomElements.
				if(roomElementNode.TexturePermutations.Count == 0)
				{
					continue;
				}
				// The first permutation is the default material.
				TexturePermutation texturePermutation = (TexturePermutation) roomElementNode.TexturePermutations[0];
				// Don't update image overlay while we're creating the defaults
				_imageOverlayControl.ReplaceOverlay(roomElementNode.RoomElementName, texturePermutation.Bitmap, false);
			}

			// Update the image overlay to show these defaults
			_imageOverlayControl.Invalidate();
		}

		private void InsertRoomElements()
		{
			foreach(RoomElementNode roomElementNode in _roomElementsCategory.RoomElements)
			{
				TreeNode roomElementTreeNode = new TreeNode(roomElementNode.RoomElementName);

				foreach(TexturePermutation texturePermutation in roomElementNode.TexturePermutations)
				{	
					TreeNode itemNode = new TreeNode(texturePermutation.HelperName);

					// Material nodes carry the element name and bitmap that
					// ClickedOnRoomElementColour needs.
					itemNode.Tag = new RoomElementMaterial(roomElementNode.RoomElementName, texturePermutation.Bitmap);

					if(texturePermutation.ThumbnailImageName != null)
					{
					
						int nImageIndex = _roomElementsCategory.ThumbNailList.GetThumbnailIndex(texturePermutation.ThumbnailImageName);
						// Without a matching thumbnail, the node keeps the tree's default image.
						if(nImageIndex!=-1)
						{
							itemNode.SelectedImageIndex = nImageIndex;
							itemNode.ImageIndex = nImageIndex;
						}
						else
						{
							MessageBox.Show("There is a problem in InsertRoomElements(), thumbnail index cannot be found");
						}

					}

					// Add this to the tree within the "Room Element" parent node
					roomElementTreeNode.Nodes.Add(itemNode);
				}

				// Each element's layer must exist before SetDefaults replaces it by name.
				_imageOverlayControl.AddOverlay(roomElementNode.RoomElementName, null, 1);

			_titleNode.Nodes.Add(roomElementTreeNode);
			}

			// Now set the overlay images as they should be after an intiial setup 
			SetDefaults();
		}

		public void ClickedOnRoomElementColour(RoomElementMaterial roomElementMaterial)
		{
			// LayerName is the element name, the same name the layer was added under.
			_imageOverlayControl.ReplaceOverlay( roomElementMaterial.LayerName, roomElementMaterial.Bitmap, true);
		}

		public void PopulateTreeview()
		{
			// The title node must exist first, since InsertRoomElements adds under it.
			InsertRoomElementsNode();
			InsertRoomElements();
		}
	}
}
