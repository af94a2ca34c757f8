/*
 * Wraps the current user's personal certificate store and CMS (PKCS #7) messages. A certificate is
 * picked through a selection dialog and checked by building an X.509 chain. It is then used to
 * sign, encrypt, decrypt or read signed Base64 text. GetCert shows the usual path: select one
 * certificate, verify its chain for today with revocation unchecked, then sign the message. Every
 * method reports failure through the shared nErrorMessage field, which indexes astrErrorMessages;
 * slot 0 is rewritten with exception or chain-status text, so a caller must read it before the
 * next call on the same instance. Helpers such as checkUsage, ExtractIssuerCertificate and
 * VerifyCertificate are reused by the selection, signing and verification methods.
 */
using System;
using System.ComponentModel.Composition;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Data;

namespace ClientUtility
{
    /// <summary>
    /// Error state lives on the instance: nErrorMessage is -1 after success and 0 when
    /// astrErrorMessages[0] holds generated text. Values 1 to 4 pick the fixed entries set by the
    /// methods below: 1 nothing selected, 2 key usage refused, 3 no private key, 4 no CN or O part
    /// found.
    /// </summary>
    public class PKE:IPKE
    {
        /// <summary>
        /// Slot 0 starts empty and is overwritten by exception messages and by getstrError; the
        /// initializer builds a new array per instance, so writes to slot 0 never reach other PKE
        /// objects.
        /// </summary>
        public String[] astrErrorMessages        = { "", "گواهی انتخاب نشد", "گواهی برای این کاربرد معتبر نیست" ,"گواهی فاقد کلید خصوصی است. امضا ممکن نیست","در گواهی اطلاعات یافت نشد"};
        /// <summary>
        /// -1 means the last call succeeded; any other value is used directly as an index into
        /// astrErrorMessages, so it must stay within 0..4.
        /// </summary>
        public int nErrorMessage;        
        X509Certificate2Collection ocCertificate2Collection;
        /// <summary>
        /// Set by CertificateCollectionSelector whenever the dialog returns a collection, even an
        /// empty one; left unchanged when the dialog returns null.
        /// </summary>
        public X509Certificate2Collection ocSelectedCertificate2Collection;


        #region Old Methods

