/*
 * Captures a handwritten signature from the pad model named in the settings. It returns the
 * literal "WithBioMetricData" followed by a JSON-serialized SignData, or an empty string when
 * nothing was captured or an error occurred. GetSignData reads settings through
 * frmMinPOS.GetAsanPardakhtSetting and shows SelectSignPlugin when no default pad is set. It then
 * dispatches on DefaultPad: three named models each open their own modal form, and any other value
 * is matched against the Model of plugins loaded from C:\CmsHelperPlugins by
 * GenericMEFPluginLoader. LoadAssembly instead creates one plugin from a single DLL path by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Rad.CYVORIA.Classes4Serialize;
using System.IO;
using System.Reflection;
using MEFPlugin;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Data.OleDb;
using Newtonsoft.Json;
using System.Security.Cryptography;
using SignotecExternal;


namespace ClientUtility
{
    public class SignPad
    {
        private Dictionary<string, PublicSignPad.ISignPad> _Plugins;
        private PublicSignPad.ISignPad ptrPlugin;
        /// <summary>
        /// Any exception from the settings, a form or a plugin is caught and shown with its message
        /// and stack trace, and the method then returns an empty string.
        /// </summary>
        public string GetSignData(string msg)
        {
            try
            {
                var cur = frmMinPOS.GetAsanPardakhtSetting();
                // The selection dialog's result is ignored. The settings are fetched again right
                // afterwards, so a value the dialog saved there is picked up.
                if (string.IsNullOrEmpty(cur.DefaultPad))
                {

                    SelectSignPlugin frm2 = new SelectSignPlugin();
                    frm2.Focus();
                    frm2.TopMost = true;
                    frm2.Activate();

                    if (frm2.ShowDialog() == DialogResult.OK)
                    {
                    }
                }

                var signData = new SignData();

                cur = frmMinPOS.GetAsanPardakhtSetting();
                // Each named model follows the same pattern: OK from the form returns its capture,
                // and a form closed another way still returns the capture when LastSignCache is
                // non-empty. ModelName is fixed per branch, so "SignpadMIP" is stored as "MIP".
                if (cur.DefaultPad == "Signotec")
                {
                    FrmSign frmSign = new FrmSign();
                    frmSign.Focus();
                    frmSign.TopMost = true;
                    frmSign.Activate();

                    if (frmSign.ShowDialog()== DialogResult.OK)
                    {
                        signData.SignImage = frmSign.LastSignCache;
                        signData.SignBioData = frmSign.LastSignData;
                        signData.ModelName = "Signotec";
                        return "WithBioMetricData" + JsonConvert.SerializeObject(signData);

                    }
                    // A form closed without OK still returns its capture here when an image was
                    // taken.
                    if (!string.IsNullOrEmpty(frmSign.LastSignCache))
                    {
                            signData.SignImage = frmSign.LastSignCache;
                            signData.SignBioData = frmSign.LastSignData;
                            signData.ModelName = "Signotec";
                            return "WithBioMetricData" + JsonConvert.SerializeObject(signData);

                    }
                }

                else if (cur.DefaultPad == "SignpadMIP")
                {

                    FormSignMSP5SerialLib frmSign = new FormSignMSP5SerialLib();
                    frmSign.Focus();
                    frmSign.TopMost = true;
                    frmSign.Activate();

                    if (frmSign.ShowDialog() == DialogResult.OK)
                    {
                        signData.SignImage = frmSign.LastSignCache;
                        signData.SignBioData = frmSign.LastSignData;
                        signData.ModelName = "MIP";
                        return "WithBioMetricData" + JsonConvert.SerializeObject(signData);

                    }
                    if (!string.IsNullOrEmpty(frmSign.LastSignCache))
                    {
                            signData.SignImage = frmSign.LastSignCache;
                            signData.SignBioData = frmSign.LastSignData;
                            signData.ModelName = "MIP";
                            return "WithBioMetricData" + JsonConvert.SerializeObject(signData);

                    }

                }

                else if (cur.DefaultPad == "STUWacom")
                {
                    stuSign frmSign = new stuSign("خوانده", "دادخواست");
                    frmSign.Focus();
                    frmSign.TopMost = true;
                    frmSign.Activate();

                    if (frmSign.ShowDialog() == DialogResult.OK)
                    {
                        signData.SignImage = frmSign.LastSignCache;
                        signData.SignBioData = frmSign.LastSignData;
                        signData.ModelName = "STUWacom";
                        return "WithBioMetricData" + JsonConvert.SerializeObject(signData);

                    }
                    if (!string.IsNullOrEmpty(frmSign.LastSignCache))
                    {
                            signData.SignImage = frmSign.LastSignCache;
                            signData.SignBioData = frmSign.LastSignData;
                            signData.ModelName = "STUWacom";
                            return "WithBioMetricData" + JsonConvert.SerializeObject(signData);

                    }
                }
                else
                {
                    // Plugins are loaded from the fixed folder on every call. The first plugin
                    // whose Model equals DefaultPad exactly, with case-sensitive ordinal
                    // comparison, does the signing. If none matches, control falls through to the
                    // empty result.
                    var mefManager = new GenericMEFPluginLoader<PublicSignPad.ISignPad>(@"C:\CmsHelperPlugins");
                    _Plugins = new Dictionary<string, PublicSignPad.ISignPad>();

                    IEnumerable<PublicSignPad.ISignPad> Plugins = mefManager.Plugins;

                    foreach (PublicSignPad.ISignPad cur2 in Plugins)
                    {
                        if (cur2.Model == cur.DefaultPad)
                        {

                            // The image and biometric data are read from the plugin's properties
                            // after DoSign returns.
                            cur2.DoSign("");
                            signData.SignImage = cur2.SignImage;
                            signData.SignBioData = cur2.BioMetricSignData;
                            signData.ModelName = cur2.Model;

                            return "WithBioMetricData" + JsonConvert.SerializeObject(signData);
                        }
                    }
                }



            }
            catch (Exception e)

            {

                MessageBox.Show("لطفا از نصب برنامه درایور دستگاه امضاء مطمئن شوید.  " + e.Message + e.StackTrace);

            }

            return "";
        }


        /// <summary>
        /// Makes the path absolute, because Assembly.LoadFile rejects relative paths. It then
        /// creates the first class, in GetTypes order, whose interfaces include ISignPad, which
        /// needs a public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        PublicSignPad.ISignPad LoadAssembly(string assemblyPath)
        {
            string pluginLocation = System.IO.Path.GetFullPath(assemblyPath);
            Assembly assembly = Assembly.LoadFile(pluginLocation);
            foreach (Type T in assembly.GetTypes())
            {
                if (!T.IsClass)
                    continue;
                foreach (Type intT in T.GetInterfaces())
                {
                    if (intT == typeof(PublicSignPad.ISignPad))
                    {
                        return (PublicSignPad.ISignPad)Activator.CreateInstance(T);
                    }
                }
            }
            // Thrown when no class in the assembly implements ISignPad.
            throw new Exception("Invalid DLL, Interface not found!");
        }
    }
}
