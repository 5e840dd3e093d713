/*
 * Routes a request to draw a tile pattern to the generator chosen by a text tag. Three public
 * methods share one long parameter list: target visual and canvas, grid sizes, gaps and shifts,
 * transform flags, corner types, seeds, brushes and two bitmaps. Each method matches patternTag
 * against its own fixed set of tags, passes the drawing values to a static GenerateTxxxx method on
 * the matching GenTxxxx type, and returns. The class has no fields, so calls share no state and
 * can be made in any order. A tag that the called method does not list produces nothing and raises
 * no error.
 */
using LibGeometry;
using Eltevo.Models.Generator.Output.Interfaces;
using Eltevo.Models.Generator.TilesQuadrilateral.Size1;
using Eltevo.Models.Generator.TilesQuadrilateral.Size2;
using Eltevo.Models.Generator.TilesQuadrilateral.Size3;
using Eltevo.Models.Visuals;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.Generator.Output
{
    /// <summary>
    /// Managed generation output via GenOutputTiles
    /// </summary>
    public class GenOutputTiles : IGenOutputTiles
    {

        #region T1: Size 1: Main Methods: GenerateT1000 --------------------------------------
        /// <summary>
        /// Calls the T1 generator for drawings of type T1
        /// </summary>
        public void GenerateT1000(
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,

            // general:
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
            double rowShift1,
            double rowShift2,
            int colVal,
            int rowVal,
            int chaosOffsetX,
            int chaosOffsetY,
            bool lockCorners,
            bool joinCorners,

            // transform area:
            bool flipHor,
            bool flipVer,
            bool rot180,
            bool rot90Cw,
            bool rot90Ccw,

            // corners:
            CornType cornerTypeTopLeft,
            CornType cornerTypeTopRight,
            CornType cornerTypeBottomLeft,
            CornType cornerTypeBottomRight,

            // source use:
            int selectedSourceUseIdx,
            int patternSeed,
            int transformSeed,
            int chaosSeed,
            bool patternSeedAuto,
            bool transformSeedAuto,
            bool chaosSeedAuto,

            // brushes: colors
            SolidColorBrush fillCol,
            SolidColorBrush strokeCol,
            int strokeValue,

            // bitmap:
            BitmapImage map1,
            BitmapImage map2,

            // Code Specific: 
            string patternTag
        )
        {
            // C# compares strings in a switch with ordinal, case-sensitive equality, so "t1001",
            // or "T1001" with a trailing space, matches nothing. A null tag also matches nothing.
            // In each of these cases the method returns without drawing and without an exception.
            // Only "T1001" and "T1002" are handled here. A size 2 or size 3 tag such as "T2001"
            // passed to this method is ignored too, so the caller must pick the method whose group
            // holds the tag.
            switch (patternTag)
            {
                // The tag "T1001" sends the request to GenT1001. The tag itself is not forwarded,
                // so the target cannot tell which tag selected it. It gets the values exactly as
                // this method received them, with no clamping or checks on sizes, counts or seeds.
                case "T1001":
                    // Arguments are positional and keep this method's own parameter order,
                    // skipping rowShift2 and patternTag. The five transform flags are adjacent
                    // bools, and the counts, offsets and seeds are adjacent ints, so swapping two
                    // of them still compiles. Any change to the target's signature must be
                    // mirrored here by hand. An exception thrown inside the generator is not
                    // caught here and reaches the caller.
                    GenT1001.GenerateT1001(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // C# does not allow fall-through, so each case section must end in a jump.
                    // With nothing after the switch, a break would have the same effect as this
                    // return. If code is ever added below the switch, it will run only for tags
                    // that no case matched, because every case here returns first.
                    return;


                // "T1002" is the second and last tag in the size 1 group. A new size 1 pattern
                // needs its own case here; without one, its tag passes through the switch and
                // nothing is drawn.
                case "T1002":
                    // This call passes the same argument list, in the same order, as the T1001
                    // call. Both size 1 generators therefore receive identical inputs, and only
                    // the tag decides which one runs. The seeds and their auto flags are passed
                    // unresolved, so whether repeated calls give the same drawing is up to the
                    // generator.
                    GenT1002.GenerateT1002(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This is the last exit for a matched size 1 tag. An unmatched tag never
                    // enters a case and reaches the closing brace of the method instead, which
                    // also returns with nothing drawn.
                    return;
            }

        }
        #endregion T1: Size 1: Main Methods: GenerateT1000 --------------------------------------


        #region T2: Size 2: Main Methods: GenerateT2000 --------------------------------------
        /// <summary>
        /// Calls the T2 generator for drawings of type T2
        /// </summary>
        public void GenerateT2000(        
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,

            // general:
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
            double rowShift1,
            double rowShift2,
            int colVal,
            int rowVal,
            int chaosOffsetX,
            int chaosOffsetY,
            bool lockCorners,
            bool joinCorners,

            // transform area:
            bool flipHor,
            bool flipVer,
            bool rot180,
            bool rot90Cw,
            bool rot90Ccw,

            // corners:
            CornType cornerTypeTopLeft,
            CornType cornerTypeTopRight,
            CornType cornerTypeBottomLeft,
            CornType cornerTypeBottomRight,

            // source use:
            int selectedSourceUseIdx,
            int patternSeed,
            int transformSeed,
            int chaosSeed,
            bool patternSeedAuto,
            bool transformSeedAuto,
            bool chaosSeedAuto,

            // brushes: colors
            SolidColorBrush fillCol,
            SolidColorBrush strokeCol,
            int strokeValue,

            // bitmap:
            BitmapImage map1,
            BitmapImage map2,

            // Code Specific: 
            string patternTag
        )
        {
            // This switch uses the same dispatch rule as the size 1 method, over seventeen tags,
            // "T2001" to "T2017". For example, GenerateT2000 with patternTag "T2010" lands on the
            // case that calls GenT2010.GenerateT2010. "T2018" or "T3001" matches nothing, and the
            // call does nothing. All three methods take identical parameters, so a caller can move
            // between groups by changing only the method name and the tag.
            switch (patternTag)
            {
                // This is the first size 2 tag. As in size 1, the call list leaves out rowShift2
                // and the tag, so size 1 and size 2 targets share one call shape.
                case "T2001":
                    // The visual thisVis, the cornerRadius and the drawCanvas come first, in that
                    // order, followed by the general grid values. The call returns nothing, so any
                    // result of the generator reaches the caller only through the objects passed
                    // in.
                    GenT2001.GenerateT2001(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This ends the handling of "T2001"; no other case is tested once a case has
                    // run.
                    return;

                // Case labels must be distinct constants, and C# rejects a duplicate label at
                // compile time. A copied case therefore has to get its new tag before the project
                // builds.
                case "T2002":
                    // The three seeds are forwarded first, then their three auto flags in the same
                    // order: pattern, transform, chaos. This method neither picks nor alters any
                    // seed, so the generator decides what an auto flag means.
                    GenT2002.GenerateT2002(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2002" generator returns.
                    return;

                // Tag "T2003" goes to GenT2003; the tag numbers are plain labels and are not
                // passed on as numbers.
                case "T2003":
                    // colVal and rowVal are passed as given, so zero or negative counts reach the
                    // generator unchanged. Any limit on grid size has to be enforced either by the
                    // generator or by whoever calls this method.
                    GenT2003.GenerateT2003(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2003" generator finishes.
                    return;

                // Tag "T2004" goes to GenT2004.
                case "T2004":
                    // The transform flags are passed as five independent bools: flipHor, flipVer,
                    // rot180, rot90Cw and rot90Ccw. Nothing here stops several being true at once,
                    // for example both 90 degree rotations. Any combination reaches the generator
                    // as it came.
                    GenT2004.GenerateT2004(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2004"; code placed after the switch would not run for this
                    // tag.
                    return;

                // Tag "T2005" goes to GenT2005.
                case "T2005":
                    // The four CornType values travel in the fixed order top left, top right,
                    // bottom left, bottom right. Since all four share one type, putting two in the
                    // wrong order would compile and silently move a corner style to the wrong
                    // corner.
                    GenT2005.GenerateT2005(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2005" generator returns.
                    return;

                // Tag "T2006" goes to GenT2006.
                case "T2006":
                    // fillCol and strokeCol are SolidColorBrush objects, a reference type. The
                    // generator receives the same brush instances the caller holds, not new ones,
                    // so any change it makes to them is seen by the caller.
                    GenT2006.GenerateT2006(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2006".
                    return;

                // Tag "T2007" goes to GenT2007.
                case "T2007":
                    // map1 and map2 are BitmapImage references passed on without a null check or
                    // any loading step here. Whether a missing bitmap is allowed depends entirely
                    // on the generator receiving it.
                    GenT2007.GenerateT2007(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2007" generator returns.
                    return;

                // Tag "T2008" goes to GenT2008.
                case "T2008":
                    // isPreview is forwarded unchanged, and this class never branches on it. A
                    // preview request and a full request for the same tag reach the same
                    // generator, and any difference between them is made there.
                    GenT2008.GenerateT2008(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2008".
                    return;

                // Tag "T2009" goes to GenT2009.
                case "T2009":
                    // CornerRadius is a WPF struct, so the generator gets its own copy of it.
                    // Changes it makes to that copy do not reach the caller, unlike the brushes,
                    // canvas and bitmaps, which are passed by reference.
                    GenT2009.GenerateT2009(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2009" generator returns.
                    return;

                // Tag "T2010" goes to GenT2010; it is the tenth of the seventeen size 2 tags.
                case "T2010":
                    // blockW1, blockH1, gapX1, gapY1 and rowShift1 are doubles passed without
                    // validation. NaN, infinity or negative sizes reach the generator exactly as
                    // supplied.
                    GenT2010.GenerateT2010(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2010".
                    return;

                // Tag "T2011" goes to GenT2011.
                case "T2011":
                    // selectedSourceUseIdx is an int index forwarded as is. This method does not
                    // check it against any range, so an out-of-range value is handled, or not, by
                    // the generator.
                    GenT2011.GenerateT2011(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2011" generator returns.
                    return;

                // Tag "T2012" goes to GenT2012.
                case "T2012":
                    // chaosOffsetX and chaosOffsetY are forwarded as ints alongside chaosSeed and
                    // chaosSeedAuto. This method does not combine or scale them; the generator
                    // does whatever mixing is needed.
                    GenT2012.GenerateT2012(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2012".
                    return;

                // Tag "T2013" goes to GenT2013.
                case "T2013":
                    // lockCorners and joinCorners sit between the chaos offsets and the transform
                    // flags. Being two adjacent bools, they can be swapped without any compiler
                    // warning, so their order must match the target's parameters.
                    GenT2013.GenerateT2013(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2013" generator returns.
                    return;

                // Tag "T2014" goes to GenT2014.
                case "T2014":
                    // strokeValue is forwarded as an int right after the two brushes. A zero or
                    // negative value is not filtered here.
                    GenT2014.GenerateT2014(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2014".
                    return;

                // Tag "T2015" goes to GenT2015.
                case "T2015":
                    // thisVis is passed as the first argument and, as a reference type, is the
                    // same object the caller gave. Nothing here inspects or replaces it before the
                    // generator runs.
                    GenT2015.GenerateT2015(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T2015" generator returns.
                    return;

                // Tag "T2016" goes to GenT2016.
                case "T2016":
                    // No try or catch surrounds any generator call in this class. An exception
                    // from GenT2016.GenerateT2016 passes straight through GenerateT2000 to its
                    // caller.
                    GenT2016.GenerateT2016(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T2016".
                    return;

                // "T2017" is the last size 2 tag; a new size 2 pattern needs a case added to this
                // switch.
                case "T2017":
                    // This call has the same argument order as the sixteen size 2 calls above it,
                    // so all seventeen size 2 generators must keep one identical parameter list.
                    GenT2017.GenerateT2017(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This is the last exit for a matched size 2 tag. Unmatched tags leave the
                    // switch without entering any case and end the method the same way, drawing
                    // nothing.
                    return;
            }

        }
        #endregion T2: Size 2: Main Methods: GenerateT2000 --------------------------------------

        #region T3: Size 3: Main Methods: GenerateT3000 --------------------------------------
        /// <summary>
        /// Calls the T3 generator for drawings of type T3
        /// </summary>
        public void GenerateT3000(        
            Visual thisVis,
            CornerRadius cornerRadius,
            VisualsCanvas drawCanvas,

            // general:
            bool isPreview,
            double blockW1,
            double blockH1,
            double gapX1,
            double gapY1,
            double rowShift1,
            double rowShift2,
            int colVal,
            int rowVal,
            int chaosOffsetX,
            int chaosOffsetY,
            bool lockCorners,
            bool joinCorners,

            // transform area:
            bool flipHor,
            bool flipVer,
            bool rot180,
            bool rot90Cw,
            bool rot90Ccw,

            // corners:
            CornType cornerTypeTopLeft,
            CornType cornerTypeTopRight,
            CornType cornerTypeBottomLeft,
            CornType cornerTypeBottomRight,

            // source use:
            int selectedSourceUseIdx,
            int patternSeed,
            int transformSeed,
            int chaosSeed,
            bool patternSeedAuto,
            bool transformSeedAuto,
            bool chaosSeedAuto,

            // brushes: colors
            SolidColorBrush fillCol,
            SolidColorBrush strokeCol,
            int strokeValue,

            // bitmap:
            BitmapImage map1,
            BitmapImage map2,

            // Code Specific: 
            string patternTag
        )
        {
            // This switch uses the same rule as the other two methods, over eleven tags, "T3001"
            // to "T3011". For example, GenerateT3000 with patternTag "T3004" calls
            // GenT3004.GenerateT3004. "T3012", "T1001" or null match nothing, and the method
            // returns quietly. Tags must be spelled exactly, since the match is ordinal and
            // case-sensitive.
            switch (patternTag)
            {
                // This is the first size 3 tag. Calls in this group differ from sizes 1 and 2 in
                // that they also pass rowShift2.
                case "T3001":
                    // rowShift2 is placed right after rowShift1 and before colVal, so size 3
                    // targets take one more double than size 1 or 2 targets. The two shift values
                    // are adjacent doubles, so swapping them compiles without complaint.
                    GenT3001.GenerateT3001(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T3001" generator returns.
                    return;

                // Tag "T3002" goes to GenT3002; the target is called on its type, with no instance
                // created here.
                case "T3002":
                    // This is the same argument list as the T3001 call, rowShift2 included. Every
                    // size 3 case must keep this exact shape, or the call will not compile against
                    // a target that differs.
                    GenT3002.GenerateT3002(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T3002"; like every case, it returns rather than breaks.
                    return;

                // Tag "T3003" goes to GenT3003.
                case "T3003":
                    // colVal and rowVal follow the two row shifts here, not rowShift1 as in the
                    // size 1 and 2 calls. Copying a call from another group without adjusting for
                    // this shifts every later argument by one position.
                    GenT3003.GenerateT3003(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T3003" generator returns.
                    return;

                // Tag "T3004" goes to GenT3004.
                case "T3004":
                    // Seeds, auto flags, brushes, stroke value and both bitmaps are forwarded
                    // exactly as received. As in the other groups, this method adds no defaults
                    // and no null checks for size 3.
                    GenT3004.GenerateT3004(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T3004".
                    return;

                // Tag "T3005" goes to GenT3005.
                case "T3005":
                    // The call returns void, and nothing is read back from the generator.
                    // GenerateT3000 cannot report whether drawing succeeded, except by letting an
                    // exception escape.
                    GenT3005.GenerateT3005(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T3005" generator returns.
                    return;

                // Tag "T3006" goes to GenT3006.
                case "T3006":
                    // The four CornType values and the five transform flags are passed unchanged.
                    // Contradictory combinations, such as flipHor with rot180, are left for the
                    // generator to resolve.
                    GenT3006.GenerateT3006(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T3006".
                    return;

                // Tag "T3007" goes to GenT3007.
                case "T3007":
                    // Generator types are referenced by simple name, so they must be reachable
                    // through the using directives at the top. A size 3 generator placed in any
                    // other namespace would need another using directive, or a full type name, in
                    // this call.
                    GenT3007.GenerateT3007(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T3007" generator returns.
                    return;

                // Tag "T3008" goes to GenT3008.
                case "T3008":
                    // drawCanvas is passed by reference, so whatever the generator adds to it is
                    // visible to the caller once this method returns.
                    GenT3008.GenerateT3008(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T3008".
                    return;

                // Tag "T3009" goes to GenT3009.
                case "T3009":
                    // The same inputs with the same tag always reach the same generator. Any
                    // variation between runs comes from inside the generator, for example from how
                    // it treats the auto seed flags.
                    GenT3009.GenerateT3009(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits after the "T3009" generator returns.
                    return;

                // Tag "T3010" goes to GenT3010.
                case "T3010":
                    // selectedSourceUseIdx and map1 and map2 are passed together with the seeds.
                    // This method neither checks that the index fits anything nor that the bitmaps
                    // are loaded.
                    GenT3010.GenerateT3010(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This exits for "T3010".
                    return;

                // "T3011" is the last size 3 tag; a new size 3 pattern needs a case added here,
                // with a distinct label.
                case "T3011":
                    // This call mirrors the other ten size 3 calls argument for argument,
                    // rowShift2 included. A signature change to one size 3 generator that is not
                    // made to the others breaks only that case at compile time.
                    GenT3011.GenerateT3011(
                        thisVis,
                        cornerRadius,
                        drawCanvas,

                        // general:
                        isPreview,
                        blockW1,
                        blockH1,
                        gapX1,
                        gapY1,
                        rowShift1,
                        rowShift2,
                        colVal,
                        rowVal,
                        chaosOffsetX,
                        chaosOffsetY,
                        lockCorners,
                        joinCorners,

                        // transform area:
                        flipHor,
                        flipVer,
                        rot180,
                        rot90Cw,
                        rot90Ccw,

                        // corners:
                        cornerTypeTopLeft,
                        cornerTypeTopRight,
                        cornerTypeBottomLeft,
                        cornerTypeBottomRight,

                        // source use:
                        selectedSourceUseIdx,
                        patternSeed,
                        transformSeed,
                        chaosSeed,
                        patternSeedAuto,
                        transformSeedAuto,
                        chaosSeedAuto,

                        // brushes: colors
                        fillCol,
                        strokeCol,
                        strokeValue,

                        // bitmap:
                        map1,
                        map2
                    );

                    // This is the final exit for a matched size 3 tag. An unmatched tag reaches
                    // the end of the method and returns with nothing drawn.
                    return;
            }

        }
        #endregion T3: Size 3: Main Methods: GenerateT3000 --------------------------------------

    }
}
