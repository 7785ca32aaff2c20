/*
 * Maps raw native window status numbers to WindowStatus and carries that value with the native
 * window handle in the arguments for Connection's status event.
 */
namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    using System;

    internal class WindowStatusConverter
    {
        public static WindowStatus Convert(int status)
        {
            // Any value other than 1 or 2, such as 0 or 3, stays Unknown.
            WindowStatus windowStatus = WindowStatus.Unknown;

            switch (status)
            {
                case (int)WindowStatus.Shown:
                    windowStatus = WindowStatus.Shown;
                    break;

                case (int)WindowStatus.Hidden:
                    windowStatus = WindowStatus.Hidden;
                    break;
            }

            return windowStatus;
        }
    }

	public class UIStatusEventArgs : EventArgs
	{
        WindowStatus m_WindowStatus;
        IntPtr m_WindowHandle;

		/// <summary>
		/// Being internal, this constructor can only be called inside this assembly, as
		/// Connection.StatusChanged does.
		/// </summary>
		internal UIStatusEventArgs(WindowStatus status, IntPtr windowHandle)
		{
			m_WindowStatus = status;
            m_WindowHandle = windowHandle;
		}

		public WindowStatus Status
		{
			get
			{
				return m_WindowStatus;
			}
		}

        /// <summary>
        /// The handle is passed on exactly as the native callback supplied it.
        /// </summary>
        public IntPtr WindowHandle
        {
            get { return m_WindowHandle; }
        }
	}
}
