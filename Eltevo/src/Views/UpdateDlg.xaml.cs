/*
 * Shows an update notice in a gray-themed chromeless window whose bindings come from a view model
 * built from the release text, release notes, download URL and a visibility flag. Both button
 * handlers clear the view model reference and close the window, and the closing handler clears it
 * again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.Office2019DarkGray.WPF;
using Syncfusion.Windows.Shared;

using Eltevo.ViewModels;

namespace Eltevo.Views {
    /// <summary>
    /// Interaction logic for UpdateDlg.xaml
    /// </summary>
    public partial class UpdateDlg: ChromelessWindow {
        private IUpdateView _UpdateViewModel;

        public UpdateDlg(string relText, string relNotes, string downUrl, bool vis) {
            Office2019DarkGrayThemeSettings settings = new Office2019DarkGrayThemeSettings {
                PrimaryBackground = Brushes.Gray
            };
            SfSkinManager.RegisterThemeSettings("Office2019DarkGray", settings);
            SfSkinManager.SetTheme(this, new Theme("Office2019DarkGray"));
            
            InitializeComponent();
            // The view model is created after InitializeComponent and set as DataContext, so the
            // XAML bindings resolve against it.
            _UpdateViewModel = UpdateViewModel.CreateInstance(relText, relNotes, downUrl, vis);
            DataContext = _UpdateViewModel;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e) {
            _UpdateViewModel = null;
            base.Close();
        }

        private void UpdateDialogClick(object sender, RoutedEventArgs e) {
            _UpdateViewModel = null;
            base.Close();
        }

        /// <summary>
        /// Closing fires for every close, including the title bar, so the reference is also dropped
        /// when neither button ran.
        /// </summary>
        private void UpdWnd_OnClosing(object? sender, CancelEventArgs e) {
            _UpdateViewModel = null;
        }
    }
}
