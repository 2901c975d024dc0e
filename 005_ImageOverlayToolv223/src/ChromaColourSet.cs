using System;
using System.Linq;
using System.Collections;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Drawing;

namespace ChromaKeyTool
{
    //A chroma key colour consists of the chroma colour and the room element that it refers to 
    public class ChromaKeyColour
    {
       private Color _chromaColour;
       private string _roomElementName;
     

       public ChromaKeyColour(string name,Color col)
       {
           _chromaColour = col;
           _roomElementName = name;
       }

        //The property that returns the chroma colour
        public Color ChromaColour
        {
            get
            {
                return _chromaColour;
            }
        }

        public bool RoomElementMatch(string roomElementMatch)
        {

            return (string.Compare(roomElementMatch, _roomElementName) == 0);
        }

    }

    public class ChromaColourSet
    {
         //Collection of chroma colours from the xml file
        ArrayList chromaColours = new ArrayList();

        public ChromaColourSet()
        {

        }

        //Returns a chroma colour object given the room element name
        public ChromaKeyColour GetChromaColour(string roomElementName)
        {
            for (int count = 0; count < chromaColours.Count; count++)
            {
                ChromaKeyColour col = (ChromaKeyColour)chromaColours[count];
                if (col.RoomElementMatch(roomElementName))
                {
                    return col;
                }
            }

            return null;
        }

        //Load a chroma key set from xml
        public bool LoadChromaColours(String path)
        {
            XmlDataDocument doc = new XmlDataDocument();
            doc.XmlResolver = null;
             
            try
            {
                doc.Load(path);
            }
            catch
            {
                MessageBox.Show("Could not find PermutationXML");
                return false;
            }
            XPathNavigator nav = doc.CreateNavigator();


            //Move to the first child and then to the ChromaKeys node
            nav.MoveToFirstChild();
            nav.MoveToChild("ChromaKeys", "");


            //Iterate through the children looking for the ChromaColour node
            nav.MoveToChild("ChromaColour", "");
            Boolean moreChromaColours = true;

            while (moreChromaColours)
            {
                String roomElement = nav.GetAttribute("RoomElement", "");
                String colRedString = nav.GetAttribute("ChromaKeyRed", "");
                String colGreenString = nav.GetAttribute("ChromaKeyGreen", "");
                String colBlueString = nav.GetAttribute("ChromaKeyBlue", "");

                int colRed = System.Convert.ToInt32(colRedString);
                int colGreen = System.Convert.ToInt32(colGreenString);
                int colBlue = System.Convert.ToInt32(colBlueString);

                Color colour = Color.FromArgb(255, colRed, colGreen, colBlue);

                ChromaKeyColour thisChromaColour = new ChromaKeyColour(roomElement,colour);
                chromaColours.Add(thisChromaColour);
                moreChromaColours = nav.MoveToNext("ChromaColour", "");

            }        

            return true;
        }

    }

}
