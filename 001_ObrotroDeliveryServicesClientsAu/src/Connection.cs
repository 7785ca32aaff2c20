/// <summary>
/// Native status changes arrive as a raw status number and a window handle, which
/// WindowStatusConverter and UIStatusEventArgs then wrap.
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

		protected void raise_OnStatusChanged(object sender, UIStatusEventArgs eventArgs)
		{
			// The handler list is copied into a local first, so a handler removed between the null
			// check and the call cannot cause a null invocation.
			UIStatusChangeDelegate onStatusChanged = OnStatusChanged;
			if (onStatusChanged != null)
			{
				onStatusChanged(sender, eventArgs);
			}
		}

		unsafe IConnection* m_pAuthManager;
		unsafe IStatusChangeCallback* m_pCallBack;

		unsafe ServerInfo ConvertToServerInfo(AMServerInfo* serverInfo)
		{
			ServerInfo convertedInfo = new ServerInfo();
			// The cast is unchecked. An unexpected native value becomes an undefined ServerType
			// and is treated as not being a gateway.
			convertedInfo.ServerType = (ServerType)serverInfo->serverType;
			if (ServerType.Gateway == convertedInfo.ServerType)
			{
				GatewayInfo gatewayInfo = new GatewayInfo();
				convertedInfo.GatewayInfo = gatewayInfo;

				// The string is built from the native null-terminated buffer, which copies the
				// text into managed memory before the native object can go away.
				gatewayInfo.FriendlyName = new string(serverInfo->friendlyName.c_str());
				gatewayInfo.LogonPointUrl = new string(serverInfo->url.c_str());
				// Authentication type and edition are cast as raw numbers. Values outside the
				// enums are kept as they are, not rejected.
				gatewayInfo.AuthenticationType = (GatewayAuthType)serverInfo->authType;
				gatewayInfo.Edition = (GatewayEdition)serverInfo->edition;
			}

			return convertedInfo;
		}

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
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
