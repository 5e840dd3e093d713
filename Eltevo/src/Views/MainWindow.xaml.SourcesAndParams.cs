/*
 * Keeps the window's state for source photos A and B, the source-use and editor choices, the
 * post-FX values and the startup combo lists, and draws the selected pattern. Assigning a source
 * item fans out into the map, thumbnail and info properties the view binds to, and each add or
 * delete command then calls ChangeSourceUseCombo. Editor-state setters call RefreshEditorCanvas
 * and ApplyEdit from the editor part, so a change of source redraws the picked tile at once.
 * EnableByGroup reads PatternTag to switch controls, and GenerateContent sends the pattern type
 * and group pair to one of nine generator calls.
 */
namespace Eltevo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Syncfusion.Windows.Shared;
using Eltevo.Interact;
using Eltevo.Models;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
{
    #region Sources A and B

    /// <summary>
    /// Setting a source item also sets its map, thumbnail and info strings; null clears them.
    /// </summary>
    public ISourceBitmap? SourceBitmapItemA
    {
        get => _SourceBitmapItemA;
        set
        {
            // The check compares references, so assigning the same item again raises nothing and
            // reassigns nothing, while a new item built from the same file still replaces every
            // derived value.
            if (ReferenceEquals(_SourceBitmapItemA, value)) return;
            _SourceBitmapItemA = value;
            NotifyPropertyChanged(() => SourceBitmapItemA);
            // Each derived value goes through ?., so a null item, as DelSourceACommand assigns,
            // sets the map, thumbnail, path, name and info strings to null together rather than
            // leaving the removed photo's values behind.
            SourceMapA = value?.SourcePersona;
            SourceMapThA = value?.SourceThumbnail;
            SourcePathA = value?.SourcePath;
            SourceNameA = value?.DisplayName;
            SourcePixelSizeA = value?.PixelSize;
            InfoDpiA = value?.InfoDpi;
            SourceFileSizeA = value?.FileSize;
        }
    }

    public ISourceBitmap? SourceBitmapItemB
    {
        get => _SourceBitmapItemB;
        set
        {
            // B mirrors A property for property; SourceMapB reaches the generators and the editor
            // as map2, and ApplyEdit still runs while it is null as long as SourceMapA is set.
            if (ReferenceEquals(_SourceBitmapItemB, value)) return;
            _SourceBitmapItemB = value;
            NotifyPropertyChanged(() => SourceBitmapItemB);
            SourceMapB = value?.SourcePersona;
            SourceMapThB = value?.SourceThumbnail;
            SourcePathB = value?.SourcePath;
            SourceNameB = value?.DisplayName;
            SourcePixelSizeB = value?.PixelSize;
            InfoDpiB = value?.InfoDpi;
            SourceFileSizeB = value?.FileSize;
        }
    }

    /// <summary>
    /// The setter is public, so a map assigned here directly leaves the source item, thumbnail and
    /// info strings as they were; ApplyEdit returns early while this map is null.
    /// </summary>
    public BitmapImage? SourceMapA
    {
        get => _SourceMapA;
        set
        {
            if (ReferenceEquals(_SourceMapA, value)) return;
            _SourceMapA = value;
            NotifyPropertyChanged(() => SourceMapA);
        }
    }

    public BitmapImage? SourceMapB
    {
        get => _SourceMapB;
        set
        {
            if (ReferenceEquals(_SourceMapB, value)) return;
            _SourceMapB = value;
            NotifyPropertyChanged(() => SourceMapB);
        }
    }

    public BitmapImage? SourceMapThA
    {
        get => _SourceMapThA;
        // Unlike the maps, these private setters have no equality check and notify on every
        // assignment, including a repeat of the same value or null.
        private set { _SourceMapThA = value; NotifyPropertyChanged(() => SourceMapThA); }
    }

    public BitmapImage? SourceMapThB
    {
        get => _SourceMapThB;
        private set { _SourceMapThB = value; NotifyPropertyChanged(() => SourceMapThB); }
    }

    public string? SourcePathA
    {
        get => _SourcePathA;
        private set { _SourcePathA = value; NotifyPropertyChanged(() => SourcePathA); }
    }

    public string? SourcePathB
    {
        get => _SourcePathB;
        private set { _SourcePathB = value; NotifyPropertyChanged(() => SourcePathB); }
    }

    public string? SourceNameA
    {
        get => _SourceNameA;
        private set { _SourceNameA = value; NotifyPropertyChanged(() => SourceNameA); }
    }

    public string? SourceNameB
    {
        get => _SourceNameB;
        private set { _SourceNameB = value; NotifyPropertyChanged(() => SourceNameB); }
    }

    public string? SourcePixelSizeA
    {
        get => _SourcePixelSizeA;
        private set { _SourcePixelSizeA = value; NotifyPropertyChanged(() => SourcePixelSizeA); }
    }

    public string? SourcePixelSizeB
    {
        get => _SourcePixelSizeB;
        private set { _SourcePixelSizeB = value; NotifyPropertyChanged(() => SourcePixelSizeB); }
    }

    public string? InfoDpiA
    {
        get => _InfoDpiA;
        private set { _InfoDpiA = value; NotifyPropertyChanged(() => InfoDpiA); }
    }

    public string? InfoDpiB
    {
        get => _InfoDpiB;
        private set { _InfoDpiB = value; NotifyPropertyChanged(() => InfoDpiB); }
    }

    public string? SourceFileSizeA
    {
        get => _SourceFileSizeA;
        private set { _SourceFileSizeA = value; NotifyPropertyChanged(() => SourceFileSizeA); }
    }

    public string? SourceFileSizeB
    {
        get => _SourceFileSizeB;
        private set { _SourceFileSizeB = value; NotifyPropertyChanged(() => SourceFileSizeB); }
    }

    /// <summary>
    /// Asks for an image file; null when the dialog is cancelled.
    /// </summary>
    private static ISourceBitmap? OpenSourceBitmap()
    {
        // The filter is a single group, so the dialog offers the six extensions together rather
        // than one type at a time.
        OpenFileDialog openDialog = new()
        {
            Title = "Open Source Image",
            Filter = "Images (*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.bmp)|*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.bmp"
        };
        // ShowDialog returns a nullable bool; comparing with true counts both false and null as a
        // cancel, and only a confirmed choice builds a SourceBitmapModel from the chosen path.
        return openDialog.ShowDialog() == true ? new SourceBitmapModel(openDialog.FileName) : null;
    }

    public ICommand AddSourceACommand => _AddSourceACommand ??= new RelayCommand<object>(
        _ =>
        {
            ISourceBitmap? source = OpenSourceBitmap();
            // A cancelled dialog returns here, leaving the loaded source A and the source-use
            // combo untouched.
            if (source is null) return;
            SourceBitmapItemA = source;
            ChangeSourceUseCombo();
        },
        _ => true
    );

    public ICommand AddSourceBCommand => _AddSourceBCommand ??= new RelayCommand<object>(
        _ =>
        {
            ISourceBitmap? source = OpenSourceBitmap();
            if (source is null) return;
            SourceBitmapItemB = source;
            ChangeSourceUseCombo();
        },
        _ => true
    );

    public ICommand DelSourceACommand => _DelSourceACommand ??= new RelayCommand<object>(
        _ =>
        {
            // Assigning null clears every derived A property through the setter before the combo
            // is rebuilt; the command can run only while an item A is set.
            SourceBitmapItemA = null;
            ChangeSourceUseCombo();
        },
        _ => SourceBitmapItemA is not null
    );

    public ICommand DelSourceBCommand => _DelSourceBCommand ??= new RelayCommand<object>(
        _ =>
        {
            SourceBitmapItemB = null;
            ChangeSourceUseCombo();
        },
        _ => SourceBitmapItemB is not null
    );

    #endregion

    #region Source Use

    /// <summary>
    /// 0 = no source, 1 = A only, 2 = A and B. The source-use combo is enabled once A is loaded.
    /// </summary>
    public int UseSourceLoaderIndex
    {
        get => _UseSourceLoaderIndex;
        private set
        {
            if (_UseSourceLoaderIndex == value) return;
            _UseSourceLoaderIndex = value;
            NotifyPropertyChanged(() => UseSourceLoaderIndex);
            // The combo enable follows the loader index: 1 or 2 enables it, 0 disables it, and
            // that setter's own check keeps it from notifying when the state does not change.
            SourceUsesComboEnable = UseSourceLoaderIndex > 0;
        }
    }

    public bool SourceUsesComboEnable
    {
        get => _SourceUsesComboEnable;
        private set
        {
            if (_SourceUsesComboEnable == value) return;
            _SourceUsesComboEnable = value;
            NotifyPropertyChanged(() => SourceUsesComboEnable);
        }
    }

    public IComboItem? SelectedSourceUseItem
    {
        get => _SelectedSourceUseItem;
        set
        {
            if (_SelectedSourceUseItem == value) return;
            _SelectedSourceUseItem = value;
            NotifyPropertyChanged(() => SelectedSourceUseItem);
            // A null item is stored and announced but leaves SelectedSourceUseIdx at its last
            // value, so the generators keep using the previous choice while the combo is cleared
            // or refilled.
            if (SelectedSourceUseItem is null) return;
            SelectedSourceUseIdx = SelectedSourceUseItem.Idx;
        }
    }

    /// <summary>
    /// The chosen source use, as the generators take it (selectedSourceUseIdx).
    /// </summary>
    public int SelectedSourceUseIdx
    {
        get => _SelectedSourceUseIdx;
        set
        {
            if (_SelectedSourceUseIdx == value) return;
            _SelectedSourceUseIdx = value;
            NotifyPropertyChanged(() => SelectedSourceUseIdx);
        }
    }

    /// <summary>
    /// With no source loaded there is only the first choice.
    /// </summary>
    private static void FillSourceUsesStartup(ICollection<IComboItem> data)
    {
        // A null collection is ignored; clearing first means repeated calls leave the single Idx 0
        // entry once, not duplicated.
        if (data == null) return;
        if (data.Count > 0) data.Clear();
        data.Add(new ComboItemModel(0, "Source A Only"));
    }

    /// <summary>
    /// The editor crops one source at a time: 0 is map A, 1 is map B, as UtilsEditor and
    /// UtilsBrush read them. Loader index 0 (no source) leaves the list empty.
    /// </summary>
    private static void EditorPopulateSourcesUses(ICollection<IComboItem> data, int loaderIdx)
    {
        if (data == null) return;
        if (data.Count > 0) data.Clear();
        // The Idx values are map indices, not loader indices: loaderIdx 1 gives one item, Source A
        // with Idx 0; loaderIdx 2 gives Source A (0) and Source B (1); 0 or any negative value
        // leaves the list empty.
        if (loaderIdx >= 1) data.Add(new ComboItemModel(0, "Source A"));
        if (loaderIdx >= 2) data.Add(new ComboItemModel(1, "Source B"));
    }

    #endregion

    #region Editor State

    public int EditorSelectedSourceUseIdx
    {
        get => _EditorSelectedSourceUseIdx;
        set
        {
            if (_EditorSelectedSourceUseIdx == value) return;
            _EditorSelectedSourceUseIdx = value;
            NotifyPropertyChanged(() => EditorSelectedSourceUseIdx);
            // The editor shows the newly chosen map, and the picked tile is cropped from it.
            RefreshEditorCanvas();
            // The order matters: RefreshEditorCanvas first sizes the canvas and crop rectangle for
            // the new map, then ApplyEdit crops from it; ApplyEdit does nothing while the editor
            // is closed, no tile is picked or SourceMapA is null.
            ApplyEdit();
        }
    }

    /// <summary>
    /// True while the canvas holds rendered tiles that the editor can work on.
    /// </summary>
    public bool EditorEnable
    {
        get => _EditorEnable;
        private set
        {
            // EditContentCommand can run only while this is true, so the editor panel cannot be
            // toggled before tiles are rendered.
            if (_EditorEnable == value) return;
            _EditorEnable = value;
            NotifyPropertyChanged(() => EditorEnable);
        }
    }

    /// <summary>
    /// True while the editor panel is open.
    /// </summary>
    public bool EditContent
    {
        get => _EditContent;
        private set
        {
            if (_EditContent == value) return;
            _EditContent = value;
            NotifyPropertyChanged(() => EditContent);
            // The toggle text is set before the early return, so both opening and closing update
            // it; EditContentCommand then redraws the editor canvas, which collapses the crop
            // rectangle once this is false.
            StrEditorToggle = EditContent ? "Hide Editor" : "Show Editor";
            // A closed editor keeps no picked tile and no selection outline.
            if (EditContent) return;
            // With the target dropped, a later ApplyEdit does nothing, and after reopening the
            // crop rectangle keeps one element's size until a new tile is clicked.
            _EditTarget = null;
            SelectCanvas.RemoveAllVisuals();
        }
    }

    /// <summary>
    /// Sizes the editor's source canvas to the chosen map and paints the map into it, and sizes
    /// the crop rectangle to one element. A closed editor shows neither.
    /// </summary>
    private static void SetEditorCanvasAndSelectRectParams(BoundCanvas editorCanvas, Control editorRect, bool editContent,
        int editorSourceUseIdx, BitmapImage? mapA, BitmapImage? mapB, double blockW, double blockH, double gapX, double gapY)
    {
        if (!editContent)
        {
            // A closed editor drops the map brush and shrinks the canvas to zero so no source
            // image stays painted, and the crop rectangle is hidden rather than resized.
            editorCanvas.Background = null;
            editorCanvas.Width = editorCanvas.Height = 0;
            editorRect.Visibility = Visibility.Collapsed;
            return;
        }

        // Size and brush take the same source index and maps, so both are looked up for one and
        // the same map.
        var (canvasW, canvasH) = UtilsEditor.EditorCanvasSize(editorSourceUseIdx, mapA, mapB);
        editorCanvas.Width = canvasW;
        editorCanvas.Height = canvasH;
        editorCanvas.Background = UtilsBrush.ImgBrushEditorCanvas(editorSourceUseIdx, mapA, mapB);

        // The rectangle starts at one element's size from block and gap; RefreshEditorCanvas then
        // overwrites it with the picked tile's size when a tile is picked.
        var (rectW, rectH) = UtilsEditor.EditorRectangleSize(blockW, blockH, gapX, gapY);
        editorRect.Width = rectW;
        editorRect.Height = rectH;
        editorRect.Visibility = Visibility.Visible;
    }

    #endregion

    #region Post Fx Values

    public double HueValue
    {
        get => _HueValue;
        set
        {
            if (_HueValue == value) return;
            _HueValue = value;
            NotifyPropertyChanged(() => HueValue);
            // The value is copied into _PresetsTemplate as well; the effect on the canvas is not
            // touched here and takes the new value when ApplyFxCommand builds a new
            // PtMultiPostFxEffect from HueValue, SatValue and LumValue.
            _PresetsTemplate.PostHue = value;
        }
    }

    public double SatValue
    {
        get => _SatValue;
        set
        {
            if (_SatValue == value) return;
            _SatValue = value;
            NotifyPropertyChanged(() => SatValue);
            _PresetsTemplate.PostSat = value;
        }
    }

    public double LumValue
    {
        get => _LumValue;
        set
        {
            if (_LumValue == value) return;
            _LumValue = value;
            NotifyPropertyChanged(() => LumValue);
            _PresetsTemplate.PostLum = value;
        }
    }

    #endregion

    #region Startup Lists

    /// <summary>
    /// The canvases that post-FX can be applied to.
    /// </summary>
    private static void FillPostFxTarget(ICollection<IComboItem> data)
    {
        if (data == null) return;
        if (data.Count > 0) data.Clear();
        // Idx 1 makes PostFxTarget the PreviewCanvas; 0, like any other value, gives DrawCanvas.
        data.Add(new ComboItemModel(0, "Canvas"));
        data.Add(new ComboItemModel(1, "Preview"));
    }

    /// <summary>
    /// Interior element counts of the Squares patterns; Idx is the count itself.
    /// </summary>
    private static void FillModInteriorElStartup(ICollection<IComboItem> data)
    {
        if (data == null) return;
        if (data.Count > 0) data.Clear();
        // Six items, Idx and label both the count, from 1 to 6.
        for (int count = 1; count <= 6; count++)
            data.Add(new ComboItemModel(count, count.ToString()));
    }

    /// <summary>
    /// Element ratios of the Herringbones patterns; Idx is the ratio itself: P3002 takes 2 and 3,
    /// P3003 takes 4 to 7.
    /// </summary>
    private static void FillModElRatioStartup(ICollection<IComboItem> data)
    {
        if (data == null) return;
        if (data.Count > 0) data.Clear();
        // Six items, Idx 2 to 7, labelled from 1 : 2 to 1 : 7.
        for (int ratio = 2; ratio <= 7; ratio++)
            data.Add(new ComboItemModel(ratio, "1 : " + ratio));
    }

    /// <summary>
    /// Directions of the interior elements (P2003, P2004, N1002); Idx is the direction itself.
    /// </summary>
    private static void FillModElDirectionStartup(ICollection<IComboItem> data)
    {
        if (data == null) return;
        if (data.Count > 0) data.Clear();
        // The Idx values start at 1, so 0 never comes from this list.
        data.Add(new ComboItemModel(1, "Up to Down"));
        data.Add(new ComboItemModel(2, "Left to Right"));
        data.Add(new ComboItemModel(3, "Regular"));
    }

    #endregion

    #region Pattern Parameters UI

    /// <summary>
    /// Gives the interior element, ratio and direction lists a choice when a pattern is first
    /// selected, so CalcArea never divides by an unset count.
    /// </summary>
    private void EnableParamUi()
    {
        // ??= fills only an empty selection, so a choice made for an earlier pattern survives; on
        // the lists the startup methods fill, the defaults are count 1, ratio 1 : 2 and Up to
        // Down, and an empty list leaves the selection null.
        SelectedModInteriorElItem ??= ModInteriorElComboItems.FirstOrDefault();
        SelectedElementRatioItem ??= ModElementRatioComboItems.FirstOrDefault();
        SelectedInteriorDirItem ??= ModInteriorDirComboItems.FirstOrDefault();
    }

    /// <summary>
    /// Enables exactly the controls whose values the chosen pattern's generator takes, and names
    /// the size fields after its elements.
    /// </summary>
    private void EnableByGroup()
    {
        // A null tag becomes empty so StartsWith cannot throw; with an empty tag every enable flag
        // below is false, the height is read-only and the gap lock stays visible.
        string tag = PatternTag ?? string.Empty;
        bool isNonRect = tag.StartsWith("N");

        // Row shift is off for P1004, P1006 and the P2 and P3 families, and on for every T and N
        // tag; for example P1002 enables it and P1004 does not.
        RowShiftEnable = tag is "P1001" or "P1002" or "P1003" or "P1005" || tag.StartsWith("T") || isNonRect;
        // Both tags here also pass the test above, so the second shift is only enabled together
        // with the first.
        RowShiftEnable2 = tag == "P1003" || tag.StartsWith("T3");
        ComboInteriorEnable = tag.StartsWith("P2");
        ComboDirectionEnable = tag is "P2003" or "P2004" or "N1002";
        ComboRatioEnable = tag.StartsWith("P3");

        // SetFixedValues derives the height from the width for every pattern but these.
        ReadOnlyBoardH = !(tag.StartsWith("P1") || tag is "N1002" or "N1003");
        // The width-height lock shows exactly where the height is editable, the P1 tags and N1002
        // and N1003; for N1001 the height is read-only and the lock hidden.
        VisibleWhLock = !ReadOnlyBoardH;
        // The non-rectangular generators take a single gap.
        VisibleGapLock = !isNonRect;

        // The labels follow the same flags, so an N tag reads Side Length and Gap while a P or T
        // tag reads Element Width and Gap X.
        StrElWidth = isNonRect ? "Side Length:" : "Element Width:";
        StrElHeight = ReadOnlyBoardH ? "Element Height (fixed):" : "Element Height:";
        StrGapX = isNonRect ? "Gap:" : "Gap X:";
        StrGapY = "Gap Y:";
        StrRowShift = "Row Shift:";
        StrRowShift2 = "Row Shift 2:";
    }

    #endregion

    #region Generate

    /// <summary>
    /// Draws the selected pattern into target: the pattern type picks the dispatcher and the
    /// group picks its family (1000, 2000 or 3000), which then picks the generator by tag.
    /// </summary>
    private void GenerateContent(bool isPreview, VisualsCanvas target)
    {
        // Without a menu selection or a tag nothing is drawn and target keeps what it holds.
        if (SelectedPatternMenuItem is null || string.IsNullOrEmpty(PatternTag)) return;

        // The tuple switch has no default: a type or group outside 0 to 2 matches no case and
        // draws nothing.
        switch (SelectedPatternTypeIdx, SelectedPatternGroupIdx)
        {
            case (0, 0):
                // The window passes itself as thisVis; only the Rows family of parquets receives
                // the two row shifts, since GenerateP2000 and GenerateP3000 take none.
                _GenParquet.GenerateP1000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag);
                break;
            case (0, 1):
                // Squares also take InteriorElIdx and InteriorElDir as interiorEl and directionEl.
                _GenParquet.GenerateP2000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag,
                    InteriorElIdx, InteriorElDir);
                break;
            case (0, 2):
                // Herringbones also take InteriorElRatio and the board width.
                _GenParquet.GenerateP3000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag,
                    InteriorElRatio, BoardW);
                break;
            case (1, 0):
                // The three quadrilateral tile families share one argument list, ending at the
                // pattern tag, with both row shifts.
                _GenTilesQuad.GenerateT1000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag);
                break;
            case (1, 1):
                _GenTilesQuad.GenerateT2000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag);
                break;
            case (1, 2):
                _GenTilesQuad.GenerateT3000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag);
                break;
            case (2, 0):
                // Trigons alone get InteriorElDir after the board size; EnableByGroup enables the
                // direction combo only for N1002 among them.
                _GenTilesNonQuad.GenerateN1000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag,
                    BoardW, BoardH, InteriorElDir);
                break;
            case (2, 1):
                // Pentagons and hexagons take the board size but no direction.
                _GenTilesNonQuad.GenerateN2000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag,
                    BoardW, BoardH);
                break;
            case (2, 2):
                _GenTilesNonQuad.GenerateN3000(this, CornRadius, target, isPreview, BlockW, BlockH, GapX, GapY, RowShift, RowShift2, ColVal, RowVal, ChaosOffsetX, ChaosOffsetY,
                    LockCorners, JoinCorners, FlipHor, FlipVer, Rot180, Rot90Cw, Rot90Ccw, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight,
                    SelectedSourceUseIdx, PatternSeed, TransformSeed, ChaosSeed, PatternSeedAuto, TransformSeedAuto, ChaosSeedAuto, FillCol, StrokeCol, StrokeValue, SourceMapA, SourceMapB, PatternTag,
                    BoardW, BoardH);
                break;
        }
    }

    #endregion
}
