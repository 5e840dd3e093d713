/*
 * Shows the about dialog in a gray-tinted Office2019DarkGray theme and binds its XAML to the
 * window itself. The constructor turns featureNum and the user name into fixed license and user
 * texts. It then builds the version text from the executing assembly's version and publishes it
 * through PropertyChanged, which gets the property name from a lambda expression. The OK button
 * closes the window.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.Office2019DarkGray.WPF;
using Syncfusion.Windows.Shared;

namespace Eltevo.Views
{
    // Class for showing "about Eltevo" information
    public partial class AboutWindow : ChromelessWindow, INotifyPropertyChanged
    {
        private readonly string _EltevoVersionInfo = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        private string _AboutVersionInfo;
        public string AboutVersionInfo
        {
            get => _AboutVersionInfo;
            private set
            {
                if (_AboutVersionInfo == value)
                    return;

                _AboutVersionInfo = value;
                NotifyPropertyChanged(() => AboutVersionInfo);
            }
        }

        public string AboutLicenseInfo { get; }

        public string AboutUserNameInfo { get; }

        /// <summary>
        /// A featureNum of 1 selects the demo texts with an empty user line; any other value,
        /// including 0, selects the subscription texts with userNameInfo appended.
        /// </summary>
        public AboutWindow(int featureNum, string userNameInfo)
        {
            var ElegantTheme = new Office2019DarkGrayThemeSettings();
            ElegantTheme.PrimaryBackground = System.Windows.Media.Brushes.Gray;
            SfSkinManager.RegisterThemeSettings("Office2019DarkGray", ElegantTheme);
            // The theme is registered and applied before InitializeComponent runs.
            SfSkinManager.SetTheme(this, new Theme("Office2019DarkGray"));

            InitializeComponent();
            DataContext = this;

            // update license info
            if (featureNum == 1)
            {
                AboutLicenseInfo = "Demo version.";
                AboutUserNameInfo= string.Empty;
            }
            else
            {
                AboutLicenseInfo = "Subscription license.";
                AboutUserNameInfo = "Registered to: " + userNameInfo;
            }
            UpdateVersionInfo();
        }

        // update version info
        private void UpdateVersionInfo() {
            if (string.IsNullOrEmpty(_EltevoVersionInfo))
                return;

            AboutVersionInfo = "Version " + _EltevoVersionInfo.Remove(_EltevoVersionInfo.Length - 2);
        }

        // PropertyChanged handling
        public event PropertyChangedEventHandler PropertyChanged;

        // on PropertyChanged
        private void OnPropertyChanged(string prop) {
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
            }
        }
        // raise PropertyChanged for the property named in the expression
        private void NotifyPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            var lambda = (LambdaExpression)property;

            MemberExpression memberExpression;
            // A UnaryExpression body wraps the member access in a conversion, and its operand is
            // the property access itself.
            if (lambda.Body is UnaryExpression unaryExpression)
                memberExpression = (MemberExpression)(unaryExpression.Operand);
            else
                memberExpression = (MemberExpression)lambda.Body;

            OnPropertyChanged(memberExpression.Member.Name);
        }

        // handle click on the Ok button
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
