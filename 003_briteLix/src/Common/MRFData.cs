/*
 * Holds the data written to save files: lists of chroma colours, layers and oven groups, plus
 * server, email and path settings kept as strings. Lookups walk a list from the start and return
 * the first entry whose name matches exactly, or -1 or null when none does. A layer rename is
 * passed to every layer in turn. Reset empties the three lists but leaves the string settings and
 * the changed flag as they are.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;           // network
using System.IO;            //file
using System.Xml.Serialization; //xml
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;

namespace briteLix
{
    //**************** Oven Group ******************//
    [Serializable]
    //A oven Group is a set of ovens, jigs or mug
    public class OvenGroup
    {
        public String name;
        /// <summary>
        /// Starts at -1 until a caller assigns an id.
        /// </summary>
        public int id = -1;
        /// <summary>
        /// Filled one entry at a time by AddOvenGroup; duplicates are kept and insertion order is
        /// preserved.
        /// </summary>
        public List<int> ovenGroup = new List<int>();

        public void AddOvenGroup(int ovenGroup)
        {
            this.ovenGroup.Add(ovenGroup);
        }
    }

    //**************** MRFData ******************//
    [Serializable]
    // MRFData is the root of the structure for save files. It contains the main structures - ie ChromaColourList, layers and ovenGroups.
    public class MRFData
    {
        public bool m_bChanged;
        public String m_deploymentsPath,
        m_FTPConfigurationName,
        m_EmailNotificationsGUID,
        m_RedirectURL,
        m_EmailAddress,
        m_servername,
        m_username,
        m_password,
        m_portnumber,
        m_initdirectory,
        m_wwwrootdirectory;

        public List<ChromaColour> chromaColourList = new List<ChromaColour>();
        public List<Layer> layers = new List<Layer>();
        public List<OvenGroup> ovenGroups = new List<OvenGroup>();

        #region Constructors
        //*************** Constructors ***************/
        //default constructor
        public MRFData() { }

        //serialize the lists to a stream
        public MRFData(System.IO.Stream chsStream, BinaryFormatter BinaryFormat)
        {
            // The lists are written as three separate objects in this order, so whatever reads the
            // stream must deserialize them in the same order.
            BinaryFormat.Serialize(chsStream, chromaColourList);
            BinaryFormat.Serialize(chsStream, layers);
            BinaryFormat.Serialize(chsStream, ovenGroups);
        }

        #endregion
        #region Public Methods

        public void LoadData()
        {
        }

        public void UpdatePartnerPermutationsOfNewLayerName(string oldLayerName, string newLayerName)
        {
            foreach (Layer l in layers) // for each layer
            {
                // Each layer is handed both names, so no layer is skipped when a name changes.
                l.UpdatePartnerPermutationsOfNewLayerName(oldLayerName, newLayerName);
            }
        }
        /// <summary>
        /// The match is case-sensitive; with names ["red", "blue"], "blue" gives 1 and "Blue" gives
        /// -1.
        /// </summary>
        public int GetChromaColourIndexByName(String name)
        {
            //find the colour by the name
            Int32 i = 0;
            foreach (ChromaColour c in chromaColourList)
            {
                if (c.name == name)
                    return i;
                i++;
            }
            return -1;
        }

        public ChromaColour GetChromaColourByName(String name)
        {
            //find the colour by the name
            foreach (ChromaColour c in chromaColourList)
            {
                if (c.name == name)
                    return c;
            }

            return null;
        }
        /// <summary>
        /// Names are not checked for uniqueness, so the name lookups return only the first of any
        /// duplicates.
        /// </summary>
        public void AddChromaColour(int r, int g, int b, String name = "")
        {
            ChromaColour col = new ChromaColour(r, g, b);
            col.name = name;

            chromaColourList.Add(col);
        }
        public void AddLayer(String name, int defaultChromaIndex, int zIndex, int num = 0)
        {
            Layer l = new Layer(name, defaultChromaIndex, zIndex);
            // Appended at the end, so GetLayer returns an earlier layer with the same name before
            // this one.
            layers.Add(l);
        }
        public void AddLayer(Layer layer)
        {
            layers.Add(layer);
        }

        public Layer GetLayer(String name)
        {
            foreach (Layer l in layers)
            {
                // Exact, case-sensitive comparison; the first match wins.
                if (l._layerName == name)
                    return l;
            }
            return null;
        }
        public void Reset()
        {
            // Only the lists are cleared; the settings strings are left unchanged.
            ovenGroups.Clear();
            layers.Clear();
            chromaColourList.Clear();
        }


        #endregion

    }
}
