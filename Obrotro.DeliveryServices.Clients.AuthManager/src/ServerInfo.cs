namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    /// <summary>
    /// Obrotro remote gateway advertized edition indicator.
    /// </summary>
    public enum GatewayEdition : uint
    {
        /// <summary>
        /// The remote access edition of the gateway product.
        /// </summary>
        Standard = 0,

        /// <summary>
        /// The advanced access edition of the gateway product.
        /// </summary>
        Advanced = 1,

        /// <summary>
        /// The enterprise edition of the gateway product.
        /// </summary>
        Enterprise = 2
    };

    /// <summary>Obrotro known gateway authentication protocol.
    /// </summary>
    public enum GatewayAuthType : uint
    {

        /// <summary>The Gateway server knows from earlier in the dialogue.
        /// </summary>
        GatewayKnows = 5,

        /// <summary>SMS (Short Message Service) authentication.
        /// </summary>
        SMS = 4,

        /// <summary>
        /// Combination of Domain/Username and RSA/Cryptocard one-time-password authentication.
        /// </summary>
        DomainAndRSA = 3,

        /// <summary>
        /// RSA/Cryptocard one-time-password authentication.
        /// </summary>
        RSA = 0,

        /// <summary>
        /// Logon using Domain Username/Password authentication.
        /// </summary>
        Domain = 2,

        /// <summary>
        /// No authentication required.
        /// </summary>
        None = 1,
    };

    /// <summary>Obrotro server type.
    /// </summary>
    public enum ServerType : uint
    {

        /// <summary>Obrotro Password Manager gateway server.
        /// </summary>
        Gateway = 2,

        /// <summary>Obrotro Storefront backend server.
        /// </summary>
        Storefront = 1,

        /// <summary>Any other system not currently supported by the Receiver.
        /// </summary>
        Unknown = 0,
    };

    /// <summary>Information about any gateway product running on a server.
    /// </summary>
    public class GatewayInfo
    {
        /// <summary>
        /// URI to logon to the gateway webserver on a server.
        /// </summary>
        public string LogonPointUrl;

        /// <summary>The gateway name that can be displayed in user interfaces.
        /// </summary>
        public string FriendlyName;

        /// <summary>The remote gateway's edition.
        /// </summary>
        public GatewayEdition Edition = GatewayEdition.Enterprise;

        /// <summary>The authentication protocol required by the remote gateway.
        /// </summary>
        public GatewayAuthType AuthenticationType = GatewayAuthType.None;
    }

    /// <summary>Server information about remote systems compatible with the Obrotro Receiver.
    /// </summary>
    public class ServerInfo
    {
        /// <summary>
        /// The value stays Unknown until a native server type is converted. A native value outside
        /// the defined members is kept as its raw number.
        /// </summary>
        public ServerType ServerType = ServerType.Unknown;
        /// <summary>
        /// This field is null unless ServerType is Gateway. ConvertToServerInfo fills it only in
        /// that case, so callers must check ServerType or test for null before using it.
        /// </summary>
        public GatewayInfo GatewayInfo;
    }
}
