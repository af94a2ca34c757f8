using System;
using System.IO;
using Newtonsoft.Json;
using Rad.CYVORIA.Classes4Serialize;

namespace ClientUtility
{
    /// <summary>
    /// Holds the settings of the terminals, pads, browser and print font, read from
    /// AsanPardakhtSetting.json in the program's folder on each call.
    /// </summary>
    public class frmMinPOS
    {
        internal static readonly string SettingFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AsanPardakhtSetting.json");

        /// <summary>
        /// null when the file is missing.
        /// </summary>
        public static AsanPardakhtSetting GetAsanPardakhtSetting()
        {
            if (!File.Exists(SettingFile))
                return null;
            return JsonConvert.DeserializeObject<AsanPardakhtSetting>(File.ReadAllText(SettingFile));
        }
    }
}
