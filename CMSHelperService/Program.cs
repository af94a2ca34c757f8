using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;

namespace CMSHelperService
{
    /// <summary>
    /// Hosts CMSHelper for the web pages on this machine: the operations under
    /// http://localhost:8085/CMSHelper/ and the cross-domain policy files at the root. Runs until
    /// it is ended.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            WebServiceHost service = new WebServiceHost(typeof(CMSHelper), new Uri("http://localhost:8085/CMSHelper/"));
            service.AddServiceEndpoint(typeof(ICMSHelper), new WebHttpBinding(), "");
            WebServiceHost policy = new WebServiceHost(typeof(CMSHelper), new Uri("http://localhost:8085/"));
            policy.AddServiceEndpoint(typeof(IPolicyRetriever), new WebHttpBinding(), "");
            service.Open();
            policy.Open();
            Console.WriteLine("CMSHelper listening on http://localhost:8085/CMSHelper/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
