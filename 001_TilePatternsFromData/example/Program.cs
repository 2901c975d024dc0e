using System;
using System.IO;
using TilePatternsFromData.Tile_Arrangements;

namespace TilePatternsFromData
{
    /// <summary>
    /// Example host: loads the blit profiles of a folder and generates one tile arrangement image.
    /// Usage: TilePatternsExample profileFolder arrangement brickWidth brickHeight grout groutColour tileColour seed output [texture]
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 9)
            {
                Console.Error.WriteLine("usage: TilePatternsExample profileFolder arrangement brickWidth brickHeight grout groutColour tileColour seed output [texture]");
                return 1;
            }
            string szProfileFolder = Path.GetFullPath(args[0]);
            ExtractBlitProfiles extractBlitProfiles = new ExtractBlitProfiles(szProfileFolder, szProfileFolder);
            if (!extractBlitProfiles.Extract())
            {
                return 1;
            }

            System.Drawing.Color groutColour = System.Drawing.ColorTranslator.FromHtml(args[5]);
            System.Drawing.Color tileColour = System.Drawing.ColorTranslator.FromHtml(args[6]);
            UserParameterSet userParameterSet = new UserParameterSet();
            userParameterSet.m_szName = args[1];
            userParameterSet.m_nWorldBrickSizeX = int.Parse(args[2]);
            userParameterSet.m_nWorldBrickSizeY = int.Parse(args[3]);
            userParameterSet.m_nGroutThickness = int.Parse(args[4]);
            userParameterSet.m_nStaggerOffset = userParameterSet.m_nWorldBrickSizeX / 2;
            userParameterSet.m_nGroutColour = System.Windows.Media.Color.FromRgb(groutColour.R, groutColour.G, groutColour.B);
            userParameterSet.m_nTileColour = System.Windows.Media.Color.FromRgb(tileColour.R, tileColour.G, tileColour.B);
            userParameterSet.RandomSeed = int.Parse(args[7]);
            userParameterSet.m_szPrependTexturePathWith = szProfileFolder;
            userParameterSet.m_szInputDiffuseTexture1 = args.Length > 9 ? Path.GetFullPath(args[9]) : "";
            extractBlitProfiles.GiveProfilesToUserParameterSet(userParameterSet);

            TileArrangement arrangement;
            switch (args[1])
            {
                case "SingleTile": arrangement = new SingleTileArrangement(userParameterSet, 0, 0); break;
                case "Staggered": arrangement = new StaggeredTileArrangement(userParameterSet); break;
                case "StaggeredCut": arrangement = new StaggeredCutTileArrangement(userParameterSet); break;
                case "StaggeredSolidColour": arrangement = new StaggeredSolidColourArrangement(userParameterSet); break;
                case "HerringBone": arrangement = new HerringBoneArrangement(userParameterSet); break;
                case "CalibratedModular": arrangement = new CalibratedModularArrangement(userParameterSet); break;
                default: arrangement = new NormalArrangement(userParameterSet); break;
            }
            if (!arrangement.Generate(args[8]))
            {
                return 1;
            }
            Console.WriteLine("Wrote " + args[8]);
            return 0;
        }
    }
}
