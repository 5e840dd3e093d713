/*
 * Registers the Syncfusion license when the application object is built, then at startup reads a
 * boolean app setting and, when it is true, forces software-only WPF rendering for the whole
 * process.
 */
using Syncfusion.Licensing;
using System.Configuration;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Eltevo
{
    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        { 
            // Enregistrer la licence Syncfusion pour tous les composants
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense(
                "YOUR-SYNCFUSION-LICENSE-KEY");
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            var appSettings = new AppSettingsReader();
            // AppSettingsReader throws if the key is missing from the config file or its value
            // cannot be converted to bool.
            var useSoftwareRendering = (bool)appSettings.GetValue("ForceSoftwareRendering", typeof(bool));

            if (useSoftwareRendering)
            {
                // This setting is process-wide, so it affects every window rendered afterwards.
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }
        }
    }
}
