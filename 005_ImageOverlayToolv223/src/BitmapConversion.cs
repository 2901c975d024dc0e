/*
 * Static helpers that turn files or bitmaps into 32-bit ARGB copies, make solid-colour and resized
 * bitmaps, and build alpha masks. MergeChromaTransparency does the main work. It reads a chroma
 * map pixel by pixel and writes the alpha byte of a second bitmap of the same size, so only pixels
 * whose chroma-map colour matches a key stay visible. The Create32bitAlphaImage overloads produce
 * bitmaps with the four-bytes-per-pixel layout that loop assumes.
 */
using System;
using System.Drawing;

namespace ChromaKeyTool
{


	/// <summary>
	/// Summary description for BitmapConversion.
	/// </summary>
	internal static class BitmapConversion
	{
		public static Bitmap Create32bitAlphaImage(string bitmapFilename)
		{
			// Decoding from an in-memory copy of the file's bytes keeps the Bitmap from holding
			// the file open; a missing file throws from ReadAllBytes.
			Bitmap bm = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(bitmapFilename)));

			Bitmap colouredBitmap = new Bitmap(bm.Width, bm.Height,
				System.Drawing.Imaging.PixelFormat.Format32bppArgb);				
			using (Graphics g = Graphics.FromImage(colouredBitmap))
				g.DrawImage(bm, new Point(0, 0));
			bm.Dispose();
			return colouredBitmap;
		}

		public static Bitmap Create32bitAlphaImage(Bitmap bitmapToConvert)
		{
			// The caller keeps ownership of bitmapToConvert; only the new 32-bit copy is returned.
			Bitmap colouredBitmap = new Bitmap(bitmapToConvert.Width, bitmapToConvert.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);				
			using (Graphics g = Graphics.FromImage(colouredBitmap))
				g.DrawImage(bitmapToConvert, new Point(0, 0));
			return colouredBitmap;
		}

		public static Bitmap CreateColourThumbnail( Color colourToThumbnail, int width, int height)
		{
			Bitmap newBitmap = new Bitmap(width, height);
			using (SolidBrush symbolColour = new SolidBrush(colourToThumbnail))
			using (Graphics g = Graphics.FromImage(newBitmap))
				g.FillRectangle(symbolColour,0,0,width,height);

			return newBitmap;
		}

		/// <summary>
		/// Scales to exactly newWidth by newHeight, so the aspect ratio is not kept; the source is
		/// not disposed here.
		/// </summary>
		public static Bitmap ResizeBitmap( Bitmap bitmapToResize, int newWidth, int newHeight)
		{
			Bitmap resizedBitmap = new Bitmap(newWidth, newHeight);
					
			using (Graphics g = Graphics.FromImage(resizedBitmap))
				g.DrawImage(bitmapToResize,0,0,newWidth, newHeight);

			return resizedBitmap;
		}

		public static Bitmap ResizeBitmap( string bitmapToResize, int newWidth, int newHeight)
		{
			// The source is disposed as the using block ends; the returned bitmap is a separate
			// copy drawn before that.
			using (Bitmap originalBitmap = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(bitmapToResize))))
				return ResizeBitmap(originalBitmap, newWidth, newHeight);
		}

		/// <summary>
		/// Both bitmaps must have the chroma map's width and height and four bytes per pixel, since
		/// one rectangle and one byte count serve both.
		/// </summary>
		public static void MergeChromaTransparency(Bitmap chromaMap,Bitmap alphaMap, Color chromaColour, System.Collections.ArrayList transparencyChroma)
		{

			Rectangle rect = new Rectangle(0, 0, chromaMap.Width, chromaMap.Height);
			System.Drawing.Imaging.BitmapData bmpDataChroma = chromaMap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, chromaMap.PixelFormat);			
			System.Drawing.Imaging.BitmapData bmpDataAlpha = alphaMap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, alphaMap.PixelFormat);			

			IntPtr chromaPtr = bmpDataChroma.Scan0;
			IntPtr alphaPtr = bmpDataAlpha.Scan0;

			int areaOfBitmap = chromaMap.Width * chromaMap.Height * 4;
		
			byte[] chromaBytes = new byte[areaOfBitmap];
			byte[] alphaBytes = new byte[areaOfBitmap];
			System.Runtime.InteropServices.Marshal.Copy(chromaPtr, chromaBytes, 0, areaOfBitmap);
			System.Runtime.InteropServices.Marshal.Copy(alphaPtr, alphaBytes, 0, areaOfBitmap);

			// Each pixel's bytes are B, G, R, A, and only B, G and R are compared, so the chroma
			// colour's alpha is ignored. Example: with chroma colour R=50, G=255, B=50, a pixel
			// 50,255,50,x gets alpha 255 and every other pixel gets 0.
			for (int counter = 0; counter < chromaBytes.Length; counter += 4)
			{
				if (chromaBytes[counter] == chromaColour.B &&
					chromaBytes[counter + 1] == chromaColour.G &&
					chromaBytes[counter + 2] == chromaColour.R)
				{
					alphaBytes[counter + 3] = 255;
				}
				else
				{
					alphaBytes[counter + 3] = 0;					
				}
			}

			if ( transparencyChroma != null)
			{
				// all that matters is the byte id and whether they are equal.
				foreach (TransparencyKey key in transparencyChroma)
				{
					// This pass runs after the chroma pass, key by key in list order, so a
					// matching key overrides the 255 or 0 set above and a later key overrides an
					// earlier one. Transparency 0.5 gives Ceiling(127.5) = 128; a value above 1 or
					// below 0 falls outside 0..255 and Convert.ToByte throws.
					for (int counter = 0; counter < chromaBytes.Length; counter += 4)
					{
						if (chromaBytes[counter] == key.Blue &&
							chromaBytes[counter + 1] == key.Green &&
							chromaBytes[counter + 2] == key.Red)
						{
							alphaBytes[counter + 3] = Convert.ToByte( Math.Ceiling( key.Transparency * 255.0f ) );							
						}
					}
				}
			}

			System.Runtime.InteropServices.Marshal.Copy(chromaBytes, 0, chromaPtr, areaOfBitmap); 
			System.Runtime.InteropServices.Marshal.Copy(alphaBytes, 0, alphaPtr, areaOfBitmap); 
			alphaMap.UnlockBits(bmpDataAlpha);
			chromaMap.UnlockBits(bmpDataChroma);
		}
	}
}
