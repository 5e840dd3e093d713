/*
 * A preferences dialog that binds to itself and edits interpolation quality, antialiasing, forced
 * software rendering, default export format and TIFF compression. The constructor fills three
 * combo lists with index/label items, then loads each stored index or flag from appSettings
 * straight into the backing fields, so opening the dialog raises no change events and writes
 * nothing. Afterwards each selected-item setter copies the item's Idx into its index property and
 * writes it to the exe config file at once, and the two flags are written on every change. A
 * change of export format index recomputes whether the TIFF compression controls are visible.
 */
using Eltevo.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Syncfusion.SfSkinManager;
using Syncfusion.Themes.Office2019DarkGray.WPF;
using Syncfusion.Windows.Shared;


namespace Eltevo.Views
{
    // Class (WPF window) for editing user preferences
    public partial class PreferencesDlg : ChromelessWindow, INotifyPropertyChanged
    {
        // interpolation quality options available in the settings dialog
        public System.Collections.ObjectModel.ObservableCollection<IComboItem> InterpolationTypeComboItems { get; } = new System.Collections.ObjectModel.ObservableCollection<IComboItem>();
        /// <summary>
        /// The selected item and its index are kept in step only by the item setter; the hint is
        /// null until an item with Idx 0 to 3 is selected.
        /// </summary>
        private IComboItem _SelectedInterpolationTypeItem;
        private int _SelectedInterpolationTypeIdx;
        private string _InterpolationTypeHint;

        // whether antialiasing is enabled
        private bool _AntialiasingState;

        // whether software rendering is forced
        private bool _ForceSoftwareRendering;

        // image export formats
        public System.Collections.ObjectModel.ObservableCollection<IComboItem> ExportFormatComboItems { get; } = new System.Collections.ObjectModel.ObservableCollection<IComboItem>();
        /// <summary>
        /// Index 0 is PNG and 1 is TIFF, matching the items added in FillExportFormat.
        /// </summary>
        private IComboItem _SelectedExportFormatItem;
        private int _SelectedExportFormatIdx;

        // tiff compression options (0=none,1=lzw,2=zip)
        public System.Collections.ObjectModel.ObservableCollection<IComboItem> TiffCompressionComboItems { get; } = new System.Collections.ObjectModel.ObservableCollection<IComboItem>();
        /// <summary>
        /// Index 0 is None, 1 LZW and 2 ZIP, matching FillTiffCompressionFormat.
        /// </summary>
        private IComboItem _SelectedTiffCompressionItem;
        private int _SelectedTiffCompressionIdx;

        // whether the tiff compression control is visible
        private bool _TiffCompressionVisible;

        // constructor
        public PreferencesDlg()
        {
            var ElegantTheme = new Office2019DarkGrayThemeSettings();
            ElegantTheme.PrimaryBackground = Brushes.Gray;
            SfSkinManager.RegisterThemeSettings("Office2019DarkGray", ElegantTheme);
            SfSkinManager.SetTheme(this, new Theme("Office2019DarkGray"));

            InitializeComponent();
            DataContext = this;

            // GetValue throws when a key is missing or cannot be converted to the requested type,
            // so all five keys read below must be present in the config file.
            AppSettingsReader appSettingsReader = new AppSettingsReader();

            FillInterpolationType(InterpolationTypeComboItems);
            FillExportFormat(ExportFormatComboItems);
            FillTiffCompressionFormat(TiffCompressionComboItems);

            // Writing the fields rather than the properties skips both the notifications and
            // AddUpdateAppSettings, so loading does not write the same values back.
            _SelectedInterpolationTypeIdx = (int)appSettingsReader.GetValue("InterpolationIdx", typeof(int));
            _AntialiasingState = (bool)appSettingsReader.GetValue("Antialiasing", typeof(bool));
            _ForceSoftwareRendering = (bool)appSettingsReader.GetValue("ForceSoftwareRendering", typeof(bool));
            _SelectedExportFormatIdx = (int)appSettingsReader.GetValue("DefaultExportFormatIdx", typeof(int));
            _SelectedTiffCompressionIdx = (int)appSettingsReader.GetValue("TiffCompressionIdx", typeof(int));

            // turn compression controls off if png format is selected
            _TiffCompressionVisible = (_SelectedExportFormatIdx != 0);
        }

        // PropertyChanged handling
        public event PropertyChangedEventHandler PropertyChanged;

