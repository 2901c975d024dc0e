using System;
using System.Collections;
using System.Drawing;
using System.Runtime.Serialization;

namespace Material_Editor
{
	/// <summary>
	/// Lets a choices set (.chs) bring back only the types that SaveSetup writes into it.
	/// </summary>
	public class SetupFileBinder : SerializationBinder
	{
		private static readonly Type[] _setupTypes = { typeof(ArrayList), typeof(MaterialsCollection), typeof(Material), typeof(Bitmap), typeof(Color) };

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type setupType in _setupTypes)
			{
				if (setupType.FullName == typeName)
					return setupType;
			}
			throw new SerializationException(typeName + " is not part of a choices set");
		}
	}
}
