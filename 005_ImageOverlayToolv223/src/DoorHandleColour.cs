namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for DoorHandleColour.
	/// </summary>
	internal class DoorHandleColour
	{
		private TexturePermutation _texPerm;

		/// <summary>
		/// Read-only: always the permutation passed to the constructor, null included.
		/// </summary>
		public TexturePermutation TexturePermutation
		{
			get{return _texPerm;}
		}

		public DoorHandleColour(TexturePermutation texPerm)
		{
			// Store the texture permutation for later.
			_texPerm = texPerm;
		}
	}
}
