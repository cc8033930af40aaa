/*
 * Reads settings from the appSettings section through ConfigurationManager. Each string property
 * returns the value stored under its key unchanged, or null when the key is missing.
 * SupportedCommunication parses its key into DeviceCommType flags. It falls back to Serial, USB
 * and Ethernet together when the value is missing, cannot be parsed, parses to Non, or reading it
 * throws.
 */
using System.Configuration;

namespace NorroRio.ProjectARC
{
    public static class AppConfigUtil
    {
        /// <summary>
        /// タイトル
        /// </summary>
        public static string Title
        {
            get { return ConfigurationManager.AppSettings["Title"]; }
        }

        /// <summary>
        /// 製品名称
        /// </summary>
        public static string ProductName
        {
            get { return ConfigurationManager.AppSettings["ProductName"]; }
        }

        /// <summary>
        /// 著者
        /// </summary>
        public static string Company
        {
            get { return ConfigurationManager.AppSettings["Company"]; }
        }

        /// <summary>
        /// 著作権表示
        /// </summary>
        public static string Copyright
        {
            get { return ConfigurationManager.AppSettings["Copyright"]; }
        }

        /// <summary>
        /// 地域設定
        /// </summary>
        public static string Culture
        {
            get { return ConfigurationManager.AppSettings["Culture"]; }
        }

        /// <summary>
        /// このソフトで使える通信
        /// </summary>
        public static DeviceCommType SupportedCommunication
        {
            get
            {
                var ret = DeviceCommType.Serial | DeviceCommType.USB | DeviceCommType.Ethernet;

                try
                {
                    var value = ConfigurationManager.AppSettings["SupportedCommunication"];

                    if (!string.IsNullOrEmpty(value))
                    {
                        DeviceCommType supported;

                        // Enum.TryParse accepts a comma list of names such as "Serial, Ethernet",
                        // giving 1 | 4 = 5, or a plain number. Name matching is case-sensitive, so
                        // "serial" fails and the default is used.
                        var suceeded = System.Enum.TryParse<DeviceCommType>(value, out supported);

                        if (suceeded && supported != DeviceCommType.Non)
                        {
                            return supported;
                        }
                    }
                }
                catch
                {
                }

                return ret;
            }
        }
    }
}
