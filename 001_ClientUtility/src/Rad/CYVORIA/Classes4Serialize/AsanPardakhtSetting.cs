/*
 * Holds configuration as plain auto-properties with no logic of their own: AsanPardakhtSetting
 * groups connection, browser and print-font settings and nests two PcPos objects that carry
 * per-device discovery, timeout, retry, print and link values. ComputerDetail separately holds
 * machine identity data. The only behaviour is the AsanPardakhtSetting constructor, which
 * guarantees the nested PcPos objects exist.
 */
using System.Collections;
using System.Collections.Generic;

namespace Rad.CYVORIA.Classes4Serialize
{
    public class AsanPardakhtSetting
    {
        public AsanPardakhtSetting()
        {
            // Creating both nested objects here lets callers set pcPosConfigMelli and
            // pcPosConfigPEC members right after construction without a null check, though the
            // setters still accept null.
            this.pcPosConfigMelli = new PcPos();
            this.pcPosConfigPEC = new PcPos();
        }
        public string MerchantNumber { get; set; }
        public string ComunicationTypeMelli { get; set; }
        public PcPos pcPosConfigMelli { get; set; }
        public PcPos pcPosConfigPEC { get; set; }
        public string DefaultPos { get; set; }
        public string DefaultPad { get; set; }
        public System.Drawing.Font Font4PaymentPrint { get; set; }
        public string DefaultBrowser { get; set; }
        public string ComportName { get; set; }
        /// <summary>
        /// Rates and port numbers are kept as strings, so nothing here checks that they parse as
        /// numbers.
        /// </summary>
        public string BoudRate { get; set; }
        public string IP { get; set; }
        public string PortNO { get; set; }
        public string ComunicationType { get; set; }
    }

    public class PcPos
    {
        public int DiscoveryPort { get; set; }
        public int DiscoveryTimeOut { get; set; }
        public int ConnectionTiemout { get; set; }
        public int ConnectionRetry { get; set; }
        public int ResponseTimeout { get; set; }
        public int ResponseRetry { get; set; }
        public string OrganizationName { get; set; }
        public bool PrintEnable { get; set; }
        public int PrintType { get; set; }
        public int NofPrint { get; set; }
        public int PrintDirection { get; set; }
        public int PrintSpace { get; set; }
        public int TopMargin { get; set; }
        public int LeftMargin { get; set; }
        public int FontSize { get; set; }
        public int FontType { get; set; }
        public string PosIpAdress { get; set; }
        public int PosPort { get; set; }
        public string ComportName { get; set; }
        public string BoudRate { get; set; }
        public string ComunicationType { get; set; }
    }

    /// <summary>
    /// No access modifier makes this class internal to its assembly, and the non-generic IList
    /// properties accept elements of any type.
    /// </summary>
    class ComputerDetail
    {
        public IList LocalIPAddress { get; set; }

        public IList MACAddress { get; set; }

        public string MachineName { get; set; }

        public string DomainName { get; set; }

    }
}
