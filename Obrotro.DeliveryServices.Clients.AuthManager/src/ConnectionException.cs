/*
 * Turns native integer error codes into ConnectionResult values and carries them in an exception.
 * The lookup table is built once from every ConnectionResult member, keyed by its numeric value.
 */
namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    using System;

    internal class ConnectionResultConverter
    {
        static System.Collections.Generic.Dictionary<int, ConnectionResult> m_lookupTable;

        static ConnectionResultConverter()
        {
            m_lookupTable = new System.Collections.Generic.Dictionary<int, ConnectionResult>();
            
            // All members are at most 65535, so each fits an int key; for example, code 65533 maps
            // to NotInitialised.
            ConnectionResult[] allValues = (ConnectionResult[]) Enum.GetValues(typeof(ConnectionResult));

            for (int i = 0; i < allValues.Length; i++)
            {
                m_lookupTable.Add((int) allValues[i], allValues[i]);    
            }
        }

        public static ConnectionResult Convert(int errorCode)
        {
            // Codes missing from the table, such as 1 or a negative value, yield Unexpected.
            ConnectionResult result = ConnectionResult.Unexpected;
            
            if (m_lookupTable.ContainsKey(errorCode))
            {
                result = m_lookupTable[errorCode];
            }

            return result;   
        }
    }

	public class ConnectionException : Exception
	{
		ConnectionResult m_result;

		/// <summary>
		/// Being private, this stops a ConnectionException from being created without a result.
		/// </summary>
		private ConnectionException()
		{
		}

		public ConnectionException(ConnectionResult error)
		{
			m_result = error;
		}

        /// <summary>
        /// Connection and ConnectionManager use this when a native call returns a nonzero code.
        /// </summary>
        internal ConnectionException(int errorCode)
        {
            this.m_result = ConnectionResultConverter.Convert(errorCode);
        }

        /// <summary>
		/// The reason the connection could not be made
		/// </summary>
		public ConnectionResult ReasonForFailure
		{
			get
			{
				return m_result;
			}
		}

	}
}
