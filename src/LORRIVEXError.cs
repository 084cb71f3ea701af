/*
 * Holds the localizable text for a missing or invalid license key.
 */
using PX.Common;

namespace ZallaVex
{
    [PXLocalizable]
    public static class LORRIVEXError
    {
        public const string INVALID_LICENSE = "No valid 360 Sales view license key was found, please correct.";
    }
}
