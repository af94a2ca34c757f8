/*
 * Checks the signature entry point SignPad.GetSignData for each pad model in the DefaultPad
 * setting and for an empty setting that asks the user to choose a pad. Each answer is a prefix
 * followed by SignData JSON, which Parse checks and strips. Dialogs that appear during GetSignData
 * are driven by handlers registered beforehand with Helpers.WhenShown. The plugin test compiles a
 * MEF-exported ISignPad into the plugin folder at run time, so that the pad chooser finds it next
 * to the built-in pads.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClientUtility;
using Microsoft.CSharp;
using Newtonsoft.Json;
using Rad.CYVORIA.Classes4Serialize;
using Xunit;

namespace Tests
{
    public class SignPadTests
    {
        const string Prefix = "WithBioMetricData";

        static SignData Parse(string answer)
        {
            // Fails the test when the prefix is missing, before the JSON is deserialized.
            Assert.StartsWith(Prefix, answer);
            return JsonConvert.DeserializeObject<SignData>(answer.Substring(Prefix.Length));
        }

        [Fact]
        public void SignpadMIP_gives_a_jpeg_and_the_pen_points_and_closing_its_form_closes_the_pad()
        {
            SignData data;
            using (Helpers.Settings(s => s.DefaultPad = "SignpadMIP"))
                data = Parse(new SignPad().GetSignData(""));

            Assert.Equal("MIP", data.ModelName);
            // FF D8 marks the start of a JPEG image.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, Convert.FromBase64String(data.SignImage).Take(2));
            XYLevel[] points = JsonConvert.DeserializeObject<XYLevel[]>(data.SignBioData);
            Assert.Equal(3, points.Count(p => p.X == 10000));
            Assert.True(points.Length > 30);

            // Closed before the signature is done, the form closes the pad it opened.
            using (FormSignMSP5SerialLib form = new FormSignMSP5SerialLib())
            {
                // Closing in Load ends the dialog before any signature is given, which exercises
                // the form's own path for closing the pad.
                form.Load += (s, e) => form.Close();
                form.ShowDialog();
            }
            Assert.Equal(-1, FormSignMSP5SerialLib.MSP5_SetPadInit());
        }

        [Fact]
        public void STUWacom_gives_a_png_and_the_sign_data_when_its_form_is_closed()
        {
            // Registered before GetSignData because the form opens and blocks inside that call;
            // clicking button2 there ends the signing.
            Helpers.WhenShown<stuSign>(form => Helpers.Find<Button>(form, "button2").PerformClick());
            SignData data;
            using (Helpers.Settings(s => s.DefaultPad = "STUWacom"))
                data = Parse(new SignPad().GetSignData(""));

            Assert.Equal("STUWacom", data.ModelName);
            // 89 50 4E 47 are the first bytes of the PNG signature.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, Convert.FromBase64String(data.SignImage).Take(4));
            // SignBioData is base64 of UTF-8 text, so its contents can be searched as a string.
            string sigData = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data.SignBioData));
            Assert.Contains("C# test: Additional data", sigData);
            Assert.Contains("دادخواست", sigData);
        }

        [Fact]
        public void Empty_DefaultPad_asks_for_a_pad_saves_it_and_signs_with_the_chosen_plugin()
        {
            string folder = Path.Combine(Environment.CurrentDirectory, @"C:\CmsHelperPlugins");
            Directory.CreateDirectory(folder);
            BuildPlugin(Path.Combine(folder, "TestPad.dll"));
            object[] listed = null;
            // The handler records the offered pads, then picks the compiled plugin and confirms
            // with OK.
            Helpers.WhenShown<SelectSignPlugin>(form =>
            {
                ListBox pads = Helpers.Find<ListBox>(form, "lstPads");
                listed = pads.Items.Cast<object>().ToArray();
                pads.SelectedItem = "TestPad";
                Helpers.Find<Button>(form, "btnOk").PerformClick();
            });
            string saved;
            SignData data;
            using (Helpers.Settings(s => s.DefaultPad = ""))
            {
                data = Parse(new SignPad().GetSignData(""));
                // Read inside the Settings scope, so the choice made in the dialog is seen as it
                // was saved.
                saved = Helpers.ReadSettings().DefaultPad;
            }

            // The compiled plugin has to appear after the built-in pads, in this order.
            Assert.Equal(new object[] { "Signotec", "SignpadMIP", "STUWacom", "TestPad" }, listed);
            Assert.Equal("TestPad", saved);
            Assert.Equal("TestPad", data.ModelName);
            // These are the fixed strings that the plugin's DoSign sets, passed through unchanged.
            Assert.Equal("aW1hZ2U=", data.SignImage);
            Assert.Equal("Ymlv", data.SignBioData);
        }

        /// <summary>
        /// Compiles the source into an assembly at path, referencing MEF and the assembly that
        /// defines ISignPad, and fails the test on any compiler error.
        /// </summary>
        static void BuildPlugin(string path)
        {
            string source = @"
using System.ComponentModel.Composition;
[Export(typeof(PublicSignPad.ISignPad))]
public class TestPad : PublicSignPad.ISignPad
{
    public string Model { get { return ""TestPad""; } }
    public string SignImage { get; private set; }
    public string BioMetricSignData { get; private set; }
    public void DoSign(string msg) { SignImage = ""aW1hZ2U=""; BioMetricSignData = ""Ymlv""; }
}";
            CompilerParameters options = new CompilerParameters(new[] {
                "System.ComponentModel.Composition.dll", typeof(PublicSignPad.ISignPad).Assembly.Location }, path);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            Assert.Empty(results.Errors);
        }
    }
}
