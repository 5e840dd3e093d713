using System;
using System.IO;

namespace Eltevo.Base
{
    /// <summary>
    /// Folders the program reads from, beside its executable.
    /// </summary>
    public static class BasePaths
    {
        /// <summary>
        /// Holds the pattern thumbnails, one &lt;Tag&gt;.png each; a missing file leaves the
        /// menu item without a thumbnail.
        /// </summary>
        public static string ImagesFolder { get; } = Path.Combine(AppContext.BaseDirectory, "Images");
    }
}
