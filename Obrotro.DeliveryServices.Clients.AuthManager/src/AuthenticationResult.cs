namespace Obrotro.DeliveryServices.Clients.AuthManager;


/// <summary>
/// The possible outcomes from a request to authenticate
/// </summary>
public enum AuthenticationResult : uint
{
  /// <summary>
  /// Indicates that authentication is still in progress
  /// </summary>
  Continue = 1,
  
  /// <summary>
  /// Indicates the user's credentials were incorrect
  /// </summary>
  AccessDenied = 15,
  
  /// <summary>
  /// Indicates an unsupported gateway was used
  /// </summary>
  UnsupportedGateway = 14,
  
  /// <summary>
  /// Indicates the user's credentials are correct
  /// </summary>
  AccessSucceeded = 13,
  
  /// <summary>
  /// Indicates that the response reported by the server was not recognized
  /// </summary>
  ReportedResponseUnrecognized = 12,
  
  /// <summary>
  /// Indicates that an error occurred in the authentication service
  /// </summary>
  AuthenticationServerError = 11,
  
  /// <summary>
  /// Indicates that authentication was disallowed by the security policy
  /// </summary>
  DisallowedBySecurityPolicy = 10,
  
  /// <summary>
  /// Indicates that no suitable logon protocol was available
  /// </summary>
  NoSuitableLogonProtocol = 9,
  
  /// <summary>
  /// Indicates that the user cancelled the authentication request
  /// </summary>
  CancelledByUser = 8,
  
  /// <summary>
  /// Indicates that the authentication request could not be completed due to the AuthManager launch options
  /// </summary>
  LogonNotAllowed = 7,
  
  /// <summary>
  /// Indicates that the authentication request could not be completed because user interaction is not
  /// permitted by the AuthManager launch options
  /// </summary>
  InteractionNotAllowed = 6,
  
  /// <summary>
  /// Indicates that the authentication request could not be completed due to an invalid certificate
  /// </summary>
  CertificateError = 5,
  
  /// <summary>
  /// Indicates that the authentication request could not be completed due to a general network error
  /// </summary>
  NetworkError = 4,
  
  /// <summary>
  /// Indicates that the authentication request could not be completed due to a protocol error
  /// </summary>
  ProtocolError = 3,
  
  /// <summary>
  /// Indicates that the authentication request could not be completed successfully due to a system error
  /// </summary>
  SystemError = 2,
  
  /// <summary>
  /// Indicates that no authentication is required
  /// </summary>
  None = 0,
  
  /// <summary>
  /// Indicates unknown response from the authentication request
  /// </summary>
  Unknown = 4294967295u,
}
