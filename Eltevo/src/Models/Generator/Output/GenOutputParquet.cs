/*
 * Selects and runs one pattern generator, chosen by a tag string, for each of three pattern
 * families. Each public method takes the full set of layout, corner, transform, seed, colour,
 * stroke and map settings and passes the subset that the matching static GenPxxxx method accepts.
 * The visual and canvas are handed through untouched, so any drawing is left to the generators.
 * The class keeps no state, so calls are independent and can come in any order. A tag with no
 * matching case in the chosen method does nothing and raises no error.
 */
using LibGeometry;
using Eltevo.Models.Generator.Output.Interfaces;
using Eltevo.Models.Generator.Parquet;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.Output
{
    /// <summary>
    /// Has no fields, so every result depends only on the arguments of a single call; the family
    /// method the caller picks must match the tag's prefix, since each switch knows only its own
    /// tags.
    /// </summary>
    public class GenOutputParquet : IGenOutputParquet
    {
        /// <summary>
        /// Handles the P1000 family, tags P1001 to P1006, and is the only family that takes row
        /// shift values. Not every generator uses every setting, so some arguments are dropped
        /// depending on the tag. For example, rowShift2 reaches only P1003, and rowShift1 is
        /// ignored for P1004 and P1006.
        /// </summary>
        public void GenerateP1000(Visual thisVis, CornerRadius cornerRadius, Eltevo.Models.Visuals.VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2, string patternTag)
        {
            // Compares the tag for exact, case-sensitive equality. "p1001", a P2000-family tag, or
            // a null tag matches no case and leaves the method without doing anything. Because C#
            // does not throw when a switch is given a null string, the caller gets no sign that
            // nothing was generated.
            switch (patternTag)
            {
                case "P1001":
                    // P1001 uses the single row shift. rowShift2 is not passed here, so changing
                    // it has no effect for this tag.
                    GenP1001.GenerateP1001(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, rowShift1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2);
                    break;
                case "P1002":
                    GenP1002.GenerateP1002(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, rowShift1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2);
                    break;
                case "P1003":
                    // P1003 is the only generator given both row shifts, in the order rowShift1
                    // then rowShift2. Both are doubles, so swapping them would still compile but
                    // would apply each shift to the wrong rows.
                    GenP1003.GenerateP1003(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, rowShift1, rowShift2, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2);
                    break;
                case "P1004":
                    // P1004 takes no row shift at all, so the call goes straight from the gaps to
                    // the column and row counts.
                    GenP1004.GenerateP1004(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2);
                    break;
                case "P1005":
                    // P1005 has the same argument shape as P1001, including only the first row
                    // shift.
                    GenP1005.GenerateP1005(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, rowShift1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2);
                    break;
                case "P1006":
                    // P1006 matches P1004: both row shift values are dropped for this tag.
                    GenP1006.GenerateP1006(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2);
                    break;
            }
        }

        /// <summary>
        /// Handles the P2000 family, tags P2001 to P2005. There are no row shifts here; instead two
        /// extra ints go last. interiorEl reaches every generator in this family, while directionEl
        /// reaches only P2003 and P2004 and is ignored for the other tags.
        /// </summary>
        public void GenerateP2000(Visual thisVis, CornerRadius cornerRadius, Eltevo.Models.Visuals.VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2, string patternTag, int interiorEl, int directionEl)
        {
            switch (patternTag)
            {
                case "P2001":
                    // P2001 gets interiorEl as its last argument; directionEl is not passed.
                    GenP2001.GenerateP2001(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorEl);
                    break;
                case "P2002":
                    // P2002 has the same shape as P2001, with interiorEl only.
                    GenP2002.GenerateP2002(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorEl);
                    break;
                case "P2003":
                    // P2003 takes directionEl after interiorEl. Both are ints, so their order in
                    // the call must match the generator's parameter order or the two values would
                    // be silently swapped.
                    GenP2003.GenerateP2003(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorEl, directionEl);
                    break;
                case "P2004":
                    // P2004 has the same shape as P2003 and uses both extra values.
                    GenP2004.GenerateP2004(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorEl, directionEl);
                    break;

                case "P2005":
                    // P2005 goes back to the interiorEl-only form, so directionEl has no effect
                    // for this tag.
                    GenP2005.GenerateP2005(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorEl);
                    break;
            }
        }

        /// <summary>
        /// Handles the P3000 family, tags P3001 to P3003. Each of these generators receives
        /// interiorElRatio, while boardW is used only by P3003. For P3001 and P3002, boardW is
        /// accepted here but never forwarded, so changing it does not alter their output.
        /// </summary>
        public void GenerateP3000(Visual thisVis, CornerRadius cornerRadius, Eltevo.Models.Visuals.VisualsCanvas drawCanvas, bool isPreview, double blockW1, double blockH1, double gapX1, double gapY1, int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY,
            bool lockCorners, bool joinCorners, bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
            CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight, int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed, bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto, SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2, string patternTag, int interiorElRatio, int boardW)
        {
            switch (patternTag)
            {
                case "P3001":
                    // P3001 takes the standard argument set, with interiorElRatio appended at the
                    // end.
                    GenP3001.GenerateP3001(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorElRatio);
                    break;
                case "P3002":
                    // P3002 has the same argument shape as P3001.
                    GenP3002.GenerateP3002(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, lockCorners, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, cornerTypeTopRight, cornerTypeBottomLeft, cornerTypeBottomRight, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorElRatio);
                    break;
                case "P3003":
                    // P3003 has a narrower signature than the other generators. cornerRadius,
                    // lockCorners and all four corner types are left out, so corner settings
                    // chosen by the caller do not reach this generator. joinCorners is still
                    // passed, and boardW is added after interiorElRatio.
                    GenP3003.GenerateP3003(thisVis, drawCanvas, isPreview, blockW1, blockH1, gapX1, gapY1, colVal, rowVal, chaosOffsetX, chaosOffsetY, joinCorners,
                                            flipHor, flipVer, rot180, rot90Cw, rot90Ccw, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, interiorElRatio, boardW);
                    break;
            }
        }
    }
}
