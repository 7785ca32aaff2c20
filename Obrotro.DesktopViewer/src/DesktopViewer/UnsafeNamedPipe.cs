/*
 * Creates the single-instance duplex named pipe used for a virtual channel and tears it down
 * again. CreateVCPipe builds an SDDL security descriptor whose owner is the current user, whose
 * group is the process token's primary group from GetPrimaryGroupSIDString, and whose protected
 * DACL grants read and write only to that user. It then passes the descriptor to CreateNamedPipe
 * through unmanaged memory. ClosePipe flushes, disconnects and closes a handle that CreateVCPipe
 * returned.
 */
namespace Obrotro.DesktopViewer
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Security.AccessControl;
    using System.Security.Permissions;
    using System.Security.Principal;
    using Microsoft.Win32.SafeHandles;

    [SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
    internal class UnsafeNamedPipe
    {
        // Constants
        private const uint PIPE_ACCESS_DUPLEX = 0x00000003;
        private const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        private const uint PIPE_TYPE_BYTE = 0x00000000;
        private const uint PIPE_WAIT = 0x00000000;
        private const uint NMPWAIT_WAIT_FOREVER = 0xffffffff;
        
        internal static SafeFileHandle CreateVCPipe(string pipename)
        {
            // Create the security descriptor

            string SDDL = "O:" + WindowsIdentity.GetCurrent().User.ToString();
            // If the token query fails, GetPrimaryGroupSIDString returns an empty string and the
            // group part is just "G:".
            SDDL += "G:" + GetPrimaryGroupSIDString();
            // "P" marks the DACL protected, so no inherited entries are added; the single ACE
            // allows GENERIC_READ and GENERIC_WRITE for the current user.
            SDDL += "D:P(A;NP;GRGW;;;" + WindowsIdentity.GetCurrent().User.ToString() + ")";

            RawSecurityDescriptor RSD = new RawSecurityDescriptor(SDDL);

            // Create a security attributes structure

            UnsafeNativeMethods.SECURITY_ATTRIBUTES SA = new UnsafeNativeMethods.SECURITY_ATTRIBUTES();
            // Win32 requires nLength to hold the structure's size; the pipe handle is not
            // inheritable by child processes.
            SA.nLength = Marshal.SizeOf(typeof(UnsafeNativeMethods.SECURITY_ATTRIBUTES));
            SA.bInheritHandle = 0;

            // Copy our security descriptor into unmanaged memory

            byte[] RawBytes = new byte[RSD.BinaryLength];
            RSD.GetBinaryForm(RawBytes, 0);
            // The descriptor bytes must sit in unmanaged memory because SECURITY_ATTRIBUTES
            // carries only a pointer to them.
            SA.lpSecurityDescriptor = Marshal.AllocHGlobal(RawBytes.Length);
            Marshal.Copy(RawBytes, 0, SA.lpSecurityDescriptor, RawBytes.Length);

            // Create the pipe

            SafeFileHandle FileHandle;
            // One pipe instance with 4096-byte input and output buffers; overlapped mode lets
            // callers issue asynchronous reads and writes on the handle.
            FileHandle = UnsafeNativeMethods.CreateNamedPipe(
                pipename,
                PIPE_ACCESS_DUPLEX | FILE_FLAG_OVERLAPPED,
                PIPE_TYPE_BYTE | PIPE_WAIT,
                1, 
                4096, 
                4096, 
                NMPWAIT_WAIT_FOREVER, 
                SA);

            // Free the unmanaged memory

            Marshal.FreeHGlobal(SA.lpSecurityDescriptor);
            SA.lpSecurityDescriptor = IntPtr.Zero;

            return FileHandle;
        }

        internal static void ClosePipe(SafeFileHandle fHandle)
        {
            // The check lets ClosePipe be called on a failed or already closed handle without
            // acting on it.
            if (!fHandle.IsInvalid && !fHandle.IsClosed)
            {
                // Flushing first lets the peer read any pending data before DisconnectNamedPipe
                // drops the connection.
                UnsafeNativeMethods.FlushFileBuffers(fHandle);
                UnsafeNativeMethods.DisconnectNamedPipe(fHandle);
                fHandle.Close();
            }
        }

        /// <summary>
        /// Mirrors the Win32 TOKEN_PRIMARY_GROUP layout, whose single member points at a SID stored
        /// in the same buffer.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Instances of this type will never be compared with each other.")]
        public struct TOKEN_PRIMARY_GROUP 
        {
            [SuppressMessage("Microsoft.Security", "CA2111:PointersShouldNotBeVisible", Justification = "Public field required for P/Invoke marshalling.")]
            [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Public field required for P/Invoke marshalling.")]
            public IntPtr PrimaryGroup;
        }

        /// <summary>
        /// Returns the process token's primary group SID in string form, or an empty string if any
        /// step fails.
        /// </summary>
        private static string GetPrimaryGroupSIDString()
        {
            string sidString = "";
            uint dwLength, dwResult;
            SafeFileHandle hToken;

            Process proc = Process.GetCurrentProcess();

            // Open a handle to the process' primary access token.
            dwResult = UnsafeNativeMethods.OpenProcessToken(proc.Handle, UnsafeNativeMethods.TOKEN_QUERY, out hToken);
            if (dwResult != 0)
            {
                // Determine the length of the primary group SID.
                dwResult = UnsafeNativeMethods.GetTokenInformation(hToken, UnsafeNativeMethods.TOKEN_INFORMATION_CLASS.TokenPrimaryGroup, IntPtr.Zero, 0, out dwLength);
                // The first GetTokenInformation call passes no buffer and is made only to learn
                // the required size in dwLength.
                if (dwLength > 0)
                {
                    // Allocate for the TOKEN_PRIMARY_GROUP structure.
                    IntPtr pPrimaryGroup = Marshal.AllocHGlobal((int)dwLength);
                    // Now obtain the primary group SID.
                    dwResult = UnsafeNativeMethods.GetTokenInformation(hToken, UnsafeNativeMethods.TOKEN_INFORMATION_CLASS.TokenPrimaryGroup, pPrimaryGroup, dwLength, out dwLength);
                    if (dwResult != 0)
                    {
                        // Return a friendly version of the SID.
                        TOKEN_PRIMARY_GROUP PrimaryGroupToken = (TOKEN_PRIMARY_GROUP)Marshal.PtrToStructure(pPrimaryGroup, typeof(TOKEN_PRIMARY_GROUP));
                        // The SID lies inside the same buffer, after the structure, so only the bytes
                        // from it to the buffer's end are copied.
                        int sidLength = (int)dwLength - (int)(PrimaryGroupToken.PrimaryGroup.ToInt64() - pPrimaryGroup.ToInt64());
                        // For example, a 36-byte buffer whose SID starts 8 bytes in gives
                        // sidLength 28.
                        byte[] bytes = new byte[sidLength];
                        Marshal.Copy(PrimaryGroupToken.PrimaryGroup, bytes, 0, sidLength);
                        SecurityIdentifier sidToken = new SecurityIdentifier(bytes, 0);
                        sidString = sidToken.ToString();
                    }
                    // The buffer is freed whether or not the second query succeeded.
                    Marshal.FreeHGlobal(pPrimaryGroup);
                }
                hToken.Close();
            }

            return sidString;
        }
    }
}
