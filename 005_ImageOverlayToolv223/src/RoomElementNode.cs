using System;
using System.Collections;

namespace ChromaKeyTool
{
	/// <summary>
	/// This class acts as a list of all the objects on a layer and their companion material .bmps.
	/// We can have any number of these.
	/// </summary>
	public class RoomElementNode
	{
		private string _roomElementName;

		public string LayerName
		{
			// Stored as a number, so this reads "-1" until set. A non-numeric value throws, and
			// null sets 0.
			get
			{
				return _layerNum.ToString();
			}
			set
			{
				_layerNum = Convert.ToInt32(value);
			}
		}

		public ArrayList TexturePermutations
		{
			get 
			{ 
				return _texturePermutations;
			}
		}

		public TexturePermutation FindBitmapName(string bitmapName)
		{
			// Returns the first permutation whose HelperName matches exactly, or null.
			foreach(TexturePermutation texturePermutation in _texturePermutations)
			{
				if(texturePermutation.HelperName.CompareTo(bitmapName)==0)
					return texturePermutation;

			}
			return null;
		}

		public string RoomElementName
		{
			get {return _roomElementName;}
		}


		private int _layerNum = -1;
		private ArrayList _texturePermutations = new ArrayList(); 

		public RoomElementNode(string roomElementName)
		{
			_roomElementName = roomElementName;
		}

		public void AddTexturePermutation(TexturePermutation texturePermutation)
		{
			_texturePermutations.Add(texturePermutation);
		}
	}
}
