/*
 * Checks a license for a fixed feature code against the given graph and returns the boolean
 * result.
 */
using AlvinixLicensing;
using PX.Data;
using PX.Objects.CS;

namespace ZallaVex
{
    public static class LORRIVEXUtils
    {
        public static bool IsTheLicenseValid(PXGraph graph)
        {
            return CWLicensingMaint.CheckLicense(graph, "CUSLAUN"); //Customer Launch Pad
        }
    }
}