        /// <summary>
        /// Returns the Base64 CMS signature on success, and on each failure returns the matching
        /// astrErrorMessages entry or chain-status text in its place; nErrorMessage is -1 only when
        /// a signature was returned.
        /// </summary>
        public String GetCert(String msg,Boolean bDetached)
        {
            String Result = "";
            // ToLongDateString drops the time, and VerifyCertificate parses this text back, so
            // validity is checked at the start of the current day; if parsing fails
            // VerifyCertificate returns Cyclic and the text for that bit comes back.
            String strToDate = System.DateTime.Now.ToLongDateString();
            // Empty issuer filters offer every store certificate; true asks for the standard
            // selection UI.
            X509Certificate2 CurrentCertificate = CertificateSelector("", "",  true, "");
            if (CurrentCertificate != null)
            {
                X509ChainStatusFlags ocX509ChainStatusFlags = X509ChainStatusFlags.NoError;
                ocX509ChainStatusFlags = VerifyCertificate(CurrentCertificate, strToDate, X509RevocationMode.NoCheck);
                if (ocX509ChainStatusFlags == X509ChainStatusFlags.NoError)
                {
                    // SetSignature runs its own key-usage and private-key checks; a null result
                    // has already set nErrorMessage to 0, 2 or 3, which selects the text returned
                    // below.
                    string strin = SetSignature(msg, CurrentCertificate, bDetached);
                    if (strin != null)
                        return strin;
                    else
                        return astrErrorMessages[nErrorMessage];
                }
                else
                {
                    // The combined chain flags become multi-line text, and getstrError also sets
                    // nErrorMessage to 0.
                    return getstrError(ocX509ChainStatusFlags);
                }
            }
            else
            {     // خطای عدم انتخاب گواهی
                return astrErrorMessages[nErrorMessage];
            }   // endif
        }
        //----------------------------------------------------------------------------------------------
        // تابع انتخاب گواهی 
        // -- در صورت انتخاب یک گواهی آن گواهی باز گردانده می شود
        // -- در صورت عدم انتخاب گواهی متغیر نال باز گردانده می شود
        //     خطای عدم انتخاب در متغییر عمومی قرار می گیرد
        //----------------------------------------------------------------------------------------------
        public X509Certificate2 CertificateSelector(String strIssuerCertificate, String strIssuerName,
                                              Boolean bStandardUI, String strMessage)
        {
            try
            {
                nErrorMessage = -1;
                // Multi-selection is off, so only the first certificate of whatever the dialog
                // returns is used.
                X509Certificate2Collection ocCertificate2Collection = CertificateCollectionSelector(strIssuerCertificate, strIssuerName, bStandardUI, false, strMessage);
                if (ocCertificate2Collection != null && ocCertificate2Collection.Count > 0)
                {
                    return ocCertificate2Collection[0];
                }
                else
                {
                    // The callee also returns null after an exception, so its code 0 is replaced
                    // by 1 here, while the exception text stays in astrErrorMessages[0].
                    nErrorMessage = 1;
                    return null;
                }
            }
            catch (Exception exError)
            {
                nErrorMessage = 0;
                // Unlike most methods here, the stack trace is appended to the message.
                astrErrorMessages[0] = exError.Message + " Trace: " + exError.StackTrace;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // تابع انتخاب گواهی 
        // -- در صورت انتخاب یک یا چند گواهی مجموعه آنها باز گردانده می شود
        // -- در صورت عدم انتخاب گواهی متغیر نال باز گردانده می شود
        //     خطای عدم انتخاب در متغییر عمومی قرار می گیرد
        //----------------------------------------------------------------------------------------------
        public X509Certificate2Collection CertificateCollectionSelector(String strIssuerCertificate, String strIssuerName,
                                                                  Boolean bStandardUI, Boolean bMultiSelection, String strMessage)
        {
            
            try
            {
                nErrorMessage = -1;
                // Only the current user's personal (My) store is searched, opened read-only.
                X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                x509Store.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection ocX509Certificate2Collection = new X509Certificate2Collection();

                // Filter precedence: with both filters empty every certificate is offered; a
                // non-empty issuer-certificate list wins, and the issuer-name list is used only
                // when that one is empty.
                if (string.IsNullOrEmpty(strIssuerCertificate) && string.IsNullOrEmpty(strIssuerName))
                    ocX509Certificate2Collection = x509Store.Certificates;
                else
                    if (!string.IsNullOrEmpty(strIssuerCertificate))
                    {
                        ocX509Certificate2Collection = new X509Certificate2Collection();
                        foreach (X509Certificate2 ocX509Certificate2 in x509Store.Certificates)
                        {
                            // Issuers are compared as Base64 DER from ExtractIssuerCertificate,
                            // the same form ExtractIssuersCertificate joins with ';', so that
                            // output can be passed back here as a filter. A certificate is added
                            // once per matching entry, so a repeated entry adds it twice.
                            String strExtractedIssuerCertificate = ExtractIssuerCertificate(ocX509Certificate2);
                            foreach (String strCertificate in strIssuerCertificate.Split(new char[] { ';' }))
                                if (strCertificate == strExtractedIssuerCertificate)
                                    ocX509Certificate2Collection.Add(ocX509Certificate2);
                        }
                    }
                    else
                        if (!string.IsNullOrEmpty(strIssuerName))
                        {
                            ocX509Certificate2Collection = new X509Certificate2Collection();
                            foreach (X509Certificate2 ocX509Certificate2 in x509Store.Certificates)
                            {
                                // Each ';' entry must equal the issuer CN exactly; a certificate
                                // whose issuer has no CN yields null here and matches no entry.
                                String strExtractedIssuerName = ExtractCertificateIssuerName(ocX509Certificate2);

                                foreach (String stName in strIssuerName.Split(new char[] { ';' }))
                                    if (stName == strExtractedIssuerName)
                                        ocX509Certificate2Collection.Add(ocX509Certificate2);
                            }
                        }

                // With no candidate no dialog is shown and the call ends with code 1.
                if (ocX509Certificate2Collection.Count > 0)
                {
                    ShowCertificateUI certificateui =
                        new ShowCertificateUI(ocX509Certificate2Collection, strMessage, bMultiSelection);
                    
                    // bStandardUI false shows ShowCertificateUI as a modal dialog, true uses its
                    // showStandardUI path; both leave the choice in
                    // certificateui.ocSelectedCertificate2Collection.
                    if(!bStandardUI)
                        certificateui .ShowDialog();
                    else
                        certificateui.showStandardUI();
                    // A null or empty selection falls through to code 1.
                    if (certificateui.ocSelectedCertificate2Collection != null)
                    {
                        ocSelectedCertificate2Collection = certificateui.ocSelectedCertificate2Collection;
                        if (ocSelectedCertificate2Collection.Count > 0)
                            return ocSelectedCertificate2Collection;
                    }
                }
                nErrorMessage = 1;
                return null;
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // این متد برای گواهی داده شده آزمایش اینکه کاربرد ارایه شده مورد تایید هست یا نه
        //----------------------------------------------------------------------------------------------
        private bool checkUsage(X509Certificate2 ocCertificate, X509KeyUsageFlags ocKeyUsageFlage)
        {
            // استخراج انواع فیلدها
            X509ExtensionEnumerator ocX509ExtensionEnumerator = ocCertificate.Extensions.GetEnumerator();
            while (ocX509ExtensionEnumerator.MoveNext())
            {
                X509Extension ocX509Extension = (X509Extension)ocX509ExtensionEnumerator.Current;
                // Only the first Key Usage extension (OID 2.5.29.15) decides the result. A
                // certificate without that extension is treated as unusable for every purpose.
                if (ocX509Extension.Oid.Value == "2.5.29.15")
                {
                    X509KeyUsageExtension oKeyUsageExtension = (X509KeyUsageExtension)ocX509Extension;
                    // The AND keeps only the requested bits the certificate grants, and any one is
                    // enough: asking for DataEncipherment, KeyEncipherment or DecipherOnly from a
                    // certificate with only KeyEncipherment still returns true.
                    ocKeyUsageFlage &= oKeyUsageExtension.KeyUsages;
                    if ((int)ocKeyUsageFlage != 0) return true; else return false;
                }// endif
            }// endwhile
            return false;
        }
        //----------------------------------------------------------------------------------------------
        // رمز گشایی
        //----------------------------------------------------------------------------------------------
        public String Decrypt(String strIn)
        {
            try
            {
                nErrorMessage = -1;
                EnvelopedCms ocEnvelopedCms = new EnvelopedCms();
                // The envelope is decoded first so its carried certificates can be screened; with
                // an empty Certificates collection the screening loop does nothing.
                ocEnvelopedCms.Decode(Convert.FromBase64String(strIn));
                X509Certificate2Enumerator ocX509Certificate2Enumerator = ocEnvelopedCms.Certificates.GetEnumerator();
                while (ocX509Certificate2Enumerator.MoveNext())
                {
                    X509Certificate2 ocX509Certificate2 = ocX509Certificate2Enumerator.Current;
                    // Each carried certificate needs at least one of these three bits; the first
                    // without any aborts with code 2 before any decryption.
                    if (!checkUsage(ocX509Certificate2, X509KeyUsageFlags.DataEncipherment |
                                                        X509KeyUsageFlags.KeyEncipherment |
                                                        X509KeyUsageFlags.DecipherOnly))
                    {
                        nErrorMessage = 2;
                        return null;
                    }
                }
                // With no arguments, Decrypt looks for a recipient whose private key is in the
                // Windows certificate stores; when none matches it throws, which the catch reports
                // as code 0.
                ocEnvelopedCms.Decrypt();
                // Read as UTF-8, matching how Encrypt and Encrypt2 encode their input.
                return System.Text.Encoding.UTF8.GetString(ocEnvelopedCms.ContentInfo.Content);
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }

        //----------------------------------------------------------------------------------------------
        // رمز نگاری
        //----------------------------------------------------------------------------------------------
        public String Encrypt(String strIn, X509Certificate2 ocCertificate)
        {
            try
            {
                nErrorMessage = -1;
                // The recipient certificate must grant at least one of these encipherment bits,
                // otherwise nothing is encrypted and code 2 is set.
                if (!checkUsage(ocCertificate, X509KeyUsageFlags.EncipherOnly |
                                               X509KeyUsageFlags.DataEncipherment | X509KeyUsageFlags.KeyEncipherment))
                {
                    nErrorMessage = 2;
                    return null;
                }
                ContentInfo ocContentInfo = new ContentInfo(System.Text.Encoding.UTF8.GetBytes(strIn));
                EnvelopedCms ocEnvelopedCms = new EnvelopedCms(ocContentInfo);
                // The recipient is identified by its subject key identifier rather than by issuer
                // and serial number.
                CmsRecipient ocCmsRecipient = new CmsRecipient(SubjectIdentifierType.SubjectKeyIdentifier, ocCertificate);
                ocEnvelopedCms.Encrypt(ocCmsRecipient);
                // Base64 of the DER envelope, the form Decrypt decodes.
                return Convert.ToBase64String(ocEnvelopedCms.Encode());
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // رمز نگاری 2
        //----------------------------------------------------------------------------------------------
        public String Encrypt2(String strIn, X509Certificate2Collection ocCertificateCollection)
        {
            try
            {
                nErrorMessage = -1;
                X509Certificate2Enumerator ocX509Certificate2Enumerator = ocCertificateCollection.GetEnumerator();
                // Every recipient is checked before any encryption, so one unsuitable certificate
                // rejects the whole call with code 2.
                while (ocX509Certificate2Enumerator.MoveNext())
                {
                    X509Certificate2 ocCertificate = ocX509Certificate2Enumerator.Current;
                    if (!checkUsage(ocCertificate, X509KeyUsageFlags.EncipherOnly |
                                                   X509KeyUsageFlags.DataEncipherment | X509KeyUsageFlags.KeyEncipherment))
                    {
                        nErrorMessage = 2;
                        return null;
                    }
                }

                ContentInfo ocContentInfo = new ContentInfo(System.Text.Encoding.UTF8.GetBytes(strIn));
                EnvelopedCms ocEnvelopedCms = new EnvelopedCms(ocContentInfo);
                // One envelope gets a key entry per certificate, so any listed recipient can open
                // it with Decrypt.
                CmsRecipientCollection cmsRecipients =
                    new CmsRecipientCollection(SubjectIdentifierType.SubjectKeyIdentifier, ocCertificateCollection);
                ocEnvelopedCms.Encrypt(cmsRecipients);
                return Convert.ToBase64String(ocEnvelopedCms.Encode());
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // استخراج گواهی ارسال کننده از نامه الکترونیکی امضا شده 
        //----------------------------------------------------------------------------------------------
        public X509Certificate2 ExtractCertificate(String strSignedMessage, bool bShowCertificate)
        {
            try
            {
                nErrorMessage = -1;
                // The empty content is only a placeholder; Decode replaces it with what the
                // message carries.
                SignedCms ocSignedCms = new SignedCms(new ContentInfo(new Byte[] { }), false);
                ocSignedCms.Decode(Convert.FromBase64String(strSignedMessage));
                if (bShowCertificate)
                    X509Certificate2UI.DisplayCertificate(ocSignedCms.Certificates[0]);
                // Certificates[0] is the first certificate embedded in the message; with
                // SetSignature's EndCertOnly option that is the signer's. A message with no
                // embedded certificate makes the index throw, reported as code 0.
                return ocSignedCms.Certificates[0];
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // استخراج گواهی ارسال کنندگان از نامه الکترونیکی امضا شده 
        //----------------------------------------------------------------------------------------------
        public X509Certificate2Collection ExtractCertificateCollection(String strSignedMessage,bool ShowCertificate)
        {
            try
            {
                nErrorMessage = -1;
                X509Certificate2Collection x509Certificate2Collection = new X509Certificate2Collection();
                SignedCms cc = new SignedCms(new ContentInfo(new Byte[] { }), false);
                cc.Decode(Convert.FromBase64String(strSignedMessage));
                // One certificate per signer, in SignerInfos order; when ShowCertificate is true a
                // viewer window opens for each before it is added.
                SignerInfoEnumerator ocsie = cc.SignerInfos.GetEnumerator();
                while (ocsie.MoveNext())
                {
                    SignerInfo x = ocsie.Current;
                    if (ShowCertificate) X509Certificate2UI.DisplayCertificate(x.Certificate);
                    x509Certificate2Collection.Add(x.Certificate);

                }
                return x509Certificate2Collection;
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }

        }

        //----------------------------------------------------------------------------------------------
        // استخراج نام دارندگان مجموعه گواهی ها
        //----------------------------------------------------------------------------------------------
        public String ExtractCertificateCollectionOwner(X509Certificate2Collection ocCertificateCollection)
        {
            string strOwner = "";
            X509Certificate2Enumerator ocX509Certificate2Enumerator = ocCertificateCollection.GetEnumerator();
            while (ocX509Certificate2Enumerator.MoveNext())
            {
                X509Certificate2 ocCertificate = ocX509Certificate2Enumerator.Current;
                // Names are joined with ';', so owners A and B give "A;B". Because the test looks
                // at the text built so far, a first certificate without CN leaves null and the
                // next name follows a leading ';'. nErrorMessage reflects only the last
                // certificate.
                if (strOwner!="")
                    strOwner = strOwner + ";" + ExtractCertificateOwner(ocCertificate);
                else
                    strOwner =  ExtractCertificateOwner(ocCertificate); 
            }
            return strOwner;
        }

        //----------------------------------------------------------------------------------------------
        // استخراج نام صادر کننده از روی گواهی
        //----------------------------------------------------------------------------------------------
        public String ExtractCertificateIssuerName(X509Certificate2 ocCertificate)
        {
            nErrorMessage = -1;
            // Splits the issuer name on commas and returns the text after '=' in the first part
            // whose trimmed text starts with CN, so "CN=Test CA, O=Org" gives "Test CA"; without
            // such a part the result is null with code 4.
            foreach (String p in ocCertificate.IssuerName.Name.Split(new char[] { ',' }))
            {
                if (p.Trim().StartsWith("CN")) return p.Split(new char[] { '=' })[1].Trim();
            }
            nErrorMessage = 4;
            return null;

        }
        //----------------------------------------------------------------------------------------------
        // استخراج نام فرد از روی گواهی
        //----------------------------------------------------------------------------------------------
        public String ExtractCertificateOwner(X509Certificate2 ocCertificate)
        {
            nErrorMessage = -1;
            // Same parsing as ExtractCertificateIssuerName, applied to the subject name, so it
            // yields the holder's CN.
            foreach (String p in ocCertificate.SubjectName.Name.Split(new char[] { ',' }))
            {
                if (p.Trim().StartsWith("CN")) return p.Split(new char[] { '=' })[1].Trim();
            }
            nErrorMessage = 4;
            return null;
        }

        //----------------------------------------------------------------------------------------------
        // استخراج نام صادر کننده از روی گواهی
        //----------------------------------------------------------------------------------------------
        public String ExtractCertificateRootName(X509Certificate2 ocCertificate)
        {
            nErrorMessage = -1;
            // Parses the issuer name like ExtractCertificateIssuerName but takes the first part
            // starting with O, so "CN=Test CA, O=Org" gives "Org".
            foreach (String p in ocCertificate.IssuerName.Name.Split(new char[] { ',' }))
            {
                if (p.Trim().StartsWith("O")) return p.Split(new char[] { '=' })[1].Trim();
            }
            nErrorMessage = 4;
            return null;
        }


        //----------------------------------------------------------------------------------------------
        // استخراج محتوا
        //----------------------------------------------------------------------------------------------
        public String ExtractContent(String strSignedMessage)
        {
            try
            {
                nErrorMessage = -1;
                SignedCms cc = new SignedCms();
                // The content is returned without checking the signature; VerifySignedMessage
                // performs that check.
                cc.Decode(Convert.FromBase64String(strSignedMessage));
                return System.Text.Encoding.UTF8.GetString(cc.ContentInfo.Content);
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }

        //----------------------------------------------------------------------------------------------
        // استخراج گواهی صادر کننده
        //----------------------------------------------------------------------------------------------
        public String ExtractIssuerCertificate(X509Certificate2 ocCertificate)
        {
            try
            {
                nErrorMessage = -1;
                X509Chain ocX509Chain = new X509Chain();
                ocX509Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                // AllFlags ignores every chain error and NoCheck skips revocation, so a chain is
                // built even for expired or untrusted certificates; this method only locates the
                // issuer.
                ocX509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
                ocX509Chain.Build(ocCertificate);
                // Element 0 is the certificate itself and element 1 its issuer; a single-element
                // chain, as for a self-signed certificate or an issuer absent from the stores,
                // returns the certificate's own raw data.
                if (ocX509Chain.ChainElements.Count > 1)
                    return Convert.ToBase64String(ocX509Chain.ChainElements[1].Certificate.RawData);
                else
                    return
                        Convert.ToBase64String(
                            ocX509Chain.ChainElements[ocX509Chain.ChainElements.Count - 1].Certificate.RawData);
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }

        }
        //----------------------------------------------------------------------------------------------
        // استخراج گواهی صادر کنندگان 
        //----------------------------------------------------------------------------------------------
        public String ExtractIssuersCertificate(X509Certificate2Collection ocCertificateCollection)
        {
            String strIssuersCertificate = "";
                nErrorMessage = -1;
            try
            {
                X509Certificate2Enumerator ocX509Certificate2Enumerator = ocCertificateCollection.GetEnumerator();
                while (ocX509Certificate2Enumerator.MoveNext())
                {
                    X509Certificate2 ocCertificate = ocX509Certificate2Enumerator.Current;
                    // A failed issuer lookup adds null and the loop goes on; if it was the first
                    // entry, the rest follow a leading ';'. nErrorMessage keeps the value set by
                    // the last ExtractIssuerCertificate call.
                    if (strIssuersCertificate == "")
                        strIssuersCertificate = ExtractIssuerCertificate(ocCertificate);
                    else
                        strIssuersCertificate += ";" + ExtractIssuerCertificate(ocCertificate);
                }
                return strIssuersCertificate;
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }

        }

        //----------------------------------------------------------------------------------------------
        // استخراج گواهی ریشه
        //----------------------------------------------------------------------------------------------
        public X509Certificate2 ExtractRootCertificate(X509Certificate2 ocCertificate)
        {
            try
            {
                nErrorMessage = -1;
                X509Chain ocX509Chain = new X509Chain();
                ocX509Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                ocX509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
                ocX509Chain.Build(ocCertificate);
                // The last element is the topmost certificate found; since errors are ignored it
                // need not be a trusted root, and for a self-signed certificate it is the
                // certificate itself.
                return (ocX509Chain.ChainElements[ocX509Chain.ChainElements.Count - 1].Certificate);
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }




        //----------------------------------------------------------------------------------------------
        // استخراج متن خطای گواهی
        //----------------------------------------------------------------------------------------------
        public String getstrError(X509ChainStatusFlags ErrorCode)
        {
            nErrorMessage = -1;
            int a = (int)ErrorCode;
            // The numeric value leads the text, followed by one line per set bit that has a branch
            // below; for 33 (NotTimeValid 1 plus UntrustedRoot 32) the result is "33:" followed by
            // the lines for bits 1 and 32.
            string s = a + ":\n";
            if ((a & 1) == 1) s += "تاریخ گواهی نامه نامعتبر است\n";
            if ((a & 2) == 2) s += "تاریخ اعتبار گواهی نامه در بازه اعتبار تاریخ صادر کننده قرار ندارد\n";
            if ((a & 4) == 4) s += "گواهی نامه لغو شده است\n";
            if ((a & 8) == 8) s += "امضای گواهی نامه غیر معتبر است\n";
            if ((a & 16) == 16) s += "کاربرد نادرست گواهی نامه\n";
            if ((a & 32) == 32) s += "ریشه صادر کننده گواهی نامه غیر قابل اعتماد است\n";
            if ((a & 64) == 64) s += "وضعیت اعتبار سنجی گواهی نامه شناخته نشد\n";
            // VerifyCertificate reports its own exceptions as Cyclic (128), so those failures show
            // this line.
            if ((a & 128) == 128) s += "اعتبار سنجی گواهی نامه به درستی انجام نشد\n";
            if ((a & 256) == 256) s += "اعتبار اطلاعات الحاقی گواهی نامه نامعتبر است\n";
            // Bits 512 to 32768 add the English enum member name instead of a translated line.
            if ((a & 512) == 512) s += "InvalidPolicyConstraints\n";
            if ((a & 1024) == 1024) s += "InvalidBasicConstraints\n";
            if ((a & 2048) == 2048) s += "InvalidNameConstraints\n";
            if ((a & 4096) == 4096) s += "HasNotSupportedNameConstraint\n";
            if ((a & 8192) == 8192) s += "HasNotDefinedNameConstraint\n";
            if ((a & 16384) == 16384) s += "HasNotPermittedNameConstraint\n";
            if ((a & 32768) == 32768) s += "HasExcludedNameConstraint\n";
            if ((a & 65536) == 65536) s += "اعتبار سنجی تا سطح ریشه ادامه نیافت\n";
            if ((a & 131072) == 131072) s += "تاریخ فهرست گواهی نامه مورد اعتماد نامعتبر است\n";
            if ((a & 262144) == 262144) s += "امضای فهرست گواهی نامه مورد اعتماد نامعتبر ا ست\n";
            if ((a & 524288) == 524288) s += "کاربرد فهرست گواهی نامه مورد اعتماد نادرست است \n";
            // Bits 16777216 and 33554432 are OfflineRevocation and NoIssuanceChainPolicy; set bits
            // without a branch add nothing beyond the leading number.
            if ((a & 16777216) == 16777216) s += "اقدام برای تعیین وضعیت گواهی نامه به صورت برخط نتیجه نداد وضعیت در حال حاضر بر خط نیست \n";
            if ((a & 33554432) == 33554432) s += "پیوست الحاقی در مورد سیاستهای گواهی نامه بایستی وجود داشته باشد ولی موجود نیست\n";
            // Storing the text in slot 0 with code 0 lets any later reader of
            // astrErrorMessages[nErrorMessage] get the same string.
            nErrorMessage = 0;
            astrErrorMessages[0] = s;
            return s;
        }
        //----------------------------------------------------------------------------------------------
        // امضای الکترونیکی داده با گواهی الکترونیکی داده شده
        //----------------------------------------------------------------------------------------------
        public String SetSignature(String strMessage, X509Certificate2 ocSignerCertificate, bool bDetached)
        {
            try
            {
                nErrorMessage = -1;
                // Key usage is tested before the private key, so a certificate failing both
                // reports code 2.
                if (!checkUsage(ocSignerCertificate, X509KeyUsageFlags.DigitalSignature))
                {
                    nErrorMessage = 2;
                    return null;
                }
                if (!ocSignerCertificate.HasPrivateKey)
                {
                    nErrorMessage = 3;
                    return null;
                }
                // With bDetached true the encoded result leaves out the message, so verifying it
                // needs the original text through VerifySignedMessage with bDetached true.
                SignedCms ocSignedCms = new SignedCms(new ContentInfo(System.Text.Encoding.UTF8.GetBytes(strMessage)), bDetached);
                CmsSigner ocCmsSigner = new CmsSigner(ocSignerCertificate);
                // Embeds just the signer certificate, which ExtractCertificate later reads as
                // Certificates[0].
                ocCmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
                // silent false allows the crypto provider to show UI, such as a PIN prompt for a
                // key on a token.
                ocSignedCms.ComputeSignature(ocCmsSigner, false);
                return Convert.ToBase64String(ocSignedCms.Encode());
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message + " Trace: " + ex.StackTrace;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // امضای الکترونیکی داده
        //----------------------------------------------------------------------------------------------
        public String SetSignature2(String strMessage, X509Certificate2Collection ocSignerCertificateCollection, bool bDetached)
        {
            try
            {
                nErrorMessage = -1;
                SignedCms ocSignedCms = new SignedCms(new ContentInfo(System.Text.Encoding.UTF8.GetBytes(strMessage)), bDetached);
                CmsSigner ocCmsSigner = new CmsSigner();
                // WholeChain embeds each signer's chain, unlike the EndCertOnly option of
                // SetSignature.
                ocCmsSigner.IncludeOption = X509IncludeOption.WholeChain;
                X509Certificate2Enumerator ocX509Certificate2Enumerator = ocSignerCertificateCollection.GetEnumerator();
                while (ocX509Certificate2Enumerator.MoveNext())
                {
                    X509Certificate2 ocSignerCertificate = ocX509Certificate2Enumerator.Current;
                    // A certificate failing the usage or private-key check mid-loop returns null,
                    // and signatures already computed are dropped with ocSignedCms.
                    if (!checkUsage(ocSignerCertificate, X509KeyUsageFlags.DigitalSignature))
                    {
                        nErrorMessage = 2;
                        return null;
                    }
                    if (!ocSignerCertificate.HasPrivateKey)
                    {
                        nErrorMessage = 3;
                        return null;
                    }
                    ocCmsSigner.Certificate = ocSignerCertificate;
                    // One CmsSigner is reused: each pass swaps its certificate and adds another
                    // SignerInfo, so the message carries one signature per certificate in
                    // collection order.
                    ocSignedCms.ComputeSignature(ocCmsSigner, false);
                }
                return Convert.ToBase64String(ocSignedCms.Encode());
            }
            catch (Exception ex)
            {
                nErrorMessage = 0;
                astrErrorMessages[0] = ex.Message;
                return null;
            }
        }
        //----------------------------------------------------------------------------------------------
        // تابع اعتبار سنجی یک گواهی 
        // در صورت نامعتبر بودن گواهی وضعیت خطا باز می گرداند
        // در صورت معتبر بودن گواهی NoError باز می گرداند
        //----------------------------------------------------------------------------------------------
        public X509ChainStatusFlags VerifyCertificate(X509Certificate2 ocCertificate, String strVerifyToDate, X509RevocationMode eCheckMode)
        {
            try
            {
                // Parsed in the current culture; an unparsable string throws and is reported as
                // Cyclic by the catch.
                DateTime VerifyToDate = Convert.ToDateTime(strVerifyToDate);
                X509Chain ocX509Chain = new X509Chain();
                ocX509Chain.ChainPolicy.RevocationMode = eCheckMode;
                ocX509Chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
                // ExcludeRoot skips revocation only for the root, and NoFlag ignores no error, so
                // any chain problem makes Build return false.
                ocX509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                ocX509Chain.ChainPolicy.VerificationTime = VerifyToDate;
                bool isValid = ocX509Chain.Build(ocCertificate);
                X509ChainStatusFlags ocX509ChainStatusFlags = X509ChainStatusFlags.NoError;
                // Only when Build fails are the per-element statuses ORed together; an expired end
                // certificate (NotTimeValid 1) under an untrusted root (UntrustedRoot 32) gives
                // 33.
                if (!isValid)
                {
                    X509ChainElementEnumerator ocX509ChainElementEnumerator = ocX509Chain.ChainElements.GetEnumerator();
                    while (ocX509ChainElementEnumerator.MoveNext())
                    {
                        X509ChainElement ocX509ChainElement = ocX509ChainElementEnumerator.Current;
                        foreach (X509ChainStatus ocX509ChainStatus in ocX509ChainElement.ChainElementStatus)
                        {
                            ocX509ChainStatusFlags =
                                (X509ChainStatusFlags)((int)ocX509ChainStatusFlags | (int)ocX509ChainStatus.Status);
                        }
                    }
                }
                return ocX509ChainStatusFlags;
            }
            catch (Exception ex)
            {
                // Any exception, whatever its cause, is returned as Cyclic.
                return X509ChainStatusFlags.Cyclic;
            }
        }
        //----------------------------------------------------------------------------------------------
        // تابع اعتبار سنجی یک مجموعه گواهی 
        // -- در صورتی که همه موارد معتبر باشند NoError باز گردانده می شود
        // -- در صورتی که یک مورد نا معتبر باشد وضعیت خطا باز گردانده می شود
        //----------------------------------------------------------------------------------------------
        public X509ChainStatusFlags VerifyCertificateCollection(X509Certificate2Collection ocCertificateCollection, String strVerifyToDate, X509RevocationMode eCheckMode)
        {
            X509ChainStatusFlags ocX509ChainStatusFlags = X509ChainStatusFlags.NoError;
            X509Certificate2Enumerator ocX509Certificate2Enumerator = ocCertificateCollection.GetEnumerator();
            while (ocX509Certificate2Enumerator.MoveNext())
            {
                X509Certificate2 ocCertificate = ocX509Certificate2Enumerator.Current;
                // Flags of all certificates are ORed, so the result shows which problems occurred
                // but not which certificate had them; an empty collection gives NoError.
                ocX509ChainStatusFlags |= VerifyCertificate(ocCertificate, strVerifyToDate, eCheckMode);
            } //endwhile
            return ocX509ChainStatusFlags;
        }
        //----------------------------------------------------------------------------------------------
        // تابع اعتبار سنجی امضای الکترونیکی
        // -- در صورتی که نامه الکترونیکی بخشی از آن باشد متغیر شامل بخشی است که امضا شده
        //----------------------------------------------------------------------------------------------
        public bool VerifySignedMessage(String strSignedMessage, String strSign, bool bDetached)
        {
            try
            {
                // تشخیص امضا پیوست یا جدا
                SignedCms ocSignedCms;
                // For an attached signature the empty content is a placeholder replaced by Decode;
                // for a detached one the given text is the signed content that CheckSignature
                // hashes.
                if (!bDetached)
                    ocSignedCms = new SignedCms(new ContentInfo(new Byte[] { }), false);
                else
                    ocSignedCms = new SignedCms(new ContentInfo(System.Text.Encoding.UTF8.GetBytes(strSignedMessage)
                        ), true);
                ocSignedCms.Decode(Convert.FromBase64String(strSign));
                // Passing true checks the signature only; each signer's certificate must then be
                // valid now and chain to a trusted root, revocation unchecked as in GetCert. An
                // attached signature must hold the given text. Any failure, including bad Base64,
                // returns false.
                ocSignedCms.CheckSignature(true);
                foreach (SignerInfo ocSignerInfo in ocSignedCms.SignerInfos)
                    if (VerifyCertificate(ocSignerInfo.Certificate, DateTime.Now.ToString(), X509RevocationMode.NoCheck) != X509ChainStatusFlags.NoError)
                        return false;
                return bDetached || System.Text.Encoding.UTF8.GetString(ocSignedCms.ContentInfo.Content) == strSignedMessage;
            }
            catch
            {
                return false;
            }
        }

        #endregion Old Methods
    }
    //---------------------------------------------------------------------------------------------------
}
