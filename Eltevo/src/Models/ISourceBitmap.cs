using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Eltevo.Models
{
    /// <summary>
    /// One loaded source photo (A or B): the full image, its thumbnail and its info strings.
    /// </summary>
    public interface ISourceBitmap : INotifyPropertyChanged
    {
        BitmapImage SourcePersona { get; }
        BitmapImage SourceThumbnail { get; }
        string SourcePath { get; }
        string DisplayName { get; }
        string PixelSize { get; }
        string FileSize { get; }
        string InfoDpi { get; }
        int InterpolationIdx { get; set; }
    }
}
