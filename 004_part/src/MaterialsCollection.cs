using System;
using System.Collections;

namespace Material_Editor
{
	/// <summary>
	/// A category (room element) of materials, with the defaults its materials take from the material file.
	/// </summary>
	[Serializable]
	public class MaterialsCollection
	{
		public string _backgroundCustomName;

		private ArrayList _materials = new ArrayList();
		private ArrayList _materialNameList = new ArrayList();
		private string _roomElementName;
		private string _materialName;
		private string _xmlFileName;
		private string _shader;
		private int _numRepeats;
		private int _textureSize;
		private int _textureSizeV;
		private float _transparency;
		private bool _omitFromShadow;

		public MaterialsCollection(string roomElementName, string materialName, int numRepeats, int textureSize, int textureSizeV, string shader, float transparency, bool omitFromShadow)
		{
			_roomElementName = roomElementName;
			_materialName = materialName;
			_numRepeats = numRepeats;
			_textureSize = textureSize;
			_textureSizeV = textureSizeV;
			_shader = shader;
			_transparency = transparency;
			_omitFromShadow = omitFromShadow;
		}

		public string RoomElementName
		{
			get { return _roomElementName; }
		}

		/// <summary>
		/// The material this category overrides; setting it makes it the only name in MaterialNameList.
		/// </summary>
		public string MaterialName
		{
			get { return _materialName; }
			set
			{
				_materialName = value;
				_materialNameList = new ArrayList();
				_materialNameList.Add(value);
			}
		}

		public ArrayList MaterialNameList
		{
			get { return _materialNameList; }
			set { _materialNameList = value; }
		}

		public string XmlFileName
		{
			get { return _xmlFileName; }
			set { _xmlFileName = value; }
		}

		public string Shader
		{
			get { return _shader; }
		}

		public int NumRepeats
		{
			get { return _numRepeats; }
		}

		public int TextureSize
		{
			get { return _textureSize; }
		}

		public int TextureSizeV
		{
			get { return _textureSizeV; }
		}

		public float Transparency
		{
			get { return _transparency; }
		}

		public int Count
		{
			get { return _materials.Count; }
		}

		public Material this[int index]
		{
			get { return (Material)_materials[index]; }
		}

		public void Add(Material material)
		{
			_materials.Add(material);
		}

		public void Remove(Material material)
		{
			_materials.Remove(material);
		}

		public void Clear()
		{
			_materials.Clear();
		}

		public void GiveMaterialDefaults(Material material)
		{
			material.SurfaceReflectivity = _shader;
			material.TextureSize = _textureSize;
			material.TextureSizeV = _textureSizeV;
			material.NumRepeats = _numRepeats;
			material.Transparency = _transparency;
			material.AllowLightThrough = _omitFromShadow;
		}
	}
}
