using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for BitmapItem.
	/// </summary>
	/// 
	internal class BitmapItem
	{
		private Bitmap _Bitmap;
		private string _bitmapName;
		public BitmapItem(Bitmap bitmap, string str)
		{
			Bitmap = bitmap;
			BitmapName = str;			
		}
		public Bitmap Bitmap
		{
			get{return _Bitmap;}
			set{_Bitmap = value;}
		}		
		public string BitmapName
		{
			get{return _bitmapName;}
			set{_bitmapName = value;}
		}
	}
}
