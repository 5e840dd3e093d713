using System.Diagnostics;
using System.Windows.Input;
using Eltevo.Base;
using Eltevo.Interact;

namespace Eltevo.ViewModels {
  /// <summary>
  /// The update notice: release text, notes and the download link, shown or hidden together.
  /// </summary>
  public class UpdateViewModel : BaseViewModel, IUpdateView {
    private ICommand _GoToDownUriCommand;

    private UpdateViewModel(string relText, string relNotes, string downUrl, bool vis) {
      RelText = relText;
      RelNotes = relNotes;
      DownUrl = downUrl;
      UpdateCtrlVisibility = vis;
    }

    public static IUpdateView CreateInstance(string relText, string relNotes, string downUrl, bool vis) =>
      new UpdateViewModel(relText, relNotes, downUrl, vis);

    public string RelText { get; }
    public string RelNotes { get; }
    public string DownUrl { get; }
    public bool UpdateCtrlVisibility { get; }

    /// <summary>
    /// Opens the download link in the default browser; it runs only when there is a link.
    /// </summary>
    public ICommand GoToDownUriCommand => _GoToDownUriCommand ??= new RelayCommand<object>(
      _ => {
        using Process myProcess = new();
        myProcess.StartInfo.UseShellExecute = true;
        myProcess.StartInfo.FileName = DownUrl;
        myProcess.Start();
      },
      _ => !string.IsNullOrEmpty(DownUrl));
  }
}
