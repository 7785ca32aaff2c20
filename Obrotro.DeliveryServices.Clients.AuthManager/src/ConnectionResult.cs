namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    /// <summary>
    /// Indicates the result of connecting to Obrotro AuthManager
    /// </summary>
    public enum ConnectionResult : uint
    {
        /// <summary>
        /// The connection was established
        /// </summary>
        Ok = 0,
        
        /// <summary>
        /// Indicates that an error occurred accessing the AuthManager
        /// </summary>
        Unexpected = 65526,
        
        /// <summary>
        /// Indicates that there was an unsupported call sequence
        /// </summary>
        UnsupportedCallSequence = 65524,
        
        /// <summary>
        /// Indicates that the request to connect to AuthManager was aborted
        /// </summary>
        Aborted = 65527,
        
        /// <summary>
        /// Indicates that the attempt to connect to AuthManager failed due to an inter-process communication failure
        /// </summary>
        IPCFailure = 65528,
        
        /// <summary>
        /// Indicates that the attempt to connect to AuthManager failed due to out-of-memory condition
        /// </summary>
        OutOfMemory = 65529,
        
        /// <summary>
        /// Indicates that the attempt to connect to AuthManager failed because an invalid handle was supplied
        /// </summary>
        InvalidHandle = 65530,
        
        /// <summary>
        /// Indicates that the attempt to connect to AuthManager failed because an invalid parameter was used.
        /// </summary>
        BadParameter = 65531,
        
        /// <summary>
        /// Indicates that the AuthManager implementation could not be loaded
        /// </summary>
        ImplementationLoadFailed = 65532,
        
        /// <summary>
        /// Indicates that AuthManager has not been initialized
        /// </summary>
        NotInitialised = 65533,
        
        /// <summary>
        /// Indicates that a new connection cannot be established because one already exists
        /// </summary>
        AlreadyInitialised = 65534,
        
        /// <summary>
        /// Indicates that the initialization of the AuthManager failed
        /// </summary>
        InitialisationFailed = 65535,
    }
}
