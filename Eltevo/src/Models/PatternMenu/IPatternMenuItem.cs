/*
 * Describes one pattern menu entry that raises change notifications, so bound views follow
 * selection and Id updates.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace Eltevo.Models.PatternMenu {
 public interface IPatternMenuItem : INotifyPropertyChanged {
    string DisplayName { get; }
    string Id { get; set; }
    BitmapImage Thumbnail { get; }
    bool IsPatternMenuItemSelected { get; set; }
  }
}
