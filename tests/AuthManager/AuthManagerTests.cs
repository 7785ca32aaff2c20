/*
 * Checks the process-wide connection manager's life cycle and the connections it hands out, each
 * test against its own temporary credential store. The constructor creates the store and names it
 * in OBROTRO_AUTHMANAGER_STORE before any manager call. Dispose uninitialises the manager,
 * swallowing the ConnectionException raised when a test already did so or never initialised it,
 * then deletes the store, so each test starts uninitialised. Tests read and seed the store file
 * through AuthManagerSDK.StorePath and inject window status changes through
 * AuthManagerSDK.ReportWindowStatus, driving the connection from the other side.
 */
using System;
using System.IO;
using System.Reflection;
using Obrotro.DeliveryServices.Clients.AuthManager;
using ObrotroAuthManagerSDK;
using Xunit;

namespace Obrotro.Tests.AuthManager
{
    /// <summary>
    /// Shares the AuthManager collection with ClearPasswordsTests, so their tests run one after
    /// another and never use the manager or the store variable at the same time.
    /// </summary>
    [Collection("AuthManager")]
    public class AuthManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a different folder and no
        /// two tests share a store.
        /// </summary>
        readonly string store = Path.Combine(Path.GetTempPath(), "am-" + Guid.NewGuid().ToString("N"));

        public AuthManagerTests()
        {
            Directory.CreateDirectory(store);
            Environment.SetEnvironmentVariable("OBROTRO_AUTHMANAGER_STORE", store);
        }

        public void Dispose()
        {
            try { ConnectionManager.Uninitialize(); } catch (ConnectionException) { }
            Directory.Delete(store, true);
        }

        /// <summary>
        /// Fails the test unless the action throws ConnectionException, then returns its
        /// ReasonForFailure so each failing call takes one assertion.
        /// </summary>
        static ConnectionResult Failure(Action action)
        {
            return Assert.Throws<ConnectionException>(action).ReasonForFailure;
        }

        [Fact]
        public void InitializeTwiceOrUninitializeOrConnectWithoutItFails()
        {
            // Without Initialize, both CreateConnection and Uninitialize report NotInitialised.
            // After it, a second Initialize reports AlreadyInitialised and an empty connection
            // name is refused as BadParameter.
            Assert.Equal(ConnectionResult.NotInitialised, Failure(() => ConnectionManager.CreateConnection("Receiver.ControlPanel")));
            Assert.Equal(ConnectionResult.NotInitialised, Failure(ConnectionManager.Uninitialize));
            ConnectionManager.Initialize();
            Assert.Equal(ConnectionResult.AlreadyInitialised, Failure(ConnectionManager.Initialize));
            Assert.Equal(ConnectionResult.BadParameter, Failure(() => ConnectionManager.CreateConnection("")));
            ConnectionManager.Uninitialize();
        }

        [Fact]
        public void ClearAllCredentialsEmptiesTheStore()
        {
            // Seeds two colon-separated entries. ClearAllCredentials is expected to leave the file
            // empty rather than deleting it, because ReadAllText below would throw on a missing
            // file.
            File.WriteAllText(AuthManagerSDK.StorePath, "store.example.com:alice:secret\ngateway:bob:pin\n");
            ConnectionManager.Initialize();
            using (Connection connection = ConnectionManager.CreateConnection("Receiver.ControlPanel"))
            {
                connection.ClearAllCredentials();
            }
            Assert.Equal("", File.ReadAllText(AuthManagerSDK.StorePath));
        }

        [Fact]
        public void StatusChangesReachSubscribersUntilDisposed()
        {
            ConnectionManager.Initialize();
            Connection connection = ConnectionManager.CreateConnection("Receiver.ControlPanel");
            UIStatusEventArgs seen = null;
            object sender = null;
            connection.OnStatusChanged += (s, e) => { sender = s; seen = e; };

            // The codes are traced by the assertions: 1 gives Shown, 2 Hidden and 0 Unknown. The
            // second argument arrives as WindowHandle, and the sender is the connection itself.
            AuthManagerSDK.ReportWindowStatus(1, 42);
            Assert.Same(connection, sender);
            Assert.Equal(WindowStatus.Shown, seen.Status);
            Assert.Equal(new IntPtr(42), seen.WindowHandle);
            AuthManagerSDK.ReportWindowStatus(2, 0);
            Assert.Equal(WindowStatus.Hidden, seen.Status);
            AuthManagerSDK.ReportWindowStatus(0, 7);
            Assert.Equal(WindowStatus.Unknown, seen.Status);

            // After Dispose the handler must no longer fire, so seen stays null when the same
            // status is reported again.
            connection.Dispose();
            seen = null;
            AuthManagerSDK.ReportWindowStatus(1, 42);
            Assert.Null(seen);
        }

        [Fact]
        public void ConvertersMapUnknownCodesToTheirFallback()
        {
            // The int constructor is non-public, so reflection reaches it. An unrecognised code
            // falls back to Unexpected, while 65528 is expected to map to IPCFailure.
            ConstructorInfo fromCode = typeof(ConnectionException).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(int) }, null);
            Assert.Equal(ConnectionResult.Unexpected, ((ConnectionException)fromCode.Invoke(new object[] { 12345 })).ReasonForFailure);
            Assert.Equal(ConnectionResult.IPCFailure, ((ConnectionException)fromCode.Invoke(new object[] { 65528 })).ReasonForFailure);

            // The converter type is not public, so it is fetched by its full name. Out-of-range
            // values on either side, 99 and -1, fall back to Unknown, while 13 converts to
            // AccessSucceeded.
            MethodInfo convert = typeof(ConnectionException).Assembly.GetType("Obrotro.DeliveryServices.Clients.AuthManager.AuthenticationResultConverter").GetMethod("Convert");
            Assert.Equal(AuthenticationResult.Unknown, convert.Invoke(null, new object[] { 99 }));
            Assert.Equal(AuthenticationResult.Unknown, convert.Invoke(null, new object[] { -1 }));
            Assert.Equal(AuthenticationResult.AccessSucceeded, convert.Invoke(null, new object[] { 13 }));
        }
    }
}
