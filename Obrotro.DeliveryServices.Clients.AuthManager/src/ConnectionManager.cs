namespace Obrotro.DeliveryServices.Clients.AuthManager
{
	public class ConnectionManager
	{
		/// <summary>
		/// A private constructor means callers cannot create instances with new.
		/// </summary>
		private ConnectionManager()
		{
		}

		/// <summary>
		/// Starts the native auth manager for this process.
		/// </summary>
		public static void Initialize()
		{
			int result = ObrotroAuthManagerSDK.AuthManagerSDK.Initialize();
			if (result != 0)
			{
				throw new ConnectionException(result);
			}
		}

		/// <summary>
		/// Stops the native auth manager.
		/// </summary>
		public static void Uninitialize()
		{
			int result = ObrotroAuthManagerSDK.AuthManagerSDK.Uninitialize();
			if (result != 0)
			{
				throw new ConnectionException(result);
			}
		}

		/// <summary>
		/// Connects the named client to the auth manager.
		/// </summary>
		public static Connection CreateConnection(string clientName)
		{
			return new Connection(clientName);
		}
	}
}
