/*
 * Handles the main window's license state, image export, preset files and helper dialogs. License
 * checks set IsValidLicense, whose setter calls UpdateProd to derive the title, FeatureNum (1 with
 * the demo title, 2 with the full title) and the menu enable flags; export, preset and
 * update-dialog code only acts at FeatureNum 2. Export commands render a canvas into a frozen
 * RenderBitmap on the UI thread, then a BackgroundWorker encodes it to ExportFileName in
 * Worker_DoWork, and Worker_Complete clears the busy indicator and the bitmap. Property setters
 * raise PropertyChanged only on a real change, resolving the name from a lambda through
 * NotifyPropertyChanged.
 */
namespace Eltevo.Views;
using System.Runtime.CompilerServices;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using QlmLicenseLib;
using Syncfusion.Windows.Shared;
using Eltevo.Interact;
using Eltevo.Models.Visuals;
using PqTemplates = Eltevo.Templates;

public partial class MainWindow : ChromelessWindow, INotifyPropertyChanged
{
    // MVVM prop handler
    public event PropertyChangedEventHandler PropertyChanged;

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
    }

    #region Main Title

    public string MainTitle
    {
        get => _MainTitle;
        private set
        {
            // An equal value returns before notifying, so writing back the same title raises no
            // change event.
            if (_MainTitle == value) return;
            _MainTitle = value;
            NotifyPropertyChanged(() => MainTitle);
        }
    }

    #endregion

    #region Feautures Levels

    /// <summary>
    /// 1 is the demo level and 2 the full level, both set by UpdateProd and the deactivate command;
    /// export, preset and update-dialog code checks for exactly 2.
    /// </summary>
    public int FeatureNum
    {
        get => _FeatureNum;
        private set
        {
            if (_FeatureNum == value) return;
            _FeatureNum = value;
            NotifyPropertyChanged(() => FeatureNum);
        }
    }

    /// <summary>
    /// Filled by UpdateProd from the full name on the license info.
    /// </summary>
    public string RegUserName
    {
        get => _RegUserName;
        private set
        {
            if (_RegUserName == value) return;
            _RegUserName = value;
            NotifyPropertyChanged(() => RegUserName);
        }
    }

    public bool IsValidLicense
    {
        get => _IsValidLicense;
        private set
        {
            if (_IsValidLicense == value) return;
            _IsValidLicense = value;
            NotifyPropertyChanged(() => IsValidLicense);
            // UpdateProd runs only when the flag actually changes, because the early return above
            // skips it for an equal value; callers that need a refresh regardless call UpdateProd
            // themselves.
            UpdateProd();
        }
    }

    /// <summary>
    /// Derives the visible product state from IsValidLicense. With a valid license it reads the
    /// holder's name into RegUserName, and only if the feature check passes does it switch to the
    /// full title, FeatureNum 2 and both enable flags; if that check fails, the earlier title and
    /// level stay as they were. Without a valid license it sets the demo title and FeatureNum 1.
    /// </summary>
    private void UpdateProd()
    {
        // No version string means no title can be built, so nothing changes; this also keeps the
        // Remove calls below from running on an empty string.
        if (string.IsNullOrEmpty(_EltevoVersion)) return;

        if (IsValidLicense)
        {
            ILicenseInfo license = _Lv.QlmLicenseObject.GetLicenseInfo(string.Empty, _Lv.ActivationKey, false, out _, out _);
            // A null license object leaves RegUserName null instead of throwing, through the
            // null-conditional access.
            RegUserName = license?.FullName;

            if (! _Lv.QlmLicenseObject.IsFeatureEnabledEx(0, 2)) return;
            MainTitle = $"ELTEVO {_EltevoVersion.Remove(_EltevoVersion.Length - 2)}";
            FeatureNum = 2;

            EnablesByFeature = true;
            EnableMenuPresets = true;
        }
        else
        {
            MainTitle = $"ELTEVO {_EltevoVersion.Remove(_EltevoVersion.Length - 2)} | Demo";
            FeatureNum = 1;
            EnablesByFeature = false;
        }
    }

    #endregion

    #region Dialogs and File IO

    /// <summary>
    /// Each command here is created on first access and cached in its backing field by ??=, so
    /// bindings always get the same instance; every one can execute at any time.
    /// </summary>
    public ICommand ExitAppCommand => _ExitAppCommand ??= new RelayCommand<object>(
        _ => { Application.Current.Shutdown(); },
        _ => true
    );

    /// <summary>
    /// Validates at startup and keeps showing the license form until validation succeeds without
    /// expiry. Returns false only when the form returns false, after showing any message the form
    /// produced; a true or null form result leads to another validation pass.
    /// </summary>
    private bool VerifyLicense()
    {
        bool expired = false;
        string expdate = string.Empty;
        string licenseMessage = string.Empty;

        //  validate license
        bool result = _Lv.ValidateLicenseAtStartup(Environment.MachineName, ref expired, ref expdate);

        // if invalid or expired, display license
        while (expired || !result)
        {
            // licenseMessage is passed by ref so a message from the form survives across loop
            // passes and can be shown after a cancel.
            bool? flag = DisplayLicenseForm(ref licenseMessage);
            if (flag == false)
            {
                // if the form was cancelled 
                // but there is a registration message
                // display it, then quit the app
                if (!string.IsNullOrEmpty(licenseMessage))
                {
                    _ = CustomMessageBox.Show(licenseMessage, null, MessageBoxButton.OK);
                }
                return false;
            }

            // recheck the license
            result = _Lv.ValidateLicenseAtStartup(Environment.MachineName, ref expired, ref expdate);
        }
        return true;
    }

    /// <summary>
    /// Same startup validation as VerifyLicense but with no window: a valid but expired license
    /// counts as invalid.
    /// </summary>
    private bool VerifyLicenseNoWnd()
    {
        bool expired = false;
        string expiredDate = string.Empty;

        //  validate license
        bool result = _Lv.ValidateLicenseAtStartup(Environment.MachineName, ref expired, ref expiredDate);
        return result && !expired;
    }

    /// <summary>
    /// Shows ValidationDlg modally and returns its dialog result unchanged. licenseMessage is
    /// overwritten only when the form exposes a non-null message, so otherwise the caller's earlier
    /// value stays.
    /// </summary>
    private static bool? DisplayLicenseForm(ref string licenseMessage)
    {
        // display license form
        ValidationDlg frm = new();
        bool? result = frm.ShowDialog();

        // if there is a license message
        // if the form was cancelled,
        // then we want to display it before exting app
        if (frm.LicenseMessage != null)
        {
            licenseMessage = frm.LicenseMessage;
        }
        return result;
    }

    public ICommand OpenLicenseDlgCommand => _OpenLicenseDlgCommand ??= new RelayCommand<object>(
        _ =>
        {
            string licenseMessage = string.Empty;
            _ = DisplayLicenseForm(ref licenseMessage);
            // The explicit UpdateProd call below is needed because the setter refreshes only when
            // the validity flag changes; reopening the form with an unchanged result would
            // otherwise leave title and feature level untouched. When the flag does change,
            // UpdateProd runs twice and simply repeats the same assignments.
            IsValidLicense = VerifyLicenseNoWnd();
            // Update Eltevo Prod
            UpdateProd();
        },
        _ => true
    );

    /// <summary>
    /// Asks for confirmation, calls ReleaseLicense with WEB_SERVICE_URL, shows the parsed server
    /// message on success, then deletes the stored key entries and drops the window to the demo
    /// state. Key deletion and the demo reset run even when ParseResults reports failure; any
    /// exception along the way is shown in an error box instead of leaving the command.
    /// </summary>
    public ICommand DeactivateLicensedCommand => _DeactivateLicensedCommand ??= new RelayCommand<object>(
        _ =>
        {
            try
            {
                // ask for confirmation
                MessageBoxResult rv = CustomMessageBox.Show("Are you sure you want to deactivate the Eltevo licence key on this computer?", "Confirmation", MessageBoxButton.YesNo);
                if (rv != MessageBoxResult.Yes) return;

                // release the activation
                _Lv.QlmLicenseObject.ReleaseLicense(WEB_SERVICE_URL, _Lv.ActivationKey, Environment.MachineName, out string releaseResults);

                // get server message and check for success
                ILicenseInfo licInfo = new LicenseInfo();
                string serverMsg = string.Empty;
                // ParseResults fills licInfo and serverMsg from the raw release response; only its
                // return value decides whether the success box is shown and IsValidLicense is
                // cleared.
                bool bSuccess = _Lv.QlmLicenseObject.ParseResults(releaseResults, ref licInfo, ref serverMsg);

                // if it didn't error
                if (bSuccess)
                {
                    // display result
                    _ = CustomMessageBox.Show($"Deactivated successful!\r\n\r\n{serverMsg}", "Confirmation", MessageBoxButton.OK);
                    // invalid license
                    IsValidLicense = false;
                }

                // delete the key entry
                if (! _Lv.QlmLicenseObject.DeleteKeysEx(true, true, false, true, out string msg))
                {
                    // msg comes from the out parameter of DeleteKeysEx and is shown only when the
                    // deletion reports failure.
                    _ = CustomMessageBox.Show(msg, "Error", MessageBoxButton.OK);
                }

                // ---------------------
                // Eltevo Access Level
                // ---------------------

                FeatureNum = 1;
                // Set here directly because UpdateProd's demo branch does not assign
                // EnableMenuPresets, and IsValidLicense may already have been false, in which case
                // its setter would not run UpdateProd at all.
                EnableMenuPresets = false;
                EnablesByFeature = false;

                MainTitle = $"ELTEVO {_EltevoVersion.Remove(_EltevoVersion.Length - 2)} | Demo";
            }
            catch (Exception ex)
            {
                _ = CustomMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        },
        _ => true
    );

    #endregion

    #region Main Panel Settings

    /// <summary>
    /// Fills the combo collections at startup and resets the selected indices to 0 through their
    /// backing fields, so no change notification is raised for those indices here.
    /// </summary>
    private void SetLayoutParamsAtStartup()
    {
        FillPatternType(PatternTypeComboItems);

        FillSourceUsesStartup(SourceUseComboItems);
        _SelectedSourceUseIdx = 0;

        FillPostFxTarget(PostFxTargetComboItems);
        FillEditorTransform(EditorTransformComboItems);

        // Set Immediate influences Menu
        FillModInteriorElStartup(ModInteriorElComboItems);
        _SelectedModInteriorElIdx = 0;

        FillModElRatioStartup(ModElementRatioComboItems);
        _SelectedElementRatioIdx = 0;

        FillModElDirectionStartup(ModInteriorDirComboItems);
        _SelectedInteriorDirIdx = 0;
    }

    #endregion

    #region IO Exports and Bitmap

    public RenderTargetBitmap RenderBitmap
    {
        get => _RenderBitmap;
        private set
        {
            // Reference comparison, since the bitmap has no value equality; assigning null when
            // already null raises nothing.
            if (ReferenceEquals(_RenderBitmap, value)) return;
            _RenderBitmap = value;
            NotifyPropertyChanged(() => RenderBitmap);
        }
    }

    /// <summary>
    /// Full path from the save dialog; Worker_DoWork writes to it and Worker_Complete shows only
    /// its file name part.
    /// </summary>
    public string ExportFileName
    {
        get => _ExportFileName;
        private set
        {
            if (_ExportFileName == value) return;
            _ExportFileName = value;
            NotifyPropertyChanged(() => ExportFileName);
        }
    }

    // Compression Method
    public int TiffCompression
    {
        // Read by Worker_DoWork: 1 maps to LZW, 2 to Zip and any other value to no TIFF
        // compression.
        get => _TiffCompression;
        set
        {
            if (_TiffCompression == value) return;
            _TiffCompression = value;
            NotifyPropertyChanged(() => TiffCompression);
        }
    }

    // Export Format
    public int ExportFormat
    {
        // Worker_DoWork writes PNG for 0 and TIFF for 1; the export commands overwrite it from the
        // chosen file's extension and keep the current value for any other extension.
        get => _ExportFormat;
        set
        {
            if (_ExportFormat == value) return;
            _ExportFormat = value;
            NotifyPropertyChanged(() => ExportFormat);
        }
    }

    /// <summary>
    /// Set together with IndicatorVisible when an export starts and cleared by Worker_Complete.
    /// </summary>
    public bool IndicatorIsBusy
    {
        get => _IndicatorIsBusy;
        set
        {
            if (_IndicatorIsBusy == value) return;
            _IndicatorIsBusy = value;
            NotifyPropertyChanged(() => IndicatorIsBusy);
        }
    }

    public bool IndicatorVisible
    {
        get => _IndicatorVisible;
        set
        {
            if (_IndicatorVisible == value) return;
            _IndicatorVisible = value;
            NotifyPropertyChanged(() => IndicatorVisible);
        }
    }

    /// <summary>
    /// Exports PreviewCanvas over BgCanvas at FeatureNum 2. The dialog's file name sets
    /// ExportFileName, its extension picks ExportFormat, and the bitmap is rendered and frozen on
    /// the UI thread before the worker starts. Cancelling the dialog or a null canvas returns
    /// before the busy indicator is shown.
    /// </summary>
    public ICommand ExportPreviewCommand => _ExportPreviewCommand ??= new RelayCommand<object>(
        _ =>
        {
            if (FeatureNum != 2) return;
            // We will save the bitmap asynchronously inside the Worker_DoWork method
            BackgroundWorker worker = new()
            {
                WorkerReportsProgress = true
            };

            // Init Event Handlers
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_Complete;

            // ---------------------
            // Save Dialog
            // ---------------------

            SaveFileDialog saveDialog = new()
            {
                Title = "Export",
                Filter = "TIFF Image(*.tif) | *.tif | PNG Image(*.png) | *.png",
                FilterIndex = 0, // TIFF by default
            };

            // IF the file is saved
            if (saveDialog.ShowDialog() != true) return;

            // ---------------------
            // Save FileName
            // ---------------------
            
            // extract format from user filename
            string customFileName = saveDialog.FileName;
            
            // extract filename before setting it in model !
            ExportFileName = customFileName;

            // get file extension
            string extension = customFileName.Substring(customFileName.LastIndexOf('.')).ToLower();

            // check file extension
            int format = extension switch
            {
                ".png" => 0,
                ".tif" => 1,
                _ => ExportFormat,
            };

            // store it into property
            ExportFormat = format;
            
            // ---------------------
            // Run Background Worker
            // ---------------------

            // Render Bitmap BEFORE saving it.
            if (PreviewCanvas is null) return;
            
            // The casts truncate, so an ActualWidth of 800.6 device-independent pixels becomes
            // 800.
            int width = (int)PreviewCanvas.ActualWidth;
            int height = (int)PreviewCanvas.ActualHeight;

            IndicatorVisible = true;
            IndicatorIsBusy = true;

            RenderBitmap = RenderExport.ExportMethods.ExportImage(width, height, BgCanvas, PreviewCanvas);
            // Freezing makes the bitmap read-only, which WPF requires before the worker thread can
            // read it for encoding.
            RenderBitmap.Freeze();

            // Worker_DoWork runs on a pool thread; the command returns at once and Worker_Complete
            // later resets the indicator.
            worker.RunWorkerAsync();
        },
        _ => true
    );

    /// <summary>
    /// Same flow as ExportPreviewCommand, but renders DrawCanvas over BgCanvas.
    /// </summary>
    public ICommand ExportCanvasCommand => _ExportCanvasCommand ??= new RelayCommand<object>(
        _ =>
        {
            if (FeatureNum != 2) return;

            // We will save the bitmap asynchronously inside the Worker_DoWork method
            BackgroundWorker worker = new()
            {
                WorkerReportsProgress = true
            };

            // Init Event Handlers
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_Complete;

            // ---------------------
            // Save Dialog
            // ---------------------

            SaveFileDialog saveDialog = new()
            {
                Title = "Export",
                Filter = "TIFF Image(*.tif) | *.tif | PNG Image(*.png) | *.png",
                FilterIndex = 0, // TIFF by default
            };

            if (saveDialog.ShowDialog() != true) return;

            // ---------------------
            // Save FileName
            // ---------------------
            
            // extract format from user filename
            string customFileName = saveDialog.FileName;

            // extract filename before setting it in model !
            ExportFileName = customFileName;

            // get file extension
            string extension = customFileName.Substring(customFileName.LastIndexOf('.')).ToLower();

            // check file extension
            int format = extension switch
            {
                ".png" => 0,
                ".tif" => 1,
                _ => ExportFormat,
            };

            // store it into property
            ExportFormat = format;

            // -----------------------------
            // Run Background Worker Service
            // -----------------------------

            // Render Bitmap BEFORE saving it.
            if (DrawCanvas is null) return;
            int width = (int)DrawCanvas.ActualWidth;
            int height = (int)DrawCanvas.ActualHeight;

            IndicatorVisible = true;
            IndicatorIsBusy = true;

            // The rendered result replaces RenderBitmap and raises its change notification before
            // the freeze.
            RenderBitmap = RenderExport.ExportMethods.ExportImage(width, height, BgCanvas, DrawCanvas);
            RenderBitmap.Freeze();

            worker.RunWorkerAsync();
        },
        _ => true
    );

    // Run Background worker
    private void Worker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Runs on the worker thread and reads ExportFileName, ExportFormat, TiffCompression and
        // the frozen RenderBitmap, all set by the command before RunWorkerAsync; they have to stay
        // unchanged until Worker_Complete runs.
        TiffCompressOption compressFlag = TiffCompression switch
        {
            1 => TiffCompressOption.Lzw,
            2 => TiffCompressOption.Zip,
            _ => TiffCompressOption.None
        };

        using FileStream saveStream = new(ExportFileName, FileMode.Create, FileAccess.Write);

        // The file is created or truncated before this switch, and the using declaration closes it
        // when the method ends, also when encoding throws; a value other than 0 or 1 writes
        // nothing into it.
        switch (ExportFormat)
        {
            case 0:
                // BitmapFrame.Create wraps the bitmap as the single frame; an exception here or in
                // Save is caught by BackgroundWorker and handed to Worker_Complete as e.Error.
                BitmapEncoder encoderPng = new PngBitmapEncoder();
                encoderPng.Frames.Add(BitmapFrame.Create(RenderBitmap));
                encoderPng.Save(saveStream);
                saveStream.Flush();
                break;
            case 1:
                // Compression applies only in this branch; the PNG path ignores TiffCompression.
                BitmapEncoder encoderTiff = new TiffBitmapEncoder
                {
                    Compression = compressFlag
                };

                encoderTiff.Frames.Add(BitmapFrame.Create(RenderBitmap));
                encoderTiff.Save(saveStream);
                saveStream.Flush();
                break;
        }
    }

    /// <summary>
    /// Raised on the thread that started the worker, the UI thread here, so properties and message
    /// boxes can be used directly. Indicator and bitmap are cleared before the error check so both
    /// outcomes leave the window idle.
    /// </summary>
    private void Worker_Complete(object sender, RunWorkerCompletedEventArgs e)
    {
        IndicatorVisible = false;
        IndicatorIsBusy = false;

        // Free up memory
        if (RenderBitmap is not null) RenderBitmap = null;

        if (e.Error is not null)
        {
            _ = CustomMessageBox.Show(e.Error.Message, "Error", MessageBoxButton.OK);
            return;
        }

        // Display a message of correct save
        _ = CustomMessageBox.Show($"{Path.GetFileName(ExportFileName)} file exported successfully!", "Info", MessageBoxButton.OK);
    }

    #endregion

    #region Presets Json Managements

    /// <summary>
    /// Set true only on UpdateProd's licensed path and false by the deactivate command.
    /// </summary>
    public bool EnableMenuPresets
    {
        get => _EnableMenuPresets;
        private set
        {
            if (_EnableMenuPresets == value) return;
            _EnableMenuPresets = value;
            NotifyPropertyChanged(() => EnableMenuPresets);
        }
    }

    /// <summary>
    /// Serializes _PresetsTemplate as indented JSON and overwrites any existing file at fileName;
    /// write errors propagate to the caller.
    /// </summary>
    private void SavePresetTemplate(string fileName)
    {
        JsonSerializerOptions options = new()
        {
            WriteIndented = true,
        };

        string json = PqTemplates.JsonHelper.FromClass(_PresetsTemplate, true, options);

        // save .json
        File.WriteAllText(fileName, json);
    }

    /// <summary>
    /// Only at FeatureNum 2; cancelling the dialog writes nothing. The dialog suggests PqPreset
    /// with a .json extension.
    /// </summary>
    public ICommand SavePresetCommand => _SavePresetCommand ??= new RelayCommand<object>(
        _ =>
        {
            // The GUI is displayed for demo only
            if (FeatureNum != 2) return;

            SaveFileDialog saveDialog = new()
            {
                Title = "Save Preset",
                FileName = "PqPreset",
                DefaultExt = ".json",
                Filter = "Json documents (.json)|*.json"
            };

            if (saveDialog.ShowDialog() != true) return;
            string fileName = saveDialog.FileName;

            SavePresetTemplate(fileName);
        },
        _ => true
    );

    /// <summary>
    /// Reads a preset file and pushes its values through the bound property setters, so each
    /// assignment raises its own notifications in the order shown: pattern selection, grid sizes,
    /// interior options, seeds, then hue, saturation and luminance. Read or parse errors, and a
    /// null parse result at the first property read, throw out to LoadPresetCommand; properties
    /// assigned before a failure keep their new values.
    /// </summary>
    private void LoadPresetTemplate(string fileName)
    {
        string importText = File.ReadAllText(fileName);

        PqTemplates.PresetTemplate res = PqTemplates.JsonHelper.ToClass<PqTemplates.PresetTemplate>(importText);

        SelectedPatternTypeIdx = res.PatternTypeIdx;
        SelectedPatternGroupIdx = res.PatternGroupIdx;
        SelectedPatternMenuIdx = res.PatternSelectedIdx;
        PatternTag = res.PatternTg;

        ColVal = res.ColumnsNumber;
        RowVal = res.RowsNumber;
        GapX = res.GapXvalue;
        GapY = res.GapYvalue;
        BoardW = res.ElementW;
        BoardH = res.ElementH;

        RowShift = res.RowShift1Value;
        RowShift2 = res.RowShift2Value;

        // ------------------
        // interior elements
        // ------------------
        SelectedModInteriorElIdx = res.InteriorEl;
        SelectedElementRatioIdx = res.ElRatio;
        SelectedInteriorDirIdx = res.InteriorDirection;

        // --------------
        // Randomization
        // --------------
        ChaosOffsetX = res.ChaosOffsetXvalue;
        ChaosOffsetY = res.ChaosOffsetYvalue;
        ChaosSeed = res.ChaosRandId;
        PatternSeed = res.ElementRandId;
        TransformSeed = res.TransformRandId;
        PostFxSeed = res.PostFxRandId;

        // --------------
        // Post Process
        // --------------
        HueValue = res.PostHue;
        SatValue = res.PostSat;
        LumValue = res.PostLum;
    }

    /// <summary>
    /// Only at FeatureNum 2; the chosen file is loaded inside try so a missing, unreadable or
    /// malformed preset shows its message in an error box instead of leaving the command.
    /// </summary>
    public ICommand LoadPresetCommand => _LoadPresetCommand ??= new RelayCommand<object>(
        _ =>
        {
            // The GUI is displayed for demo only
            if (FeatureNum != 2) return;

            // Create a file dialog window
            OpenFileDialog openDialog = new()
            {
                Title = "Load Preset",
                FileName = string.Empty, // Default file name
                DefaultExt = ".json",     // Default file extension
                Filter = "Json documents (.json)|*.json"
            };

            // Show open dialog window
            if (openDialog.ShowDialog() != true) return;

            string fileName = openDialog.FileName;
            try
            {
                LoadPresetTemplate(fileName);
            }
            catch (Exception ex)
            {
                _ = CustomMessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        },
        _ => true
    );

    #endregion

    #region DialogWindows and Links to URLs

    // Preferences Window (MessageBox-like)
    public ICommand OpenPreferencesCommand => _OpenPreferencesCommand ??= new RelayCommand<object>(
        _ =>
        {
            // With Owner set to this window, ShowDialog blocks here until the preferences dialog
            // closes.
            Window prefsWnd = new PreferencesDlg { Owner = this };

            _ = prefsWnd.ShowDialog();
        },
        _ => true
    );

    public bool EnablesByFeature
    {
        get => _EnablesByFeature;
        private set
        {
            if (_EnablesByFeature == value) return;
            _EnablesByFeature = value;
            NotifyPropertyChanged(() => EnablesByFeature);
        }
    }

    // About Dialog Window
    public ICommand OpenAboutCommand => _OpenAboutCommand ??= new RelayCommand<object>(
        _ =>
        {
            // The About window gets the current feature level and the registered name, which is
            // null when no license name was read.
            Window aboutWnd = new AboutWindow(FeatureNum, RegUserName)
            {
                Owner = this,
                Title = "About Eltevo"
            };

            _ = aboutWnd.ShowDialog();
        },
        _ => true
    );
    
    /// <summary>
    /// UseShellExecute lets the shell open the web address in the default browser; disposing the
    /// Process object when the body ends does not close the browser.
    /// </summary>
    public ICommand OpenHelpCommand => _OpenHelpCommand ??= new RelayCommand<object>(
        _ =>
        {
            using Process myProcess = new();
            myProcess.StartInfo.UseShellExecute = true;
            myProcess.StartInfo.FileName = "https://www.vendor.example/parq-help-sysreq/";
            myProcess.Start();
        },
        _ => true
    );

    /// <summary>
    /// Same shell launch as OpenHelpCommand with a different page.
    /// </summary>
    public ICommand OpenHomeCommand => _OpenHomeCommand ??= new RelayCommand<object>(
        _ =>
        {
            using Process myProcess = new();
            myProcess.StartInfo.UseShellExecute = true;
            myProcess.StartInfo.FileName = "https://www.vendor.example/eltevo-landing/";
            myProcess.Start();
        },
        _ => true
    );

    /// <summary>
    /// Compares the running version, built from _EltevoVersion without its last two characters,
    /// with the server's latest version. An empty server reply falls back to the local version, so
    /// the up-to-date message is chosen. The dialog is built in every case but shown only at
    /// FeatureNum 2.
    /// </summary>
    public ICommand CheckForUpdatesCommand => _CheckForUpdatesCommand ??= new RelayCommand<object>(
        _ =>
        {
            string serverMsg = string.Empty;
            Version myVersion = new(_EltevoVersion.Remove(_EltevoVersion.Length - 2));

            string latestVersion = _Lv.QlmLicenseObject.GetLatestVersion(WEB_SERVICE_URL, 2, 2, 0, out string newUrl, out string newText, out serverMsg);
            // Example: local 1.4.2 against server 1.5.0 compares greater and gives the download
            // text with newText and newUrl; a server reply of 1.4.2 gives the up-to-date message.
            Version serverVersion = latestVersion.Length > 0 ? new Version(latestVersion) : myVersion;

            UpdateDlg dlg;
            if (serverVersion > myVersion)
            {
                dlg = new UpdateDlg($"You are currently using version {myVersion}. " +
                    $"The latest version is {serverVersion}. " +
                    "To download the latest version, click on the URL below.", newText, newUrl, true);
            }
            else
            {
                dlg = new UpdateDlg("You are running the latest version of the software.", String.Empty, String.Empty, false);
            }

            if (FeatureNum == 2)
            {
                _ = dlg.ShowDialog();
            }
        },
        _ => true
    );

    /// <summary>
    /// Same shell launch as OpenHelpCommand with the changelog page.
    /// </summary>
    public ICommand OpenNewsCommand => _OpenNewsCommand ??= new RelayCommand<object>(
        _ =>
        {
            using Process myProcess = new();
            myProcess.StartInfo.UseShellExecute = true;
            myProcess.StartInfo.FileName = "https://www.vendor.example/parq-help-changelog/";
            myProcess.Start();
        },
        _ => true
    );

    public bool AntialiasingState
    {
        get => _AntialiasingState;
        set
        {
            if (_AntialiasingState == value) return;
            _AntialiasingState = value;
            NotifyPropertyChanged(() => AntialiasingState);
        }
    }

    #endregion

    #region Notify Properties Helper

    /// <summary>
    /// The null-conditional skips raising the event when nothing is subscribed.
    /// </summary>
    private void OnPropertyChanged(string prop) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));

    /// <summary>
    /// Takes the property name from a lambda such as () =&gt; MainTitle. A UnaryExpression body
    /// appears when the compiler wraps the member access in a conversion, and its operand is then
    /// the member; a body of any other shape fails the cast and throws.
    /// </summary>
    private void NotifyPropertyChanged<TProperty>(Expression<Func<TProperty>> property)
    {
        var lambda = (LambdaExpression)property;
        MemberExpression memberExpression = lambda.Body is UnaryExpression unaryExpression
         ? (MemberExpression)unaryExpression.Operand
         : (MemberExpression)lambda.Body;
        OnPropertyChanged(memberExpression.Member.Name);
    }

    #endregion

    // Add some private fields
    private static readonly ObservableCollection<PqVisual> HitResultsCollection = new();
    /// <summary>
    /// Drops the references to both source bitmaps and both source maps when the window closes; the
    /// close itself is never cancelled here.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // handle tasks before closing
        if (SourceBitmapItemA is not null) SourceBitmapItemA = null;
        if (SourceBitmapItemB is not null) SourceBitmapItemB = null;
        if (SourceMapA is not null) SourceMapA = null;
        if (SourceMapB is not null) SourceMapB = null;
    }
}
