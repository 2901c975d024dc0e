/*
 * Keeps an ordered list of Thumbnail objects, each created with its list position as its Index.
 * That index matches the image's position in an ImageList from CreateImageList. Each AddThumbnail
 * overload first looks up its key through GetThumbnail and returns an existing entry instead of
 * adding a duplicate. KillThumbnails disposes every bitmap and empties the list, so later indices
 * restart at 0.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for ThumbnailList.
	/// 
	/// I looked really hard for a standard thumbnail list but it looks like 
	/// I'll have to roll my own.
	/// </summary>
	public class ThumbnailList
	{
		private ArrayList _thumbnails = new ArrayList();

		// Creates an ImageList
		public ImageList CreateImageList(int width, int height)
		{
			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(width,height);

			foreach(Thumbnail thumbnail in _thumbnails)
			{
				// A new Bitmap is built from each thumbnail, so the ImageList holds its own
				// images.
				imageList.Images.Add(new Bitmap(thumbnail.Bitmap));
			}
			return imageList;
		}

		public ThumbnailList()
		{

		}

		public void KillThumbnails()
		{
			foreach(Thumbnail thumbnail in _thumbnails)
			{
				thumbnail.Bitmap.Dispose();
			}
			_thumbnails.Clear();
		}

		public int GetThumbnailIndex(string thumbNailName)
		{
			Thumbnail thumbNail = GetThumbnail(thumbNailName);

			if(thumbNail != null)
			{
				return thumbNail.Index;
			}
			
			return -1;
		}

		private Thumbnail GetThumbnail(string thumbnailName)
		{
			int nCount = _thumbnails.Count;
			for(int i=0; i<nCount; i++)
			{
				Thumbnail thumbnail = (Thumbnail) _thumbnails[i];
				if(thumbnail.Equals(thumbnailName) == true)
				{
					return thumbnail;
				}
			}

			return null;
		}

		public Thumbnail AddThumbnail(Color colour)
		{
			// The key is Color.ToString(), for example "Color [A=255, R=200, G=150, B=100]".
			Thumbnail thumbnail = GetThumbnail(colour.ToString());

			if(thumbnail == null)
			{
				// The index is the count before adding, so the third thumbnail gets 2.
				Thumbnail newThumbnail = new Thumbnail(_thumbnails.Count);
				newThumbnail.Generate(colour);

				_thumbnails.Add(newThumbnail);
				return newThumbnail;
			}

			return thumbnail;
			
		}

		public Thumbnail AddThumbnail(string name, Bitmap bitmap)
		{
			Thumbnail thumbnail = GetThumbnail(name);

			if(thumbnail == null)
			{
				Thumbnail newThumbnail = new Thumbnail(_thumbnails.Count);
				newThumbnail.Generate(name, bitmap);

				_thumbnails.Add(newThumbnail);
				return newThumbnail;
			}

			return thumbnail;
		}

		public Thumbnail AddThumbnail(string bitmapFullFileName)
		{
			Thumbnail thumbnail = GetThumbnail(bitmapFullFileName);

			if(thumbnail == null)
			{
				Thumbnail newThumbnail = new Thumbnail(_thumbnails.Count);
				newThumbnail.Generate(bitmapFullFileName);

				_thumbnails.Add(newThumbnail);
				return newThumbnail;
			}

			return thumbnail;
		}
		
	}
}
