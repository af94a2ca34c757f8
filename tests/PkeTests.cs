/*
 * Tests PKE's CMS signing, envelope encryption, certificate checks and certificate picker against
 * throw-away certificates. Certificates is an xUnit class fixture. It builds a root CA and a user
 * certificate with openssl, puts them into current-user stores with certmgr and X509Store, and
 * takes them out again on Dispose. Checks that need a trusted root run inside Trusted(). The
 * picker tests register their answer to ShowCertificateUI through Helpers.WhenShown before calling
 * CertificateSelector, so the answer is already waiting when the form appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ClientUtility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A root CA and a user certificate signed by it, made with openssl; the user's certificate and
    /// key go into the user's My store, as certmgr puts them there; the root goes into the user's
    /// intermediate store, so that a chain reaches it but does not trust it.
    /// </summary>
    public sealed class Certificates : IDisposable
    {
        /// <summary>
        /// A fresh temp folder for each fixture, so the key, request, serial and pfx files of one
        /// run never meet another run's files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "pke-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The random suffix makes the root's common name unique, so issuer lookups and assertions
        /// match only this run's root and not one left in a store earlier.
        /// </summary>
        public readonly string RootName = "Test Root " + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// User is read from the pfx and carries the private key; UserWithoutKey is the same
        /// certificate read from user.crt with no key; Root is the CA certificate.
        /// </summary>
        public readonly X509Certificate2 User, UserWithoutKey, Root;

        public Certificates()
        {
            Directory.CreateDirectory(Dir);
            File.WriteAllText(Path.Combine(Dir, "user.ext"), "keyUsage=critical,digitalSignature,keyEncipherment,dataEncipherment\nsubjectKeyIdentifier=hash\n");
            // The root's keyUsage allows only certificate and CRL signing, not digitalSignature,
            // which the wrong-usage assertion at the end relies on.
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 3650 -subj \"/CN=" + RootName + "\" -addext keyUsage=critical,keyCertSign,cRLSign");
            Run("openssl", "req -newkey rsa:2048 -nodes -keyout user.key -out user.csr -subj \"/CN=Reza Test/O=Test Org\"");
            // -CAcreateserial writes a new serial file beside ca.crt, since the fresh folder has
            // none.
            Run("openssl", "x509 -req -in user.csr -CA ca.crt -CAkey ca.key -CAcreateserial -out user.crt -days 365 -extfile user.ext");
            Run("openssl", "pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -in user.crt -inkey user.key -out user.pfx -passout pass:test");
            Run("certmgr", "-add -c -p test My user.pfx");
            // The key is imported as its own step; the picker test's HasPrivateKey assertion
            // depends on it.
            Run("certmgr", "-importKey -c -p test My user.pfx");
            User = new X509Certificate2(Path.Combine(Dir, "user.pfx"), "test");
            UserWithoutKey = new X509Certificate2(Path.Combine(Dir, "user.crt"));
            Root = new X509Certificate2(Path.Combine(Dir, "ca.crt"));
            // The root stays here for the fixture's whole life, but out of the Root store, so the
            // first verification and the UntrustedRoot check fail as expected.
            Store(StoreName.CertificateAuthority, store => store.Add(Root));
        }

        /// <summary>
        /// Trusts the root, as an installed root CA is, until Dispose.
        /// </summary>
        public IDisposable Trusted()
        {
            Store(StoreName.Root, store => store.Add(Root));
            // The Restore removes the root again on Dispose, so every check outside a
            // using(Trusted()) block sees it untrusted.
            return new Helpers.Restore(() => Store(StoreName.Root, store => store.Remove(Root)));
        }

        /// <summary>
        /// Every store change in the fixture goes through here, always in the CurrentUser location.
        /// </summary>
        static void Store(StoreName name, Action<X509Store> change)
        {
            X509Store store = new X509Store(name, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            change(store);
            store.Close();
        }

        /// <summary>
        /// Runs a tool in Dir and fails the fixture with the tool's stderr when the exit code is
        /// not zero.
        /// </summary>
        void Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments) { WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process p = Process.Start(info))
            {
                // stdout is read only to drain it; stderr is kept for the failure message.
                p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, program + " " + arguments + ": " + error);
            }
        }

        public void Dispose()
        {
            // The stored user certificate is removed through UserWithoutKey, the same certificate
            // read from user.crt; then the root, then the folder with every openssl file.
            Store(StoreName.My, store => store.Remove(UserWithoutKey));
            Store(StoreName.CertificateAuthority, store => store.Remove(Root));
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// xUnit makes one Certificates for all tests of this class and disposes it after the last one.
    /// </summary>
    public class PkeTests : IClassFixture<Certificates>
    {
        readonly Certificates certs;
        /// <summary>
        /// xUnit creates a new test class instance for each test, so nErrorMessage does not carry
        /// over between tests.
        /// </summary>
        readonly PKE pke = new PKE();

        public PkeTests(Certificates certs)
        {
            this.certs = certs;
        }

        [Fact]
        public void Signatures_verify_for_the_signed_text_and_a_trusted_signer_only()
        {
            // The same text is signed with the flag false and then true, and each result is
            // verified below with its matching flag.
            string attached = pke.SetSignature("نامه", certs.User, false);
            string detached = pke.SetSignature("نامه", certs.User, true);

            // The root is not yet trusted, so even the right text must fail to verify.
            Assert.False(pke.VerifySignedMessage("نامه", attached, false));
            using (certs.Trusted())
            {
                Assert.True(pke.VerifySignedMessage("نامه", attached, false));
                // A changed text must fail for both forms of signature.
                Assert.False(pke.VerifySignedMessage("نامه دیگر", attached, false));
                Assert.True(pke.VerifySignedMessage("نامه", detached, true));
                Assert.False(pke.VerifySignedMessage("نامه دیگر", detached, true));
            }
            // Checked outside the trust block, so getting the embedded text back must not need a
            // trusted signer.
            Assert.Equal("نامه", pke.ExtractContent(attached));
        }

        [Fact]
        public void Signer_certificate_owner_and_issuer_come_out_of_a_signed_message()
        {
            string signed2 = pke.SetSignature2("متن", new X509Certificate2Collection(certs.User), false);
            string signed = pke.SetSignature("متن", certs.User, false);

            // The signer collection from SetSignature2's output must hold exactly one certificate,
            // the user's.
            Assert.Equal(certs.User.Thumbprint, pke.ExtractCertificateCollection(signed2, false).Cast<X509Certificate2>().Single().Thumbprint);
            X509Certificate2 signer = pke.ExtractCertificate(signed, false);
            // The owner is the CN of the subject "CN=Reza Test, O=Test Org", without the
            // organisation; the issuer name is the root's CN.
            Assert.Equal("Reza Test", pke.ExtractCertificateOwner(signer));
            Assert.Equal(certs.RootName, pke.ExtractCertificateIssuerName(signer));
        }

        [Fact]
        public void Encrypt_and_Encrypt2_envelope_for_the_certificate()
        {
            // Both envelope methods are checked the same way: the Base64 result is decoded as CMS
            // EnvelopedData, opened with the user's key, and must give the UTF-8 bytes of the
            // text.
            foreach (string envelope in new[] { pke.Encrypt("رمز", certs.User), pke.Encrypt2("رمز", new X509Certificate2Collection(certs.User)) })
            {
                EnvelopedCms cms = new EnvelopedCms();
                cms.Decode(Convert.FromBase64String(envelope));
                // Decrypting needs the private key, so User from the pfx is given and not
                // UserWithoutKey.
                cms.Decrypt(new X509Certificate2Collection(certs.User));
                Assert.Equal("رمز", System.Text.Encoding.UTF8.GetString(cms.ContentInfo.Content));
            }
        }

        [Fact]
        public void VerifyCertificate_reports_an_untrusted_root_and_an_expired_date()
        {
            // Dates go in as DateTime.ToString strings in the current culture; the later date is
            // ten days past NotAfter.
            X509ChainStatusFlags now = pke.VerifyCertificate(certs.User, DateTime.Now.ToString(), X509RevocationMode.NoCheck);
            X509ChainStatusFlags later = pke.VerifyCertificate(certs.User, certs.User.NotAfter.AddDays(10).ToString(), X509RevocationMode.NoCheck);

            // The root sits only in the intermediate store, so the chain ends in an untrusted root
            // even at a valid date.
            Assert.True(now.HasFlag(X509ChainStatusFlags.UntrustedRoot));
            Assert.False(now.HasFlag(X509ChainStatusFlags.NotTimeValid));
            Assert.True(later.HasFlag(X509ChainStatusFlags.NotTimeValid));
            // getstrError turns the flags into Persian text; Contains leaves room for other text
            // beside the message checked.
            Assert.Contains("ریشه صادر کننده گواهی نامه غیر قابل اعتماد است", pke.getstrError(now));
            Assert.Contains("تاریخ گواهی نامه نامعتبر است", pke.getstrError(later));
        }

        [Fact]
        public void CertificateSelector_shows_the_certificates_of_the_issuer_and_returns_the_chosen_one()
        {
            // row stays null unless the handler ran, so a form that never appeared fails the first
            // Equal below.
            string[] row = null;
            Helpers.WhenShown<ShowCertificateUI>(form =>
            {
                ListView list = Helpers.Find<ListView>(form, "lvCertificates");
                // Each row is read as first column|second column, expected to be owner|issuer.
                row = list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + "|" + i.SubItems[1].Text).ToArray();
                list.Items[0].Selected = true;
                Helpers.Find<Button>(form, "btnOk").PerformClick();
            });

            // Giving the fixture's unique root name as issuer keeps other certificates in My out
            // of the list; the single expected row bears this out.
            X509Certificate2 chosen = pke.CertificateSelector(null, certs.RootName, false, "انتخاب کنید");

            Assert.Equal(new[] { "Reza Test|" + certs.RootName }, row);
            Assert.Equal(certs.User.Thumbprint, chosen.Thumbprint);
            Assert.True(chosen.HasPrivateKey);
        }

        [Fact]
        public void Cancelled_selection_wrong_usage_and_missing_key_give_their_errors()
        {
            // Cancel is registered before the call; the selector must then give null and set "no
            // certificate chosen" as the current error.
            Helpers.WhenShown<ShowCertificateUI>(form => Helpers.Find<Button>(form, "btnCancel").PerformClick());
            Assert.Null(pke.CertificateSelector(null, certs.RootName, false, ""));
            // nErrorMessage indexes astrErrorMessages, so the current message is read through it.
            Assert.Equal("گواهی انتخاب نشد", pke.astrErrorMessages[pke.nErrorMessage]);

            // Signing with Root, whose keyUsage allows only certificate and CRL signing, must give
            // error 2; the user certificate without its key must give 3.
            Assert.Null(pke.SetSignature("x", certs.Root, false));
            Assert.Equal(2, pke.nErrorMessage);
            Assert.Null(pke.SetSignature("x", certs.UserWithoutKey, false));
            Assert.Equal(3, pke.nErrorMessage);
        }
    }
}
