using System;
using System.IO;
using System.Net.NetworkInformation;
using EvnoMex.Licence;

namespace EvnoMex
{
    /// <summary>
    /// The tool's registration: its per-user folder, the machine address and the verification code
    /// that the user saved, checked by the licence issuer. Without a valid code the tool runs as trial.
    /// </summary>
    public class Registration
    {
        public string[] FilePath;
        public string[] ToolName;
        public string MacAddress;
        public bool OkFullFunctionality;
        //---------------------------------------------

        public Registration(string toolName)
        {
            ToolName = new string[] { toolName };
            MacAddress = "";
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && nic.GetPhysicalAddress().GetAddressBytes().Length > 0)
                    {
                        MacAddress = nic.GetPhysicalAddress().ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // no address to be had
            }
        }
        //---------------------------------------------
        /// <summary>The folder of the tool's per-user files, created when missing; "" when it can't be.</summary>
        public static string GetGartenixToolboxPath()
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvnoMex");
                Directory.CreateDirectory(path);
                return path;
            }
            catch (Exception)
            {
                return "";
            }
        }
        //---------------------------------------------
        /// <summary>Reads [tool name]_VerificationCode.txt from the tool's folder and has the code checked.</summary>
        public void VerifyCodeInFile()
        {
            OkFullFunctionality = false;
            try
            {
                string codeFile = Path.Combine(GetGartenixToolboxPath(), ToolName[0] + "_VerificationCode.txt");
                if (File.Exists(codeFile))
                {
                    OkFullFunctionality = LicenceIssuer.Verify(ToolName[0], MacAddress, File.ReadAllText(codeFile).Trim());
                }
            }
            catch (Exception)
            {
                OkFullFunctionality = false;
            }
        }
    }
}
