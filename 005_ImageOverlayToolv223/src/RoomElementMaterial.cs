using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Class used to attach a bitmap and layer number to a treenode.
	/// </summary>
	public class RoomElementMaterial
	{
		private string _layerName;
		private Bitmap _bitmap;

		public string LayerName
		{
			get{return _layerName;}
		}

		public Bitmap Bitmap
		{
			get{return _bitmap;}
		}

		/// <summary>
		/// layerName is the room element name, which is also the overlay name used for that layer.
		/// </summary>
		public RoomElementMaterial(string layerName, Bitmap bitmap)
		{
			_layerName = layerName;
			_bitmap = bitmap;
		}

	}
}
