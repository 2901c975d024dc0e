/*
 * Holds one door range's names, chroma map path and helper name, plus two permutation lists: one
 * built against the full chroma map and one against the doors-only map. Both add methods store an
 * empty helper name as "None"; a null one throws.
 */
using System.Collections;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for DoorRange.
	/// </summary>
	internal class DoorRange
	{
		
		private string _manufacturerName;
		private string _rangeName;
		private ArrayList _texturePermutations = new ArrayList();
		/// <summary>
		/// Kept apart from _texturePermutations. DoorRangeCategory fills this list for every range,
		/// while the full list stays empty when a range names no chroma map.
		/// </summary>
		private ArrayList _doorsOnlyTexturePermutations = new ArrayList();
		private string _chromaMapPath;
		private string _helperName;

		public string ChromaMapPath
		{
			get{return _chromaMapPath;}
		}
		public ArrayList TexturePermutations
		{
			get{return _texturePermutations;}
		}
		public ArrayList DoorsOnlyTexturePermutations
		{
			get{return _doorsOnlyTexturePermutations;}
		}
		public string ManufacturerName
		{
			get{return _manufacturerName;}
		}
		public string RangeName
		{
			get{return _rangeName;}
		}

		public string HelperName
		{
			get{return _helperName;}
		}

		public DoorRange(string manufacturerName, string rangeName, string chromaMapPath, string helperName)
		{
			// Store the attributes
			_manufacturerName = manufacturerName;
			_rangeName = rangeName;	
			_chromaMapPath = chromaMapPath;
			_helperName = helperName;
		}

		public void AddTexturePermutation(TexturePermutation texturePermutation)
		{
			if ( texturePermutation.HelperName.Length == 0 )
			{
				texturePermutation.HelperName = "None";
			}
			
			_texturePermutations.Add(texturePermutation);

		}
		public void AddDoorsOnlyTexturePermutation(TexturePermutation texturePermutation)
		{
			if ( texturePermutation.HelperName.Length == 0 )
			{
				texturePermutation.HelperName = "None";
			}
			
			_doorsOnlyTexturePermutations.Add(texturePermutation);
		}
	}
}
