using System;

namespace briteLix {
    /// <summary>
    /// To be used to keep track of permutation from different layers that don't, on the face of it, 
    /// cause collisions...but we found out that it would actually cause a collision from a child
    /// layer.  This struct best be small, lest it be copied a lot.
    /// </summary>
    [Serializable] public struct PartnerPermutation {
        /// <summary>
        /// Both fields are copied on assignment, so setting a field on a copy leaves the original
        /// unchanged.
        /// </summary>
        public Layer _layer;
        public Permutation _permutation;
    }
}