        // selected interpolation type combo item
        public IComboItem SelectedInterpolationTypeItem
        {
            get => _SelectedInterpolationTypeItem;
            set
            {
                // Re-selecting the same item reference does nothing, so no config write happens.
                if (_SelectedInterpolationTypeItem == value)
                    return;

                _SelectedInterpolationTypeItem = value;
                NotifyPropertyChanged(() => SelectedInterpolationTypeItem);

                // A cleared selection is stored and announced, but the index and the stored
                // setting keep their previous values.
                if (SelectedInterpolationTypeItem == null)
                    return;

                // The index setter raises its own notification when the value differs.
                SelectedInterpolationTypeIdx = SelectedInterpolationTypeItem.Idx;
                // The file is saved on every selection change, not when OK is clicked.
                AddUpdateAppSettings("InterpolationIdx", SelectedInterpolationTypeItem.Idx.ToString());

                // update combo item hint
                if (SelectedInterpolationTypeItem != null)
                {
                    // Idx 0 to 3 each get a fixed description; for any other Idx the current hint
                    // is assigned again, which the hint setter's equality check turns into no
                    // change.
                    switch (SelectedInterpolationTypeItem.Idx)
                    {
                        case 0: InterpolationTypeHint = "High Quality - Use very high quality image interpolation algorithm, which is slower than all other image interpolation modes, but produces higher quality output."; break;
                        case 1: InterpolationTypeHint = "Medium Quality - Use high/medium quality image interpolation algorithm, which is slower than low quality, but produces higher quality output."; break;
                        case 2: InterpolationTypeHint = "Low Quality - Use bilinear image interpolation algorithm, which is faster than High / Medium Quality mode, produces lower quality output."; break;
                        case 3: InterpolationTypeHint = "Nearest Neighbor - Use nearest-neighbor image interpolation, which provides performance benefits over Low Quality mode when the software rasterizer is used."; break;
                        default: InterpolationTypeHint = _InterpolationTypeHint; break;
                    }
                }
            }
        }

        // selected interpolation type index
        public int SelectedInterpolationTypeIdx
        {
            // Setting the index directly only notifies bindings; only
            // SelectedInterpolationTypeItem persists the value.
            get => _SelectedInterpolationTypeIdx;
            set
            {
                if (_SelectedInterpolationTypeIdx == value)
                    return;

                _SelectedInterpolationTypeIdx = value;
                NotifyPropertyChanged(() => SelectedInterpolationTypeIdx);
            }
        }
        
        // interpolation string hint
        public string InterpolationTypeHint
        {
            // Read-only from outside; the text is set only from the interpolation item setter.
            get => _InterpolationTypeHint;
            private set
            {
                if (_InterpolationTypeHint == value)
                    return;

                _InterpolationTypeHint = value;
                NotifyPropertyChanged(() => InterpolationTypeHint);
            }
        }

        // fill interpolation type combo items
        private static void FillInterpolationType(System.Collections.Generic.ICollection<IComboItem> interpolationTypeComboItems)
        {
            // A null collection is ignored, and clearing first means a repeated call leaves
            // exactly four items.
            if (interpolationTypeComboItems == null)
                return;

            if (interpolationTypeComboItems.Count > 0)
                interpolationTypeComboItems.Clear();

            // The items are added with Idx 0 to 3 in order, so each Idx equals the item's position
            // in the list.
            interpolationTypeComboItems.Add(new ComboItemModel(0, "High Quality"));
            interpolationTypeComboItems.Add(new ComboItemModel(1, "Medium Quality"));
            interpolationTypeComboItems.Add(new ComboItemModel(2, "Low Quality"));
            interpolationTypeComboItems.Add(new ComboItemModel(3, "Nearest Neighbor"));
        }

        // antialiasing
        public bool AntialiasingState
        {
            get => _AntialiasingState;
            set
            {
                // The config is written only when the value really changes.
                if (_AntialiasingState == value) 
                    return;

                _AntialiasingState = value;
                NotifyPropertyChanged(() => AntialiasingState);
                // bool.ToString stores "True" or "False", which the constructor converts back
                // through GetValue with typeof(bool).
                AddUpdateAppSettings("Antialiasing", AntialiasingState.ToString());
            }
        }

        // force software rendering
        public bool ForceSoftwareRendering
        {
            get => _ForceSoftwareRendering;
            set
            {
                if (_ForceSoftwareRendering == value) 
                    return;

                _ForceSoftwareRendering = value;
                NotifyPropertyChanged(() => ForceSoftwareRendering);
                // Stored the same way as Antialiasing, as "True" or "False".
                AddUpdateAppSettings("ForceSoftwareRendering", ForceSoftwareRendering.ToString());
            }
        }

        // fill export format combo items
        private static void FillExportFormat(System.Collections.Generic.ICollection<IComboItem> exportFormatComboItems)
        {
            if (exportFormatComboItems == null)
                return;

            if (exportFormatComboItems.Count > 0)
                exportFormatComboItems.Clear();

            // Every index except 0 is treated as TIFF by the visibility rule in
            // SelectedExportFormatIdx.
            exportFormatComboItems.Add(new ComboItemModel(0, "PNG"));
            exportFormatComboItems.Add(new ComboItemModel(1, "TIFF"));
        }

