/*
 * Checks where GroupPrint finds the default browser. A non-empty DefaultBrowser setting wins. When
 * the setting is empty, an absent http open command in the registry gives an empty string, and a
 * present one gives only its quoted program path, without the arguments that follow it.
 */
using ClientUtility;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class GroupPrintTests
    {
        [Fact]
        public void Default_browser_comes_from_the_settings_else_from_the_registry_else_empty()
        {
            using (Helpers.Settings(s => s.DefaultBrowser = "/opt/browser/run"))
                Assert.Equal("/opt/browser/run", GroupPrint.GetSystemDefaultBrowser());

            using (Helpers.Settings(s => s.DefaultBrowser = ""))
            {
                Assert.Equal("", GroupPrint.GetSystemDefaultBrowser());
                using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(@"http\shell\open\command"))
                    command.SetValue(null, "\"/usr/lib/a browser/browser\" -osint -url \"%1\"");
                try
                {
                    Assert.Equal("/usr/lib/a browser/browser", GroupPrint.GetSystemDefaultBrowser());
                }
                finally
                {
                    // Deleted in finally so that a failed assertion leaves no http key behind for
                    // other tests.
                    Registry.ClassesRoot.DeleteSubKeyTree("http");
                }
            }
        }
    }
}
