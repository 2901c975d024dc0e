/*
 * Makes an image exactly one brick in size, with no grout, filled by one region at the origin.
 * That region uses the default arrangement blit, which is "normal" unless the parameters name
 * another.
 */
using TilePatternsFromData.ExpressionEvaluator;

/**
 * This class is a basic replication operation. It refers to a single destination area, which is usually the entire brick..
 */
namespace TilePatternsFromData.Tile_Arrangements
{
    public class NormalArrangement : TileArrangement
    {

        public NormalArrangement(UserParameterSet tileArrangementParameterSet):
            base(tileArrangementParameterSet)
		{
		}
		
		protected override string DefaultBlit
        {
            get { return "normal"; }
        }
        /// <summary>
        /// Pixel and millimetre sizes both equal the world brick size.
        /// </summary>
        protected override void DefineDestinationBitmapSize()
		{
			mUserParameters.m_nDestinationImagePixelsSizeX = mUserParameters.m_nWorldBrickSizeX;	
			mUserParameters.m_nDestinationImagePixelsSizeY = mUserParameters.m_nWorldBrickSizeY; 
        }
        protected override void DefineDestinationMMSize()
		{
			mUserParameters.m_nDestinationImageMMSizeX = mUserParameters.m_nWorldBrickSizeX;	
			mUserParameters.m_nDestinationImageMMSizeY = mUserParameters.m_nWorldBrickSizeY;
        }
        protected override bool SetupDestinationRegions()
        {
            Blit chosenBlit = this.DefaultArrangementBlit;
            // This region has no tag.
            DestinationRegion dr = new DestinationRegion(new ExpressionEvalRegion(0, 0, mUserParameters.m_nWorldBrickSizeX, mUserParameters.m_nWorldBrickSizeY));
            dr.AddBlit(chosenBlit);
			DestinationRegions.Add(dr);
			


return true;
        }
	}
}
