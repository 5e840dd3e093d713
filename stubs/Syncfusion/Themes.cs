// Stand-in for the Syncfusion theme manager (SfSkinManager, Office2019DarkGray theme settings)
// and licence provider: keeps settings by theme name and only sets a background colour.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.SfSkinManager
{
    /// <summary>Keeps theme settings by name and applies their background to controls.</summary>
    public static class SfSkinManager
    {
        private static readonly Dictionary<string, Themes.Office2019DarkGray.WPF.Office2019DarkGrayThemeSettings> _Settings = new();

        /// <summary>Kept for callers; the stand-in applies no application-wide styles.</summary>
        public static bool ApplyStylesOnApplication { get; set; }

        /// <summary>Keeps the settings under the theme name.</summary>
        public static void RegisterThemeSettings(string themeName, Themes.Office2019DarkGray.WPF.Office2019DarkGrayThemeSettings settings)
        {
            _Settings[themeName ?? string.Empty] = settings;
        }

        /// <summary>Sets the control's background to the theme's PrimaryBackground, if registered.</summary>
        public static void SetTheme(DependencyObject obj, Theme theme)
        {
            if (theme?.ThemeName != null
                && _Settings.TryGetValue(theme.ThemeName, out var settings)
                && settings?.PrimaryBackground != null
                && obj is Control control)
            {
                control.Background = settings.PrimaryBackground;
            }
        }
    }

    /// <summary>A theme named by its theme name.</summary>
    public class Theme
    {
        /// <summary>Creates a theme with the given name.</summary>
        public Theme(string themeName)
        {
            ThemeName = themeName;
        }

        /// <summary>The theme name, e.g. "Office2019DarkGray".</summary>
        public string ThemeName { get; set; }
    }
}

namespace Syncfusion.Themes.Office2019DarkGray.WPF
{
    /// <summary>Settings for the Office2019DarkGray theme; only the background is used.</summary>
    public class Office2019DarkGrayThemeSettings
    {
        /// <summary>Background given to themed controls; null leaves it unchanged.</summary>
        public Brush PrimaryBackground { get; set; }
    }
}

namespace Syncfusion.Licensing
{
    /// <summary>Keeps a licence key; nothing checks it.</summary>
    public static class SyncfusionLicenseProvider
    {
        private static string _Key = string.Empty;

        /// <summary>Keeps the key; it is never treated as valid.</summary>
        public static void RegisterLicense(string key)
        {
            _Key = key ?? string.Empty;
        }
    }
}
