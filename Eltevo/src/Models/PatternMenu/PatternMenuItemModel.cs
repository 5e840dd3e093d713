/*
 * Represents one pattern menu entry with a display name, an id, a thumbnail and a selection flag;
 * each setter returns early on an equal value, so NotifyPropertyChanged runs only on real changes.
 * The public constructor stores the name and id, then loads a frozen bitmap from the given folder
 * using the id as the file name.
 */
using Eltevo.Base;
using System.IO;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.PatternMenu;

internal class PatternMenuItemModel : BaseViewModel, IPatternMenuItem
{
    private string? _DisplayName;

    private string? _Id;

    private BitmapImage? _Thumbnail;

    private bool _IsPatternMenuItemSelected;

    private PatternMenuItemModel()
    {
        _IsPatternMenuItemSelected = false;
    }

    /// <summary>
    /// SetId must run before SetThumbnail because the image file name is built from Id; in the
    /// other order the lookup would be for a file named just .png.
    /// </summary>
    public PatternMenuItemModel(string name, string path, string tag) : this()
    {
        SetDisplayName(name);
        SetId(tag);
        SetThumbnail(path);
    }

    public string? DisplayName {
        get => _DisplayName;
        private set {
            if (_DisplayName == value) {
                return;
            }
            _DisplayName = value;
            NotifyPropertyChanged(() => DisplayName);
        }
    }

    public string? Id {
        get => _Id;
        set {
            if (_Id == value) {
                return;
            }
            _Id = value;
            NotifyPropertyChanged(() => Id);
        }
    }

    public BitmapImage? Thumbnail {
        get => _Thumbnail;
        private set {
            if (Equals(_Thumbnail, value)) {
                return;
            }
            _Thumbnail = value;
            NotifyPropertyChanged(() => Thumbnail);
        }
    }

    public bool IsPatternMenuItemSelected {
        get => _IsPatternMenuItemSelected;
        set {
            if (_IsPatternMenuItemSelected == value) {
                return;
            }
            _IsPatternMenuItemSelected = value;
            NotifyPropertyChanged(() => IsPatternMenuItemSelected);
        }
    }

    private void SetDisplayName(string name)
    {
        DisplayName = name;
    }

    private void SetId(string tag)
    {
        Id = tag;
    }

    private void SetThumbnail(string thPath)
    {
        // A folder images and Id T2001 give images\T2001.png; a missing file leaves Thumbnail null
        // rather than throwing.
        var source = Path.Combine(thPath, Id + ".png");
        if (string.IsNullOrWhiteSpace(source) || !File.Exists(source)) {
            return;
        }

        using var thumb = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
        BitmapImage bi = new();
        thumb.Position = 0;
        bi.BeginInit();
        // OnLoad decodes the whole image during EndInit, so the using declaration can close the
        // file when the method ends while the bitmap keeps its pixels; only the width is fixed at
        // 64, and the height is scaled to keep the aspect ratio.
        bi.CacheOption = BitmapCacheOption.OnLoad;
        bi.StreamSource = thumb;
        bi.DecodePixelWidth = 64;
        bi.EndInit();
        bi.Freeze();
        if (Thumbnail is not null) {
            Thumbnail = null;
        }
        Thumbnail = bi;
    }
}
