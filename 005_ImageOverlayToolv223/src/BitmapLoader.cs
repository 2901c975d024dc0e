/*
 * Caches 32-bit copies of bitmaps under a name key, so each path or Bitmap instance is converted
 * once and later requests return the same wrapper. BitmapWrapper holds the converted bitmap and
 * its key, and FindBitmap compares keys through the wrapper's Equals(object) override.
 */
using System;
using System.Collections;
using System.Drawing;

namespace ChromaKeyTool
{
	/// <summary>
	/// Summary description for BitmapLoader.
	/// </summary>
	public class BitmapLoader
	{
		private ArrayList _bitmapList = new ArrayList();

		public BitmapLoader()
		{			
		}
		
		/// <summary>
		/// The key is the source Bitmap's hash code as text, so passing the same instance again
		/// returns the wrapper made the first time.
		/// </summary>
		public BitmapWrapper AddBitmap(Bitmap bitmapToAdd)
		{
			// Check that bitmap has not already been added.
			BitmapWrapper foundBitmap = FindBitmap(bitmapToAdd.GetHashCode().ToString());
			if ( foundBitmap != null )
			{
				return foundBitmap;
			}
		
			BitmapWrapper wrapper = new BitmapWrapper(bitmapToAdd);						
			// create the wrapper and add it to the list
			_bitmapList.Add(wrapper);

			return wrapper;
		}
		
		/// <summary>
		/// The key is the path string exactly as given, so two different spellings of one file are
		/// loaded twice.
		/// </summary>
		public BitmapWrapper AddBitmap(string bitmapFullPath)
		{
			// Check that bitmap has not already been added.
			BitmapWrapper foundBitmap = FindBitmap(bitmapFullPath);
			
			if ( foundBitmap != null )
			{
				return foundBitmap;
			}
			
			BitmapWrapper wrapper = new BitmapWrapper(bitmapFullPath);
			// create the wrapper and add it to the list
			_bitmapList.Add(wrapper);
			
			return wrapper;
		}
		
		public BitmapWrapper FindBitmap(string bitmapFullPath)
		{
			// run through the arrayList
			int count = _bitmapList.Count;

			// Elements are typed object, so this calls the Equals(object) override, which matches
			// a string key with CompareTo; the first match or null is returned and nothing is ever
			// loaded here.
			for (int i=0;i<count;i++)
			{
				// get comparing string
				if ( _bitmapList[i].Equals(bitmapFullPath))				
				{
					return (BitmapWrapper)_bitmapList[i];
				}
			}
			
			return null;
		}
	}
	
	public class BitmapWrapper
	{
		private string _bitmapName;
		private Bitmap _bitmap;
		
		public BitmapWrapper(Bitmap bitmapToAdd)
		{
			Bitmap = BitmapConversion.Create32bitAlphaImage(bitmapToAdd);
			_bitmapName = bitmapToAdd.GetHashCode().ToString();
		}

		public BitmapWrapper(string bitmapFullPath)
		{
			Bitmap = BitmapConversion.Create32bitAlphaImage(bitmapFullPath);
			_bitmapName = bitmapFullPath;
		}

		/// <summary>
		/// Clones both name and bitmap, so alpha written into the copy later leaves the cached
		/// bitmap untouched.
		/// </summary>
		public BitmapWrapper(BitmapWrapper copy)
		{
			_bitmapName = (string)copy.BitmapName.Clone();
			_bitmap = (Bitmap)copy.Bitmap.Clone();
		}
		
		public bool Equals(  string obj  )
		{
			return _bitmapName.CompareTo(obj) == 0;
		}		
		public override bool Equals(object obj)
		{
			BitmapWrapper wrapper = obj as BitmapWrapper;
			if ( wrapper != null )
			{
				// For a wrapper argument base.Equals requires the very same instance, so two
				// distinct wrappers with equal names compare unequal.
				return base.Equals (obj) && _bitmapName.CompareTo(wrapper.BitmapName) == 0;
			}
			
			string objstring = obj as string;
			if ( objstring != null )
			{
				return _bitmapName.CompareTo(objstring) == 0;
			}
			
			return false;
		}

		public string BitmapName
		{
			get{return _bitmapName;}
			set{_bitmapName = value;}
		}

		public Bitmap Bitmap
		{
			get{return _bitmap;}
			set{_bitmap = value;}
		}
	}		
}
