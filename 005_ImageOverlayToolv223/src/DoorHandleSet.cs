/*
 * Names one door-handle set and collects its texture permutations; AddTexturePermutation stores
 * each one after giving an empty helper name the value "None".
 */
using System.Collections;
using System.Xml.XPath;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for DoorHandleSet.
	/// </summary>
	internal class DoorHandleSet
	{
		private ArrayList _texturePermutations = new ArrayList();
		private ArrayList _doorHandlesSetList = new ArrayList();
		private string _doorHandleSetName;

		public string DoorHandleSetName{get{return _doorHandleSetName;}}
		public ArrayList TexturePermutations{get{return _texturePermutations;}}
		public ArrayList DoorHandleSetList{get{return _doorHandlesSetList;}}

		public DoorHandleSet(string doorHandlePermutationName)
		{
			_doorHandleSetName = doorHandlePermutationName;
		}

		public void AddTexturePermutation(TexturePermutation texturePermutation)
		{
			// A null helper name throws here. An empty one becomes "None", which is the name
			// IsCorrespondentTo matches when it is given null.
			if ( texturePermutation.HelperName.Length == 0 )
			{
				texturePermutation.HelperName = "None";
			}
			
			_texturePermutations.Add(texturePermutation);			
		}

		public void Generate(string bitmapName)
		{
		}
	}
}
