/*
 * Fills a caller-supplied observable collection with pattern menu entries chosen by two integer
 * selectors. PopulatePatternMenu picks one fixed list from a nested switch, empties the collection
 * and appends new PatternMenuItemModel objects, each built from a display name, the images folder
 * and a tag. Each item loads its own thumbnail from that folder when it is constructed, so filling
 * a list reads one image file per entry that has one. The class keeps no state besides the folder
 * path, so calls can come in any order, and each call replaces whatever the collection held.
 */
using Eltevo.Base;
using System.Collections.ObjectModel;

namespace Eltevo.Models.PatternMenu;

/// <summary>
/// Defines a pattern menu.
/// </summary>
internal class PatternMenuData : IPatternMenuData
{
    /// <summary>
    /// Read from BasePaths once, when the instance is created; every item this instance builds
    /// looks for its thumbnail in this folder.
    /// </summary>
    private readonly string _ThPath = BasePaths.ImagesFolder;
    public PatternMenuData()
    {
    }
    /// <summary>
    /// Any selector value other than 1 or 2 falls to the default case of its switch, so negative or
    /// out-of-range indexes never throw. For example, idxType 2 with idxGroup 7 yields the three
    /// triangle entries tagged N1001 to N1003. The items argument must not be null, because Count
    /// is read on it first.
    /// </summary>
    public void PopulatePatternMenu(ObservableCollection<IPatternMenuItem> items, int idxType, int idxGroup)
    {
        // idxType 1 selects the lists whose tags start with T, 2 those starting with N, and every
        // other value those starting with P; within each, idxGroup 1 gives tags in the 2000 range,
        // 2 the 3000 range and anything else the 1000 range.
        switch (idxType) {
            case 1:
                switch (idxGroup) {
                    case 1:
                        // Clear is skipped on an already empty collection, so bound views get no
                        // reset notification when there is nothing to remove; every branch clears
                        // before adding, so old and new entries never mix.
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        // Items are appended one at a time, so an observer sees one add
                        // notification per entry, 17 in this branch; the tag also serves as the
                        // thumbnail file name without its .png extension.
                        items.Add(new PatternMenuItemModel("Corridor", _ThPath, "T2001"));
                        items.Add(new PatternMenuItemModel("Corridor Vertical", _ThPath, "T2002"));
                        items.Add(new PatternMenuItemModel("Corridor Stacked", _ThPath, "T2003"));
                        items.Add(new PatternMenuItemModel("Hopscotch", _ThPath, "T2004"));
                        items.Add(new PatternMenuItemModel("BrickWeave", _ThPath, "T2005"));
                        items.Add(new PatternMenuItemModel("Alternating Horizontal", _ThPath, "T2006"));
                        items.Add(new PatternMenuItemModel("Alternating Vertical", _ThPath, "T2007"));
                        items.Add(new PatternMenuItemModel("BasketWeave Horizontal", _ThPath, "T2008"));
                        items.Add(new PatternMenuItemModel("BasketWeave Large", _ThPath, "T2009"));
                        items.Add(new PatternMenuItemModel("Steppingstone", _ThPath, "T2010"));
                        items.Add(new PatternMenuItemModel("Cobblestone", _ThPath, "T2011"));
                        items.Add(new PatternMenuItemModel("Windmill", _ThPath, "T2012"));
                        items.Add(new PatternMenuItemModel("Pinwheel", _ThPath, "T2013"));
                        items.Add(new PatternMenuItemModel("Multi Pinwheel", _ThPath, "T2014"));
                        items.Add(new PatternMenuItemModel("Herringbone Inserted", _ThPath, "T2015"));
                        items.Add(new PatternMenuItemModel("Checkered Squares", _ThPath, "T2016"));
                        items.Add(new PatternMenuItemModel("Tic Tac", _ThPath, "T2017"));
                        break;
                    case 2:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        items.Add(new PatternMenuItemModel("Corridor Layered", _ThPath, "T3001"));
                        items.Add(new PatternMenuItemModel("Divisible", _ThPath, "T3002"));
                        items.Add(new PatternMenuItemModel("Trellis", _ThPath, "T3003"));
                        items.Add(new PatternMenuItemModel("Block", _ThPath, "T3004"));
                        items.Add(new PatternMenuItemModel("Vectored", _ThPath, "T3005"));
                        items.Add(new PatternMenuItemModel("Modular Rectangle", _ThPath, "T3006"));
                        items.Add(new PatternMenuItemModel("Pinwheel Modified", _ThPath, "T3007"));
                        items.Add(new PatternMenuItemModel("Plain Weave", _ThPath, "T3008"));
                        items.Add(new PatternMenuItemModel("Soldiered", _ThPath, "T3009"));
                        items.Add(new PatternMenuItemModel("Triad Hopscotch", _ThPath, "T3010"));
                        items.Add(new PatternMenuItemModel("Checkered", _ThPath, "T3011"));
                        break;
                    default:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        // Reached for idxGroup 0 and for any value other than 1 or 2; this list
                        // has two entries.
                        items.Add(new PatternMenuItemModel("Corridor Horizontal", _ThPath, "T1001"));
                        items.Add(new PatternMenuItemModel("BasketWeave Vertical", _ThPath, "T1002"));
                        break;
                }
                break;
            case 2:
                switch (idxGroup) {
                    case 1:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        // Groups 1 and 2 of the N-tagged lists each hold a single entry.
                        items.Add(new PatternMenuItemModel("Pentagon Cairo", _ThPath, "N2001"));
                        break;
                    case 2:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        items.Add(new PatternMenuItemModel("Hexagon Regular", _ThPath, "N3001"));
                        break;
                    default:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        items.Add(new PatternMenuItemModel("Equilateral Triangle", _ThPath, "N1001"));
                        items.Add(new PatternMenuItemModel("Right Triangle", _ThPath, "N1002"));
                        items.Add(new PatternMenuItemModel("Isosceles Triangle", _ThPath, "N1003"));
                        break;
                }
                break;
            default:
                switch (idxGroup) {
                    case 1:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        items.Add(new PatternMenuItemModel("Simple", _ThPath, "P2001"));
                        items.Add(new PatternMenuItemModel("Framed", _ThPath, "P2002"));
                        items.Add(new PatternMenuItemModel("Haddon Hall", _ThPath, "P2003"));
                        items.Add(new PatternMenuItemModel("Haddon Hall Double", _ThPath, "P2004"));
                        items.Add(new PatternMenuItemModel("Abbott", _ThPath, "P2005"));
                        break;
                    case 2:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        items.Add(new PatternMenuItemModel("Herringbones Single", _ThPath, "P3001"));
                        items.Add(new PatternMenuItemModel("Herringbones Double", _ThPath, "P3002"));
                        items.Add(new PatternMenuItemModel("Chevron", _ThPath, "P3003"));
                        break;
                    default:
                        if (items.Count > 0) {
                            items.Clear();
                        }
                        // With both selectors at 0, which neither switch matches, the call ends
                        // here with six entries tagged P1001 to P1006.
                        items.Add(new PatternMenuItemModel("Symmetric", _ThPath, "P1001"));
                        items.Add(new PatternMenuItemModel("Symmetric Double", _ThPath, "P1002"));
                        items.Add(new PatternMenuItemModel("Asymmetric", _ThPath, "P1003"));
                        items.Add(new PatternMenuItemModel("Mixed Lengths", _ThPath, "P1004"));
                        items.Add(new PatternMenuItemModel("Mixed Widths", _ThPath, "P1005"));
                        items.Add(new PatternMenuItemModel("Mixed Lengths/Widths", _ThPath, "P1006"));
                        break;
                }
                break;
        }
    }
}
