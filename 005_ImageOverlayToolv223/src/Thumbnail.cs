using System;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace ChromaKeyTool
{
    /// <summary>
    /// A thumbnail is a bitmap that is associated with a category, set or permutation in the treeview;
    /// We keep a list of thumbnails that are used to create an image list for the treeview. The image list
    /// bitmaps are shared across the entire treeview.
    /// </summary>
    public class Thumbnail
    {
        int _index = -1;
        private Bitmap _thumbnailImage;
        private string _thumbnailName;

        public int Index
        {
            get { return _index; }
        }

        public Thumbnail(int index)
        {
            _index = index;
        }

        //Creates a thumbnail bitmap from a given bitmap
        public bool Generate(String bitmapPath)
        {
            _thumbnailName = bitmapPath;
       
            _thumbnailImage = BitmapConversion.ResizeBitmap(bitmapPath, 16, 16);
            return true;
        }

        //Creates a thumbnail bitmap from a bitmap object
        public bool Generate(String name, Bitmap bitmap)
        {
            _thumbnailName = name;

            _thumbnailImage = BitmapConversion.ResizeBitmap(bitmap, 16, 16);
            return true;
        }

        //Create a 16x16 thumbnail image from a colour
        public bool Generate(Color color)
        {
            _thumbnailName = color.ToString();
            _thumbnailImage = BitmapConversion.CreateColourThumbnail(color, 16, 16);
            return true;
        }

        // The thumbnail bitmap
        public Bitmap Bitmap
        {
            get { return _thumbnailImage; }
            set { _thumbnailImage = value; }
        }

        //The name of the bitmap
        public string ThumbnailName
        {
            get { return _thumbnailName; }
            set { _thumbnailName = value; }
        }

 

       public bool Equals(String obj)
        {
            if (_thumbnailName.CompareTo(obj) == 0)
            {  
                return true;
            }

            return false;
        }

       public bool Equals(Thumbnail obj)
       {
           if (_thumbnailName.CompareTo(obj.ThumbnailName) == 0)
           {
               //Even though texture paths may be different, we equate them because their names are the same
               return true;
           }

           return false;
       }

       

    }

}
