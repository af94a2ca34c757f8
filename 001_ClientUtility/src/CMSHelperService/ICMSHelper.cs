/*
 * Declares the web-callable operations of a local helper service. Every operation in ICMSHelper
 * that carries WebGet or WebInvoke answers in JSON. GET operations take their arguments from
 * query-string variables named in each UriTemplate, and POST operations read them from a wrapped
 * JSON body. IPolicyRetriever is a separate contract that returns two cross-domain policy
 * documents as raw streams.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using ClientUtility;
namespace CMSHelperService

{
    /// <summary>
    /// The Namespace value sets the contract's XML namespace. Each UriTemplate maps query names to
    /// parameters: for "GetCertificateWeb?param={msg}", a request ending "?param=abc" calls
    /// GetCertificateWeb with msg = "abc".
    /// </summary>
    [ServiceContract(Namespace = "AJAXWCF")]
    public interface ICMSHelper
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetCertificateWeb?param={msg}")]
        string GetCertificateWeb(string msg);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "CheckAvailibale")]
        string CheckAvailibale();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "OpenUrl?param={url}")]
        string OpenUrl(string url);

        /// <summary>
        /// Two query variables bind to two parameters: "SetPrinted?param=7&amp;State=1" gives id =
        /// "7" and state = "1", both as strings.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "SetPrinted?param={id}&State={state}")]
        string SetPrinted(string id,string state);


        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "POS_SendTrans?param={msg}")]
        string POS_SendTrans(string msg);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "SignPad_GetSign?param={msg}")]
        string SignPad_GetSign(string msg);
        
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "POS_InquiryByBillNo?param={msg}")]
        string POS_InquiryByBillNo(string msg);
        
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "POS_InquiryByRefNo?param={msg}")]
        string POS_InquiryByRefNo(string msg);

        /// <summary>
        /// With no WebGet or WebInvoke, this operation has no URI template or JSON response format
        /// of its own in this contract.
        /// </summary>
        [OperationContract]
        string GetCertificate(string msg);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "Office_OpenWord?text={text}&no={no}")]
        string Office_OpenWord(string text, string no);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "Office_Print?text={urllist}&delimiter={delimiter}")]
        string Office_Print(string urllist, string delimiter);

        /// <summary>
        /// leftRightCenter is an int, so its query value has to parse as an integer before the
        /// operation can be called.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "Direct_Print?data={data}&leftRightCenter={leftRightCenter}&headerText={headerText}")]
        string Direct_Print(string data, int leftRightCenter, string headerText);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetDetailSystem")]
        string GetDetailSystem();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "Scanner_Scan")]
        string Scanner_Scan();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "FingerPrint_Scan")]
        string FingerPrint_Scan();




        /// <summary>
        /// This is the only operation here that returns an int instead of a string.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "Add?lv={lv}&rv={rv}")]
        int Add(int lv, int rv);





        /// <summary>
        /// WrappedRequest means the POST body is a JSON object whose member names match the
        /// parameter names, such as {"Content":"..."}. ShowData below expects both members:
        /// {"Content":"...","Type":"..."}.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string PrintPdf(string Content);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string PrintJpg(string Content);

        [OperationContract]
        [WebInvoke(Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string ShowData(string Content,string Type);
    }

    /// <summary>
    /// The templates start with "/" and return Stream, so each policy file is sent as the raw
    /// stream the implementation produces and is not serialized to JSON.
    /// </summary>
    [ServiceContract]
    public interface IPolicyRetriever
    {
        [OperationContract]
        [WebGet(UriTemplate = "/clientaccesspolicy.xml")]
        Stream GetSilverlightPolicy();

        [OperationContract]
        [WebGet(UriTemplate = "/crossdomain.xml")]
        Stream GetFlashPolicy();
    }
    
}
