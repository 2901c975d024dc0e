using System;
using System.Collections.Generic;

namespace briteLix
{
    //**************** Permutation ******************//
    [Serializable]
    // One choice on a layer: its image, the chroma map that cuts it out, its thumbnail and the permutations of other layers it brings in.
    public class Permutation
    {
        public bool _bEnabled = true;
        public bool _bDefault;
        public bool _bHideFromMenu;
        public bool _preload;
        public List<PartnerPermutation> _partners = new List<PartnerPermutation>();

        private String _name;
        private String _internalName;
        private int _chromaColourIndex = -1;
        private String _chromaPath = "";
        private String _permPath = "";
        private String _thumbnailPath = "";
        private int _genericID = -1;
        private Layer _layer;

        public Permutation(Layer layer, String name)
        {
            _layer = layer;
            _name = name;
            _internalName = name;
        }

        public String Name { get { return _name; } set { _name = value; } }
        public String InternalName { get { return _internalName; } set { _internalName = value; } }
        public int ChromaColourIndex { get { return _chromaColourIndex; } set { _chromaColourIndex = value; } }
        public String ChromaPath { get { return _chromaPath; } set { _chromaPath = value; } }
        public String PermPath { get { return _permPath; } set { _permPath = value; } }
        public String ThumbnailPath { get { return _thumbnailPath; } set { _thumbnailPath = value; } }
        public int GenericID { get { return _genericID; } set { _genericID = value; } }
        public Layer Layer { get { return _layer; } set { _layer = value; } }

        public void AddPartnerPermutation(PartnerPermutation partner)
        {
            _partners.Add(partner);
        }
    }
}
