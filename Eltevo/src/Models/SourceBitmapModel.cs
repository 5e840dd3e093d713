/*
 * Loads one image file, named at construction, into a full-size bitmap and a 48-pixel-wide
 * thumbnail, and derives display strings for its pixel size, byte size, DPI and file name. The
 * constructor passes the path to SetSource, which runs the loaders in a fixed order: bitmaps
 * first, because the pixel-size and DPI strings read the full-size bitmap. Every setter except
 * InterpolationIdx is private. Each setter raises a change notification only when the value
 * differs. Both bitmaps are frozen before they are assigned.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq.Expressions;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Eltevo.Base;


namespace Eltevo.Models
{
    public class SourceBitmapModel : BaseViewModel, ISourceBitmap, INotifyPropertyChanged
    {
        private BitmapImage _SourcePersona;
        private BitmapImage _SourceThumbnail;
        private string _SourcePath;
        private string _DisplayName;
        private string _PixelSize;
        private string _FileSize;
        private string _InfoDpi;
        /// <summary>
        /// Still holds its default 0 while the constructor loads the image, so SetBitmapScalingMode
        /// takes its default branch at that point.
        /// </summary>
        private int _InterpolationIdx;


        public SourceBitmapModel(string sourcePath)
        {
            SetSource(sourcePath);
        }


        /*/ Source ---------------------------------------------------------------- /*/


        public BitmapImage SourcePersona
        {
            get => _SourcePersona;
            private set
            {
                if (Equals(_SourcePersona, value)) return;
                _SourcePersona = value;
                NotifyPropertyChanged(() => SourcePersona);
            }
        }


        public BitmapImage SourceThumbnail
        {
            get => _SourceThumbnail;
            private set
            {
                if (Equals(_SourceThumbnail, value)) return;
                _SourceThumbnail = value;
                NotifyPropertyChanged(() => SourceThumbnail);
            }
        }


        public string SourcePath
        {
            get => _SourcePath;

            private set
            {
                if (_SourcePath == value) return;
                _SourcePath = value;
                NotifyPropertyChanged(() => SourcePath);
            }
        }


        /*/ Info --------------------------------------------------------------------------------------------- /*/


        public string DisplayName
        {
            get => _DisplayName;

            private set
            {
                if (_DisplayName == value) return;
                _DisplayName = value;
                NotifyPropertyChanged(() => DisplayName);
            }
        }


        public string PixelSize
        {
            get => _PixelSize;

            private set
            {
                if (_PixelSize == value) return;
                _PixelSize = value;
                NotifyPropertyChanged(() => PixelSize);
            }
        }


        public string FileSize
        {
            get => _FileSize;

            private set
            {
                if (_FileSize == value) return;
                _FileSize = value;
                NotifyPropertyChanged(() => FileSize);
            }
        }


        public string InfoDpi
        {
            get => _InfoDpi;

            private set
            {
                if (_InfoDpi == value) return;
                _InfoDpi = value;
                NotifyPropertyChanged(() => InfoDpi);
            }
        }


        /*/ Options --------------------------------------------------------------------------------------------- /*/


        public int InterpolationIdx
        {
            get => _InterpolationIdx;
            // Only public setter here; SetBitmapScalingMode reads it, and that runs only during
            // the constructor's load.
            set
            {
                if (_InterpolationIdx == value) return;
                _InterpolationIdx = value;
                NotifyPropertyChanged(() => InterpolationIdx);
            }
        }


        private void SetSource(string sPath)
        {
            // A null or empty path sets nothing. A non-empty path to a missing file still sets
            // SourcePath and DisplayName, and yields PixelSize and InfoDpi with blanks, while the
            // bitmaps and FileSize stay null.
            if (string.IsNullOrEmpty(sPath)) return;

            SourcePath = sPath;
            // CalcPixelSize and CalcDpi read SourcePersona, so it must be loaded before them.
            SetSourcePersona();
            SetSourceThumbnail();
            CalcPixelSize();
            CalcFileSize();
            CalcDpi();
            SetDisplayName();
        }
        

        private void SetSourcePersona()
        {
            if (string.IsNullOrWhiteSpace(SourcePath) || !File.Exists(SourcePath))
                return;

            var bi = new BitmapImage();
            // Reading the whole file into a byte array means no file handle outlives this block;
            // OnLoad caching decodes during EndInit, so the bitmap stays usable after the memory
            // stream is disposed.
            using (var memory = new MemoryStream(File.ReadAllBytes(SourcePath), false))
            {
                memory.Position = 0;
                bi.BeginInit();
                // The embedded color profile is ignored, so pixels are decoded without profile
                // conversion.
                bi.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = memory;
                bi.EndInit();

                // The scaling mode is set on the bitmap itself, so it has to happen before Freeze;
                // a frozen object cannot be changed.
                SetBitmapScalingMode(bi);
                bi.Freeze();
            }

            // Going through null means bound views get two notifications, first null and then the
            // new bitmap.
            if (SourcePersona != null)
                SourcePersona = null;

            SourcePersona = bi;

            //-----------------------------

            GC.Collect();
            // Waiting for finalizers between the two collections lets the second collection
            // reclaim objects released by finalizers that ran in between.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }


        private void SetSourceThumbnail()
        {
            if (string.IsNullOrWhiteSpace(SourcePath) || !File.Exists(SourcePath))
                return;

            // Decodes straight from a file stream opened for shared reading; OnLoad caching keeps
            // the pixels after the stream closes at the end of the block.
            using (FileStream FS = new FileStream(SourcePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var bi = new BitmapImage();
                FS.Position = 0;
                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = FS;
                // With only the width given, the height scales to keep the aspect ratio: a 4000 by
                // 3000 image decodes to 48 by 36.
                bi.DecodePixelWidth = 48;
                bi.EndInit();
                bi.Freeze();

                if (SourceThumbnail != null)
                    SourceThumbnail = null;

                SourceThumbnail = bi;
            }
        }


        private void CalcPixelSize()
        {
            // Without a bitmap, w, h and mp are null and format as blanks, giving "PixelSize:  x
            // ( MP)"; 4000 by 3000 gives "PixelSize: 4000 x 3000 (12.00 MP)".
            var w = SourcePersona?.PixelWidth;
            var h = SourcePersona?.PixelHeight;
            double? mp = ((h * w) / 1000000d);
            // Formats with the current culture, so the decimal separator may be a comma, unlike
            // the invariant DPI string.
            string mpStr = String.Format("{0:0.00}", mp);

            PixelSize = $"PixelSize: {w} x {h} ({mpStr} MP)";
        }


        private void CalcFileSize()
        {
            // A missing file leaves FileSize at its previous value, null on the first load.
            if (SourcePath == null || !File.Exists(SourcePath)) return;
            long fInfo = new FileInfo(SourcePath).Length;

            FileSize = "Size: " + CalcConvert(fInfo);
        }


        private void CalcDpi()
        {
            // Invariant culture keeps a dot as separator: DpiX 72 yields "DPI: 72", and a null
            // bitmap yields "DPI: ".
            InfoDpi = "DPI: " + SourcePersona?.DpiX.ToString(CultureInfo.InvariantCulture);
        }


        private void SetDisplayName()
        {
            // Names over 30 characters keep their first 30 and gain " ..", so a 35-character name
            // shows 30 characters plus the marker.
            var fn = TruncateString(Path.GetFileName(SourcePath), 30);
            DisplayName = "File: " + fn;
        }


        private void SetBitmapScalingMode(BitmapImage bitmap)
        {
            if (bitmap == null) throw new ArgumentNullException("bitmap");

            // Index 1 and any unlisted value, including 0, give HighQuality; 2 gives LowQuality
            // and 3 NearestNeighbor.
            switch (InterpolationIdx)
            {
                case 1:
                    RenderOptions.SetBitmapScalingMode(bitmap, BitmapScalingMode.HighQuality);
                    break;

                case 2:
                    RenderOptions.SetBitmapScalingMode(bitmap, BitmapScalingMode.LowQuality);
                    break;

                case 3:
                    RenderOptions.SetBitmapScalingMode(bitmap, BitmapScalingMode.NearestNeighbor);
                    break;

                default:
                    RenderOptions.SetBitmapScalingMode(bitmap, BitmapScalingMode.HighQuality);
                    break;
            }
        }


        private static string TruncateString(string value, int maxChars)
        {
            return value.Length <= maxChars ? value : value.Substring(0, maxChars) + " ..";
        }


        private static string CalcConvert(long byteCount)
        {
            string[] suf = { " B", " KB", " MB", " GB", " TB", " PB", " EB" }; //Longs run out around EB

            // Zero is answered directly because its logarithm is negative infinity and cannot
            // index the suffix table.
            if (byteCount == 0)
                return "0" + suf[0];

            long bytes = Math.Abs(byteCount);
            // For 1,536,000 bytes the log base 1024 is about 2.06, so place is 2 and num is
            // 1,536,000 / 1,048,576 ≈ 1.46, rounded to 1.5, giving "1.5 MB".
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 1);

            // The sign removed before the logarithm is restored here, so -2048 gives "-2 KB"; the
            // number uses current-culture formatting.
            return (Math.Sign(byteCount) * num).ToString() + suf[place];
        }
    }
}
