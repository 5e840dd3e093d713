/*
 * Hosts a license activation control in a gray-themed dialog. Each activation message is stored in
 * LicenseMessage and shown in a message box. When the control closes, the dialog result reports
 * whether the license is valid.
 */
using System.Windows;
using System.Windows.Media;
using Syncfusion.Windows.Shared;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.Office2019DarkGray.WPF;

using QlmLicenseLib;
using QlmWpfControls.Events;

namespace Eltevo.Views;
/// <summary>
/// Interaction logic for ValidationDlg.xaml
/// </summary>
public partial class ValidationDlg {
    /// <summary>
    /// Holds the latest activation message for the caller after the dialog closes, and stays empty
    /// if no activation event arrives.
    /// </summary>
    internal string LicenseMessage { get; private set; } = string.Empty;
        
    public ValidationDlg() {
        Office2019DarkGrayThemeSettings settings = new() {
            PrimaryBackground = Brushes.Gray
        };
        SfSkinManager.RegisterThemeSettings("Office2019DarkGray", settings);
        SfSkinManager.SetTheme(this, new Theme("Office2019DarkGray"));
            
        InitializeComponent();
    }

    private void ActivationControl_QlmActivate(object sender, ActivationRoutedEventArgs e) {
        LicenseMessage = e.Message;
        _ = MessageBox.Show(LicenseMessage, "Info");
    }

    /// <summary>
    /// When the window was opened with ShowDialog, setting DialogResult closes it.
    /// </summary>
    private void ActivationControl_QlmClose(object sender, RoutedEventArgs e) => DialogResult = ActivationControl.QlmIsLicenseValid;

    private void ActivationControl_QlmEvaluate(object sender, RoutedEventArgs e) { }
}
