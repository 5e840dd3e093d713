namespace Eltevo.Views;
using System.ComponentModel;
using System.Windows.Input;
using Syncfusion.Windows.Shared;
using Eltevo.Interact;
using Eltevo.Models;
using Eltevo.Models.Visuals;
using Eltevo.Shaders;

/// <summary>
/// Post-FX: hue, saturation and lightness applied to a canvas through PtMultiPostFxEffect.
/// </summary>
public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
{
    public IComboItem? SelectedPostFxTargetItem
    {
        get => _SelectedPostFxTargetItem;
        set
        {
            if (_SelectedPostFxTargetItem == value) return;
            _SelectedPostFxTargetItem = value;
            NotifyPropertyChanged(() => SelectedPostFxTargetItem);
            if (SelectedPostFxTargetItem is null) return;
            SelectedPostFxTargetIdx = SelectedPostFxTargetItem.Idx;
        }
    }

    /// <summary>
    /// The canvas that post-FX works on, as FillPostFxTarget lists them: 0 the canvas, 1 the
    /// preview.
    /// </summary>
    public int SelectedPostFxTargetIdx
    {
        get => _SelectedPostFxTargetIdx;
        set
        {
            if (_SelectedPostFxTargetIdx == value) return;
            _SelectedPostFxTargetIdx = value;
            NotifyPropertyChanged(() => SelectedPostFxTargetIdx);
        }
    }

    private VisualsCanvas PostFxTarget => SelectedPostFxTargetIdx == 1 ? PreviewCanvas : DrawCanvas;

    /// <summary>
    /// The effect stays on the canvas, so exports render it as it is shown.
    /// </summary>
    public ICommand ApplyFxCommand => _ApplyFxCommand ??= new RelayCommand<object>(
        _ => PostFxTarget.Effect = new PtMultiPostFxEffect
        {
            HueShift = HueValue,
            Saturation = SatValue,
            Brightness = LumValue
        },
        _ => true
    );

    public ICommand ClearFxCommand => _ClearFxCommand ??= new RelayCommand<object>(
        _ => PostFxTarget.Effect = null,
        _ => true
    );
}
