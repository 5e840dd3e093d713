/*
 * Rebuilds, in place, the list of source-usage choices for a combo box on MainWindow, given a mode
 * index and a tag code. The caller's collection is emptied and refilled, so the result is seen
 * through that same object rather than returned. Index 0 passes the emptied collection to
 * FillSourceUsesStartup, and index 1 offers only Source A. Every other index picks a fixed list by
 * matching the tag against literal codes, after a check on the window's PatternTag member that
 * applies to index 2 alone. Each entry's number is its position in the list, so one label can
 * carry different numbers under different tags.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using Eltevo;
using Eltevo.Models;
using Syncfusion.Windows.Shared;

namespace Eltevo.Views
{
    public partial class MainWindow
    {
        /// <summary>
        /// Fills data with ComboItemModel entries numbered 0, 1, 2 and so on, in the order they are
        /// added. In every list this method builds itself, 0 is Source A Only. Where more entries
        /// follow, 1 is Source B Only, the middle entries come in A/B pairs at numbers 2k and 2k+1,
        /// and Random A+B comes last, so each such list has an odd count. For example, adding one
        /// pair to the P2005 list would move Random A+B from 4 to 6. idx chooses the path, and tg
        /// is read only when idx is neither 0 nor 1.
        /// </summary>
        private void PopulateSourcesUses(ICollection<IComboItem> data, int idx, string tg)
        {
            // Nothing is thrown and nothing is reported, so a caller that passes null gets no list
            // and no signal; the switch below never runs in that case.
            if (data == null) return; // Abort when data is null

            // Emptying first makes each call replace the previous choices instead of appending to
            // them: switching from tag P2002 (13 entries) to P1001 leaves 3 entries, not 16. The
            // Count test only skips Clear when the collection is already empty, and the outcome is
            // the same either way.
            if (data.Count > 0) data.Clear();

            // Cases 0 and 1 are matched by value; 2 and every other integer, negatives included,
            // share the body under the combined case 2/default labels.
            switch (idx)
            {
                case 0: // Startup
                    // The collection is empty when it is handed over. Which entries it ends up
                    // with is decided by FillSourceUsesStartup, and neither tg nor PatternTag is
                    // read on this path.
                    FillSourceUsesStartup(data);
                    break;

                case 1: // Source A Only
                    if (data.Count > 0) data.Clear();
                    // tg is ignored here, so under index 1 the list is the single entry numbered
                    // 0, whatever tag is current.
                    data.Add(new ComboItemModel(0, "Source A Only"));
                    break;

                // Both labels lead to the same body, so an idx of 3, 7 or -1 is treated like 2,
                // except for the PatternTag test just below, which names 2 explicitly.
                case 2:
                default:
                    // Only index 2 with PatternTag null takes this branch, which yields three
                    // entries with Random A+B at 2 and never looks at tg. With any other index, or
                    // when PatternTag holds a value, the choice falls to the tg comparisons, and
                    // PatternTag's value itself is not read further. For example, idx 4 with
                    // PatternTag null and tg "T2015" gives the five Insert Tile entries, not these
                    // three.
                    if (idx == 2 && PatternTag == null)
                    {
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Random A+B"));
                    }
                    else if (tg == "P1001" ||
                             tg == "P1002" ||
                             tg == "P1003" ||
                             tg == "P1004" ||
                             tg == "P1005" ||
                             tg == "P1006")
                    {
                        // Branches are tried from the top down and the first match wins; no code
                        // appears in two branches, so their order changes nothing. String == is
                        // ordinal and case-sensitive, so "p1001", a tag with spaces, or a null tg
                        // reaches the final else. The six P100x codes get the same three entries
                        // as the PatternTag-null case above.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Random A+B"));
                    }
                    else if (tg == "P2001")
                    {
                        // P2001 gets seven entries: the Alternate and Checkerboard pairs sit at 2
                        // to 5, and Random A+B sits at 6.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Checkerboard A|B"));
                        data.Add(new ComboItemModel(5, "Checkerboard B|A"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "P2002" ||
                             tg == "P2003" ||
                             tg == "P2004")
                    {
                        // P2002, P2003 and P2004 share the largest list here, 13 entries. It holds
                        // the Interior/Frame, Alternate, Alternate Frame and Checkerboard pairs,
                        // then Checkerboard Frame at 10 and 11, with Random A+B at 12.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Interior A | Frame B"));
                        data.Add(new ComboItemModel(3, "Interior B | Frame A"));
                        data.Add(new ComboItemModel(4, "Alternate A|B"));
                        data.Add(new ComboItemModel(5, "Alternate B|A"));
                        data.Add(new ComboItemModel(6, "Alternate Frame A"));
                        data.Add(new ComboItemModel(7, "Alternate Frame B"));
                        data.Add(new ComboItemModel(8, "Checkerboard A|B"));
                        data.Add(new ComboItemModel(9, "Checkerboard B|A"));
                        data.Add(new ComboItemModel(10, "Checkerboard Frame A"));
                        data.Add(new ComboItemModel(11, "Checkerboard Frame B"));
                        data.Add(new ComboItemModel(12, "Random A+B"));
                    }
                    else if (tg == "P2005")
                    {
                        // P2005 gets five entries, with one Short/Large pair at 2 and 3 and Random
                        // A+B at 4.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Short A - Large B"));
                        data.Add(new ComboItemModel(3, "Short B - Large A"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "P3001" ||
                             tg == "P3002")
                    {
                        // P3001 and P3002 get five entries, with the Alternate pair at 2 and 3.
                        // The P3003, T1001/T1003 and N3001 branches build the same five entries
                        // separately, so editing one of these lists leaves the others unchanged.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "P3003")
                    {
                        // P3003 gets the same five entries as the P3001/P3002 branch above, in a
                        // branch of its own.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "T1001" ||
                             tg == "T1003")
                    {
                        // T1001 and T1003 again get the five-entry Alternate list, with Random A+B
                        // at 4.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "T1002")
                    {
                        // T1002 keeps the five-entry shape, but its pair at 2 and 3 is
                        // Vertical/Horizontal, so number 2 here means Vertical A | Horizontal B
                        // rather than Alternate A|B.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Vertical A | Horizontal B"));
                        data.Add(new ComboItemModel(3, "Vertical B | Horizontal A"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "T2001")
                    {
                        // T2001 gets seven entries: the Alternate pair at 2 and 3 and the
                        // Alternate Tile pair at 4 and 5. The T2002 branch below builds the
                        // identical list.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Alternate Tile A|B"));
                        data.Add(new ComboItemModel(5, "Alternate Tile B|A"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T2002")
                    {
                        // This list is identical to T2001's, so number 4 is Alternate Tile A|B for
                        // both tags.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Alternate Tile A|B"));
                        data.Add(new ComboItemModel(5, "Alternate Tile B|A"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T2006")
                    {
                        // T2006 gets seven entries where 4 and 5 are Horizontal Tile A and B,
                        // while the same numbers mean Alternate Tile under T2001 and T2002.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Horizontal Tile A"));
                        data.Add(new ComboItemModel(5, "Horizontal Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T2003")
                    {
                        // T2003 gets eleven entries, with four pairs after the single sources.
                        // Square Tile A is 4 here but 2 under T3004, an example of numbers
                        // following position rather than label.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Square Tile A"));
                        data.Add(new ComboItemModel(5, "Square Tile B"));
                        data.Add(new ComboItemModel(6, "Vertical Tile A"));
                        data.Add(new ComboItemModel(7, "Vertical Tile B"));
                        data.Add(new ComboItemModel(8, "Horizontal Tile A"));
                        data.Add(new ComboItemModel(9, "Horizontal Tile B"));
                        data.Add(new ComboItemModel(10, "Random A+B"));
                    }
                    else if (tg == "T2004" ||
                             tg == "T2008")
                    {
                        // T2004 and T2008 share five entries, with Large Tile at 2 and 3 and
                        // Random A+B at 4.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Large Tile A"));
                        data.Add(new ComboItemModel(3, "Large Tile B"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "T2005")
                    {
                        // T2005 gets nine entries: Horizontal, Vertical and Large Tile pairs fill
                        // 2 to 7, and Random A+B sits at 8.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Horizontal Tile A"));
                        data.Add(new ComboItemModel(3, "Horizontal Tile B"));
                        data.Add(new ComboItemModel(4, "Vertical Tile A"));
                        data.Add(new ComboItemModel(5, "Vertical Tile B"));
                        data.Add(new ComboItemModel(6, "Large Tile A"));
                        data.Add(new ComboItemModel(7, "Large Tile B"));
                        data.Add(new ComboItemModel(8, "Random A+B"));
                    }
                    else if (tg == "T2007" ||
                             tg == "T2010")
                    {
                        // T2007 and T2010 get seven entries, with Alternate at 2 and 3 and Large
                        // Tile at 4 and 5. The T2017 branch builds the same list.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Large Tile A"));
                        data.Add(new ComboItemModel(5, "Large Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T2009")
                    {
                        // T2009 gets seven entries, with Horizontal Tile first at 2 and 3 and
                        // Square Tile at 4 and 5.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Horizontal Tile A"));
                        data.Add(new ComboItemModel(3, "Horizontal Tile B"));
                        data.Add(new ComboItemModel(4, "Square Tile A"));
                        data.Add(new ComboItemModel(5, "Square Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T2011")
                    {
                        // T2011 gets seven entries: Alternate at 2 and 3, Square Tile at 4 and 5,
                        // and Random A+B at 6.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Square Tile A"));
                        data.Add(new ComboItemModel(5, "Square Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T2012")
                    {
                        // T2012 gets eleven entries. Besides the Checkerboard pair at 4 and 5, it
                        // adds the Checkerboard Alt. pair at 6 and 7, which pushes Large Tile to 8
                        // and 9 and Random A+B to 10.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Checkerboard A|B"));
                        data.Add(new ComboItemModel(5, "Checkerboard B|A"));
                        data.Add(new ComboItemModel(6, "Checkerboard Alt. A|B"));
                        data.Add(new ComboItemModel(7, "Checkerboard Alt. B|A"));
                        data.Add(new ComboItemModel(8, "Large Tile A"));
                        data.Add(new ComboItemModel(9, "Large Tile B"));
                        data.Add(new ComboItemModel(10, "Random A+B"));
                    }
                    else if (tg == "T2013" ||
                             tg == "T2014" ||
                             tg == "T2016")
                    {
                        // T2013, T2014 and T2016 get nine entries of Alternate, Checkerboard and
                        // Large Tile pairs. Large Tile sits at 6 and 7, two places later than in
                        // T2007's list.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Checkerboard A|B"));
                        data.Add(new ComboItemModel(5, "Checkerboard B|A"));
                        data.Add(new ComboItemModel(6, "Large Tile A"));
                        data.Add(new ComboItemModel(7, "Large Tile B"));
                        data.Add(new ComboItemModel(8, "Random A+B"));
                    }
                    else if (tg == "T2015")
                    {
                        // T2015 is the only code offering the Insert Tile pair, at 2 and 3, with
                        // Random A+B at 4.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Insert Tile A"));
                        data.Add(new ComboItemModel(3, "Insert Tile B"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else if (tg == "T2017")
                    {
                        // T2017 gets the same seven entries as the T2007/T2010 branch.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Large Tile A"));
                        data.Add(new ComboItemModel(5, "Large Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "T3001")
                    {
                        // T3001 gets nine entries. The pair at 4 and 5 is Large Square Tile, a
                        // label no other tag uses, and Vertical Tile follows at 6 and 7.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Large Square Tile A"));
                        data.Add(new ComboItemModel(5, "Large Square Tile B"));
                        data.Add(new ComboItemModel(6, "Vertical Tile A"));
                        data.Add(new ComboItemModel(7, "Vertical Tile B"));
                        data.Add(new ComboItemModel(8, "Random A+B"));
                    }
                    else if (tg == "T3002")
                    {
                        // T3002 gets eleven entries, ending with Small Tile at 8 and 9 and Random
                        // A+B at 10.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Square Tile A"));
                        data.Add(new ComboItemModel(5, "Square Tile B"));
                        data.Add(new ComboItemModel(6, "Vertical Tile A"));
                        data.Add(new ComboItemModel(7, "Vertical Tile B"));
                        data.Add(new ComboItemModel(8, "Small Tile A"));
                        data.Add(new ComboItemModel(9, "Small Tile B"));
                        data.Add(new ComboItemModel(10, "Random A+B"));
                    }
                    else if (tg == "T3003")
                    {
                        // T3003 gets thirteen entries, the same count as the P2002 group.
                        // Rectangle Tile at 8 and 9 and Small Tile at 10 and 11 come after the
                        // Checkerboard and Square pairs.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Checkerboard A|B"));
                        data.Add(new ComboItemModel(5, "Checkerboard B|A"));
                        data.Add(new ComboItemModel(6, "Square Tile A"));
                        data.Add(new ComboItemModel(7, "Square Tile B"));
                        data.Add(new ComboItemModel(8, "Rectangle Tile A"));
                        data.Add(new ComboItemModel(9, "Rectangle Tile B"));
                        data.Add(new ComboItemModel(10, "Small Tile A"));
                        data.Add(new ComboItemModel(11, "Small Tile B"));
                        data.Add(new ComboItemModel(12, "Random A+B"));
                    }
                    else if (tg == "T3004" || tg == "T3005")
                    {
                        // T3004 and T3005 get nine entries of Square, Rectangle and Small Tile
                        // pairs. The four-code branch further down builds the same nine.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Square Tile A"));
                        data.Add(new ComboItemModel(3, "Square Tile B"));
                        data.Add(new ComboItemModel(4, "Rectangle Tile A"));
                        data.Add(new ComboItemModel(5, "Rectangle Tile B"));
                        data.Add(new ComboItemModel(6, "Small Tile A"));
                        data.Add(new ComboItemModel(7, "Small Tile B"));
                        data.Add(new ComboItemModel(8, "Random A+B"));
                    }
                    else if (tg == "T3006" || tg == "T3010")
                    {
                        // T3006 and T3010 get nine entries graded by size: Large at 2 and 3,
                        // Medium at 4 and 5, and Small at 6 and 7.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Large Tile A"));
                        data.Add(new ComboItemModel(3, "Large Tile B"));
                        data.Add(new ComboItemModel(4, "Medium Tile A"));
                        data.Add(new ComboItemModel(5, "Medium Tile B"));
                        data.Add(new ComboItemModel(6, "Small Tile A"));
                        data.Add(new ComboItemModel(7, "Small Tile B"));
                        data.Add(new ComboItemModel(8, "Random A+B"));
                    }
                    else if (tg == "T3007" || tg == "T3008" || tg == "T3009" || tg == "T3011")
                    {
                        // T3007, T3008, T3009 and T3011 get the same nine entries as the
                        // T3004/T3005 branch.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Square Tile A"));
                        data.Add(new ComboItemModel(3, "Square Tile B"));
                        data.Add(new ComboItemModel(4, "Rectangle Tile A"));
                        data.Add(new ComboItemModel(5, "Rectangle Tile B"));
                        data.Add(new ComboItemModel(6, "Small Tile A"));
                        data.Add(new ComboItemModel(7, "Small Tile B"));
                        data.Add(new ComboItemModel(8, "Random A+B"));
                    }
                    else if (tg == "N1001" ||
                             tg == "N1002" ||
                             tg == "N1003")
                    {
                        // N1001, N1002 and N1003 get seven entries, with the Alternate Row and
                        // Alternate Tile pairs.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate Row A|B"));
                        data.Add(new ComboItemModel(3, "Alternate Row B|A"));
                        data.Add(new ComboItemModel(4, "Alternate Tile A"));
                        data.Add(new ComboItemModel(5, "Alternate Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "N2001")
                    {
                        // N2001 keeps the Alternate Row pair at 2 and 3 but puts Horizontal Tile
                        // at 4 and 5.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate Row A|B"));
                        data.Add(new ComboItemModel(3, "Alternate Row B|A"));
                        data.Add(new ComboItemModel(4, "Horizontal Tile A"));
                        data.Add(new ComboItemModel(5, "Horizontal Tile B"));
                        data.Add(new ComboItemModel(6, "Random A+B"));
                    }
                    else if (tg == "N3001")
                    {
                        // N3001 gets the five-entry Alternate list that the P3001 group also uses.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                        data.Add(new ComboItemModel(1, "Source B Only"));
                        data.Add(new ComboItemModel(2, "Alternate A|B"));
                        data.Add(new ComboItemModel(3, "Alternate B|A"));
                        data.Add(new ComboItemModel(4, "Random A+B"));
                    }
                    else
                    {
                        // Any tag not listed above, including null, an empty string or a different
                        // letter case, ends with the single entry 0 Source A Only, the same result
                        // as index 1.
                        if (data.Count > 0) data.Clear();
                        data.Add(new ComboItemModel(0, "Source A Only"));
                    }

                    // Whichever branch ran, data leaves this body holding at least the entry
                    // numbered 0.
                    break;
            }
        }
    }
}
