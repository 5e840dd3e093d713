/*
 * Themed modal replacement for MessageBox.Show. Show builds the window, centres it, blocks on
 * ShowDialog and returns the Result set by whichever button handler closed it. The constructor
 * registers gray-background Office2019DarkGray theme settings and applies that theme to the
 * window. It then loads the XAML, fills in the text and chooses which of four buttons are shown.
 */
using System.Windows;
using Syncfusion.Windows.Shared;
using System.Windows.Media;
using Syncfusion.Themes.Office2019DarkGray.WPF;
using Syncfusion.SfSkinManager;

namespace Eltevo.Views
{
    /// <summary>
    /// CustomMessageBox.xaml の相互作用ロジック
    /// </summary>
    internal partial class CustomMessageBox : ChromelessWindow
    {
        internal CustomMessageBox(string message, string caption, MessageBoxButton button)
        {
            // １．Syncfusion.Themes.Office2019DarkGray.WPF.Office2019DarkGrayThemeSettings クラスのインスタンス
            // を作成した後、プライマリの背景のプロパティ値を Gray に変更

            Office2019DarkGrayThemeSettings themeSettings = new Office2019DarkGrayThemeSettings();
            themeSettings.PrimaryBackground = Brushes.Gray;

            // ２．SfSkinManager.RegisterThemeSettings メソッドで、テーマ名 "Office2019DarkGray" と
            // "Office2019DarkGrayThemeSettings" オブジェクトを渡すと、登録されます。

            SfSkinManager.RegisterThemeSettings("Office2019DarkGray", themeSettings);
            // Settings are registered again on every construction, each time with a new settings
            // object.
            SfSkinManager.SetTheme(this, new Theme("Office2019DarkGray"));

            // The Message and Caption setters write to BlockMessage and Title, so they must run
            // after InitializeComponent creates the named elements.
            this.InitializeComponent();
            this.Message = message;
            this.Caption = caption;
            this.DisplayButtons(button);
        }

        string Caption { set => Title = value; }

        string Message { set => BlockMessage.Text = value; }

        /// <summary>
        /// Keeps its default, MessageBoxResult.None, if the window closes without a button click,
        /// for example from the title bar.
        /// </summary>
        MessageBoxResult Result { get; set; }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button)
        {
            CustomMessageBox cmb = new CustomMessageBox(message, caption, button)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            cmb.ShowDialog();
            // Read after ShowDialog returns, once the window has closed.
            return cmb.Result;
        }

        /// <summary>
        /// Each handler stores its result before Close, so Show reads it after the dialog ends.
        /// </summary>
        private void OnClickBtnOk(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.OK;
            this.Close();
        }

        private void OnClickBtnCancel(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Cancel;
            this.Close();
        }

        private void OnClickBtnYes(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.Yes;
            this.Close();
        }

        private void OnClickBtnNo(object sender, RoutedEventArgs e)
        {
            this.Result = MessageBoxResult.No;
            this.Close();
        }

        /// <summary>
        /// Shows exactly the buttons for the requested set and focuses the first of them; the rest
        /// are collapsed.
        /// </summary>
        private void DisplayButtons(MessageBoxButton button)
        {
            switch (button)
            {
                case MessageBoxButton.OKCancel:
                    this.BtnOk.Visibility = Visibility.Visible;
                    this.BtnOk.Focus();
                    this.BtnCancel.Visibility = Visibility.Visible;
                    this.BtnYes.Visibility = Visibility.Collapsed;
                    this.BtnNo.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.YesNo:
                    this.BtnYes.Visibility = Visibility.Visible;
                    this.BtnYes.Focus();
                    this.BtnNo.Visibility = Visibility.Visible;
                    this.BtnOk.Visibility = Visibility.Collapsed;
                    this.BtnCancel.Visibility = Visibility.Collapsed;
                    break;
                // Unlike YesNo, this case also shows Cancel; OK stays collapsed.
                case MessageBoxButton.YesNoCancel:
                    this.BtnYes.Visibility = Visibility.Visible;
                    this.BtnYes.Focus();
                    this.BtnNo.Visibility = Visibility.Visible;
                    this.BtnCancel.Visibility = Visibility.Visible;
                    this.BtnOk.Visibility = Visibility.Collapsed;
                    break;
                case MessageBoxButton.OK:
                    this.BtnOk.Visibility = Visibility.Visible;
                    this.BtnOk.Focus();
                    this.BtnCancel.Visibility = Visibility.Collapsed;
                    this.BtnYes.Visibility = Visibility.Collapsed;
                    this.BtnNo.Visibility = Visibility.Collapsed;
                    break;
                // Any value outside the four cases falls back to a single OK button.
                default:
                    this.BtnOk.Visibility = Visibility.Visible;
                    this.BtnOk.Focus();
                    this.BtnYes.Visibility = Visibility.Collapsed;
                    this.BtnNo.Visibility = Visibility.Collapsed;
                    this.BtnCancel.Visibility = Visibility.Collapsed;
                    break;
            }
        }

    }
}
