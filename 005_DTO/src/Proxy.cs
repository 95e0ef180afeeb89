/*
 * Groups proxy settings: an on switch, address, port and optional credentials, with no validation.
 */
namespace DTO
{
    public class Proxy
    {
        public bool ProxyEnabled { get; set; }

        private string _proxyAddress;

        public string ProxyAddress
        {
            get => _proxyAddress;
            set => _proxyAddress = value;
        }

        /// <summary>
        /// Nullable, so an unset port stays distinct from an explicit 0.
        /// </summary>
        public int? ProxyPort { get; set; }

        public bool ProxyAuthenticationEnabled { get; set; }

        private string _proxyUserName;

        public string ProxyUserName
        {
            get => _proxyUserName;
            set => _proxyUserName = value;
        }

        private string _proxyPassword;

        public string ProxyPassword
        {
            get => _proxyPassword;
            set => _proxyPassword = value;
        }
    }
}
