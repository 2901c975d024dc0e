/*
 * Holds an empty parameter class for the calibrated modular arrangement.
 */
namespace TilePatternsFromData.Tile_Arrangements.CalibratedModular
{
    class UserParametersCalibratedModularArrangement
    {
    }
}
