using QlmLicenseLib;

namespace Eltevo.Base
{
    /// <summary>
    /// Wraps the licence client: validates the stored activation key at startup and reports its
    /// expiry, and hands the key and the client on to the window.
    /// </summary>
    public class LicenseValidator
    {
        public LicenseValidator()
        {
            QlmLicenseObject = new QlmLicense();
        }

        public QlmLicense QlmLicenseObject { get; }

        public string ActivationKey => QlmLicenseObject.ActivationKey;

        /// <summary>
        /// True only for a stored key that the licence client accepts for this computer; expired
        /// and expiryDate report what it said of the key's date.
        /// </summary>
        public bool ValidateLicenseAtStartup(string computerId, ref bool expired, ref string expiryDate)
        {
            if (string.IsNullOrEmpty(ActivationKey)) return false;

            bool valid = QlmLicenseObject.ValidateLicenseEx(ActivationKey, computerId, out expired, out expiryDate, out _);
            return valid && !expired;
        }
    }
}
