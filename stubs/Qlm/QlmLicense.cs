// Stand-in for the QLM licence server client library (QlmLicenseLib). There is no licence
// server here: every key is refused, activation and release fail, no feature is enabled.
// It makes no network calls and reads no setting, file, date or environment variable.

namespace QlmLicenseLib
{
    /// <summary>Information about a licence.</summary>
    public interface ILicenseInfo
    {
        /// <summary>Name of the licence holder.</summary>
        string FullName { get; }
    }

    /// <summary>Empty licence information.</summary>
    public class LicenseInfo : ILicenseInfo
    {
        /// <summary>Always empty in this stand-in.</summary>
        public string FullName { get; } = string.Empty;
    }

    /// <summary>A licence client that always refuses: there is no licence server.</summary>
    public class QlmLicense
    {
        /// <summary>Text given for every refused key or activation.</summary>
        internal const string RefusedMessage = "No licence server: the key is refused.";

        /// <summary>The stored activation key: always empty, this stand-in stores none.</summary>
        public string ActivationKey => string.Empty;

        /// <summary>Returns null (no licence); the message says there is no licence server.</summary>
        public ILicenseInfo GetLicenseInfo(string webServiceUrl, string activationKey, bool online, out string dataSet, out string message)
        {
            dataSet = string.Empty;
            message = "No licence server: no licence information is available.";
            return null;
        }

        /// <summary>Always false: no feature is enabled.</summary>
        public bool IsFeatureEnabledEx(int featureSet, int feature) => false;

        /// <summary>Refuses the release: there is no licence server and no activation.</summary>
        public void ReleaseLicense(string webServiceUrl, string activationKey, string computerId, out string response)
        {
            response = "No licence server: the release is refused (no activation exists).";
        }

        /// <summary>Passes the response text on as the message; never reports success.</summary>
        public bool ParseResults(string response, ref ILicenseInfo info, ref string message)
        {
            message = response ?? string.Empty;
            return false;
        }

        /// <summary>Nothing to delete: this stand-in stores no keys.</summary>
        public bool DeleteKeysEx(bool a, bool b, bool c, bool d, out string message)
        {
            message = string.Empty;
            return true;
        }

        /// <summary>Returns empty: no update server answered.</summary>
        public string GetLatestVersion(string webServiceUrl, int major, int minor, int build, out string newUrl, out string newText, out string serverMsg)
        {
            newUrl = string.Empty;
            newText = string.Empty;
            serverMsg = "No update server answered.";
            return string.Empty;
        }

        /// <summary>Always false: every key is refused.</summary>
        public bool ValidateLicenseEx(string activationKey, string computerId, out bool expired, out string expiryDate, out string message)
        {
            expired = false;
            expiryDate = string.Empty;
            message = RefusedMessage;
            return false;
        }
    }
}
