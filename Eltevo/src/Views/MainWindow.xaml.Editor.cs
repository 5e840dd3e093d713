namespace Eltevo.Views;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Syncfusion.Windows.Shared;
using Eltevo.Interact;
using Eltevo.Models;
using Eltevo.Models.Visuals;
using Eltevo.Utilities;

/// <summary>
/// The tile editor: a click on a drawn tile picks it, the crop rectangle over the source map and
/// the source and transform choices redraw that tile.
/// </summary>
public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
{
    /// <summary>
    /// The tile picked in DrawCanvas; null while none is picked.
    /// </summary>
    private PqVisual? _EditTarget;

    public string StrEditorToggle
    {
        get => _StrEditorToggle;
        private set
        {
            if (_StrEditorToggle == value) return;
            _StrEditorToggle = value;
            NotifyPropertyChanged(() => StrEditorToggle);
        }
    }

    public string StrEditorPos
    {
        get => _StrEditorPos;
        private set
        {
            if (_StrEditorPos == value) return;
            _StrEditorPos = value;
            NotifyPropertyChanged(() => StrEditorPos);
        }
    }

    /// <summary>
    /// Opens and closes the editor panel (row 3 of the drawing grid), once tiles are rendered.
    /// </summary>
    public ICommand EditContentCommand => _EditContentCommand ??= new RelayCommand<object>(
        _ =>
        {
            EditContent = !EditContent;
            GridDrawRoot.RowDefinitions[3].Height = new GridLength(EditContent ? 300 : 31);
            RefreshEditorCanvas();
        },
        _ => EditorEnable
    );

    /// <summary>
    /// Editor zoom in percent; it scales the editor's source view.
    /// </summary>
    public double EditorNumZoomValue
    {
        get => _EditorNumZoomValue;
        set
        {
            if (_EditorNumZoomValue == value) return;
            _EditorNumZoomValue = value;
            NotifyPropertyChanged(() => EditorNumZoomValue);
            EditorScalesTransform.ScaleX = EditorScalesTransform.ScaleY = EditorNumZoomValue / 100;
        }
    }

    public ICommand EditorActualPixelsCommand => _EditorActualPixelsCommand ??= new RelayCommand<object>(
        _ => EditorNumZoomValue = 100,
        _ => true
    );

    public IComboItem? EditorSelectedSourceUseItem
    {
        get => _EditorSelectedSourceUseItem;
        set
        {
            if (_EditorSelectedSourceUseItem == value) return;
            _EditorSelectedSourceUseItem = value;
            NotifyPropertyChanged(() => EditorSelectedSourceUseItem);
            if (EditorSelectedSourceUseItem is null) return;
            EditorSelectedSourceUseIdx = EditorSelectedSourceUseItem.Idx;
        }
    }

    public IComboItem? EditorSelectedTransformItem
    {
        get => _EditorSelectedTransformItem;
        set
        {
            if (_EditorSelectedTransformItem == value) return;
            _EditorSelectedTransformItem = value;
            NotifyPropertyChanged(() => EditorSelectedTransformItem);
            if (EditorSelectedTransformItem is null) return;
            EditorSelectedTransformIdx = EditorSelectedTransformItem.Idx;
        }
    }

    /// <summary>
    /// The transform of the picked tile, as UtilsTransforms.EditorTransformH/Square read it.
    /// </summary>
    public int EditorSelectedTransformIdx
    {
        get => _EditorSelectedTransformIdx;
        set
        {
            if (_EditorSelectedTransformIdx == value) return;
            _EditorSelectedTransformIdx = value;
            NotifyPropertyChanged(() => EditorSelectedTransformIdx);
            ApplyEdit();
        }
    }

    public int EditorSourceRectX
    {
        get => _EditorSourceRectX;
        set
        {
            if (_EditorSourceRectX == value) return;
            _EditorSourceRectX = value;
            NotifyPropertyChanged(() => EditorSourceRectX);
            StrEditorPos = "X: " + EditorSourceRectX + Environment.NewLine + "Y: " + EditorSourceRectY;
        }
    }

    public int EditorSourceRectY
    {
        get => _EditorSourceRectY;
        set
        {
            if (_EditorSourceRectY == value) return;
            _EditorSourceRectY = value;
            NotifyPropertyChanged(() => EditorSourceRectY);
            StrEditorPos = "X: " + EditorSourceRectX + Environment.NewLine + "Y: " + EditorSourceRectY;
        }
    }

    /// <summary>
    /// The transforms the editor offers; Idx 0 to 5 as UtilsTransforms.EditorTransform* apply them.
    /// </summary>
    private static void FillEditorTransform(ObservableCollection<IComboItem> data)
    {
        if (data.Count > 0) data.Clear();
        data.Add(new ComboItemModel(0, "None"));
        data.Add(new ComboItemModel(1, "Flip Horizontal"));
        data.Add(new ComboItemModel(2, "Flip Vertical"));
        data.Add(new ComboItemModel(3, "Rotate 180"));
        data.Add(new ComboItemModel(4, "Rotate 90 CW"));
        data.Add(new ComboItemModel(5, "Rotate 90 CCW"));
    }

    /// <summary>
    /// Shows the chosen map in the editor; the crop rectangle takes the picked tile's size, or one
    /// element's size while no tile is picked.
    /// </summary>
    private void RefreshEditorCanvas()
    {
        SetEditorCanvasAndSelectRectParams(EditorSourceCanvas, EditorSourceRect, EditContent, EditorSelectedSourceUseIdx, SourceMapA, SourceMapB, BlockW, BlockH, GapX, GapY);
        if (_EditTarget is null) return;
        var (rectW, rectH) = UtilsEditor.EditorRectangleSizeFromVisual(_EditTarget);
        EditorSourceRect.Width = rectW;
        EditorSourceRect.Height = rectH;
    }

    /// <summary>
    /// While the editor is open, a click (without Shift, which pans) picks the topmost tile under
    /// the pointer and outlines it.
    /// </summary>
    private void DrawCanvas_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (!EditContent || (Keyboard.Modifiers & ModifierKeys.Shift) != 0) return;

        HitResultsCollection.Clear();
        VisualTreeHelper.HitTest(DrawCanvas, null, result =>
        {
            if (result.VisualHit is PqVisual vis) HitResultsCollection.Add(vis);
            return HitTestResultBehavior.Continue;
        }, new PointHitTestParameters(e.GetPosition(DrawCanvas)));

        // Hit testing reports the topmost visual first. A click that hits no tile picks none and
        // clears the outline; the non-rectangular selectors take no null tile.
        _EditTarget = HitResultsCollection.FirstOrDefault();
        if (_EditTarget is null) SelectCanvas.RemoveAllVisuals();
        else _SelectVisual.SelVisualForEdit(SelectCanvas, _EditTarget, NumZoomValue, SelectedPatternTypeIdx, PatternTag, BoardW, BoardH);
        RefreshEditorCanvas();
    }

    private void EditorSourceRect_OnDragDelta(object sender, DragDeltaEventArgs e)
    {
        double left = Canvas.GetLeft(EditorSourceRect);
        double top = Canvas.GetTop(EditorSourceRect);
        Canvas.SetLeft(EditorSourceRect, (double.IsNaN(left) ? 0 : left) + e.HorizontalChange);
        Canvas.SetTop(EditorSourceRect, (double.IsNaN(top) ? 0 : top) + e.VerticalChange);

        // The rectangle is kept inside the source map, in whole pixels.
        var (x, y) = UtilsEditor.EditorRectanglePos(EditorSourceRect, EditorSourceCanvas);
        Canvas.SetLeft(EditorSourceRect, x);
        Canvas.SetTop(EditorSourceRect, y);
        EditorSourceRectX = x;
        EditorSourceRectY = y;
    }

    /// <summary>
    /// The crop is taken once the rectangle is dropped, not on every move.
    /// </summary>
    private void EditorSourceRect_OnDragCompleted(object sender, DragCompletedEventArgs e) => ApplyEdit();

    /// <summary>
    /// Redraws the picked tile with the crop at EditorSourceRectX/Y from the chosen source and
    /// with the chosen transform: rectangles through EditP1000, the non-rectangular tiles through
    /// their own Edit method.
    /// </summary>
    private void ApplyEdit()
    {
        if (!EditContent || _EditTarget is null || SourceMapA is null) return;

        if (SelectedPatternTypeIdx != 2)
        {
            _EditVisual.EditP1000(CornRadius, DrawCanvas, _EditTarget, SourceMapA, SourceMapB, EditorSourceRectX, EditorSourceRectY, EditorSelectedSourceUseIdx,
                LockCorners, CornerTypeTopLeft, CornerTypeTopRight, CornerTypeBottomLeft, CornerTypeBottomRight, EditorSelectedTransformIdx, PatternTag, GapX);
            return;
        }

        switch (PatternTag)
        {
            case "N1001":
                _EditVisual.EditN1001(CornRadius, DrawCanvas, _EditTarget, SourceMapA, SourceMapB, EditorSourceRectX, EditorSourceRectY, EditorSelectedSourceUseIdx,
                    CornerTypeTopLeft, EditorSelectedTransformIdx, BoardW);
                break;
            case "N1002":
                _EditVisual.EditN1002(CornRadius, DrawCanvas, _EditTarget, SourceMapA, SourceMapB, EditorSourceRectX, EditorSourceRectY, EditorSelectedSourceUseIdx,
                    CornerTypeTopLeft, EditorSelectedTransformIdx, BoardW, BoardH);
                break;
            case "N1003":
                _EditVisual.EditN1003(CornRadius, DrawCanvas, _EditTarget, SourceMapA, SourceMapB, EditorSourceRectX, EditorSourceRectY, EditorSelectedSourceUseIdx,
                    CornerTypeTopLeft, EditorSelectedTransformIdx, BoardW, BoardH);
                break;
            case "N2001":
                _EditVisual.EditN2001(CornRadius, DrawCanvas, _EditTarget, SourceMapA, SourceMapB, EditorSourceRectX, EditorSourceRectY, EditorSelectedSourceUseIdx,
                    CornerTypeTopLeft, EditorSelectedTransformIdx, BoardW);
                break;
            case "N3001":
                _EditVisual.EditN3001(CornRadius, DrawCanvas, _EditTarget, SourceMapA, SourceMapB, EditorSourceRectX, EditorSourceRectY, EditorSelectedSourceUseIdx,
                    CornerTypeTopLeft, EditorSelectedTransformIdx, BoardW);
                break;
        }
    }
}
