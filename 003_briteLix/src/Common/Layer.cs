using System;
using System.Collections.Generic;

namespace briteLix
{
    //**************** Layer ******************//
    [Serializable]
    // A layer of the room (walls, doors, handles...): its chroma colour, its place in the stack and its permutations.
    public class Layer
    {
        public String _layerName;
        public int _chromaIndex;
        public int _zIndex;
        public bool bEnabled = true;
        public int _imagewidth = -1;
        public int _imageheight = -1;
        public int _currentPerm = -1;
        public List<Permutation> permutations = new List<Permutation>();

        public Layer(String name, int chromaIndex, int zIndex)
        {
            _layerName = name;
            _chromaIndex = chromaIndex;
            _zIndex = zIndex;
        }

        public void AddPermutation(Permutation permutation)
        {
            permutations.Add(permutation);
        }

        public Permutation GetPermutation(String name)
        {
            foreach (Permutation p in permutations)
            {
                if (p.Name == name)
                    return p;
            }
            return null;
        }

        public Permutation GetPermutation(int index)
        {
            if (index < 0 || index >= permutations.Count)
                return null;
            return permutations[index];
        }

        public Permutation GetPermutationUsingInternalName(String internalName)
        {
            foreach (Permutation p in permutations)
            {
                if (p.InternalName == internalName)
                    return p;
            }
            return null;
        }

        // a partner may point at a layer object other than the renamed one, so rename it by name
        public void UpdatePartnerPermutationsOfNewLayerName(String oldLayerName, String newLayerName)
        {
            foreach (Permutation p in permutations)
            {
                foreach (PartnerPermutation pp in p._partners)
                {
                    if (pp._layer != null && pp._layer._layerName == oldLayerName)
                        pp._layer._layerName = newLayerName;
                }
            }
        }
    }
}
