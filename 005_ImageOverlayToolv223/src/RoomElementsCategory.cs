/*
 * Reads room element materials from an XML file in which each child of the root element names a
 * room element and holds Bitmap entries. Each entry becomes a TexturePermutation, made by
 * chroma-keying its material bitmap against the shared chroma map with that element's key colour.
 * Each entry also registers a thumbnail in the shared ThumbnailList. Elements with the same name
 * merge into one RoomElementNode. The chroma map must already be in the BitmapLoader before
 * LoadRoomElementsXML runs.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for RoomElementsCategory.
	/// </summary>
	public class RoomElementsCategory
	{
		private string _chromaMapPath;
		private string _workingDirectory;
		private ThumbnailList _thumbnailList;
		private BitmapLoader _bitmapLoader;
		private ChromaColourSet _colourChromaSet;

		public string ChromaMapPath
		{
			get {return _chromaMapPath;}
		}
		public string WorkingDirectory
		{
			get {return _workingDirectory;} 
		}
		public ThumbnailList ThumbNailList
		{
			get {return _thumbnailList;}
		}
		public ChromaColourSet ColourChromaSet
		{
			get {return _colourChromaSet;}
		}
		public ArrayList RoomElements
		{
			get {return _roomElements;}
		}

		private ArrayList _roomElements = new ArrayList(); 

		public RoomElementsCategory(string layerName, string chromaMapPath, ThumbnailList thumbnailList, BitmapLoader bitmapLoader, ChromaColourSet chromaColourSet, string workingDirectory)
		{
			_workingDirectory = workingDirectory;
			_colourChromaSet = chromaColourSet;
			_thumbnailList = thumbnailList;
			_bitmapLoader = bitmapLoader;
			_chromaMapPath = chromaMapPath;
		}

		// Handles and Doors have their own places in the tool
		private bool CheckValid(string roomElementName)
		{
			// Only these exact, case-sensitive names are rejected; a lowercase "doors" would pass.
			if(roomElementName.CompareTo("Handles")==0) return false;
			if(roomElementName.CompareTo("Doors")==0) return false;

			return true;
		}

		/// <summary>
		/// Returning the existing node means a repeated element name adds its bitmaps to the same
		/// node.
		/// </summary>
		private RoomElementNode AddRoomElementNode(string name)
		{
			foreach(RoomElementNode node in _roomElements)
			{
				if(node.RoomElementName.CompareTo(name) == 0)
				{
					// Allready present
					return node;
				}
			}

			RoomElementNode roomElementNode = new RoomElementNode(name);
			_roomElements.Add(roomElementNode);
			return roomElementNode;

		}

		public bool LoadRoomElementsXML(string xmlFile)
		{
			// Load bitmap permutations
			XmlDataDocument xmldoc = new XmlDataDocument();
			// With no resolver, external entities and DTD references in the file are not fetched.
			xmldoc.XmlResolver = null;
			FileInfo fileinfo;

			// load the xml file
			try 
			{
				fileinfo = new FileInfo(xmlFile);
				if(fileinfo.Exists == true)
				{
					xmldoc.Load(xmlFile);
				}
				else
				{
					MessageBox.Show(xmlFile + " does not exist. So cannot load room element permutations");
					return false;
				}
			}
			catch 
			{
				// Any exception, such as a malformed path or malformed XML, ends up here with the
				// same message and a false result.
				MessageBox.Show("Could not find PermutationXML");
				return false;
			}
		
			// Create a XPath object to work with the XML
			System.Xml.XPath.XPathNavigator nav = xmldoc.CreateNavigator();
			
			// Load down a level
			nav.MoveToFirstChild();
			
			// Start processing the file

			// Move to the first BITMAPSET 
			bool bMove = nav.MoveToFirstChild();
			while(bMove)
			{
				if(CheckValid(nav.Name) == true)
				{
					RoomElementNode roomElementNode = AddRoomElementNode(nav.Name);

					ChromaKeyColour keyColour = ColourChromaSet.GetChromaColour(nav.Name);

					if(keyColour == null)
					{
						MessageBox.Show("Could not find chroma colour for '" + nav.Name + "' in ChromaKeys.xml");
						// The break stops the scan of all remaining elements, yet the method still
						// returns true, and this element's node stays in the list without
						// permutations.
						break;
					}

					// The navigator moves to the first child named Bitmap, and MoveToNext then
					// visits every following sibling, whatever its name.
					bool bBitmapSet = nav.MoveToChild("Bitmap", "");
					bool haveBitmapElements = bBitmapSet;
					while(bBitmapSet)
					{
						// Get the bitmap filenames
						string fullBitmapName = nav.GetAttribute("FullBitmapName","");
						string bitmapFileName = nav.GetAttribute("BitmapFileName","");
						string bitmapName = nav.GetAttribute("bitmapName","");
						
						
						FileInfo fileInfo = new FileInfo(bitmapFileName);
						// A relative name such as "oak.bmp" is combined with the working
						// directory; a rooted path is kept as given.
						if(Path.IsPathRooted(bitmapFileName) == false)
						{
							bitmapFileName = Path.Combine(_workingDirectory, bitmapFileName);
						}

						// Thumbnail source, in priority order: FullBitmapName, then the
						// Red/Green/Blue attributes, then the entry keyed "raisedpan".
						Thumbnail thumbnail = null;

						// If there was a full bitmap name then load that directly. Otherwise do
						// the material thumbnail colours
						if(fullBitmapName.Length > 0)
						{
							thumbnail = _thumbnailList.AddThumbnail(fullBitmapName);
						}
						else
						{
							// Sort out Red, Green and blue
							string red = nav.GetAttribute("Red","");
							string green = nav.GetAttribute("Green","");
							string blue = nav.GetAttribute("Blue","");
							
							// Only Red's presence selects this path, and Green and Blue are
							// converted too. For example, 200, 150 and 100 give an opaque colour,
							// and equal RGB values share one thumbnail.
							if(red.Length > 0)
							{
								short sred = System.Convert.ToInt16(red);
								short sgreen = System.Convert.ToInt16(green);
								short sblue = System.Convert.ToInt16(blue);
								System.Drawing.Color colour = System.Drawing.Color.FromArgb(sred, sgreen, sblue);
								thumbnail = _thumbnailList.AddThumbnail(colour);
							}
							else
							{
								thumbnail = _thumbnailList.AddThumbnail("raisedpan");
							}
						}

						AddPermutationBitmapToRoomElement(roomElementNode, bitmapFileName, _chromaMapPath, bitmapName, thumbnail);
						
						bBitmapSet = nav.MoveToNext();
					}
					// Without returning to the element, the outer MoveToNext would start from the
					// last Bitmap node, which has no further sibling, and end the scan.
					if (haveBitmapElements)
						nav.MoveToParent();
				}

				bMove = nav.MoveToNext();
			}
		
			return true;
		}

		/// <summary>
		/// The chroma map is only looked up, so it must already be loaded, while AddBitmap loads
		/// the material bitmap or reuses it. If either is missing, a message is shown and no
		/// permutation is added.
		/// </summary>
		public void AddPermutationBitmapToRoomElement(RoomElementNode roomElementNode, string fullBitmapPath, string chromaMap, string helpername, Thumbnail thumbnailImage)
		{
			ChromaKeyColour chromaKeyColour = ColourChromaSet.GetChromaColour(roomElementNode.RoomElementName);

			// This will find any pre-existing chromaMap and bitmap
			BitmapWrapper chromaMapBitmapWrapper = _bitmapLoader.FindBitmap(chromaMap);
			BitmapWrapper materialMapBitmapWrapper = _bitmapLoader.AddBitmap(fullBitmapPath);

			if(materialMapBitmapWrapper != null && chromaMapBitmapWrapper != null)
			{
				BitmapWrapper materialMapBitmapWrapperCopy = new BitmapWrapper(materialMapBitmapWrapper);

				TexturePermutation texturePermutation = new TexturePermutation(materialMapBitmapWrapperCopy, helpername, thumbnailImage);
				texturePermutation.Generate(chromaMapBitmapWrapper.Bitmap, chromaKeyColour.ChromaColour, null);
				roomElementNode.AddTexturePermutation(texturePermutation);
			}
			else
			{
				MessageBox.Show("Error in AddPermutationBitmapToRoomElement()");
			}
		}
	}
}
