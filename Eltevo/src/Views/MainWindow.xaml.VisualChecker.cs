/*
 * Implements the window's visual checker, a zoomable and pannable preview with rulers and column
 * and row markers, plus the cascading pattern menu and the seeds of the current preset. The mouse
 * handlers and zoom commands all go through NumZoomValue. Its setter scales ScalesTransform and
 * both rulers by the percentage divided by 100 and redraws the markers through _MarkHelper.
 * Choosing a pattern type refills the group list, choosing a group fills PatternMenuItems, and
 * choosing a menu item sets up the parameter UI. Selected indices, the pattern tag and the four
 * seeds are copied into _PresetsTemplate as they change. The constructor builds every helper these
 * setters use before the window becomes its own DataContext.
 */
using Microsoft.Win32;
using Eltevo.Base;
using Eltevo.Interact;
using Eltevo.Models;
using Eltevo.Models.Editor;
using Eltevo.Models.Generator;
using Eltevo.Models.Generator.Output;
using Eltevo.Models.PatternMenu;
using Eltevo.Models.Visuals;
using Eltevo.Templates;
using Eltevo.Utilities;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.Office2019DarkGray.WPF;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace Eltevo.Views
{
    public partial class MainWindow : INotifyPropertyChanged
    {
        // -----------------------------------------------------
        // VISUAL CHECKER SETTINGS (COMMON)
        // -----------------------------------------------------
        #region Event Mouse Wheel

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The pointer position over PrevGrid is stored before the zoom changes, so it is taken
            // against the content as it was scaled before this wheel step.
            _LastMousePositionOnTarget = Mouse.GetPosition(PrevGrid);

            if (NumZoom != null)
            {
                // When the zoom is already outside NumZoom's range, the handler exits without
                // marking the event handled, so the wheel input keeps routing and the zoom is left
                // unchanged.
                if (NumZoom.PercentValue < NumZoom.MinValue || NumZoom.PercentValue > NumZoom.MaxValue)
                    return;
            }

            // Each wheel notch moves the zoom by a fixed 5 percentage points, whatever the size of
            // Delta. For example, 100 becomes 105 when scrolling up and 95 when scrolling down.
            if (NumZoom != null)
                NumZoom.PercentValue = NumZoom.PercentValue + (e.Delta > 0 ? 5 : -5);

            // Marking the preview event handled stops the wheel from also scrolling MainScroll's
            // content, so one notch only zooms.
            e.Handled = true;

            // The rulers are realigned to the scroll offsets as they stand after the zoom step.
            SetRulerPos();
        }
        /// <summary>
        /// Starts a pan gesture, but only on Shift plus the left button and only when the press
        /// falls inside the visible viewport.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to MainScroll so that it can be compared directly
            // with the viewport's width and height below.
            var pos = e.GetPosition(MainScroll);

            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && e.ChangedButton == MouseButton.Left)
            {
                // Points to the right of or below the viewport fall on the scroll bars or their
                // corner, so a press there does not start a drag.
                var visiblePanel = pos.X <= MainScroll.ViewportWidth && pos.Y < MainScroll.ViewportHeight;

                if (!visiblePanel)
                    return;

                // The SizeAll cursor shows that a drag is active, and _LastDragPoint keeps the
                // starting point so later movement can be measured from it.
                MainScroll.Cursor = Cursors.SizeAll;
                _LastDragPoint = pos;

                // Capturing the mouse sends later mouse input to MainScroll even after the pointer
                // leaves it during the drag.
                Mouse.Capture(MainScroll);
            }
        }
        /// <summary>
        /// Keeps the rulers lined up with the scrolled content by shifting them against the current
        /// scroll offsets.
        /// </summary>
        private void SetRulerPos()
        {
            // The offsets are also kept in _OffLeft and _OffTop, so the last ruler alignment stays
            // available after this call.
            _OffLeft = MainScroll.ContentHorizontalOffset;
            _OffTop = MainScroll.ContentVerticalOffset;

            // A negative margin slides each ruler by the scroll amount. A horizontal offset of 120
            // gives a left margin of -120, so the ruler tick under the content's x = 120 lines up
            // with the viewport's left edge.
            HorRuler.Margin = new Thickness(-_OffLeft, 0, 0, 0);
            VertRuler.Margin = new Thickness(0, -_OffTop, 0, 0);

            // UpdateLayout forces the rulers to be measured and arranged now instead of in the
            // next layout pass.
            HorRuler.UpdateLayout();
            VertRuler.UpdateLayout();
        }
        #endregion.
        #region Visual Checker Properties

        /// <summary>
        /// The zoom as a percentage, where 100 means a scale of 1. Setting it notifies, keeps
        /// NumZoom within its range, scales the visuals and rulers, records the viewport centre and
        /// redraws the markers at the new zoom.
        /// </summary>
        public double NumZoomValue
        {
            get => _NumZoomValue;
            set
            {
                // An unchanged value returns at once, so redrawing the markers and other side
                // effects run only on a real change.
                if (_NumZoomValue == value) return;
                _NumZoomValue = value;
                this.NotifyPropertyChanged(() => NumZoomValue);

                // While NumZoom or MainScroll is null, only the stored value and the notification
                // change. No transform, ruler or marker is touched.
                if (NumZoom == null || MainScroll == null) return;

                // Keep the zoom within its minimum and maximum values.
                if (NumZoomValue < NumZoom.MinValue)
                    NumZoom.PercentValue = NumZoom.MinValue;

                if (NumZoomValue > NumZoom.MaxValue)
                    NumZoom.PercentValue = NumZoom.MaxValue;

                // Set the visuals zoom.
                if (ScalesTransform != null)
                {
                    // X and Y get the same factor so the zoom is uniform. For example, 250 gives a
                    // scale of 2.5 and 50 gives 0.5.
                    ScalesTransform.ScaleX = NumZoomValue / 100;
                    ScalesTransform.ScaleY = NumZoomValue / 100;
                }

                // The rulers get the same factor as the transform so their tick spacing matches
                // the scaled content.
                if (HorRuler != null)
                    HorRuler.Zoom = NumZoomValue / 100;

                if (VertRuler != null)
                    VertRuler.Zoom = NumZoomValue / 100;

                // Update Positions
                var centerOfViewport = new Point(MainScroll.ViewportWidth / 2, MainScroll.ViewportHeight / 2);
                // The viewport centre is translated into PrevGrid coordinates and stored in
                // _LastCenterPositionOnTarget, so it reflects the zoom that was just applied.
                _LastCenterPositionOnTarget = MainScroll.TranslatePoint(centerOfViewport, PrevGrid);

                // Draw Markers
                _MarkHelper.DrawMarkersCoRo(DrawMarksColumns, DrawMarksRows, MarkCanvas, AreaW, AreaH, ColVal, RowVal, NumZoomValue, DrawMarksNumbers, MarkerCol);
            }
        }
        /// <summary>
        /// The fit scale as a factor, not a percentage. Its setter is private, and in the code
        /// shown here only FitOnScreenCommand assigns it.
        /// </summary>
        public double ScaleValueToFit
        {
            get => _ScaleValueToFit;
            private set
            {
                if (_ScaleValueToFit == value) return;
                _ScaleValueToFit = value;
                this.NotifyPropertyChanged(() => ScaleValueToFit);
            }
        }
        /// <summary>
        /// Returns the largest uniform scale at which the whole canvas fits inside the viewport. It
        /// works out the ratio for each axis and keeps the smaller one, so neither dimension
        /// overflows.
        /// </summary>
        private static double ScaleFit(ScrollViewer scroll, VisualsCanvas vis)
        {
            if (vis == null)
                throw new ArgumentNullException(nameof(vis));

            // For example, an 800 x 600 viewport and a 1600 x 800 canvas give sY = 0.75 and sX =
            // 0.5, so the result is 0.5. A canvas with zero actual size is a floating-point
            // division by zero and yields infinity instead of throwing.
            var sY = scroll.ViewportHeight / vis.ActualHeight;
            var sX = scroll.ViewportWidth / vis.ActualWidth;

            return Math.Min(sY, sX);
        }
        /// <summary>
        /// Stores the flag and notifies. No other state changes here.
        /// </summary>
        public bool ShowRulers
        {
            get => _ShowRulers;
            set
            {
                if (_ShowRulers == value) return;
                _ShowRulers = value;
                this.NotifyPropertyChanged(() => ShowRulers);
            }
        }
        /// <summary>
        /// Stores the flag and notifies. No other state changes here.
        /// </summary>
        public bool ShowChecker
        {
            get => _ShowChecker;
            set
            {
                if (_ShowChecker == value) return;
                _ShowChecker = value;
                this.NotifyPropertyChanged(() => ShowChecker);
            }
        }
        /// <summary>
        /// Fits the preview canvas into the viewport. It sets the fit scale, then the zoom
        /// percentage, then the ruler zoom, and finally zeroes the ruler margins.
        /// </summary>
        public ICommand FitOnScreenCommand => _FitOnScreenCommand
                                              ?? (_FitOnScreenCommand = new RelayCommand<object>(
                                                  param => {
                                                      ScaleValueToFit = ScaleFit(MainScroll, PreviewCanvas);
                                                      // The factor becomes a percentage for the zoom
                                                      // setter, so a fit scale of 0.5 gives NumZoomValue =
                                                      // 50, which in turn drives the transform and the
                                                      // markers.
                                                      NumZoomValue = ScaleValueToFit * 100;
                                                      HorRuler.Zoom = ScaleValueToFit;
                                                      VertRuler.Zoom = ScaleValueToFit;
                                                      // Zero margins are the same alignment that
                                                      // SetRulerPos gives at zero scroll offset.
                                                      HorRuler.Margin = new Thickness(0, 0, 0, 0);
                                                      VertRuler.Margin = new Thickness(0, 0, 0, 0);
                                                  },
                                                  param => true));
        /// <summary>
        /// Returns the zoom to 100 percent, so one content unit maps to one screen unit.
        /// </summary>
        public ICommand ActualPixelsCommand => _ActualPixelsCommand
                                               ?? (_ActualPixelsCommand = new RelayCommand<object>(
                                                   param => {
                                                       if (Math.Abs(NumZoomValue - 100) < 0) return;
                                                       NumZoomValue = 100;
                                                       // After the zoom is reset, the view scrolls back to
                                                       // the top-left corner of the content.
                                                       MainScroll.ScrollToHome();
                                                   },
                                                   param => true));
        /// <summary>
        /// Sets a fixed 200 percent zoom and scrolls to the top-left corner, the same way
        /// ActualPixelsCommand does for 100 percent.
        /// </summary>
        public ICommand View200MenuCommand => _View200MenuCommand
                                             ?? (_View200MenuCommand = new RelayCommand<object>(
                                                 param => {
                                                     NumZoomValue = 200;
                                                     MainScroll.ScrollToHome();
                                                 },
                                                 param => true));
        /// <summary>
        /// Changing the stroke regenerates the live preview when it is on. When it is off, any
        /// visuals left on PreviewCanvas are removed.
        /// </summary>
        public int StrokeValue
        {
            get => _StrokeValue;
            set
            {
                if (_StrokeValue == value) return;
                _StrokeValue = value;
                this.NotifyPropertyChanged(() => StrokeValue);

                // GenerateContent is called with true for PreviewCanvas here and with false for
                // DrawCanvas in RenderContentCommand.
                if (RenderPreview)
                    GenerateContent(true, PreviewCanvas);
                else if (PreviewCanvas.ContainVisuals())
                    PreviewCanvas.RemoveAllVisuals();
            }
        }
        /// <summary>
        /// Turning the preview on renders the selected pattern into PreviewCanvas. Turning it off,
        /// or turning it on with no selected pattern, clears that canvas.
        /// </summary>
        public bool RenderPreview
        {
            get => _RenderPreview;
            set
            {
                if (_RenderPreview == value) return;
                _RenderPreview = value;
                this.NotifyPropertyChanged(() => RenderPreview);

                // Without a selected menu item there is nothing to generate, so this case falls
                // through to clearing.
                if (RenderPreview && SelectedPatternMenuItem != null)
                    GenerateContent(true, PreviewCanvas);
                else
                    PreviewCanvas.RemoveAllVisuals();
            }
        }
        /// <summary>
        /// Renders the selected pattern into DrawCanvas. It can run only when SourceMapA and a
        /// selected menu item both exist.
        /// </summary>
        public ICommand RenderContentCommand => _RenderContentCommand
                                             ?? (_RenderContentCommand = new RelayCommand<object>(
                                                 param => {
                                                     // DrawCanvas stays collapsed while GenerateContent
                                                     // fills it and is shown again once generation
                                                     // returns.
                                                     DrawCanvas.Visibility = Visibility.Collapsed;
                                                     GenerateContent(false, DrawCanvas);
                                                     DrawCanvas.Visibility = Visibility.Visible;
                                                     // The editor is enabled only if generation actually
                                                     // left visuals on the canvas.
                                                     EditorEnable = DrawCanvas.ContainVisuals();
                                                 },
                                                 param => SourceMapA != null && SelectedPatternMenuItem != null));
        /// <summary>
        /// Clears DrawCanvas and resets the editor. It can run only while the canvas holds visuals,
        /// and it also returns early when the canvas is empty.
        /// </summary>
        public ICommand ClearContentCommand => _ClearContentCommand
                                            ?? (_ClearContentCommand = new RelayCommand<object>(
                                                param => {
                                                    if (!DrawCanvas.ContainVisuals()) return;
                                                    DrawCanvas.RemoveAllVisuals();
                                                    // Once the canvas is empty, ContainVisuals is false,
                                                    // so EditorEnable and EditContent are both set to
                                                    // false in one chained assignment.
                                                    EditorEnable = EditContent = DrawCanvas.ContainVisuals();
                                                    // The editor's source canvas and selection rectangle
                                                    // are set up again with EditContent now false, using
                                                    // the current source maps, block size and gaps.
                                                    SetEditorCanvasAndSelectRectParams(EditorSourceCanvas, EditorSourceRect, EditContent, EditorSelectedSourceUseIdx, SourceMapA, SourceMapB, BlockW, BlockH, GapX, GapY);
                                                    // The fourth row of GridDrawRoot is set to a fixed
                                                    // height of 31 after clearing.
                                                    GridDrawRoot.RowDefinitions[3].Height = new GridLength(31);
                                                    // A collect, then waiting for finalizers, then a
                                                    // second collect lets the second pass reclaim
                                                    // objects whose finalizers ran after the first.
                                                    GC.Collect();
                                                    GC.WaitForPendingFinalizers();
                                                    GC.Collect();
                                                },
                                                param => DrawCanvas.ContainVisuals()));
        /// <summary>
        /// Toggles the column markers and redraws the markers. _MarkHelper is null-checked, so
        /// before the constructor creates it only the value and the notification change.
        /// </summary>
        public bool DrawMarksColumns
        {
            get => _DrawMarksColumns;
            set
            {
                if (_DrawMarksColumns == value) return;
                _DrawMarksColumns = value;
                this.NotifyPropertyChanged(() => DrawMarksColumns);

                // The number option follows whichever of columns or rows was set last. For
                // example, columns on and then rows off disables numbers, and that also forces
                // DrawMarksNumbers to false.
                EnableNumberMarkers = DrawMarksColumns;
                // Draw the visual checker columns and rows.
                _MarkHelper?.DrawMarkersCoRo(DrawMarksColumns, DrawMarksRows, MarkCanvas, AreaW, AreaH, ColVal, RowVal, NumZoomValue, DrawMarksNumbers, MarkerCol);
            }
        }
        /// <summary>
        /// Toggles the row markers and redraws them in the same way as DrawMarksColumns.
        /// </summary>
        public bool DrawMarksRows
        {
            get => _DrawMarksRows;
            set
            {
                if (_DrawMarksRows == value) return;
                _DrawMarksRows = value;
                this.NotifyPropertyChanged(() => DrawMarksRows);

                // As with columns, this overwrites EnableNumberMarkers with the rows flag alone.
                EnableNumberMarkers = DrawMarksRows;
                // Draw the visual checker columns and rows.
                _MarkHelper?.DrawMarkersCoRo(DrawMarksColumns, DrawMarksRows, MarkCanvas, AreaW, AreaH, ColVal, RowVal, NumZoomValue, DrawMarksNumbers, MarkerCol);
            }
        }
        /// <summary>
        /// Toggles the number labels on the markers and redraws all markers with the new flag.
        /// </summary>
        public bool DrawMarksNumbers
        {
            get => _DrawMarksNumbers;
            set
            {
                if (_DrawMarksNumbers == value) return;
                _DrawMarksNumbers = value;
                this.NotifyPropertyChanged(() => DrawMarksNumbers);

                // Draw the visual checker columns and rows.
                _MarkHelper?.DrawMarkersCoRo(DrawMarksColumns, DrawMarksRows, MarkCanvas, AreaW, AreaH, ColVal, RowVal, NumZoomValue, DrawMarksNumbers, MarkerCol);
            }
        }
        /// <summary>
        /// Set true when a pattern menu item is selected and false when the selection is cleared.
        /// The setter is private.
        /// </summary>
        public bool EnableColRowMarkers
        {
            get => _EnableColRowMarkers;
            private set
            {
                if (_EnableColRowMarkers == value) return;
                _EnableColRowMarkers = value;
                this.NotifyPropertyChanged(() => EnableColRowMarkers);
            }
        }
        /// <summary>
        /// Controls whether the number labels may be turned on. It is set from the column and row
        /// flags.
        /// </summary>
        public bool EnableNumberMarkers
        {
            get => _EnableNumberMarkers;
            private set
            {
                if (_EnableNumberMarkers == value) return;
                _EnableNumberMarkers = value;
                this.NotifyPropertyChanged(() => EnableNumberMarkers);

                // Disabling numbers also switches them off, and that DrawMarksNumbers change
                // triggers its own marker redraw.
                if (!EnableNumberMarkers)
                    DrawMarksNumbers = false;
            }
        }
        /// <summary>
        /// Handles the first level of the pattern menu cascade, from type to group to menu.
        /// </summary>
        public IComboItem SelectedPatternTypeItem
        {
            get => _SelectedPatternTypeItem;
            set
            {
                if (_SelectedPatternTypeItem == value) return;
                _SelectedPatternTypeItem = value;
                this.NotifyPropertyChanged(() => SelectedPatternTypeItem);
                // A null type stops after the notification, leaving the type index, groups and
                // menu as they were.
                if (SelectedPatternTypeItem == null) return;
                SelectedPatternTypeIdx = SelectedPatternTypeItem.Idx;
                // The group list is refilled for the new type before the group index is reset, so
                // the list and the index describe the same type.
                FillPatternGroup(PatternGroupComboItems, SelectedPatternTypeIdx);
                // A group index of -1 leaves no group selected, so the user has to pick a group
                // again for the new type.
                SelectedPatternGroupIdx = -1;
                this.NotifyPropertyChanged(() => SelectedPatternGroupIdx);
                // The menu items belonged to the old type and group, so they are cleared until a
                // group is chosen.
                if (PatternMenuItems == null) return;
                if (PatternMenuItems.Count > 0)
                    PatternMenuItems.Clear();
            }
        }
        /// <summary>
        /// The index is copied into _PresetsTemplate so the preset records the chosen type.
        /// </summary>
        public int SelectedPatternTypeIdx
        {
            get => _SelectedPatternTypeIdx;
            set
            {
                if (_SelectedPatternTypeIdx == value) return;
                _SelectedPatternTypeIdx = value;
                this.NotifyPropertyChanged(() => SelectedPatternTypeIdx);
                _PresetsTemplate.PatternTypeIdx = value;
            }
        }

        /// <summary>
        /// Handles the second level of the cascade. Choosing a group fills the menu for the current
        /// type and this group.
        /// </summary>
        public IComboItem SelectedPatternGroupItem
        {
            get => _SelectedPatternGroupItem;
            set
            {
                if (_SelectedPatternGroupItem == value) return;
                _SelectedPatternGroupItem = value;
                this.NotifyPropertyChanged(() => SelectedPatternGroupItem);

                if (SelectedPatternGroupItem == null) return;
                // The index is set before PopulatePatternMenu, which reads it for the group
                // argument.
                SelectedPatternGroupIdx = SelectedPatternGroupItem.Idx;
                // Populate the menu.
                PopulatePatternMenu(SelectedPatternTypeIdx, SelectedPatternGroupIdx);
            }
        }
        /// <summary>
        /// A change is copied into _PresetsTemplate.PatternGroupIdx. Setting -1 from the type
        /// setter also reaches the preset.
        /// </summary>
        public int SelectedPatternGroupIdx
        {
            get => _SelectedPatternGroupIdx;
            set
            {
                if (_SelectedPatternGroupIdx == value) return;
                _SelectedPatternGroupIdx = value;
                this.NotifyPropertyChanged(() => SelectedPatternGroupIdx);
                _PresetsTemplate.PatternGroupIdx = value;
            }
        }
        /// <summary>
        /// Handles the last level of the cascade. A non-null item sets up the whole parameter UI,
        /// and null shuts down the preview and markers.
        /// </summary>
        public IPatternMenuItem SelectedPatternMenuItem
        {
            get => _SelectedPatternMenuItem;
            set
            {
                if (_SelectedPatternMenuItem == value)
                    return;

                _SelectedPatternMenuItem = value;
                this.NotifyPropertyChanged(() => SelectedPatternMenuItem);

                if (SelectedPatternMenuItem != null)
                {
                    // The item's Id becomes the tag that is stored in the preset.
                    PatternTag = SelectedPatternMenuItem.Id;
                    EnableColRowMarkers = true;
                    EnableParamUi();
                    ChangeSourceUseCombo();
                    EnableByGroup();
                    AreaDimensionsCalculate();
                }
                else
                {
                    // Switching the preview off runs the RenderPreview setter, which clears
                    // PreviewCanvas.
                    if (RenderPreview)
                        RenderPreview = false;

                    EnableColRowMarkers = false;
                    // With no pattern, the working area falls back to 500 x 500, the same as the
                    // _AreaW and _AreaH field defaults.
                    AreaW = AreaH = 500;
                }
            }
        }
        /// <summary>
        /// The selected menu position, copied into _PresetsTemplate.PatternSelectedIdx.
        /// </summary>
        public int SelectedPatternMenuIdx
        {
            get => _SelectedPatternMenuIdx;
            set
            {
                if (_SelectedPatternMenuIdx == value) return;
                _SelectedPatternMenuIdx = value;
                this.NotifyPropertyChanged(() => SelectedPatternMenuIdx);
                _PresetsTemplate.PatternSelectedIdx = value;
            }
        }
        /// <summary>
        /// Any change of selection turns the live preview off. Through the RenderPreview setter,
        /// that also clears the preview canvas, so the user has to re-enable it for the new
        /// pattern.
        /// </summary>
        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Save the idx specifying the selected pattern menu item.
            if (SelectedPatternMenuItem != null)
                PatternTag = SelectedPatternMenuItem.Id;

            // Apply UI changes.
            EnableByGroup();

            // Refresh if needed.
            if (RenderPreview)
                RenderPreview = false;
        }
        /// <summary>
        /// The pattern tag, copied into _PresetsTemplate.PatternTg on every change.
        /// </summary>
        public string PatternTag
        {
            get => _PatternTag;
            set
            {
                if (_PatternTag == value) return;
                _PatternTag = value;
                this.NotifyPropertyChanged(() => PatternTag);
                _PresetsTemplate.PatternTg = value;
            }
        }
        /// <summary>
        /// When _PmData is null the call does nothing, and PatternMenuItems keeps whatever it held.
        /// </summary>
        private void PopulatePatternMenu(int idxType, int idxGroup)
        {
            _PmData?.PopulatePatternMenu(PatternMenuItems, idxType, idxGroup);
        }
        /// <summary>
        /// Replaces the contents with three pattern types indexed 0 to 2. These indices are the
        /// values FillPatternGroup switches on. A null collection is ignored.
        /// </summary>
        private static void FillPatternType(ICollection<IComboItem> patternTypeComboItems)
        {
            if (patternTypeComboItems == null) return;
            if (patternTypeComboItems.Count > 0)
                patternTypeComboItems.Clear();
            patternTypeComboItems.Add(new ComboItemModel(0, "Parquet"));
            patternTypeComboItems.Add(new ComboItemModel(1, "Tiles Quadrilateral"));
            patternTypeComboItems.Add(new ComboItemModel(2, "Tiles Non-Quadrilateral"));
        }
        /// <summary>
        /// Replaces the group list for a type index. Each type has three groups indexed 0 to 2, and
        /// a null collection is ignored.
        /// </summary>
        private static void FillPatternGroup(ICollection<IComboItem> patternGroupComboItems, int idx)
        {
            if (patternGroupComboItems == null) return;
            if (patternGroupComboItems.Count > 0)
                patternGroupComboItems.Clear();
            switch (idx)
            {
                case 1:
                    if (patternGroupComboItems.Count > 0)
                        patternGroupComboItems.Clear();
                    patternGroupComboItems.Add(new ComboItemModel(0, "One Size"));
                    patternGroupComboItems.Add(new ComboItemModel(1, "Two Size"));
                    patternGroupComboItems.Add(new ComboItemModel(2, "Three Size"));
                    break;
                case 2:
                    if (patternGroupComboItems.Count > 0)
                        patternGroupComboItems.Clear();
                    patternGroupComboItems.Add(new ComboItemModel(0, "Trigon"));
                    patternGroupComboItems.Add(new ComboItemModel(1, "Pentagon"));
                    patternGroupComboItems.Add(new ComboItemModel(2, "Hexagon"));
                    break;
                // Every index other than 1 or 2, including 0 and the -1 left by a cleared
                // selection, gets the parquet groups.
                default: // Parquet Types
                    if (patternGroupComboItems.Count > 0)
                        patternGroupComboItems.Clear();
                    patternGroupComboItems.Add(new ComboItemModel(0, "Rows"));
                    patternGroupComboItems.Add(new ComboItemModel(1, "Squares"));
                    patternGroupComboItems.Add(new ComboItemModel(2, "Herringbones"));
                    break;
            }
        }
        /// <summary>
        /// Each seed setter copies its value into a matching random-id field on _PresetsTemplate.
        /// Here PatternSeed goes to ElementRandId, ChaosSeed to ChaosRandId, TransformSeed to
        /// TransformRandId and PostFxSeed to PostFxRandId.
        /// </summary>
        public int PatternSeed
        {
            get => _PatternSeed;
            set
            {
                if (_PatternSeed == value) return;
                _PatternSeed = value;
                this.NotifyPropertyChanged(() => PatternSeed);
                _PresetsTemplate.ElementRandId = value;
            }
        }
        /// <summary>
        /// The Auto flags only store and notify. Their effect shown here is that the matching Next
        /// command can run only while its flag is false.
        /// </summary>
        public bool PatternSeedAuto
        {
            get => _PatternSeedAuto;
            set
            {
                if (_PatternSeedAuto == value) return;
                _PatternSeedAuto = value;
                this.NotifyPropertyChanged(() => PatternSeedAuto);
            }
        }
        public int ChaosSeed
        {
            get => _ChaosSeed;
            set
            {
                if (_ChaosSeed == value) return;
                _ChaosSeed = value;
                this.NotifyPropertyChanged(() => ChaosSeed);
                _PresetsTemplate.ChaosRandId = value;
            }
        }
        public bool ChaosSeedAuto
        {
            get => _ChaosSeedAuto;
            set
            {
                if (_ChaosSeedAuto == value) return;
                _ChaosSeedAuto = value;
                this.NotifyPropertyChanged(() => ChaosSeedAuto);
            }
        }
        public int TransformSeed
        {
            get => _TransformSeed;
            set
            {
                if (_TransformSeed == value) return;
                _TransformSeed = value;
                this.NotifyPropertyChanged(() => TransformSeed);
                _PresetsTemplate.TransformRandId = value;
            }
        }
        public bool TransformSeedAuto
        {
            get => _TransformSeedAuto;
            set
            {
                if (_TransformSeedAuto == value) return;
                _TransformSeedAuto = value;
                this.NotifyPropertyChanged(() => TransformSeedAuto);
            }
        }
        public int PostFxSeed
        {
            get => _PostFxSeed;
            set
            {
                if (_PostFxSeed == value) return;
                _PostFxSeed = value;
                this.NotifyPropertyChanged(() => PostFxSeed);
                _PresetsTemplate.PostFxRandId = value;
            }
        }
        public bool PostFxSeedAuto
        {
            get => _PostFxSeedAuto;
            set
            {
                if (_PostFxSeedAuto == value) return;
                _PostFxSeedAuto = value;
                this.NotifyPropertyChanged(() => PostFxSeedAuto);
            }
        }
        /// <summary>
        /// Each Next command draws a new seed from UtilsRandom.UniqueNexInt. Because the seed
        /// setter copies it, the value also reaches the preset.
        /// </summary>
        public ICommand PatternSeedNextCommand => _PatternSeedNextCommand
                                                  ?? (_PatternSeedNextCommand = new RelayCommand<object>(
                                                          param => PatternSeed = UtilsRandom.UniqueNexInt(),
                                                          param => !PatternSeedAuto)
                                                  );
        public ICommand ChaosSeedNextCommand => _ChaosSeedNextCommand
                                                  ?? (_ChaosSeedNextCommand = new RelayCommand<object>(
                                                          param => ChaosSeed = UtilsRandom.UniqueNexInt(),
                                                          param => !ChaosSeedAuto)
                                                  );
        public ICommand TransformSeedNextCommand => _TransformSeedNextCommand
                                                  ?? (_TransformSeedNextCommand = new RelayCommand<object>(
                                                          param => TransformSeed = UtilsRandom.UniqueNexInt(),
                                                          param => !TransformSeedAuto)
                                                  );
        public ICommand PostFxSeedNextCommand => _PostFxSeedNextCommand
                                                  ?? (_PostFxSeedNextCommand = new RelayCommand<object>(
                                                          param => PostFxSeed = UtilsRandom.UniqueNexInt(),
                                                          param => !PostFxSeedAuto)
                                                  );

        #endregion

        // -----------------------------------------------------
        //-END VISUAL CHECKER SETTINGS
        // -----------------------------------------------------

        // Private Vars
        private string _StrElCount = "0";
        /// <summary>
        /// The area width and height as display strings with a px suffix, starting at zero.
        /// </summary>
        private string _StrAreaW = "0 px";
        private string _StrAreaH = "0 px";

        // Post Fx Observable Collection
        public ObservableCollection<IComboItem> PostFxTargetComboItems { get; } =
            new ObservableCollection<IComboItem>();

        // Editor Source Use Observable Collection
        public ObservableCollection<IComboItem> EditorSourceUseComboItems { get; set; } =
            new ObservableCollection<IComboItem>();

        /// <summary>
        /// The caption text used for the editor toggle.
        /// </summary>
        private string _StrEditorToggle = "Show Editor";
        // Editor Transform Menu Observable Collection
        public ObservableCollection<IComboItem> EditorTransformComboItems { get; set; } =
            new ObservableCollection<IComboItem>();

        /// <summary>
        /// The editor position text starts at the origin, with X and Y on separate lines.
        /// </summary>
        private string _StrEditorPos = "X: 0" + Environment.NewLine + "Y: 0";
        /// <summary>
        /// A dedicated lock object, so any lock taken on it cannot collide with a lock on the
        /// window itself.
        /// </summary>
        private readonly object _LockObj = new object();
        private double _EditorNumZoomValue = 100;
        /// <summary>
        /// A shared reader for the application's appSettings values.
        /// </summary>
        private readonly AppSettingsReader _Reader = new AppSettingsReader();
        // -----------------------------------------------------
        // ELEMENT | TILE GENERATOR SETTINGS (COMMON, CONFIG-1)
        // -----------------------------------------------------
        #region Element | Tile Generator Settings
        // Use Source Observable Collection

        public ObservableCollection<IComboItem> SourceUseComboItems { get; } = new ObservableCollection<IComboItem>();

        // Private Vars
        private int _ColVal = 2;
        /// <summary>
        /// Together with _ColVal, the grid starts at 2 columns by 2 rows with a gap of 2 on each
        /// axis. These column and row counts are the values passed to DrawMarkersCoRo.
        /// </summary>
        private int _RowVal = 2;
        private double _GapX = 2;
        private double _GapY = 2;
        private int _BoardW = 200;
        private int _BoardH = 100;
        private bool _VisibleGapLock = true;
        private bool _VisibleWhLock = true;
        private string _StrElWidth = "Element Width:";
        private string _StrElHeight = "Element Height:";
        private string _StrGapX = "Gap X:";
        private string _StrGapY = "Gap Y:";
        private string _StrRowShift = "Row Shift:";
        private string _StrRowShift2 = "Row Shift 2:";
        /// <summary>
        /// The colours are given as alpha, red, green, blue. _MarkerCol is the brush that
        /// DrawMarkersCoRo receives.
        /// </summary>
        private SolidColorBrush _FillCol = new SolidColorBrush(Color.FromArgb(255, 157, 157, 157));
        private SolidColorBrush _StrokeCol = new SolidColorBrush(Color.FromArgb(255, 57, 57, 57));
        private SolidColorBrush _MarkerCol = new SolidColorBrush(Color.FromArgb(255, 114, 121, 130));
        /// <summary>
        /// An alpha of 0 makes the default background fully transparent whatever its RGB values.
        /// </summary>
        private SolidColorBrush _BackCol = new SolidColorBrush(Color.FromArgb(0, 46, 46, 46));
        // Modified Interior Element Observable Collection
        public ObservableCollection<IComboItem> ModInteriorElComboItems { get; set; } =
            new ObservableCollection<IComboItem>();
        // Modified Element Ratio Observable Collection
        public ObservableCollection<IComboItem> ModElementRatioComboItems { get; set; } =
            new ObservableCollection<IComboItem>();
        // Modified Interior Element Direction Observable Collection
        public ObservableCollection<IComboItem> ModInteriorDirComboItems { get; set; } =
            new ObservableCollection<IComboItem>();

        /// <summary>
        /// Corners start locked.
        /// </summary>
        private bool _LockCorners = true;
        #endregion

        // -----------------------------------------------------
        //-END ELEMENT | TILE GENERATOR SETTINGS
        // -----------------------------------------------------

        // -----------------------------------------------------
        // VISUAL CHECKER SETTINGS (COMMON)
        // -----------------------------------------------------
        #region Visual Checker Settings

        private int _AreaW = 500;
        /// <summary>
        /// The area starts at 500 x 500, the same size used when no pattern is selected.
        /// </summary>
        private int _AreaH = 500;

        /// <summary>
        /// 100 percent, which is a scale factor of 1.
        /// </summary>
        private double _NumZoomValue = 100;

        private bool _ShowRulers = true;

        #endregion


        // -----------------------------------------------------
        // PATTERN MENU
        // -----------------------------------------------------
        #region Pattern Menu
        public ObservableCollection<IComboItem> PatternTypeComboItems { get; } = new ObservableCollection<IComboItem>();
        /// <summary>
        /// The group list is refilled by FillPatternGroup whenever the pattern type changes.
        /// </summary>
        public ObservableCollection<IComboItem> PatternGroupComboItems { get; } = new ObservableCollection<IComboItem>();
        /// <summary>
        /// The menu items are filled by PopulatePatternMenu and cleared when the pattern type
        /// changes.
        /// </summary>
        public ObservableCollection<IPatternMenuItem> PatternMenuItems { get; } = new ObservableCollection<IPatternMenuItem>();

        #endregion

        // -----------------------------------------------------
        // ADVANCED SETTINGS (COMMON)
        // -----------------------------------------------------
        #region Advanced Settings

        // Private Vars

        private int _PatternSeed = 123456;

        /// <summary>
        /// All four seeds start at the same default value.
        /// </summary>
        private int _ChaosSeed = 123456;

        private int _TransformSeed = 123456;

        private int _PostFxSeed = 123456;

        #endregion

        // -----------------------------------------------------
        // APP SETTINGS
        // -----------------------------------------------------
        #region App Settings
        private readonly string _EltevoVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        private string _MainTitle = "ELTEVO";
        private string _RegUserName = "";
        /// <summary>
        /// The theme is applied first, then the components, the license and the layout. After that
        /// come the helpers and configuration values that property setters depend on.
        /// </summary>
        public MainWindow()
        {
            // The Office2019DarkGray settings get a gray primary background. They are registered
            // under the theme name before SetTheme applies that name.
            Office2019DarkGrayThemeSettings gray = new Office2019DarkGrayThemeSettings() { PrimaryBackground = Brushes.Gray };

            SfSkinManager.RegisterThemeSettings("Office2019DarkGray", gray);

            SfSkinManager.SetTheme(this, new Theme("Office2019DarkGray"));
            // With ApplyStylesOnApplication set, the skin manager applies the theme styles at
            // application level and not only to this window.
            SfSkinManager.ApplyStylesOnApplication = true;
            // Set before the rulers are created, which read the window's DPI once.
            AppWindow = this;
            InitializeComponent();

            // The license is checked right after the components load. The result is kept in
            // _IsValidLicense before UpdateProd runs.
            _Lv = new LicenseValidator();
            _IsValidLicense = VerifyLicense();
            UpdateProd();

            SetLayoutParamsAtStartup();

            // AppSettingsReader.GetValue throws InvalidOperationException when a key is missing,
            // so each key read below must exist in the application configuration.
            var reader = new AppSettingsReader();
            // Init Started Params
            _PmData = new PatternMenuData();
            // GEN INI //
            _GenParquet = new GenOutputParquet();
            _GenTilesQuad = new GenOutputTiles();
            _GenTilesNonQuad = new GenOutputNonRect();

            // Other init.
            _MarkHelper = new UtilsMarkers(); // Rulers and Markers
            _SelectVisual = new SelectVisual();
            _EditVisual = new EditVisual();
            _PresetsTemplate = new PresetTemplate();
            // The boolean and integer values are converted to the requested types by GetValue and
            // then unboxed by the casts.
            _AntialiasingState = (bool)reader.GetValue("Antialiasing", typeof(bool));

            // The default export format index and the TIFF compression index are read as integers
            // from configuration.
            _ExportFormat = (int)reader.GetValue("DefaultExportFormatIdx", typeof(int));
            _TiffCompression = (int)reader.GetValue("TiffCompressionIdx", typeof(int));

            // The window is its own binding source, which is why its properties raise change
            // notifications. It is bound last, once every helper its setters use exists.
            DataContext = this;
        }
        #endregion
    }
}
