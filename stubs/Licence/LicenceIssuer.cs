// Stand-in for the licence issuer's check of a verification code, which can't be had here.
// It always refuses, so the program keeps its trial limits.
namespace EvnoMex.Licence
{
    public static class LicenceIssuer
    {
        public static bool Verify(string toolName, string macAddress, string code)
        {
            return false;
        }
    }
}
