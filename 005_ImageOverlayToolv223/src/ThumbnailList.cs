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
		private ArrayList _Thumbnails = new ArrayList();

		// Creates an ImageList
		public ImageList CreateImageList(int width, int height)
		{
			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(width,height);

			foreach(Thumbnail thumbnail in _Thumbnails)
			{
				imageList.Images.Add(new Bitmap(thumbnail.Bitmap));
			}
			return imageList;
		}

		public ThumbnailList()
		{

		}

		public void KillThumbnails()
		{
			foreach(Thumbnail thumbnail in _Thumbnails)
			{
				thumbnail.Bitmap.Dispose();
			}
			_Thumbnails.Clear();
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
			int nCount = _Thumbnails.Count;
			for(int i=0; i<nCount; i++)
			{
				Thumbnail thumbnail = (Thumbnail) _Thumbnails[i];
				if(thumbnail.Equals(thumbnailName) == true)
				{
					return thumbnail;
				}
			}

			return null;
		}

		public Thumbnail AddThumbnail(Color colour)
		{
			Thumbnail thumbnail = GetThumbnail(colour.ToString());

			if(thumbnail == null)
			{
				Thumbnail newThumbnail = new Thumbnail(_Thumbnails.Count);
				newThumbnail.Generate(colour);

				_Thumbnails.Add(newThumbnail);
				return newThumbnail;
			}

			return thumbnail;
			
		}

		public Thumbnail AddThumbnail(string name, Bitmap bitmap)
		{
			Thumbnail thumbnail = GetThumbnail(name);

			if(thumbnail == null)
			{
				Thumbnail newThumbnail = new Thumbnail(_Thumbnails.Count);
				newThumbnail.Generate(name, bitmap);

				_Thumbnails.Add(newThumbnail);
				return newThumbnail;
			}

			return thumbnail;
		}

		public Thumbnail AddThumbnail(string bitmapFullFileName)
		{
			Thumbnail thumbnail = GetThumbnail(bitmapFullFileName);

			if(thumbnail == null)
			{
				Thumbnail newThumbnail = new Thumbnail(_Thumbnails.Count);
				newThumbnail.Generate(bitmapFullFileName);

				_Thumbnails.Add(newThumbnail);
				return newThumbnail;
			}

			return thumbnail;
		}
		
	}
}
