/*
 * Loads door ranges and their material bitmaps from XML and builds texture permutations whose
 * alpha is masked by chroma maps. Transparency keys read by LoadTransparencyKeys apply to every
 * permutation built afterwards, so that file should be loaded before LoadDoorRangeXML. Each range
 * gets a doors-only permutation per material, plus a full-range one when it names a chroma map.
 * Bitmaps are shared through the BitmapLoader cache and thumbnails through ThumbnailList.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Xml.XPath;


namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for DoorRangeCategory.
	/// </summary>
	internal class DoorRangeCategory
	{
		private string _layerName;		
		private ArrayList doorRangeList = new ArrayList();
		/// <summary>
		/// Accumulates across calls to LoadTransparencyKeys and is never cleared; the same list
		/// object is passed into every Generate call.
		/// </summary>
		private ArrayList _transparencyKeys = new ArrayList();  // contains TransparencyKey entries.		
		private string _workingDirectory;
		private ThumbnailList _thumbnailList;
		private BitmapLoader _bitmapLoader;
		private RoomElementTreeviewProcessing _roomElementsProcessing;
		public string LayerName
		{
			get{return _layerName;}
		}
		public string WorkingDirectory
		{
			get{return _workingDirectory;}
		}
		public ThumbnailList ThumbNailList
		{
			get{return _thumbnailList;}
		}
		public RoomElementTreeviewProcessing RoomElementsProcessing
		{
			get{return _roomElementsProcessing;}
		}

		public  ArrayList TransparencyKeys {get{return _transparencyKeys;}}
		public ArrayList DoorRangeList
		{
			get{return doorRangeList;}
		}		

		public DoorRangeCategory(string layerName, ThumbnailList thumbnailList, BitmapLoader bitmapLoader, RoomElementTreeviewProcessing roomElementsProcessing, string workingDirectory)
		{
			// Store the working directory.
			_workingDirectory = workingDirectory;
			_thumbnailList = thumbnailList;
			_bitmapLoader = bitmapLoader;
			_layerName = layerName;
			_roomElementsProcessing = roomElementsProcessing;
		}
		
		/// <summary>
		/// The range is appended to DoorRangeList before any permutation is added, so it is listed
		/// even if every later add fails.
		/// </summary>
		public DoorRange AddDoorRange(string manufacturerName, string rangeName, string chromaMapPath, string helperName)
		{
			// Create a Door Range with nothing in it, so we can add permutations to it.
			DoorRange range = new DoorRange(manufacturerName, rangeName, chromaMapPath, helperName);
			doorRangeList.Add(range);

			return range;
		}
		
		/// <summary>
		/// Thin forwards to the shared ThumbnailList.
		/// </summary>
		public Thumbnail AddThumbnail(string bitmapFullPath)
		{
			return _thumbnailList.AddThumbnail(bitmapFullPath);			
		}
		public Thumbnail AddThumbnail(Color colour)
		{
			return _thumbnailList.AddThumbnail(colour);			
		}

		/// <summary>
		/// The chroma map must already be in the loader because it is only looked up here, while
		/// the material bitmap is loaded on demand. The cached material is cloned before Generate
		/// writes alpha. The mask colour compares only B=50, G=255, R=50, and its alpha of 0 plays
		/// no part. On failure only a message is shown.
		/// </summary>
		public void AddPermutationBitmapToDoorRange(DoorRange doorRange, string fullBitmapPath, string chromaMap, string helpername, Thumbnail thumbnailImage)
		{
			BitmapWrapper chromaWrapper = _bitmapLoader.FindBitmap(chromaMap);
			BitmapWrapper alpha = _bitmapLoader.AddBitmap(fullBitmapPath);
		
			if (alpha != null && chromaWrapper != null)
			{
				BitmapWrapper wrapper = new BitmapWrapper(alpha);
				TexturePermutation texturePerm = new TexturePermutation(wrapper, helpername, thumbnailImage);
				texturePerm.Generate(chromaWrapper.Bitmap, Color.FromArgb(0, 50, 255, 50), TransparencyKeys);
				doorRange.AddTexturePermutation(texturePerm);				
			}
			else
			{
				MessageBox.Show("Error in AddPermutationBitmapToDoorRange()");
			}			
		}

		/// <summary>
		/// Same steps as AddPermutationBitmapToDoorRange, but the result goes to the doors-only
		/// list; the error message text is shared.
		/// </summary>
		public void AddPermutationBitmapToDoorsOnlyRange(DoorRange doorRange, string fullBitmapPath, string chromaMap, string helpername, Thumbnail thumbnailImage)
		{
			BitmapWrapper chromaWrapper = _bitmapLoader.FindBitmap(chromaMap);
			BitmapWrapper alpha = _bitmapLoader.AddBitmap(fullBitmapPath);
		
			if (alpha != null && chromaWrapper != null)
			{
				BitmapWrapper wrapper = new BitmapWrapper(alpha);
				TexturePermutation texturePerm = new TexturePermutation(wrapper, helpername, thumbnailImage);
				texturePerm.Generate(chromaWrapper.Bitmap, Color.FromArgb(0, 50, 255, 50), TransparencyKeys);
				doorRange.AddDoorsOnlyTexturePermutation(texturePerm);				
			}
			else
			{
				MessageBox.Show("Error in AddPermutationBitmapToDoorRange()");
			}			
		}

		/// <summary>
		/// Expects DoorRangeMaterialFiles, then TransparencyValues, then entries carrying
		/// Transparency, Red, Green and Blue attributes. Returns false if the file or either
		/// element is missing or there are no entries. Parse errors happen outside the try and
		/// propagate.
		/// </summary>
		public bool LoadTransparencyKeys(string strippedRangeMaterials)
		{
			XmlDataDocument doc = new XmlDataDocument();
			
			FileInfo fileInfo;
			try		
			{
				 fileInfo = new FileInfo(strippedRangeMaterials);
				if (fileInfo.Exists)
				{
					doc.Load(strippedRangeMaterials);
				}
				else
				{
					MessageBox.Show("" + strippedRangeMaterials + " does not exist. So cannot load door range permutations"); 	
				
					return false;
				}			

			}
			catch 
			{
				MessageBox.Show("Could not find" + strippedRangeMaterials);
				return false;
			}
				   

			XPathNavigator nav = doc.CreateNavigator();

			// First find the door range
			bool inXMLDoc = nav.MoveToChild("DoorRangeMaterialFiles","");

			if ( !inXMLDoc )
			{
				return false;
			}

			bool transValueElementFound = nav.MoveToChild("TransparencyValues", "");

			// May not exist.
			if ( !transValueElementFound )
			{
				return false;
			}

			// The first entry is taken whatever its name; later ones are reached by MoveToNext
			// filtered to TransparencyValue elements.
			bool transValueEntry = nav.MoveToFirstChild();

			if ( !transValueEntry )
				return false;

			// just keep walking throught the door style permutations
			while (transValueEntry)
			{
				string transValue = nav.GetAttribute("Transparency","");
				string red = nav.GetAttribute("Red","");
				string green = nav.GetAttribute("Green","");
				string blue = nav.GetAttribute("Blue","");
				
				int red32 = Convert.ToInt32(red);
				int green32 = Convert.ToInt32(green);
				int blue32 = Convert.ToInt32(blue);
				// Convert.ToSingle reads with the current culture, and the value should lie in
				// 0..1; for example 0.25 becomes alpha Ceiling(63.75) = 64 when the key is
				// applied.
				float transValue32 = Convert.ToSingle(transValue);

				TransparencyKey key = new TransparencyKey(transValue32, Color.FromArgb( 0, red32, green32, blue32));

				_transparencyKeys.Add(key);

				transValueEntry = nav.MoveToNext("TransparencyValue","");					
			}				
			return true;
		}

		/// <summary>
		/// Reads DoorRangePermutations/DoorRange elements. Each range's attributes give names, an
		/// optional chroma map, a doors-only chroma map and an original map, and its child elements
		/// list further materials. Returns false when the file or the first two element levels are
		/// missing.
		/// </summary>
		public bool LoadDoorRangeXML(string xmlFile)
		{
			XmlDataDocument doc = new XmlDataDocument();
			
			FileInfo fileInfo;
			try		
			{
				 fileInfo = new FileInfo(xmlFile);
				if (fileInfo.Exists)
				{
					doc.Load(xmlFile);
				}
				else
				{
					MessageBox.Show("" + xmlFile + " does not exist. So cannot load door range permutations"); 	
					return false;
				}			

			}
			catch 
			{
				MessageBox.Show("Could not find" + xmlFile);
				return false;
			}
				   

			XPathNavigator nav = doc.CreateNavigator();

			// First find the door range
			bool inXMLDoc = nav.MoveToChild("DoorRangePermutations","");

			if ( !inXMLDoc )
				return false;

			inXMLDoc = nav.MoveToChild("DoorRange", "");

			// must  have a door range
			if ( !inXMLDoc )
				return false;

			bool moreRanges = true;
			while (moreRanges)
			{
				string manufacturerName =  nav.GetAttribute("ManufacturerName","");
				string rangeName =  nav.GetAttribute("RangeName","");
				string chromaMap =  nav.GetAttribute("chromaMap","");
				string helperName = nav.GetAttribute("HelperName","");
				string originalMap = nav.GetAttribute("OriginalMap","");  
				string chromaMapDoorsOnly = nav.GetAttribute("DoorsOnlychromaMap","");   //This chroma map will just expose the door mesh without the frame.

				// Only originalMap and the doors-only map are resolved against the working
				// directory; chromaMap is used and stored as written.
				if (!Path.IsPathRooted(originalMap))
				{
					originalMap = Path.Combine(_workingDirectory, originalMap);										
				}
				if (!Path.IsPathRooted(chromaMapDoorsOnly))
				{
					chromaMapDoorsOnly = Path.Combine(_workingDirectory, chromaMapDoorsOnly);										
				}
				
				// Need to go deeper
				DoorRange currentRange = AddDoorRange(manufacturerName, rangeName, chromaMap, helperName);
				
				// The chroma map is optional because the user has the freedom to create a material without it.
				if ( chromaMap.Length > 0 )
				{
					// Each chroma map must be cached first, since the add methods only look chroma
					// maps up. The original map becomes the first permutation, and its empty
					// helper name is stored as "None".
					_bitmapLoader.AddBitmap(chromaMap);
					// Make sure the original map is added to the door range.
					AddPermutationBitmapToDoorRange(currentRange, originalMap, chromaMap, "", null);
				}
				
				// This must exist
				_bitmapLoader.AddBitmap(chromaMapDoorsOnly);

				// DoorsOnly must also exist					
				_bitmapLoader.AddBitmap(originalMap);
				// The doors-only permutation is built for every range, with or without a full
				// chroma map.
				AddPermutationBitmapToDoorsOnlyRange(currentRange, originalMap, chromaMapDoorsOnly, "", null);

	
				// Set only when the navigator moved into a child. The MoveToParent below then runs
				// only when it is needed to get back to the range element before stepping to the
				// next range.
				bool haveBitmapElements = false;
				bool moreBitmaps = nav.MoveToFirstChild();
				while (moreBitmaps)
				{
					haveBitmapElements = true;
					string bitmapName =  nav.GetAttribute("BitmapName","");
					string bitmapElements =  nav.GetAttribute("FullRangeElements","");
					string helpername = nav.GetAttribute("HelperName","");					
					string bitmapFullPath =  nav.GetAttribute("FullBitmapPath","");

					if (!Path.IsPathRooted(bitmapName))
					{
						bitmapName = Path.Combine(_workingDirectory, bitmapName);										
					}
					 
					// Handle the thumbnail imagery.
					// First check if we have a path and use that is we do
					Thumbnail thumbNailImage = null;
					if ( bitmapFullPath != null && bitmapFullPath.Length>0)
					{
						thumbNailImage = AddThumbnail(bitmapFullPath);
					}					
					else
					{
						// we should have a Colour value to use for the thumbnail.
						string red = nav.GetAttribute("Red","");
						string green = nav.GetAttribute("Green","");
						string blue = nav.GetAttribute("Blue","");
						if (red.Length>0)
						{
							// Convert.ToInt16 throws on non-numeric text, and Color.FromArgb
							// throws for any component outside 0..255, such as Red="300"; neither
							// is caught.
							Int16 red16 = Convert.ToInt16(red);
							Int16 green16 = Convert.ToInt16(green);
							Int16 blue16 = Convert.ToInt16(blue);
							

							Color colour = Color.FromArgb(red16,green16,blue16);
							thumbNailImage = AddThumbnail(colour);
						}
					}
					
					// Did we find a chromaMap? If not then we dont create a Door and Frame version of these elements
					if ( chromaMap.Length > 0 )
					{
						// Each child material yields up to two permutations sharing one thumbnail:
						// a full-range one only when chromaMap is set, and a doors-only one
						// always.
						AddPermutationBitmapToDoorRange(currentRange, bitmapName, chromaMap, helpername, thumbNailImage);
					}				
					AddPermutationBitmapToDoorsOnlyRange(currentRange, bitmapName, chromaMapDoorsOnly, helpername, thumbNailImage);
					

					// Later children are reached only if they are named RangeBitmap; the first
					// child is read whatever its name.
					moreBitmaps = nav.MoveToNext("RangeBitmap","");
				}
				// This code is because I cannot tell if we have actual bitmapElements
				if (haveBitmapElements)
				{
					nav.MoveToParent();
				}

				// Moves to the next sibling of any name, which is read as another range.
				moreRanges = nav.MoveToNext();
			
			}
			return true;
		}
	}
}
