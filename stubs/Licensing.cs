// Stand-in for the licensing library (AlvinixLicensing), written from its caller in src/. It always
// refuses: no key, setting, date or argument makes it pass.
using PX.Data;

namespace AlvinixLicensing
{
    public static class CWLicensingMaint
    {
        public static bool CheckLicense(PXGraph graph, string featureCode) => false;
    }
}
