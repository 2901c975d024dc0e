/*
 * Loads door-handle material sets from an XML file and turns each listed bitmap into a texture
 * permutation whose alpha is masked by the "Handles" chroma colour. Bitmaps and chroma maps come
 * through the shared BitmapLoader cache, and thumbnails through the shared ThumbnailList.
 * LoadDoorHandles must add a set's chroma map to the loader before any permutation is built,
 * because building a permutation only looks chroma maps up.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for DoorHandlesCategory.
	/// </summary>
	internal class DoorHandlesCategory
	{			
		private ThumbnailList _thumbnailList;
		private ArrayList _doorHandleSet = new ArrayList();
		private BitmapLoader _bitmapLoader;
		private ChromaColourSet _colourChromaSet;
		private string _workingDirectory;
		public ThumbnailList ThumbNailList
		{
			get{return _thumbnailList;}
		}
		public ArrayList DoorHandleSet
		{
			get{return _doorHandleSet;}
		}				
		public ChromaColourSet ColourChromaSet
		{
			get{return _colourChromaSet;}
		}				
		public string WorkingDirectory
		{
			get{return _workingDirectory;}
		}				

		public DoorHandlesCategory(
			ThumbnailList thumbnailList,
			BitmapLoader bitmapLoader,
			ChromaColourSet chromaColourSet,
			string workingDirectory)
		{
			_workingDirectory = workingDirectory;
			_thumbnailList = thumbnailList;
			_bitmapLoader = bitmapLoader;
			_colourChromaSet = chromaColourSet;

		}

		/// <summary>
		/// Shows a message and returns false when no "Handles" chroma colour exists or either
		/// bitmap is unavailable; otherwise adds one permutation to the set and returns true.
		/// </summary>
		public bool AddTexturePermutationToDoorHandleSet(DoorHandleSet doorHandleSet, string bitmapName, string userName, string chromaMap, Thumbnail thumbNail)
		{
			ChromaKeyColour chromaMatchHandleColour = ColourChromaSet.GetChromaColour("Handles");

			if ( chromaMatchHandleColour == null )
			{
				MessageBox.Show("Chroma colour for 'Handles' cannot be found");
				return false;
			}

			BitmapWrapper chromaWrapper = _bitmapLoader.FindBitmap(chromaMap);
			BitmapWrapper handle = _bitmapLoader.AddBitmap(bitmapName);
		
			if (handle != null && chromaWrapper != null)
			{
				// The cached handle is cloned so Generate writes alpha into the copy, and the
				// loader's bitmap stays reusable by other permutations. Passing null keys means
				// only the chroma-colour pass sets alpha.
				BitmapWrapper handleWrapper = new BitmapWrapper(handle);
				TexturePermutation texturePerm = new TexturePermutation(handleWrapper, userName, thumbNail);
				texturePerm.Generate(chromaWrapper.Bitmap, chromaMatchHandleColour.ChromaColour, null);

				doorHandleSet.AddTexturePermutation(texturePerm);				
			}
			else
			{
				MessageBox.Show("Error in AddPermutationBitmapToDoorRange()");
				return false;
			}		
			return true;
		}

		public bool LoadDoorHandles(string path)
		{
			XmlDataDocument doc = new XmlDataDocument();
			FileInfo fileInfo;
			// Any exception while loading, including malformed XML, ends with the same message and
			// false.
			try		
			{
				fileInfo = new FileInfo(path);
				if (fileInfo.Exists)
				{
					doc.Load(path);
				}	
				else
				{
					MessageBox.Show("" + path + " does not exist. So cannot load door handle permutations");	
					return false;
				}				

			}
			catch 
			{
				MessageBox.Show("Could not find DoorHandleMaterialPermutations.xml"); 
				return false;
			}
				   
			XPathNavigator nav = doc.CreateNavigator();	
			nav.MoveToFirstChild();	
			// The navigator ends on the first DoorHandleMaterialPermutations element below the
			// document element; that element and each following sibling are read as one handle set
			// each.
			nav.MoveToChild("DoorHandleMaterialPermutations", "");

			bool moreHandleSets = true;
			int i = 0;
			while (moreHandleSets)
			{
				string bitmapName =  nav.GetAttribute("BitmapName","");
				string matchingMap =  nav.GetAttribute("MatchingChroma","");
				string name = nav.GetAttribute("Name","");
				string bitmapFullpath =  nav.GetAttribute("FullBitmapPath","");

				if (!Path.IsPathRooted(bitmapName))
				{
					bitmapName = Path.Combine(_workingDirectory, bitmapName);										
				}
				if (!Path.IsPathRooted(matchingMap))
				{
					matchingMap = Path.Combine(_workingDirectory, matchingMap);									
				}
				
				DoorHandleSet doorSet = AddDoorHandleSet(name, bitmapName, matchingMap);
				// The chroma map must be cached before the call below, since
				// AddTexturePermutationToDoorHandleSet only looks it up.
				_bitmapLoader.AddBitmap(matchingMap);			

				// The set element's own bitmap becomes the set's first permutation, with no
				// thumbnail and the set name as helper name.
				AddTexturePermutationToDoorHandleSet(doorSet, bitmapName, name, matchingMap, null);


				bool moreBitmaps = nav.MoveToChild("Bitmap","");
				while (moreBitmaps)
				{
		
					bitmapName =  nav.GetAttribute("BitmapName","");
					matchingMap =  nav.GetAttribute("MatchingChroma","");
					name = nav.GetAttribute("Name","");
					bitmapFullpath =  nav.GetAttribute("FullBitmapPath","");

					if (!Path.IsPathRooted(matchingMap))
					{
						matchingMap = Path.Combine(_workingDirectory, matchingMap);									
					}
					if (!Path.IsPathRooted(bitmapName))
					{
						bitmapName = Path.Combine(_workingDirectory, bitmapName);										
					}
					Thumbnail thumbNail = null;
					// A FullBitmapPath gives an image thumbnail. Otherwise Red, Green and Blue
					// give a colour swatch, and a missing Red leaves the thumbnail null.
					// Non-numeric values throw from Convert.ToInt32, and values outside 0..255
					// throw from Color.FromArgb.
					if (bitmapFullpath != null && bitmapFullpath.Length>0)
					{
						thumbNail = _thumbnailList.AddThumbnail(bitmapFullpath);
					}
					else
					{
						// we should have a Colour value to use for the thumbnail.
						string red = nav.GetAttribute("Red","");
						string green = nav.GetAttribute("Green","");
						string blue = nav.GetAttribute("Blue","");
						if (red.Length>0)
						{
							int red16 = Convert.ToInt32(red);
							int green16 = Convert.ToInt32(green);
							int blue16 = Convert.ToInt32(blue);


							Color colour = Color.FromArgb(red16,green16,blue16);
							thumbNail = _thumbnailList.AddThumbnail(colour);
						}
					}

					AddTexturePermutationToDoorHandleSet(doorSet, bitmapName, name, matchingMap, thumbNail);

					// Going back to the set element after the last Bitmap child lets the outer
					// MoveToNext step to the next set; with no children the navigator never left
					// the set.
					moreBitmaps = nav.MoveToNext();
					if (!moreBitmaps)
						nav.MoveToParent();
				}
				
				i++;
				moreHandleSets = nav.MoveToNext();				
			}
		return true;
		}

		public DoorHandleSet AddDoorHandleSet(string permName, string bitmapName, string chromaMapPath)
		{
			DoorHandleSet set = new DoorHandleSet(permName);						
			set.Generate(bitmapName);

			DoorHandleSet.Add(set);
			return set;
		}

	}
}
