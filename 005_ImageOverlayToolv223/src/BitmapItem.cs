/*
 * Plain holder pairing a Bitmap with a name; the constructor just assigns both settable
 * properties, with no copying or validation.
 */
using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for BitmapItem.
	/// </summary>
	/// 
	internal class BitmapItem
	{
		private Bitmap _bitmap;
		private string _bitmapName;
		public BitmapItem(Bitmap bitmap, string bitmapName)
		{
			Bitmap = bitmap;
			BitmapName = bitmapName;			
		}
		public Bitmap Bitmap
		{
			get{return _bitmap;}
			set{_bitmap = value;}
		}		
		public string BitmapName
		{
			get{return _bitmapName;}
			set{_bitmapName = value;}
		}
	}
}
