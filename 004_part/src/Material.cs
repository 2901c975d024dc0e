using System;
using System.Drawing;

namespace Material_Editor
{
	/// <summary>
	/// One material of a category: a texture (FullPath and MyBitmap) or a colour (MyColor), with its surface
	/// settings. A value of -1 means the category's value is used.
	/// </summary>
	[Serializable]
	public class Material
	{
		public string _constantmaterialFile;
		public string _lightmaskMaterialFile;
		public string _customName;
		public string bumpfullpath;

		private string _fullPath = "";
		private Bitmap _myBitmap;
		private Color _myColor;
		private string _surfaceReflectivity;
		private int _textureSize = -1;
		private int _textureSizeV = -1;
		private int _numRepeats = -1;
		private float _transparency = -1;
		private bool _allowLightThrough;

		public string FullPath
		{
			get { return _fullPath; }
			set { _fullPath = value; }
		}

		public Bitmap MyBitmap
		{
			get { return _myBitmap; }
			set { _myBitmap = value; }
		}

		public Color MyColor
		{
			get { return _myColor; }
			set { _myColor = value; }
		}

		public string SurfaceReflectivity
		{
			get { return _surfaceReflectivity; }
			set { _surfaceReflectivity = value; }
		}

		public string BumpPath
		{
			get { return bumpfullpath; }
			set { bumpfullpath = value; }
		}

		public int TextureSize
		{
			get { return _textureSize; }
			set { _textureSize = value; }
		}

		public int TextureSizeV
		{
			get { return _textureSizeV; }
			set { _textureSizeV = value; }
		}

		public int NumRepeats
		{
			get { return _numRepeats; }
			set { _numRepeats = value; }
		}

		public float Transparency
		{
			get { return _transparency; }
			set { _transparency = value; }
		}

		public bool AllowLightThrough
		{
			get { return _allowLightThrough; }
			set { _allowLightThrough = value; }
		}
	}
}
