/*
 * Pairs a colour with a transparency fraction. MergeChromaTransparency gives pixels matching Red,
 * Green and Blue an alpha of Transparency times 255 rounded up, so the fraction must lie in 0..1.
 */
using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for TransparencyKey.
	/// </summary>
	internal class TransparencyKey
	{
		private float _transparency;
		private Color _chromaColour;

		public float Transparency {get{return _transparency;}}

		public int Red {get{return _chromaColour.R;}}
		public int Green {get{return _chromaColour.G;}}
		public int Blue {get{return _chromaColour.B;}}

		public TransparencyKey(float transparency, Color chromaColor)
		{
			_transparency = transparency;
			_chromaColour = chromaColor;
		}
	}
}
