/*
 * Builds the same two-brick staggered tile as the solid-colour arrangement, with the same size and
 * the same second-row offset. It takes its blit from DefaultArrangementBlit, which is "tilebrick"
 * unless m_szBlit1 names another. The blit may be null. Setup always returns true.
 */
using TilePatternsFromData.ExpressionEvaluator;

namespace TilePatternsFromData.Tile_Arrangements
{
    public class StaggeredTileArrangement : TileArrangement
    {

        public StaggeredTileArrangement(UserParameterSet tileArrangementParameterSet):
            base(tileArrangementParameterSet)
		{
		}
		
		protected override string DefaultBlit
        {
            get { return "tilebrick"; }
        }
		
        protected override void DefineDestinationBitmapSize()
		{
            // The tile is one brick plus grout wide and two rows tall. For example, brick 100x50
            // with grout 4 gives 104x108.
            mUserParameters.m_nDestinationImagePixelsSizeX = mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness;
            mUserParameters.m_nDestinationImagePixelsSizeY = (mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness) * 2;
        }
        protected override void DefineDestinationMMSize()
		{
            mUserParameters.m_nDestinationImageMMSizeX = mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness;
            mUserParameters.m_nDestinationImageMMSizeY = (mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness) * 2;
        }
		
        protected override bool SetupDestinationRegions()
        {
			int nBrickSizeX = mUserParameters.m_nWorldBrickSizeX + mUserParameters.m_nGroutThickness;
			int nBrickSizeY = mUserParameters.m_nWorldBrickSizeY + mUserParameters.m_nGroutThickness;

            Blit chosenBlit = this.DefaultArrangementBlit;
			DestinationRegion staggeredBrickA = new DestinationRegion(new ExpressionEvalRegion(0, 0, nBrickSizeX, nBrickSizeY));
            staggeredBrickA.AddBlit(chosenBlit);

			// Add in the normal spot A.
			DestinationRegions.Add(staggeredBrickA);
			
			// Clone and adjust for the spot B.
			DestinationRegion staggeredBrickB = new DestinationRegion(new ExpressionEvalRegion(nBrickSizeY, -mUserParameters.m_nStaggerOffset, nBrickSizeX, nBrickSizeY));
            staggeredBrickB.AddBlit(chosenBlit);

            // Drop it in the queue.
            DestinationRegions.Add(staggeredBrickB);

return true;
        }
	}
}
