/*
 * Defines an X.509 toolkit contract: choosing certificates, encrypting and decrypting strings,
 * making and checking signatures, and reading owner, issuer and certificate data from signed
 * messages. Most operations come as a single-certificate method paired with a collection variant.
 */
using System.Security.Cryptography.X509Certificates;

namespace ClientUtility
{
    public interface IPKE
    {
        /// <summary>
        /// The issuer filters default to null, the standard UI is off by default, and strMessage is
        /// the prompt text shown to the user.
        /// </summary>
        X509Certificate2 CertificateSelector(string strIssuerCertificate = null, string strIssuerName = null, bool bStandardUI = false, string strMessage = "لطفا انتخاب فرمایید:");
        X509Certificate2Collection CertificateCollectionSelector(string strIssuerCertificate = null, string strIssuerName = null, bool bStandardUI = false, bool bMultiSelection = true, string strMessage = "لطفا انتخاب فرمایید:");
        string Decrypt(string strIn);
        string Encrypt(string strIn, X509Certificate2 ocCertificate);
        string Encrypt2(string strIn, X509Certificate2Collection ocCertificateCollection);
        /// <summary>
        /// bDetached picks a detached signature. VerifySignedMessage therefore takes the signature
        /// separately in strSign for that case.
        /// </summary>
        string SetSignature(string strMessage, X509Certificate2 ocSignerCertificate, bool bDetached);
        string SetSignature2(string strMessage, X509Certificate2Collection ocSignerCertificateCollection, bool bDetached = false);
        /// <summary>
        /// The result is a set of chain status flags, not a bool. Revocation checking defaults to
        /// NoCheck, and the date limit is passed as a string.
        /// </summary>
        X509ChainStatusFlags VerifyCertificate(X509Certificate2 ocCertificate, string strVerifyToDate, X509RevocationMode eCheckMode = X509RevocationMode.NoCheck);
        X509ChainStatusFlags VerifyCertificateCollection(X509Certificate2Collection ocCertificateCollection, string strVerifyToDate, X509RevocationMode eCheckMode = X509RevocationMode.NoCheck);
        bool VerifySignedMessage(string strSignedMessage, string strSign, bool bDetached);
        string ExtractContent(string strSignedMessage);
        string ExtractCertificateOwner(X509Certificate2 ocCertificate);
        string ExtractCertificateCollectionOwner(X509Certificate2Collection ocCertificateCollection);
        X509Certificate2 ExtractCertificate(string strSignedMessage, bool bShowCertificate = false);
        X509Certificate2Collection ExtractCertificateCollection(string strSignedMessage, bool ShowCertificate = false);
        string ExtractIssuerCertificate(X509Certificate2 ocCertificate);
        string ExtractIssuersCertificate(X509Certificate2Collection ocCertificateCollection);
    }
}
