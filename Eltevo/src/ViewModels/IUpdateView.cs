/*
 * Exposes read-only release text, notes, DownUrl and a visibility flag, plus a command, all with
 * change notification.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Eltevo.ViewModels {
  public interface IUpdateView : INotifyPropertyChanged {
    string RelText { get; }
    string RelNotes { get; }
    string DownUrl { get; }
    bool UpdateCtrlVisibility { get; }

    ICommand GoToDownUriCommand { get; }
  }
}
