namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    using System;

	///<summary>
	///Specify how the authentication request must be handled
	///</summary>
	[Flags]
	public enum AuthenticationFlags : uint
	{
		///<summary>
		///No options
		///</summary>
		None = 0,

		///<summary>
		///Permit interactive dialogs with the user
		///</summary>
		Interactive = 1,

		///<summary>
		///Permit user permission to create an account if required
		///</summary>
		AllowLogon = 2,
	};


    /// <summary>
    /// Obrotro remote system HTTP error indicator.
    /// </summary>
    public enum HttpFailureReason : uint
    {
        /// <summary>The last connection attempt succeeded without errors.
        /// </summary>
        None = 0,

        /// <summary>A general HTTP error as described in the associated text.
        /// </summary>
        Other = 1,

        /// <summary>The server certificate presented to the client is invalid.
        /// </summary>
        InvalidServerCertificate = 2,

        /// <summary>The Obrotro Receiver cannot reach the host. This is typically
        /// caused by an incorrect host name or because the server is down,
        /// or no network route can be found.
        /// </summary>
        ServerUnreachable = 3,
    };

	public enum WindowStatus : uint
	{
		/// <summary>
		/// This is uint.MaxValue, which reads as -1 when cast to int. It is never produced by the
		/// native side as 1 or 2, so it serves as the catch-all.
		/// </summary>
		Unknown = 4294967295u,

		Hidden = 2,

		Shown = 1,
	};

	/// <summary>
	/// Handlers are raised through RaiseOnStatusChanged with the Connection as the sender.
	/// </summary>
	public delegate void UIStatusChangeDelegate(object sender, UIStatusEventArgs eventArgs);
}
