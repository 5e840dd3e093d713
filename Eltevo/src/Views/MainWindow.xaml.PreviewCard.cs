/*
 * Holds the preview card state of MainWindow as bindable properties, plus the mouse handlers that
 * scroll and pan the preview grid. The state covers grid counts, gaps, element size, row shifts,
 * colours, interior combos, chaos offsets, flips and rotations, and corners. Most setters skip
 * equal values, raise NotifyPropertyChanged and then do one or more follow-up steps. Those steps
 * can recompute the area through AreaDimensionsCalculate, redraw or clear PreviewCanvas depending
 * on RenderPreview, or copy the new value into _PresetsTemplate. Lock flags link pairs of values
 * by assigning through the partner setter, so that setter's own follow-up steps run too. The
 * scroll handler shifts the offsets after a zoom so the point under the mouse, or the viewport
 * centre, stays in place, and then refreshes the rulers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Eltevo.Models;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using Microsoft.Win32;
using LibBitmapUtilities;
using QlmLicenseLib;
using System.Diagnostics.Eventing.Reader;

using LibGeometry;
using QlmWpfControls;

using Syncfusion.Windows.Shared;
using System.Reflection.Emit;
using System.Windows.Media.Animation;
using System.Text.Json;

namespace Eltevo.Views;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
{
    /// <summary>
    /// Picks the source loader index from which source maps are loaded: both A and B give 2, A
    /// alone gives 1, and any other combination gives 0. It then refills the main and editor
    /// source-use combos and resets both selections to the first item.
    /// </summary>
    private void ChangeSourceUseCombo()
    {
        if (SourceMapB is not null && SourceMapA is not null)
        {
            UseSourceLoaderIndex = 2;
        }
        else if (SourceMapB is null && SourceMapA is not null)
        {
            UseSourceLoaderIndex = 1;
        }
        else
        {
            // Covers both maps null, and also B loaded without A. The startup list fills the main
            // combo, and the method returns early so PopulateSourcesUses is not called.
            UseSourceLoaderIndex = 0;
            FillSourceUsesStartup(SourceUseComboItems);
            SelectedSourceUseIdx = 0;
            EditorPopulateSourcesUses(EditorSourceUseComboItems, UseSourceLoaderIndex);
            EditorSelectedSourceUseIdx = 0;
            return;
        }
        // Only reached for index 1 or 2. For example, with SourceMapA set and SourceMapB null, the
        // main combo is filled for index 1 using PatternTag, and the editor combo is filled for
        // the same index.
        PopulateSourcesUses(SourceUseComboItems, UseSourceLoaderIndex, PatternTag);
        SelectedSourceUseIdx = 0;
        EditorPopulateSourcesUses(EditorSourceUseComboItems, UseSourceLoaderIndex);
        EditorSelectedSourceUseIdx = 0;
    }

    //============================
    #region Preview Card
    //============================
    public int ColVal
    {
        get => _ColVal;
        set
        {
            if (_ColVal == value) return;
            _ColVal = value;
            NotifyPropertyChanged(() => ColVal);
            // The area is recomputed from the new count before the count is stored in the preset
            // template as ColumnsNumber.
            AreaDimensionsCalculate();
            _PresetsTemplate.ColumnsNumber = value;
        }
    }
    public int RowVal
    {
        get => _RowVal;
        set
        {
            if (_RowVal == value) return;
            _RowVal = value;
            NotifyPropertyChanged(() => RowVal);
            // Same order as ColVal: notify, recompute the area, then store RowsNumber in the
            // preset template.
            AreaDimensionsCalculate();
            _PresetsTemplate.RowsNumber = value;
        }
    }

    public double GapX
    {
        get => _GapX;
        set
        {
            if (Math.Abs(_GapX - value) < 0) return;
            _GapX = value;
            NotifyPropertyChanged(() => GapX);
            // While LockGap is on, the horizontal gap is also written through the GapY setter.
            // That setter notifies, recalculates and stores GapYvalue before this setter
            // recalculates again.
            if (LockGap)
             GapY = GapX;
            AreaDimensionsCalculate();
            _PresetsTemplate.GapXvalue = value;
        }
    }
    public double GapY
    {
        get => _GapY;
        set
        {
            if (Math.Abs(_GapY - value) < 0) return;
            _GapY = value;
            NotifyPropertyChanged(() => GapY);
            // The GapY setter never writes GapX back, so under LockGap only horizontal edits
            // propagate. A GapY edit leaves the two gaps different until GapX is set again or
            // LockGap is re-enabled.
            AreaDimensionsCalculate();
            _PresetsTemplate.GapYvalue = value;
        }
    }

    public int BoardW
    {
        get => _BoardW;
        set
        {
            if (_BoardW == value) return;
            _BoardW = value;
            NotifyPropertyChanged(() => BoardW);
            // Assigning through the BoardH setter runs its notification, area recalculation,
            // rotation check and template update before this setter continues. The element is then
            // square while the lock is on.
            if(LockElementSize)
             BoardH = BoardW;
            AreaDimensionsCalculate();
            // Quarter-turn rotations are offered only for square elements. For example, 200x200
            // enables them; setting BoardW to 300 with the size lock off disables them and clears
            // both Rot90Cw and Rot90Ccw.
            EnableTransform90 = BoardH == BoardW;
            if (BoardH != BoardW)
            {
                if (Rot90Cw) Rot90Cw = false;
                if (Rot90Ccw) Rot90Ccw = false;
            }
            _PresetsTemplate.ElementW = value;
        }
    }
    public int BoardH
    {
        get => _BoardH;
        set
        {
            if (_BoardH == value) return;
            _BoardH = value;
            NotifyPropertyChanged(() => BoardH);
            AreaDimensionsCalculate();
            // Repeats the square check from BoardW, because the height can change on its own when
            // LockElementSize is off.
            EnableTransform90 = BoardH == BoardW;
            if (BoardH != BoardW)
            {
                if (Rot90Cw) Rot90Cw = false;
                if (Rot90Ccw) Rot90Ccw = false;
            }
            _PresetsTemplate.ElementH = value;

        }
    }
    public bool LockElementSize
    {
        get => _LockElementSize;
        set
        {
            if (_LockElementSize == value) return;
            _LockElementSize = value;
            NotifyPropertyChanged(() => LockElementSize);
            // Turning the lock on forces the height to the current width at once. Turning it off
            // leaves both values as they are.
            if (LockElementSize)
                BoardH = BoardW;
            AreaDimensionsCalculate();
        }
    }
    public bool LockGap
    {
        get => _LockGap;
        set
        {
            if (_LockGap == value) return;
            _LockGap = value;
            NotifyPropertyChanged(() => LockGap);
            // Enabling the gap lock copies GapX into GapY through its setter, which also stores
            // the value in the preset template.
            if (LockGap)
                GapY = GapX;
            AreaDimensionsCalculate();
        }
    }

    /// <summary>
    /// This setter and the display properties that follow have private setters, so only MainWindow
    /// code can change them; the UI can only read them.
    /// </summary>
    public bool ReadOnlyBoardH
    {
        get => _ReadOnlyBoardH;
        private set
        {
            if (_ReadOnlyBoardH == value) return;
            _ReadOnlyBoardH = value;
            NotifyPropertyChanged(() => ReadOnlyBoardH);
        }
    }

    public bool VisibleGapLock
    {
        get => _VisibleGapLock;
        private set
        {
            if (_VisibleGapLock == value) return;
            _VisibleGapLock = value;
            NotifyPropertyChanged(() => VisibleGapLock);
        }

    }
    public bool VisibleWhLock
    {
        get => _VisibleWhLock;
        private set
        {
            if (_VisibleWhLock == value) return;
            _VisibleWhLock = value;
            NotifyPropertyChanged(() => VisibleWhLock);
        }
    }

    /// <summary>
    /// The Str properties hold display text. A change of reference or content raises a
    /// notification, and nothing else happens.
    /// </summary>
    public string StrElWidth
    {
        get => _StrElWidth;
        private set
        {
            if (_StrElWidth == value) return;
            _StrElWidth = value;
            NotifyPropertyChanged(() => StrElWidth);
        }
    }
    public string StrElHeight
    {
        get => _StrElHeight;
        private set
        {
            if (_StrElHeight == value) return;
            _StrElHeight = value;
            NotifyPropertyChanged(() => StrElHeight);
        }
    }
    public string StrGapX
    {
        get => _StrGapX;
        private set
        {
            if (_StrGapX == value) return;
            _StrGapX = value;
            NotifyPropertyChanged(() => StrGapX);
        }
    }
    public string StrGapY
    {
        get => _StrGapY;
        private set
        {
            if (_StrGapY == value) return;
            _StrGapY = value;
            NotifyPropertyChanged(() => StrGapY);
        }
    }
    public string StrRowShift
    {
        get => _StrRowShift;
        private set
        {
            if (_StrRowShift == value) return;
            _StrRowShift = value;
            NotifyPropertyChanged(() => StrRowShift);
        }
    }
    public string StrRowShift2
    {
        get => _StrRowShift2;
        private set
        {
            if (_StrRowShift2 == value) return;
            _StrRowShift2 = value;
            NotifyPropertyChanged(() => StrRowShift2);
        }
    }

    public double RowShift
    {
        get => _RowShift;
        set
        {
            if (Math.Abs(_RowShift - value) < 0) return;
            _RowShift = value;
            NotifyPropertyChanged(() => RowShift);
            // A row shift change redraws the preview only while RenderPreview is on. Otherwise the
            // canvas is emptied so it does not show a layout that no longer matches.
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                if (PreviewCanvas.ContainVisuals())
                PreviewCanvas.RemoveAllVisuals();
            // The template is updated whether or not the preview was redrawn.
            _PresetsTemplate.RowShift1Value = value;
        }
    }
    public double RowShift2
    {
        get => _RowShift2;
        set
        {
            if (Math.Abs(_RowShift2 - value) < 0) return;
            _RowShift2 = value;
            NotifyPropertyChanged(() => RowShift2);
            // Same redraw-or-clear rule as RowShift, storing the value as RowShift2Value.
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                if (PreviewCanvas.ContainVisuals())
                PreviewCanvas.RemoveAllVisuals();
            _PresetsTemplate.RowShift2Value = value;
        }
    }
    public bool RowShiftEnable
    {
        get => _RowShiftEnable;
        private set
        {
            if (_RowShiftEnable == value) return;
            _RowShiftEnable = value;
            NotifyPropertyChanged(() => RowShiftEnable);
        }
    }
    public bool RowShiftEnable2
    {
        get => _RowShiftEnable2;
        private set
        {
            if (_RowShiftEnable2 == value) return;
            _RowShiftEnable2 = value;
            NotifyPropertyChanged(() => RowShiftEnable2);
        }
    }

    public SolidColorBrush FillCol
    {
        get => _FillCol;
        private set
        {
            // Brushes are compared by reference, and the colour handlers create a new brush on
            // every change. So each colour change passes this check and may redraw the preview.
            if (_FillCol == value) return;
            _FillCol = value;
            NotifyPropertyChanged(() => FillCol);
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
        }
    }

    /// <summary>
    /// Colour-changed callback for the fill colour picker. It copies the picker's ARGB channels
    /// into a new SolidColorBrush and assigns it to FillCol, which redraws while RenderPreview is
    /// on.
    /// </summary>
    private void ColPrevFill_ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // A null sender throws ArgumentNullException before the picker is read.
        if (d is null) throw new ArgumentNullException(nameof(d));
        if (ColPrevFill != null && ColPrevFill.Color is { } c)
        {
            FillCol = new SolidColorBrush(Color.FromArgb(ColPrevFill.Color.A, ColPrevFill.Color.R, ColPrevFill.Color.G, ColPrevFill.Color.B));
        }

    }

    public SolidColorBrush StrokeCol
    {
        get => _StrokeCol;
        private set
        {
            if (_StrokeCol == value) return;
            _StrokeCol = value;
            NotifyPropertyChanged(() => StrokeCol);
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
        }
    }

    private void ColPrevStroke_ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Same rule as the fill handler: a null sender throws before ColPrevStroke is read.
        if (d is null) throw new ArgumentNullException(nameof(d));
        if (ColPrevStroke != null && ColPrevStroke.Color is { } c)
        {
            // Builds a fresh brush from the stroke picker's channels so the StrokeCol reference
            // check always sees a new value.
            StrokeCol = new SolidColorBrush(Color.FromArgb(ColPrevStroke.Color.A, ColPrevStroke.Color.R, ColPrevStroke.Color.G, ColPrevStroke.Color.B));
        }

    }

    public SolidColorBrush MarkerCol
    {
        // MarkerCol and BackCol only notify the UI. Neither redraws the preview nor updates the
        // preset template.
        get => _MarkerCol;
        set
        {
            if (_MarkerCol == value) return;
            _MarkerCol = value;
            NotifyPropertyChanged(() => MarkerCol);
        }
    }

    public SolidColorBrush BackCol
    {
        get => _BackCol;
        set
        {
            if (_BackCol == value) return;
            _BackCol = value;
            NotifyPropertyChanged(() => BackCol);
        }
    }

    public IComboItem SelectedModInteriorElItem
    {
        //I => used in Combo
        get => _SelectedModInteriorElItem;
        set
        {
            if (_SelectedModInteriorElItem == value) return;
            _SelectedModInteriorElItem = value;
            NotifyPropertyChanged(() => SelectedModInteriorElItem);
            // When the combo clears its selection, the notification is still raised, but
            // InteriorElIdx and the area keep their last values.
            if (SelectedModInteriorElItem is null) return;
            // The chosen item's Idx becomes the displayed index, and the area is recomputed for
            // the new interior element.
            InteriorElIdx = SelectedModInteriorElItem.Idx;
            AreaDimensionsCalculate();
        }
    }
    public int SelectedModInteriorElIdx
    {
        get => _SelectedModInteriorElIdx;
        set
        {
            if (_SelectedModInteriorElIdx == value) return;
            _SelectedModInteriorElIdx = value;
            NotifyPropertyChanged(() => SelectedModInteriorElIdx);
            // The bound index is stored only in the preset template as InteriorEl. It does not
            // trigger an area recalculation; the item setter above does that.
            _PresetsTemplate.InteriorEl = value;
        }
    }     //idx
    public int InteriorElIdx
    {
        get => _InteriorElIdx;
        private set
        {
            if (_InteriorElIdx == value) return;
            _InteriorElIdx = value;
            NotifyPropertyChanged(() => InteriorElIdx);
        }
    } // for Display ...
    public bool ComboInteriorEnable
    {
        get => _ComboInteriorEnable;
        private set
        {
            if (_ComboInteriorEnable == value) return;
            _ComboInteriorEnable = value;
            NotifyPropertyChanged(() => ComboInteriorEnable);
        }
    }

    public IComboItem SelectedElementRatioItem
    {
        //I => used in Combo
        get => _SelectedElementRatioItem;
        set
        {
            if (_SelectedElementRatioItem == value) return;
            _SelectedElementRatioItem = value;
            NotifyPropertyChanged(() => SelectedElementRatioItem);
            if (SelectedElementRatioItem is null) return;
            // Same pattern as the interior element combo: a null item stops after notifying,
            // otherwise the ratio index is copied and the area recomputed.
            InteriorElRatio = SelectedElementRatioItem.Idx;
            AreaDimensionsCalculate();
        }
    }
    public int SelectedElementRatioIdx
    {
        get => _SelectedElementRatioIdx;
        set
        {
            if (_SelectedElementRatioIdx == value) return;
            _SelectedElementRatioIdx = value;
            NotifyPropertyChanged(() => SelectedElementRatioIdx);
            // Stores the ratio combo index in the preset template as ElRatio.
            _PresetsTemplate.ElRatio = value;
        }
    }     //idx
    public int InteriorElRatio
    {
        get => _InteriorElRatio;
        private set
        {
            if (_InteriorElRatio == value) return;
            _InteriorElRatio = value;
            NotifyPropertyChanged(() => InteriorElRatio);
        }
    } // for Display ...
    public bool ComboRatioEnable
    {
        get => _ComboRatioEnable;
        private set
        {
            if (_ComboRatioEnable == value) return;
            _ComboRatioEnable = value;
            NotifyPropertyChanged(() => ComboRatioEnable);
        }
    }

    public IComboItem SelectedInteriorDirItem
    {
        //I => used in Combo
        get => _SelectedInteriorDirItem;
        set
        {
            if (_SelectedInteriorDirItem == value) return;
            _SelectedInteriorDirItem = value;
            NotifyPropertyChanged(() => SelectedInteriorDirItem);
            if (SelectedInteriorDirItem is null) return;
            // The direction item's Idx feeds InteriorElDir, then the area is recomputed. A null
            // item leaves the previous direction in place.
            InteriorElDir = SelectedInteriorDirItem.Idx;
            AreaDimensionsCalculate();
        }
    }
    public int SelectedInteriorDirIdx
    {
        get => _SelectedInteriorDirIdx;
        set
        {
            if (_SelectedInteriorDirIdx == value) return;
            _SelectedInteriorDirIdx = value;
            NotifyPropertyChanged(() => SelectedInteriorDirIdx);
            // Stores the direction combo index in the preset template as InteriorDirection.
            _PresetsTemplate.InteriorDirection = value;
        }
    }     //idx
    public int InteriorElDir
    {
        get => _InteriorElDir;
        private set
        {
            if (_InteriorElDir == value) return;
            _InteriorElDir = value;
            NotifyPropertyChanged(() => InteriorElDir);
        }
    } // for Display ...
    public bool ComboDirectionEnable
    {
        get => _ComboDirectionEnable;
        private set
        {
            if (_ComboDirectionEnable == value) return;
            _ComboDirectionEnable = value;
            NotifyPropertyChanged(() => ComboDirectionEnable);
        }
    }

    public int ChaosOffsetX
    {
        get => _ChaosOffsetX;
        set
        {
            if (_ChaosOffsetX == value) return;
            _ChaosOffsetX = value;
            NotifyPropertyChanged(() => ChaosOffsetX);
            // Chaos offsets change the area, so each one recomputes it before being stored in the
            // preset template.
            AreaDimensionsCalculate();
            _PresetsTemplate.ChaosOffsetXvalue = value;
        }
    }
    public int ChaosOffsetY
    {
        get => _ChaosOffsetY;
        set
        {
            if (_ChaosOffsetY == value) return;
            _ChaosOffsetY = value;
            NotifyPropertyChanged(() => ChaosOffsetY);
            AreaDimensionsCalculate();
            _PresetsTemplate.ChaosOffsetYvalue = value;
        }
    }

    public bool FlipHor
    {
        get => _FlipHor;
        set
        {
            if (_FlipHor == value) return;
            _FlipHor = value;
            // Flip and rotation flags only notify. They neither redraw the preview nor write to
            // the preset template.
            NotifyPropertyChanged(() => FlipHor);
        }
    }
    public bool FlipVer
    {
        get => _FlipVer;
        set
        {
            if (_FlipVer == value) return;
            _FlipVer = value;
            NotifyPropertyChanged(() => FlipVer);
        }
    }
    public bool Rot180
    {
        get => _Rot180;
        set
        {
            if (_Rot180 == value) return;
            _Rot180 = value;
            NotifyPropertyChanged(() => Rot180);
        }
    }
    public bool Rot90Cw
    {
        get => _Rot90Cw;
        set
        {
            if (_Rot90Cw == value) return;
            _Rot90Cw = value;
            // Rot90Cw and Rot90Ccw are set to false by the BoardW and BoardH setters whenever the
            // element stops being square.
            NotifyPropertyChanged(() => Rot90Cw);
        }
    }
    public bool Rot90Ccw
    {
        get => _Rot90Ccw;
        set
        {
            if (_Rot90Ccw == value) return;
            _Rot90Ccw = value;
            NotifyPropertyChanged(() => Rot90Ccw);
        }
    }
    public bool EnableTransform90
    {
        get => _EnableTransform90;
        private set
        {
            // Changed only by the BoardW and BoardH setters: true when the element is square,
            // false otherwise.
            if (_EnableTransform90 == value) return;
            _EnableTransform90 = value;
            NotifyPropertyChanged(() => EnableTransform90);
        }
    }

    // corners
    public CornType CornerTypeTopLeft
    {
        get => _CornerTypeTopLeft;
        set
        {
            if (_CornerTypeTopLeft == value) return;
            _CornerTypeTopLeft = value;
            NotifyPropertyChanged(() => CornerTypeTopLeft);
            // Unlike the row shift setters, a corner type change clears the canvas without first
            // checking ContainVisuals.
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                PreviewCanvas.RemoveAllVisuals();
        }
    }
    public CornType CornerTypeTopRight
    {
        get => _CornerTypeTopRight;
        set
        {
            if (_CornerTypeTopRight == value) return;
            _CornerTypeTopRight = value;
            NotifyPropertyChanged(() => CornerTypeTopRight);
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                PreviewCanvas.RemoveAllVisuals();
        }
    }
    public CornType CornerTypeBottomLeft
    {
        get => _CornerTypeBottomLeft;
        set
        {
            if (_CornerTypeBottomLeft == value) return;
            _CornerTypeBottomLeft = value;
            NotifyPropertyChanged(() => CornerTypeBottomLeft);
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                PreviewCanvas.RemoveAllVisuals();
        }
    }
    public CornType CornerTypeBottomRight
    {
        get => _CornerTypeBottomRight;
        set
        {
            if (_CornerTypeBottomRight == value) return;
            _CornerTypeBottomRight = value;
            NotifyPropertyChanged(() => CornerTypeBottomRight);
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                PreviewCanvas.RemoveAllVisuals();
        }
    }
    public int CornerRadTopLeft
    {
        get => _CornerRadTopLeft;
        set
        {
            if (_CornerRadTopLeft == value) return;
            _CornerRadTopLeft = value;
            NotifyPropertyChanged(() => CornerRadTopLeft);
            // Any of the four radius setters rebuilds the combined CornRadius from all four
            // current values and redraws or clears the preview.
            SetCornerRadius(CornerRadTopLeft, CornerRadTopRight, CornerRadBottomLeft, CornerRadBottomRight);
        }
    }
    public int CornerRadTopRight
    {
        get => _CornerRadTopRight;
        set
        {
            if (_CornerRadTopRight == value) return;
            _CornerRadTopRight = value;
            NotifyPropertyChanged(() => CornerRadTopRight);
            SetCornerRadius(CornerRadTopLeft, CornerRadTopRight, CornerRadBottomLeft, CornerRadBottomRight);
        }
    }
    public int CornerRadBottomLeft
    {
        get => _CornerRadBottomLeft;
        set
        {
            if (_CornerRadBottomLeft == value) return;
            _CornerRadBottomLeft = value;
            NotifyPropertyChanged(() => CornerRadBottomLeft);
            SetCornerRadius(CornerRadTopLeft, CornerRadTopRight, CornerRadBottomLeft, CornerRadBottomRight);
        }
    }
    public int CornerRadBottomRight
    {
        get => _CornerRadBottomRight;
        set
        {
            if (_CornerRadBottomRight == value) return;
            _CornerRadBottomRight = value;
            NotifyPropertyChanged(() => CornerRadBottomRight);
            SetCornerRadius(CornerRadTopLeft, CornerRadTopRight, CornerRadBottomLeft, CornerRadBottomRight);
        }
    }
    public bool LockCorners
    {
        get => _LockCorners;
        set
        {
            if (_LockCorners == value) return;
            _LockCorners = value;
            NotifyPropertyChanged(() => LockCorners);
            if (LockCorners)
            {

                // Chained assignment runs right to left, and each target receives the top-left
                // value. Each corner type setter that actually changes may redraw or clear the
                // preview.
                CornerTypeTopRight = CornerTypeBottomLeft = CornerTypeBottomRight = CornerTypeTopLeft;

                // Copies the top-left radius to the other three corners. Each changed setter calls
                // SetCornerRadius, so locking can redraw several times in a row.
                CornerRadTopRight = CornerRadBottomLeft = CornerRadBottomRight = CornerRadTopLeft;
            }
        }
    }
    public bool JoinCorners
    {
        get => _JoinCorners;
        set
        {
            if (_JoinCorners == value) return;
            _JoinCorners = value;
            NotifyPropertyChanged(() => JoinCorners);
            // Joining corners changes the drawn shape, so it follows the same redraw-or-clear rule
            // as the corner types.
            if (RenderPreview)
                GenerateContent(true, PreviewCanvas);
            else
                PreviewCanvas.RemoveAllVisuals();
        }
    }

    /// <summary>
    /// CornRadius is not raised through NotifyPropertyChanged; it is only refreshed by
    /// SetCornerRadius.
    /// </summary>
    CornerRadius CornRadius { get; set; }  // only for Corners.Radius
    private void SetCornerRadius(int cornerRadTopLeft, int cornerRadTopRight, int cornerRadBottomLeft, int cornerRadBottomRight)
    {
        // The WPF CornerRadius constructor takes top-left, top-right, bottom-right, bottom-left,
        // so the two bottom values are swapped relative to this method's parameters.
        CornRadius = new CornerRadius(cornerRadTopLeft, cornerRadTopRight, cornerRadBottomRight, cornerRadBottomLeft);
        // +++ Render Tile Preview
        if (RenderPreview)
            GenerateContent(true, PreviewCanvas);
        else
            PreviewCanvas.RemoveAllVisuals();
    }
    public int AreaW
    {
        get => _AreaW;
        private set
        {
            if (_AreaW == value) return;
            _AreaW = value;
            NotifyPropertyChanged(() => AreaW);
            // Every area change also refreshes the matching display text. For example, 1200
            // becomes "1200 px".
            StrAreaW = AreaW.ToString() + " px";
        }
    }
    public int AreaH
    {
        get => _AreaH;
        private set
        {
            if (_AreaH == value) return;
            _AreaH = value;
            NotifyPropertyChanged(() => AreaH);
            // Same rule as AreaW: the height text is rebuilt with a " px" suffix whenever AreaH
            // changes.
            StrAreaH = AreaH.ToString()+" px";
        }
    }
    #endregion

    //============================
    #region "Preview Grid"
    //============================

    /* Scolling with mouse */
    private void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Only panning does not require alignment -> if ExtentHeight and ExtentWidth has not changed .
        if (e.ExtentHeightChange != 0.0 || e.ExtentWidthChange != 0.0)
        {
            // Once the content extent has changed, these hold the anchor point in PrevGrid
            // coordinates before and after the change.
            Point? targetBefore = null;
            Point? targetNow = null;

            // A stored mouse position takes priority. The viewport centre is used only when no
            // mouse position was stored.
            if (!_LastMousePositionOnTarget.HasValue)
            {
                if (_LastCenterPositionOnTarget.HasValue)
                {
                    // Translates the current viewport centre into PrevGrid coordinates so it can
                    // be compared with the centre stored before the extent changed.
                    var centerOfViewport = new Point(MainScroll.ViewportWidth / 2, MainScroll.ViewportHeight / 2);
                    Point centerOfTargetNow = MainScroll.TranslatePoint(centerOfViewport, PrevGrid);

                    targetBefore = _LastCenterPositionOnTarget;
                    targetNow = centerOfTargetNow;
                }
            }
            else
            {
                targetBefore = _LastMousePositionOnTarget;
                targetNow = Mouse.GetPosition(PrevGrid);

                // The mouse anchor is cleared after one use, so later extent changes fall back to
                // the centre anchor until a new position is stored.
                _LastMousePositionOnTarget = null;
            }

            // With no anchor of either kind the offsets stay as they are, but the rulers are still
            // repositioned.
            if (targetBefore.HasValue)
            {
                double dXInTargetPixels = targetNow.Value.X - targetBefore.Value.X;
                double dYInTargetPixels = targetNow.Value.Y - targetBefore.Value.Y;

                // Converts a drift in grid pixels into scroll-extent pixels. For example, an
                // extent width of 2000 over a grid width of 1000 gives a factor of 2.
                double multiplicatorX = e.ExtentWidth / PrevGrid.Width;
                double multiplicatorY = e.ExtentHeight / PrevGrid.Height;

                // Scrolls against the drift so the anchor returns under the mouse. With factor 2
                // and the anchor moving from x=100 to x=80, dX is -20 and the horizontal offset
                // grows by 40.
                double newOffsetX = MainScroll.HorizontalOffset - dXInTargetPixels * multiplicatorX;
                double newOffsetY = MainScroll.VerticalOffset - dYInTargetPixels * multiplicatorY;

                // A NaN offset, for example from a grid whose width or height is NaN, ends the
                // handler before scrolling and also skips SetRulerPos.
                if (double.IsNaN(newOffsetX) || double.IsNaN(newOffsetY))
                {
                    return;
                }

                MainScroll.ScrollToHorizontalOffset(newOffsetX);
                MainScroll.ScrollToVerticalOffset(newOffsetY);
            }
        }
        // Runs for every scroll change, including plain panning, so the rulers follow the visible
        // area.
        SetRulerPos();
    }
    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        // Panning happens only while a drag start point is stored; otherwise mouse moves are
        // ignored.
        if (!_LastDragPoint.HasValue) return;
        var posNow = e.GetPosition(MainScroll);

        var dX = posNow.X - _LastDragPoint.Value.X;
        var dY = posNow.Y - _LastDragPoint.Value.Y;

        // Storing the current position makes the next move event measure only its own step, not
        // the distance from where the drag started.
        _LastDragPoint = posNow;

        // Subtracting the delta moves the content with the cursor. For example, dragging 10 px
        // right lowers the horizontal offset by 10.
        MainScroll.ScrollToHorizontalOffset(MainScroll.HorizontalOffset - dX);
        MainScroll.ScrollToVerticalOffset(MainScroll.VerticalOffset - dY);
    }

    private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        MainScroll.Cursor = Cursors.Arrow;
        // Releasing the capture and clearing the drag point ends panning, so OnMouseMove ignores
        // movement from here on.
        MainScroll.ReleaseMouseCapture();
        _LastDragPoint = null;
    }

    #endregion
}
