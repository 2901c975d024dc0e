using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Class used to attach a bitmap and layer number to a treenode.
	/// </summary>
	public class RoomElementMaterial
	{
		private string _layerName;
		private Bitmap _texturePermutation;

		public string LayerName
		{
			get{return _layerName;}
		}

		public Bitmap TexturePermutation
		{
			get{return _texturePermutation;}
		}

		public RoomElementMaterial(string layerName, Bitmap bitmap)
		{
			_layerName = layerName;
			_texturePermutation = bitmap;
		}

	}
}