        // selected export format combo item
        public IComboItem SelectedExportFormatItem
        {
            get => _SelectedExportFormatItem;
            set
            {
                if (_SelectedExportFormatItem == value)
                    return;

                _SelectedExportFormatItem = value;
                NotifyPropertyChanged(() => SelectedExportFormatItem);

                if (SelectedExportFormatItem == null)
                    return;

                // This goes through the index setter, so choosing TIFF (Idx 1) also sets
                // TiffCompressionVisible to true, and choosing PNG (Idx 0) sets it to false.
                SelectedExportFormatIdx = SelectedExportFormatItem.Idx;
                AddUpdateAppSettings("DefaultExportFormatIdx", SelectedExportFormatItem.Idx.ToString());
            }
        }

        // selected export format index
        public int SelectedExportFormatIdx
        {
            get => _SelectedExportFormatIdx;
            set
            {
                if (_SelectedExportFormatIdx == value)
                    return;

                _SelectedExportFormatIdx = value;
                NotifyPropertyChanged(() => SelectedExportFormatIdx);
                // Recomputed here on each index change; the constructor sets the field once with
                // the same rule.
                TiffCompressionVisible = (SelectedExportFormatIdx != 0);
            }
        }

        // "fill" tiff compression types
        private static void FillTiffCompressionFormat(System.Collections.Generic.ICollection<IComboItem> tiffCompressionComboItems)
        {
            if (tiffCompressionComboItems == null)
                return;

            if (tiffCompressionComboItems.Count > 0)
                tiffCompressionComboItems.Clear();

            // These Idx values are the numbers stored under TiffCompressionIdx.
            tiffCompressionComboItems.Add(new ComboItemModel(0, "None"));
            tiffCompressionComboItems.Add(new ComboItemModel(1, "LZW"));
            tiffCompressionComboItems.Add(new ComboItemModel(2, "ZIP"));
        }

        // selected tiff compression item
        public IComboItem SelectedTiffCompressionItem
        {
            get => _SelectedTiffCompressionItem;
            set
            {
                if (_SelectedTiffCompressionItem == value)
                    return;

                _SelectedTiffCompressionItem = value;
                NotifyPropertyChanged(() => SelectedTiffCompressionItem);

                if (SelectedTiffCompressionItem == null)
                    return;

                // Unlike the export format, the compression index has no further effect here
                // beyond notification and persistence.
                SelectedTiffCompressionIdx = SelectedTiffCompressionItem.Idx;
                AddUpdateAppSettings("TiffCompressionIdx", SelectedTiffCompressionItem.Idx.ToString());
            }
        }
 
        // selected tiff compression index
        public int SelectedTiffCompressionIdx
        {
            get => _SelectedTiffCompressionIdx;
            set
            {
                if (_SelectedTiffCompressionIdx == value)
                    return;

                _SelectedTiffCompressionIdx = value;
                NotifyPropertyChanged(() => SelectedTiffCompressionIdx);
            }
        }

        // turn compression controls off if png format is selected
        public bool TiffCompressionVisible
        {
            // Starts from the loaded export format index and afterwards follows
            // SelectedExportFormatIdx.
            get => _TiffCompressionVisible;
            set
            {
                if (_TiffCompressionVisible == value)
                    return;

                _TiffCompressionVisible = value;
                NotifyPropertyChanged(() => TiffCompressionVisible);
            }
        }

        // update app setting in the exe config file
        private static void AddUpdateAppSettings(string key, string value)
        {
            try
            {
                // ConfigurationUserLevel.None opens the application's own exe config file rather
                // than a per-user file.
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                // The indexer returns null for an absent key, so a missing key is added and an
                // existing one is overwritten.
                if (settings[key] == null)
                     settings.Add(key, value);
                else
                     settings[key].Value = value;

                // Modified mode saves only changed settings, and refreshing the section makes
                // later reads return the new value instead of a cached one.
                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                 // Only configuration errors are caught: the property already holds the new value,
                 // but the file keeps the old one, and other exception types propagate to the
                 // caller.
                 MessageBox.Show("Error writing app settings", "Error");
            }
        }

        // handle click on the OK button
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // A click raised by WPF always carries event args, so the dialog closes only when args
            // are present.
            if (e == null)
                return;

            Close();
        }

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
            if (lambda.Body is UnaryExpression unaryExpression)
                memberExpression = (MemberExpression)(unaryExpression.Operand);
            else
                memberExpression = (MemberExpression)lambda.Body;

            // Member.Name is the property name, such as "SelectedExportFormatIdx", which bindings
            // match against.
            OnPropertyChanged(memberExpression.Member.Name);
        }
    }
}
