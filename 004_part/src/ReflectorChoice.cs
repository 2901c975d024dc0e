namespace Material_Editor
{
	/// <summary>
	/// A surface reflector the user can give a material: the lightworks shader and the name shown for it.
	/// </summary>
	public class ReflectorChoice
	{
		private string _shaderName;
		private string _displayName;

		public ReflectorChoice(string shaderName, string displayName)
		{
			_shaderName = shaderName;
			_displayName = displayName;
		}

		public string ShaderName
		{
			get { return _shaderName; }
		}

		public string DisplayName
		{
			get { return _displayName; }
		}
	}
}
