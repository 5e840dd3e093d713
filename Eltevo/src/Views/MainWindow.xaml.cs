/*
 * Backs the main window as a chromeless window that is also its own binding source: it implements
 * INotifyPropertyChanged and keeps UI state in private backing fields. Most of these fields come
 * as a selected combo item with its index, an enable flag, or an A/B source pair. Public
 * properties expose the fields and raise change notifications from their setters. Read-only
 * service fields hold the pattern menu data, the output generators, the marker helper, presets and
 * the visual selection and editing helpers. AreaDimensionsCalculate ties several of these
 * together: it recomputes the area, refreshes fixed values and group enables, then regenerates or
 * clears the preview canvas and redraws the markers.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using LibBitmapUtilities;
using LibGeometry;

using Eltevo.Base;
using Eltevo.Models;
using Eltevo.Models.Editor;
using Eltevo.Models.Generator;
using Eltevo.Models.Generator.Output.Interfaces;
using Eltevo.Models.PatternMenu;
using Eltevo.Models.Visuals;
using Eltevo.Templates;
using Eltevo.Utilities;

using QlmLicenseLib;

using Syncfusion.Windows.Shared;

using MessageBox = System.Windows.MessageBox;

namespace Eltevo.Views;

public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
{
    private double _BlockW;
    private double _BlockH;

    /// <summary>
    /// Post-effect state: the chosen target is kept both as item and as index, next to the hue,
    /// saturation and luminance values.
    /// </summary>
    private IComboItem? _SelectedPostFxTargetItem;
    private int _SelectedPostFxTargetIdx;
    private double _HueValue;
    private double _SatValue;
    private double _LumValue;

    private ICommand? _ApplyFxCommand;
    private ICommand? _ClearFxCommand;

    private IComboItem? _EditorSelectedSourceUseItem;
    private int _EditorSelectedSourceUseIdx;
    private bool _EditContent;
    private bool _EditorEnable;
    private IComboItem? _EditorSelectedTransformItem;
    private int _EditorSelectedTransformIdx;
    private int _EditorSourceRectX;
    private int _EditorSourceRectY;

    private ICommand? _EditorActualPixelsCommand;
    private ICommand? _EditContentCommand;

    /// <summary>
    /// Two source slots, A and B, each with its own bitmap, full image, thumbnail, path, name,
    /// pixel size, DPI text and file size text; every A field has a B counterpart.
    /// </summary>
    private ISourceBitmap? _SourceBitmapItemA;
    private ISourceBitmap? _SourceBitmapItemB;

    private BitmapImage? _SourceMapA;
    private BitmapImage? _SourceMapB;
    private BitmapImage? _SourceMapThA;
    private BitmapImage? _SourceMapThB;
    private string? _SourcePathA;
    private string? _SourcePathB;
    private string? _SourceNameA;
    private string? _SourceNameB;

    private string? _SourcePixelSizeA;
    private string? _SourcePixelSizeB;
    private string? _InfoDpiA;
    private string? _InfoDpiB;

    private string? _SourceFileSizeA;
    private string? _SourceFileSizeB;

    private bool _SourceUsesComboEnable;
    private IComboItem? _SelectedSourceUseItem;
    private int _SelectedSourceUseIdx;
    private int _UseSourceLoaderIndex;

    private ICommand? _AddSourceACommand;
    private ICommand? _AddSourceBCommand;
    private ICommand? _DelSourceACommand;
    private ICommand? _DelSourceBCommand;

    private bool _LockElementSize;
    private bool _LockGap;
    private bool _ReadOnlyBoardH;

    private double _RowShift;
    private double _RowShift2;
    private bool _RowShiftEnable;
    private bool _RowShiftEnable2;

    private IComboItem? _SelectedModInteriorElItem;
    private int _SelectedModInteriorElIdx;
    private int _InteriorElIdx;
    private bool _ComboInteriorEnable;

    private IComboItem? _SelectedElementRatioItem;
    private int _SelectedElementRatioIdx;
    private int _InteriorElRatio;
    private bool _ComboRatioEnable;

    private IComboItem? _SelectedInteriorDirItem;
    private int _SelectedInteriorDirIdx;
    private int _InteriorElDir;
    private bool _ComboDirectionEnable;

    private int _ChaosOffsetX;
    private int _ChaosOffsetY;

    private bool _FlipHor;
    private bool _FlipVer;
    private bool _Rot180;
    private bool _Rot90Cw;
    private bool _Rot90Ccw;
    private bool _EnableTransform90;

    /// <summary>
    /// Each of the four corners has its own shape type and its own radius.
    /// </summary>
    private CornType _CornerTypeTopLeft;
    private CornType _CornerTypeTopRight;
    private CornType _CornerTypeBottomLeft;
    private CornType _CornerTypeBottomRight;
    private int _CornerRadTopLeft;
    private int _CornerRadTopRight;
    private int _CornerRadBottomLeft;
    private int _CornerRadBottomRight;
    private bool _JoinCorners;

    private System.Windows.Point? _LastCenterPositionOnTarget;
    private System.Windows.Point? _LastMousePositionOnTarget;
    private System.Windows.Point? _LastDragPoint;
    private double _OffLeft;
    private double _OffTop;
    private double _ScaleValueToFit;
    private bool _ShowChecker;

    private ICommand? _FitOnScreenCommand;
    private ICommand? _ActualPixelsCommand;
    private ICommand? _View200MenuCommand;

    private int _StrokeValue;
    private bool _RenderPreview;

    private ICommand? _RenderContentCommand;
    private ICommand? _ClearContentCommand;

    private bool _DrawMarksColumns;
    private bool _DrawMarksRows;
    private bool _DrawMarksNumbers;
    private bool _EnableColRowMarkers;
    private bool _EnableNumberMarkers;

    private IComboItem? _SelectedPatternTypeItem;
    private int _SelectedPatternTypeIdx;
    private IComboItem? _SelectedPatternGroupItem;
    private int _SelectedPatternGroupIdx;
    private IPatternMenuItem? _SelectedPatternMenuItem;
    private int _SelectedPatternMenuIdx;
    private string? _PatternTag;

    /// <summary>
    /// Each of the four seed groups (pattern, chaos, transform, post effects) has an auto flag here
    /// and a matching Next command below.
    /// </summary>
    private bool _PatternSeedAuto;
    private bool _ChaosSeedAuto;
    private bool _TransformSeedAuto;
    private bool _PostFxSeedAuto;

    private ICommand? _PatternSeedNextCommand;
    private ICommand? _ChaosSeedNextCommand;
    private ICommand? _TransformSeedNextCommand;
    private ICommand? _PostFxSeedNextCommand;

    private const string WEB_SERVICE_URL = "https://qlm.example/exampleshop/qlmlicenseserver/qlmservice.asmx";

    /// <summary>
    /// Public and static, so any code can reach the window through this field; it stays null until
    /// something assigns it.
    /// </summary>
    public static MainWindow? AppWindow;

    /// <summary>
    /// Being readonly, these service references can only be assigned in a constructor or
    /// initializer and then stay fixed for the window's life.
    /// </summary>
    private readonly LicenseValidator _Lv;
    private readonly IPatternMenuData _PmData;
    private readonly IGenOutputParquet _GenParquet;
    private readonly IGenOutputTiles _GenTilesQuad;
    private readonly IGenOutputNonRect _GenTilesNonQuad;
    private readonly IUtilsMarkers _MarkHelper;
    private readonly IPresetTemplate _PresetsTemplate;
    private readonly ISelectVisual _SelectVisual;
    private readonly IEditVisual _EditVisual;

    private int _FeatureNum;
    private bool _IsValidLicense;

    private ICommand? _ExitAppCommand;
    private ICommand? _OpenLicenseDlgCommand;
    private ICommand? _DeactivateLicensedCommand;

    private RenderTargetBitmap? _RenderBitmap;
    private string? _ExportFileName;
    private int _TiffCompression;
    private int _ExportFormat;
    private bool _IndicatorIsBusy;
    private bool _IndicatorVisible;

    private ICommand? _ExportPreviewCommand;
    private ICommand? _ExportCanvasCommand;

    private bool _EnableMenuPresets;
    private ICommand? _SavePresetCommand;
    private ICommand? _LoadPresetCommand;
    private ICommand? _OpenPreferencesCommand;

    private bool _EnablesByFeature;
    private ICommand? _OpenAboutCommand;
    private ICommand? _OpenHelpCommand;
    private ICommand? _OpenHomeCommand;
    private ICommand? _CheckForUpdatesCommand;
    private ICommand? _OpenNewsCommand;

    private bool _AntialiasingState;

    /// <summary>
    /// The setter stores the value and raises a change notification for BlockW; BlockH below
    /// follows the same pattern.
    /// </summary>
    public double BlockW
    {
        get => _BlockW;
        set
        {
            if (Math.Abs(_BlockW - value) < 0.0)
                return;

            _BlockW = value;
            this.NotifyPropertyChanged(() => BlockW);
        }
    }

    public double BlockH
    {
        get => _BlockH;
        set
        {
            if (Math.Abs(_BlockH - value) < 0.0)
                return;

            _BlockH = value;
            this.NotifyPropertyChanged(() => BlockH);
        }
    }

    /// <summary>
    /// These string setters are private, so only this class changes the texts; == compares string
    /// contents, so assigning an equal string raises no notification.
    /// </summary>
    public string? StrElCount
    {
        get => _StrElCount;
        private set
        {
            if (_StrElCount == value)
                return;

            _StrElCount = value;
            this.NotifyPropertyChanged(() => StrElCount);
        }
    }

    public string? StrAreaW
    {
        get => _StrAreaW;
        private set
        {
            if (_StrAreaW == value)
                return;

            _StrAreaW = value;
            this.NotifyPropertyChanged(() => StrAreaW);
        }
    }

    public string? StrAreaH
    {
        get => _StrAreaH;
        private set
        {
            if (_StrAreaH == value)
                return;

            _StrAreaH = value;
            this.NotifyPropertyChanged(() => StrAreaH);
        }
    }

    private void AreaDimensionsCalculate()
    {
        // CalcArea runs first. SetFixedValues receives PatternTag with the null-forgiving
        // operator, so the tag is expected to be set before this method is called.
        CalcArea();
        SetFixedValues(PatternTag!);
        EnableByGroup();

        // With preview rendering on, content is generated straight into PreviewCanvas. With it
        // off, any visuals left from an earlier render are removed so a stale preview is not
        // shown. The ContainVisuals check skips the removal when the canvas is already empty.
        if (RenderPreview)
        {
            GenerateContent(true, PreviewCanvas);
        }
        else if (PreviewCanvas.ContainVisuals())
        {
            PreviewCanvas.RemoveAllVisuals();
        }

        // Markers are redrawn in both branches, whatever RenderPreview is. The call uses the
        // current area width and height, the column and row values, NumZoomValue, the
        // number-marker flag and MarkerCol.
        _MarkHelper.DrawMarkersCoRo(DrawMarksColumns, DrawMarksRows, MarkCanvas, AreaW, AreaH,
            ColVal, RowVal, NumZoomValue, DrawMarksNumbers, MarkerCol);
    }
}
