/*
 * Routes a non-rectangular pattern request to the static generator that draws it, grouping tags by
 * shape family: trigon tags under N1000, pentagon under N2000 and hexagon under N3000. Each entry
 * point receives the same broad set of layout, transform, seed, colour and source-map settings and
 * forwards a subset of them, in that generator's own parameter order. Nothing is returned, because
 * the chosen generator does all drawing on the supplied canvas. A tag that matches no branch calls
 * nothing, so the canvas is left as it was.
 */
using Eltevo.Models.Generator.NonRect.Trigon;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using LibGeometry;
using Eltevo.Models.Generator.NonRect.Hexagon;
using Eltevo.Models.Generator.NonRect.Pentagon;
using Eltevo.Models.Generator.Output.Interfaces;
using Eltevo.Models.Visuals;


namespace Eltevo.Models.Generator.Output;


/// <summary>
/// Holds no fields, so each call depends only on its arguments and one instance can serve any
/// number of calls.
/// </summary>
public class GenOutputNonRect : IGenOutputNonRect
{
    // Trigons N1000
    public void GenerateN1000(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
        int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners,
        bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2,
        string patternTag, int boardW, int boardH, int interiorElDir)
    {
        // Tags are compared as exact, case-sensitive strings. There is no default case, so a null
        // or unknown tag falls through every case and nothing is drawn.
        switch (patternTag)
        {
            case "N1001":

            // N1001 receives only the board width as board size. Of the four corner types, only
            // the top-left one is forwarded to any trigon generator.
            GenN1001.GenerateN1001(
                thisVis, cornerRadius, drawCanvas, isPreview,
                blockW1, blockH1, gapX1, rowShift1,
                colVal, rowVal, chaosOffsetX, chaosOffsetY,
                joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                cornerTypeTopLeft, selectedSourceUseIdx,
                patternSeed, transformSeed, chaosSeed,
                patternSeedAuto, transformSeedAuto, chaosSeedAuto,
                fillCol, strokeCol, strokeValue, map1, map2,
                boardW);
                break;
            case "N1002":
            // N1002 is the only generator here that also takes interiorElDir, passed last after
            // the board width and height.
            GenN1002.GenerateN1002(
                thisVis, cornerRadius, drawCanvas, isPreview,
                blockW1, blockH1, gapX1, rowShift1,
                colVal, rowVal, chaosOffsetX, chaosOffsetY,
                joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                cornerTypeTopLeft, selectedSourceUseIdx,
                patternSeed, transformSeed, chaosSeed,
                patternSeedAuto, transformSeedAuto, chaosSeedAuto,
                fillCol, strokeCol, strokeValue, map1, map2,
                boardW, boardH, interiorElDir);
                break;
            case "N1003":
                // Same argument list as N1002 minus interiorElDir. Many neighbouring parameters
                // share a type, so a swapped pair would still compile; keep the order matched to
                // the callee's signature.
                GenN1003.GenerateN1003(thisVis, cornerRadius, drawCanvas, isPreview, blockW1, blockH1, gapX1, rowShift1, colVal, rowVal, chaosOffsetX, chaosOffsetY, joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw, cornerTypeTopLeft, selectedSourceUseIdx, patternSeed, transformSeed, chaosSeed, patternSeedAuto, transformSeedAuto, chaosSeedAuto, fillCol, strokeCol, strokeValue, map1, map2, boardW, boardH);
                break;
        }
    }
    // Pentagons N2000
    public void GenerateN2000(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
        int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners,
        bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2,
        string patternTag, int boardW, int boardH)
    {
        // Equals is called on patternTag itself, so the tag must be non-null here or a
        // NullReferenceException is thrown. The match is ordinal and case-sensitive, and any other
        // tag draws nothing.
        if (patternTag.Equals("N2001")) {

            // Forwards the same argument subset as N1001, ending with the board width alone.
            GenN2001.GenerateN2001(
                thisVis, cornerRadius, drawCanvas, isPreview,
                blockW1, blockH1, gapX1, rowShift1,
                colVal, rowVal, chaosOffsetX, chaosOffsetY,
                joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                cornerTypeTopLeft, selectedSourceUseIdx,
                patternSeed, transformSeed, chaosSeed,
                patternSeedAuto, transformSeedAuto, chaosSeedAuto,
                fillCol, strokeCol, strokeValue, map1, map2,
                boardW);
            }
    }

    // Hexagons N3000
    public void GenerateN3000(Visual thisVis, CornerRadius cornerRadius, VisualsCanvas drawCanvas, bool isPreview,
        double blockW1, double blockH1, double gapX1, double gapY1, double rowShift1, double rowShift2,
        int colVal, int rowVal, int chaosOffsetX, int chaosOffsetY, bool lockCorners, bool joinCorners,
        bool flipHor, bool flipVer, bool rot180, bool rot90Cw, bool rot90Ccw,
        CornType cornerTypeTopLeft, CornType cornerTypeTopRight, CornType cornerTypeBottomLeft, CornType cornerTypeBottomRight,
        int selectedSourceUseIdx, int patternSeed, int transformSeed, int chaosSeed,
        bool patternSeedAuto, bool transformSeedAuto, bool chaosSeedAuto,
        SolidColorBrush fillCol, SolidColorBrush strokeCol, int strokeValue, BitmapImage map1, BitmapImage map2,
        string patternTag, int boardW, int boardH)
    {
        // Same single-tag check as the pentagon family, with the same requirement that patternTag
        // is non-null.
        if (patternTag.Equals("N3001")) {

            // Forwards the same argument subset as N2001, ending with the board width alone.
            GenN3001.GenerateN3001(
                thisVis, cornerRadius, drawCanvas, isPreview,
                blockW1, blockH1, gapX1, rowShift1,
                colVal, rowVal, chaosOffsetX, chaosOffsetY,
                joinCorners, flipHor, flipVer, rot180, rot90Cw, rot90Ccw,
                cornerTypeTopLeft, selectedSourceUseIdx,
                patternSeed, transformSeed, chaosSeed,
                patternSeedAuto, transformSeedAuto, chaosSeedAuto,
                fillCol, strokeCol, strokeValue, map1, map2,
                boardW);
            }
    }
}
