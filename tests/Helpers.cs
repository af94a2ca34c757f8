using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Rad.CYVORIA.Classes4Serialize;
using Xunit;

// The tests share the settings file, the terminals' memory and the service on port 8085.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Helpers
    {
        static readonly string SettingFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AsanPardakhtSetting.json");

        /// <summary>
        /// Changes the shipped settings file for the length of one test; Dispose puts it back.
        /// </summary>
        public static IDisposable Settings(Action<AsanPardakhtSetting> change)
        {
            string shipped = File.ReadAllText(SettingFile);
            AsanPardakhtSetting setting = JsonConvert.DeserializeObject<AsanPardakhtSetting>(shipped);
            change(setting);
            File.WriteAllText(SettingFile, JsonConvert.SerializeObject(setting));
            return new Restore(() => File.WriteAllText(SettingFile, shipped));
        }

        public static IDisposable NoSettings()
        {
            string shipped = File.ReadAllText(SettingFile);
            File.Delete(SettingFile);
            return new Restore(() => File.WriteAllText(SettingFile, shipped));
        }

        public static AsanPardakhtSetting ReadSettings()
        {
            return JsonConvert.DeserializeObject<AsanPardakhtSetting>(File.ReadAllText(SettingFile));
        }

        /// <summary>
        /// Acts on the first form of type T once it is shown, on its own thread, as a person would.
        /// </summary>
        public static void WhenShown<T>(Action<T> act) where T : Form
        {
            new Thread(() =>
            {
                for (int i = 0; i < 300; i++)
                {
                    T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (form != null && form.IsHandleCreated && form.Visible)
                    {
                        Thread.Sleep(200);
                        form.Invoke(new Action(() => act(form)));
                        return;
                    }
                    Thread.Sleep(100);
                }
            }) { IsBackground = true }.Start();
        }

        public static TControl Find<TControl>(Form form, string name) where TControl : Control
        {
            return (TControl)form.Controls.Find(name, true).Single();
        }

        internal class Restore : IDisposable
        {
            readonly Action undo;
            public Restore(Action undo) { this.undo = undo; }
            public void Dispose() { undo(); }
        }
    }
}
