using Microsoft.Win32;
using Rad.CYVORIA.Classes4Serialize;

namespace ClientUtility
{
    public class GroupPrint
    {
        /// <summary>
        /// The settings' DefaultBrowser when set, else the program the registry names for http
        /// (the user's choice, else the class of http); "" when neither names one.
        /// </summary>
        public static string GetSystemDefaultBrowser()
        {
            AsanPardakhtSetting setting = frmMinPOS.GetAsanPardakhtSetting();
            if (setting != null && !string.IsNullOrEmpty(setting.DefaultBrowser))
                return setting.DefaultBrowser;

            string progId = "http";
            using (RegistryKey userChoice = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
            {
                if (userChoice != null && userChoice.GetValue("ProgId") != null)
                    progId = userChoice.GetValue("ProgId").ToString();
            }
            using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
            {
                string line = command == null ? null : command.GetValue(null) as string;
                if (string.IsNullOrEmpty(line))
                    return "";
                // The command reads like "C:\Program Files\Browser\browser.exe" -url "%1".
                if (line.StartsWith("\""))
                    return line.Substring(1, line.IndexOf('"', 1) - 1);
                return line.Split(' ')[0];
            }
        }
    }
}
