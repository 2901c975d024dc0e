using System;
using System.Collections;
using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for TexturePermutation.
	/// </summary>
	public class TexturePermutation
	{		
		private BitmapWrapper _bitmapWithAlphaValues;
		private string _helperName;
		private Thumbnail _thumbnailImage;

		// The thumbnail image used to render on the button.
		public string ThumbnailImageName
		{
			get{ if ( _thumbnailImage != null ) return _thumbnailImage.ThumbnailName; else return null; }
		}		
		public Bitmap ThumbnailImage
		{
			get{ if ( _thumbnailImage != null ) return _thumbnailImage.Bitmap; else return null; }
		}

		public string HelperName
		{
			get{return _helperName;}
			set{_helperName = value;}
		}
		public string BitmapName
		{
			get{return _bitmapWithAlphaValues.BitmapName;}
		}
	
		public Bitmap Bitmap
		{
			get{return _bitmapWithAlphaValues.Bitmap;}
		}
		
		public bool IsCorrespondentTo( TexturePermutation texturePermutation)
		{
			if (texturePermutation != null)
			{
				return (texturePermutation.HelperName.CompareTo(HelperName) == 0);					
			}
			else
			{
				return (HelperName.CompareTo("None")==0);
			}
				
		}

		// Constructor. 
		// The bitmapToColour should be a wrapper whose bitmap has 32-Bit with alpha channel format.
		// helperName - the name of the helperElement. None specified means that the permutation will
		// be applied on any base. It is up to the caller to apply these rules after reading the StrippedLayer
		// document.
		public TexturePermutation(BitmapWrapper bitmapWrapper, string helperName, Thumbnail thumbnailImage)
		{
			_thumbnailImage = thumbnailImage;
			_bitmapWithAlphaValues = bitmapWrapper;

			HelperName = helperName;
		}

		// Generate the bitmap so that it will only render the chroma colour, and treat everything else as transparent.
		public bool Generate(Bitmap chromaMap, Color chromaColour, ArrayList  transparencyKeys)
		{								
			BitmapConversion.MergeChromaTransparency(chromaMap, _bitmapWithAlphaValues.Bitmap, chromaColour, transparencyKeys);

			return true;
		}
	}
}
