using System;
using System.IO;
using TilePatternsFromData.Tile_Arrangements;

namespace TilePatternsFromData
{
    /// <summary>
    /// Example host: loads the blit profiles of a folder and generates one tile arrangement image.
    /// Usage: TilePatternsExample profileFolder arrangement brickWidth brickHeight grout groutColour tileColour seed output [blit [texture]]
    /// </summary>
    class Program
    {
        const string Usage = "usage: TilePatternsExample profileFolder arrangement brickWidth brickHeight grout groutColour tileColour seed output [blit [texture]]\n" +
            "arrangement: Normal, SingleTile, Staggered, StaggeredCut, StaggeredSolidColour, HerringBone or CalibratedModular; blit: empty for the arrangement's default";

        static int Main(string[] args)
        {
            if (args.Length < 9)
            {
                Console.Error.WriteLine(Usage);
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
            userParameterSet.m_szBlit1 = args.Length > 9 ? args[9] : "";
            userParameterSet.m_szInputDiffuseTexture1 = args.Length > 10 ? Path.GetFullPath(args[10]) : "";
            extractBlitProfiles.GiveProfilesToUserParameterSet(userParameterSet);

            TileArrangement arrangement;
            switch (args[1])
            {
                case "Normal": arrangement = new NormalArrangement(userParameterSet); break;
                case "SingleTile": arrangement = new SingleTileArrangement(userParameterSet, 0, 0); break;
                case "Staggered": arrangement = new StaggeredTileArrangement(userParameterSet); break;
                case "StaggeredCut": arrangement = new StaggeredCutTileArrangement(userParameterSet); break;
                case "StaggeredSolidColour": arrangement = new StaggeredSolidColourArrangement(userParameterSet); break;
                case "HerringBone": arrangement = new HerringBoneArrangement(userParameterSet); break;
                case "CalibratedModular": arrangement = new CalibratedModularArrangement(userParameterSet); break;
                default: Console.Error.WriteLine(Usage); return 1;
            }
            if (!arrangement.Generate(args[8]))
            {
                Console.Error.WriteLine("Could not generate " + args[8]);
                return 1;
            }
            Console.WriteLine("Wrote " + args[8]);
            return 0;
        }
    }
}
