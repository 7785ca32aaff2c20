/// <summary>
/// Wraps one native auth manager connection and turns its window status callbacks into a managed
/// event. The constructor wraps a managed delegate in a native callback object and passes it to the
/// native connection it creates. Each native status change then arrives in StatusChanged, which
/// converts it to a WindowStatus and raises OnStatusChanged with this Connection as sender. Dispose
/// releases the connection first and then the callback, and ConvertToServerInfo copies a native
/// server description into managed objects.
/// </summary>
internal delegate void StatusChangeDelegate(uint statusChanged, int windowHandle);

namespace Obrotro.DeliveryServices.Clients.AuthManager
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ObrotroAuthManagerSDK;

	public partial class Connection : IDisposable
	{
		public event UIStatusChangeDelegate OnStatusChanged;

		protected void RaiseOnStatusChanged(object sender, UIStatusEventArgs eventArgs)
		{
			// Copying the event to a local before the null check stops a handler removed on
			// another thread between the check and the call from causing a null invocation.
			UIStatusChangeDelegate onStatusChanged = OnStatusChanged;
			if (onStatusChanged != null)
			{
				onStatusChanged(sender, eventArgs);
			}
		}

		unsafe IConnection* m_pAuthManager;
		unsafe IStatusChangeCallback* m_pCallBack;
		StatusChangeDelegate m_statusChange;

		unsafe internal Connection(string clientName)
		{
			// The delegate is kept in a field so that it lives as long as the native callback.
			m_statusChange = new StatusChangeDelegate(StatusChanged);
			m_pCallBack = IStatusChangeCallback.Create(Marshal.GetFunctionPointerForDelegate(m_statusChange));
			IConnection* pConnection;
			int result = AuthManagerSDK.CreateConnection(clientName, m_pCallBack, &pConnection);
			// The callback is released here because no Connection object will exist to dispose it;
			// the code is mapped to a ConnectionResult, and codes it does not know become
			// Unexpected.
			if (result != 0)
			{
				IStatusChangeCallback.Release(m_pCallBack);
				m_pCallBack = null;
				throw new ConnectionException(result);
			}
			m_pAuthManager = pConnection;
		}

		void StatusChanged(uint statusChanged, int windowHandle)
		{
			// The native status goes through WindowStatusConverter, so 1 gives Shown, 2 gives
			// Hidden and any other value gives Unknown; the integer handle is widened into an
			// IntPtr.
			RaiseOnStatusChanged(this, new UIStatusEventArgs(WindowStatusConverter.Convert((int)statusChanged), new IntPtr(windowHandle)));
		}

		/// <summary>
		/// Clears every credential the auth manager keeps.
		/// </summary>
		public unsafe void ClearAllCredentials()
		{
			// The native pointer is dereferenced without a check, so this needs a connection that
			// has not been disposed.
			int result = m_pAuthManager->ClearAllCredentials();
			if (result != 0)
			{
				throw new ConnectionException(result);
			}
		}

		/// <summary>
		/// The connection is released before the callback it was created with, and each pointer is
		/// set to null so a second call does nothing.
		/// </summary>
		unsafe void DisposeResources()
		{
			if (m_pAuthManager != null)
			{
				IConnection.Release(m_pAuthManager);
				m_pAuthManager = null;
			}
			if (m_pCallBack != null)
			{
				IStatusChangeCallback.Release(m_pCallBack);
				m_pCallBack = null;
			}
		}

		unsafe ServerInfo ConvertToServerInfo(AMServerInfo* serverInfo)
		{
			ServerInfo convertedInfo = new ServerInfo();
			convertedInfo.ServerType = (ServerType)serverInfo->serverType;
			// Only gateway servers get a GatewayInfo; for Storefront or Unknown it stays null, so
			// callers should test ServerType first.
			if (ServerType.Gateway == convertedInfo.ServerType)
			{
				GatewayInfo gatewayInfo = new GatewayInfo();
				convertedInfo.GatewayInfo = gatewayInfo;

				gatewayInfo.FriendlyName = new string(serverInfo->friendlyName.c_str());
				gatewayInfo.LogonPointUrl = new string(serverInfo->url.c_str());
				gatewayInfo.AuthenticationType = (GatewayAuthType)serverInfo->authType;
				gatewayInfo.Edition = (GatewayEdition)serverInfo->edition;
			}

			return convertedInfo;
		}

        protected virtual void Dispose(bool disposing)
		{
			// With disposing false nothing is released.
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
