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
	}
}
