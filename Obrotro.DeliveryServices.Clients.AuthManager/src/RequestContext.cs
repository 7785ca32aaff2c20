/*
 * Maps native integer codes to AuthenticationResult and holds a native request context pointer
 * that Dispose releases. The converter builds its table once from every AuthenticationResult
 * member and falls back to Unknown for codes it does not know.
 */
namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    using System;
    using ObrotroAuthManagerSDK;

    internal class AuthenticationResultConverter
    {
        static System.Collections.Generic.Dictionary<int, AuthenticationResult> m_lookupTable;

        static AuthenticationResultConverter()
        {
            m_lookupTable = new System.Collections.Generic.Dictionary<int, AuthenticationResult>();

            AuthenticationResult[] allValues = (AuthenticationResult[])Enum.GetValues(typeof(AuthenticationResult));

            for (int i = 0; i < allValues.Length; i++)
            {
                // Under the default unchecked conversion, Unknown's value 4294967295 becomes the
                // key -1.
                m_lookupTable.Add((int)allValues[i], allValues[i]);
            }
        }

        public static AuthenticationResult Convert(int code)
        {
            // An undefined code such as 16 is returned as Unknown.
            AuthenticationResult result = AuthenticationResult.Unknown;

            if (m_lookupTable.ContainsKey(code))
            {
                result = m_lookupTable[code];
            }

            return result;
        }
    }

	public partial class RequestContext : IDisposable
	{
		unsafe IRequestContext* m_pAuthContext;

		/// <summary>
		/// The context takes over the pointer, which DisposeResources releases once.
		/// </summary>
		unsafe internal RequestContext(IRequestContext *pAuthContext)
		{
			m_pAuthContext = pAuthContext;

		}

		unsafe void DisposeResources()
		{
			// The null check and the reset make a repeated Dispose harmless.
			if (m_pAuthContext != null)
			{
				IRequestContext.Release(m_pAuthContext);
				m_pAuthContext = null;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// Dispose(false) leaves the native context unreleased.
			if (disposing)
			{
				// Get rid of managed resources
				this.DisposeResources();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
