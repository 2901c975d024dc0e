/*
 * Holds a room element's name and the bitmap last passed to Use, which replaces the reference
 * without copying or disposing the previous one.
 */
using System.Drawing;
using System.Drawing.Imaging;
namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for RoomElement.
	/// </summary>
	internal class RoomElement
	{
		public string _roomElementName;
		public Bitmap  currentBitmap;

		public RoomElement(string name) 
		{
			_roomElementName = name;
		}
		public void Use(Bitmap bitmap)
		{
			currentBitmap = bitmap;
		}
	}
}
