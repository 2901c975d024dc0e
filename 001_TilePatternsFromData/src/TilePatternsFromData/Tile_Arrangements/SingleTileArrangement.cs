/*
 * Draws one brick-sized region at a position given by the caller, using the default arrangement
 * blit. The destination defaults to 200x200 when its size is 0, and its millimetre size mirrors
 * the pixel size.
 */
using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.Tile_Arrangements
{
    public class SingleTileArrangement : TileArrangement
    {

        /// <summary>
        /// Both values are fixed by the constructor and used only in SetupDestinationRegions.
        /// </summary>
        private int m_nDestinationRegionX = 0; // The desired location to generate the output
        private int m_nDestinationRegionY = 0; // The desired location to generate the output

        public SingleTileArrangement(UserParameterSet tileArrangementParameterSet,  int nPositionX, int nPositionY):
            base(tileArrangementParameterSet)
		{
            m_nDestinationRegionX = nPositionX;
            m_nDestinationRegionY = nPositionY;
		}
		
        protected override void DefineDestinationBitmapSize()
		{
            // A size that has already been set is kept as it is.
            if (mUserParameters.m_nDestinationImagePixelsSizeX == 0)
            {
                mUserParameters.m_nDestinationImagePixelsSizeX = 200;
            }

            if (mUserParameters.m_nDestinationImagePixelsSizeY == 0)
            {
                mUserParameters.m_nDestinationImagePixelsSizeY = 200;
            }	
        }
        protected override void DefineDestinationMMSize()
		{
			mUserParameters.m_nDestinationImageMMSizeX = mUserParameters.m_nDestinationImagePixelsSizeX;	
			mUserParameters.m_nDestinationImageMMSizeY = mUserParameters.m_nDestinationImagePixelsSizeY;
        }
        protected override bool SetupDestinationRegions()
        {
            // Cached bitmaps are cleared before the region is built.
            mUserParameters.ClearCachedBitmaps();
            Blit chosenBlit = this.DefaultArrangementBlit;
            // The stored Y position is passed as the first coordinate and X as the second.
            DestinationRegion dr = new DestinationRegion(new ExpressionEvalRegion(this.m_nDestinationRegionY, this.m_nDestinationRegionX,
                mUserParameters.m_nWorldBrickSizeX, mUserParameters.m_nWorldBrickSizeY));
            dr.AddBlit(chosenBlit);
			DestinationRegions.Add(dr);

            return true;
        }
	}
}
