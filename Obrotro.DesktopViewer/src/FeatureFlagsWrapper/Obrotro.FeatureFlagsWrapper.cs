using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Obrotro.FeatureFlagsWrapper
{
    internal static class FeatureFlagHelper
    {
        public const String CWARegistryLocation = @"Software\Obrotro\Install\ICA Client";

        public const String CWALaunchLocation = @"InstallFolder";

        public const String Receiver = "Receiver";
        public const String FeatureFlagHelperDLL = "FeatureFlagHelper.dll";
        public const String FeatureFlagHelperPath = @"Software\Obrotro\Receiver\Modules\FeatureFlagHelper.dll";

        /// <summary>
        /// Set once by Init and never released, so the library stays loaded for the life of the
        /// process. The cached pointers in _functions are only valid while it stays loaded.
        /// </summary>
        static IntPtr _moduleHandle = IntPtr.Zero; // Handle to the loaded DLL
        /// <summary>
        /// Written only by Init, which runs inside the static constructor. Every public query reads
        /// this flag before touching _functions.
        /// </summary>
        static bool _isInitialized = false; // Tracks if initialization was successful
        /// <summary>
        /// Filled once during initialization and only read afterwards. A member that is absent from
        /// the table means its export was not found in the loaded library.
        /// </summary>
        private static readonly Dictionary<FeatureFlagHelperMethods, IntPtr> _functions =
            new Dictionary<FeatureFlagHelperMethods, IntPtr>();

        /// <summary>
        /// The CLR runs this constructor once, before the first member of the class is used.
        /// Loading therefore happens at most once, and concurrent first callers wait for it to
        /// finish.
        /// </summary>
        static FeatureFlagHelper()
        {
            // Initialize the DLL at static construction time.
            Init();
        }

        /// <summary>
        /// The path is marshalled as ANSI text. DefaultDllImportSearchPaths applies to resolving
        /// kernel32 itself, not to the file that LoadLibrary is asked to load.
        /// </summary>
        [DllImport("kernel32", SetLastError = true), DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] String lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true), DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, String procName);

        /// <summary>
        /// Reads the path of the helper dll from the registry, machine first, then user.
        /// Returns an empty string if the value cannot be read.
        /// </summary>
        /// <param name="modulePath">name of the registry value to read</param>
        /// <returns>path of the helper dll, or an empty string</returns>
        private static String GetModulePath(String modulePath)
        {
            String DEFAULT_MODULE_PATH = String.Empty;
            String modulePathValue = String.Empty;
            RegistryKey regKeyLM = null;
            try
            {
                regKeyLM = Registry.LocalMachine.OpenSubKey(FeatureFlagHelperPath);
                if (regKeyLM == null)
                {
                    regKeyLM = Registry.CurrentUser.OpenSubKey(FeatureFlagHelperPath);
                }
                // The value must be a string. Any other registry type makes the cast throw, which
                // the catch below turns into an empty path. A missing key or missing value also
                // yields the empty default.
                modulePathValue = (String)regKeyLM?.GetValue(modulePath, DEFAULT_MODULE_PATH) ?? DEFAULT_MODULE_PATH;
                // An empty result is only logged here. The caller checks for empty and then skips
                // loading.
                if (String.IsNullOrEmpty(modulePathValue))
                {
                    Trace.WriteLine("ERROR: Couldn't read FeatureFlagHelper dll registry path");
                }
            }
            catch
            {
                modulePathValue = DEFAULT_MODULE_PATH;
                Trace.WriteLine("ERROR: Couldn't read FeatureFlagHelper dll registry path due to exception");
            }
            finally
            {
                // The key is closed whichever hive it came from, and also when reading failed.
                regKeyLM?.Close();
            }
            return modulePathValue;
        }

        /// <summary>
        /// Each member name is passed through ToString() to GetProcAddress, so it must match the
        /// exported function name in FeatureFlagHelper.dll exactly, including case. Renaming a
        /// member silently stops its export from being found, and every wrapper that uses it then
        /// returns its fallback value.
        /// </summary>
        private enum FeatureFlagHelperMethods
        {
            isAuthmanLiteEnabled,
            isLongLivedTokenEnabled,
            isConnectionLeaseEnabled,
            isIcaFileInMemoryEnabled,
            isSendNetworkInfoToCASEnabled,
            isDevicePostureEnabled,
            isSeamlessZtnaSsoEnabled,
            isCwaToSraIpcEnabled,
            isCwaToSraCloudStoreEnabled,
            isCommonGacsLibraryFlowEnabled,
            isHTTPRedirectionEnabled,
            isUserAgentControllerEnabled,
            isTokenStoringEnabled,
            isConfigAccountFromSelfServiceEnabled,
            isSoftwareRenderingEnabledforSelfService,
            isAnalyticsBufferingEnabled,
            isAccountMigrationEnabled,
            isEdgeWebviewEnabled,
            isOverLayGreyScreenRemovalEnabled,
            isJumpListSupportEnabled,
            isStartMenuActionsSupportEnabled,
            isReconnectionPromptEnabled,
            isNewLaunchExpEnabled,
            isPerformanceInstrumentationEnabled,
            isAppProtectionAntiDllInjectionEnabled,
            isAppProtectionHealthCheckerEnabled,
            isAppProtectionEventsToDirectorEnabled,
            isQuickDesktopLaunchEnabled,
            isLaunchCEBFromWSUIEnabled,
            isDesktopViewerPowerSavingEnabled,
            isNewLaunchExperienceForSFEnabled,
            isCompressedGroupsEnabled,
            isDesktopShortcutsViaWSUIEnabled,
            isQuickDesktopLaunchForSFEnabled,
            isUnifiedAuthenticationEnabled,
            isAADSSOEnabled,
            isAuthenticatedGACSSupportEnabled,
            isAuthenticatedGACSSupportForOnPremPostAuthEnabled,
            isSelfServicePerfImprovementEnabled,
            isBrowserModeForCloudEnabled,
            isOnPremFTUPerfImprovementEnabled,
            isStaLeaseFallbackEnabled,
            isLocalAppProtectionEnabled,
            isChromiumTabStyleEnabled,
            isGoNativeForCloudEnabled,
            isResumableDownloadEnabled,
            isMultiStoreGACSSupportEnabled,
            isSingleStoreHybridGACSSupportEnabled,
            isGacsHybridForBeEnabled,
            isBatchingFilesForShieldEnabled,
            isVisuallyReadyNotificationsEnabled,
            isSimplifyBeaconLogicEnabled,
            isWorkspaceRestarterEnabled,
            isConnectionStrengthIndicatorEnabled,
            isOfflineAvailabilityIndicatorEnabled,
            isSentryForLaunchFailureEnabled,
            isSentryForAmEnabled,
            isScheduledAutoUpdateEnabled,
            isDiagnosticToolAsAdminEnabled,
            isDSAuthResiliencyEnabled,
            isGatewayDNSCachingEnabled,
            isActiveUserUpdateFeatureEnabled,
            isSentryForKernelCrashEnabled,
            isSentryForClientEnabled,
            isUdtRetryThreadEnabled,
            isAudioPLCEnabled,
            isResetSSLContextOnLogonEnabled,
            isPrinterMonitoringForClientEnabled,
            isInSessionReconnectEnabled,
            isPopSurveyEnabled,
            isWebLogOffSupportEnabled,
            isUsbRestartDeviceV2Enabled,
            isNewEndPointSettingsUIEnabled,
            isNewInSessionSettingsUIEnabled,
            isNewSettingsUIEnabled,
            isHdxDirectIntelligentRoutingEnabled,
            isVdgusbnV2Enabled,
            isFeatureEnabled,
            isSentryCrashReportingEnabled,
            getFeatureFlagStringValue,
            getFeatureFlagDwordValue,
            GetUpdaterChannelingConfig,
            isSilentAutoUpdateEnabled,
            getPluginsFeatureFlagStatusForCsharp,
            GetSelectedUpdaterChannelFromLD,
            useCEBFeatureFlags,
            isAutoUpdateV2Enabled,
            isAotLogCollectionEnabled,
            IsFeatureFlagEnabled,
            GetFeatureFlagDword,
            GetFeatureFlagString
        }

        /// <summary>
        /// These numeric values must match the status the native side writes: 0 means found and 1
        /// means not found. The callers initialise the status to FLAG_NOTFOUND, so a native call
        /// that leaves it untouched reads as "not found".
        /// </summary>
        private enum FEATURE_FLAG_STATUS
        {
            FLAG_FOUND = 0,
            FLAG_NOTFOUND = 1
        }

        /// <summary>
        /// Maps the running process architecture to the registry value name that holds the DLL
        /// path. Every architecture other than X64 and Arm64, including Arm and X86, uses "X86".
        /// </summary>
        private static String GetModulePathName() {
            String ModulePath ;
            switch (RuntimeInformation.ProcessArchitecture) {
                case Architecture.X64:
                    ModulePath = "X64";
                    break;
                case Architecture.Arm64:
                    ModulePath = "ARM64";
                    break;
                default:
                    ModulePath = "X86";
                    break;
            }
            return ModulePath;
        }

        /// <summary>
        /// Loads the helper library and caches a function pointer for every
        /// FeatureFlagHelperMethods member. It tries three places in order and stops at the first
        /// that loads: the folder given in path, then the folder of the running executable, then a
        /// full file path read from the registry. It returns true once the library is loaded, even
        /// if some exports are missing. It returns false if no location loads or an exception is
        /// thrown.
        /// </summary>
        private static Boolean Init(String path = "")
        {
                try
                {
                // if we have already initialized, return
                if (_isInitialized == true) { return true; }

                // checking for the path sent to this module
                if (String.IsNullOrEmpty(path) == false)
                {
                    _moduleHandle = LoadLibrary(Path.Combine(path, FeatureFlagHelperDLL));
                }
                
                // let us look for the dll in the path where executable is running from
                if (_moduleHandle == IntPtr.Zero)
                {
                    // The Process object is disposed here because it holds a native process
                    // handle. Only the path string is kept.
                    using (Process currentProcess = Process.GetCurrentProcess())
                    {
                        // MainModule can be null, and then the executable-folder step is skipped
                        // and the search goes on to the registry.
                        String exePath = currentProcess.MainModule?.FileName ?? string.Empty;
                        if (String.IsNullOrEmpty(exePath) == false)
                        {
                            // GetDirectoryName returns null for a root path. The coalesce turns
                            // that into empty so the next check skips this step.
                            exePath = Path.GetDirectoryName(exePath) ?? string.Empty;
                        }
                        if (String.IsNullOrEmpty(exePath) == false)
                        {
                            exePath = Path.Combine(exePath, FeatureFlagHelperDLL);
                            _moduleHandle = LoadLibrary(exePath);
                        }
                    }
                }

                // if the dll is not loaded yet, let us look in the registry
                if (_moduleHandle == IntPtr.Zero)
                {
                    // The value name is the process architecture ("X64", "ARM64" or "X86"). A
                    // 32-bit process on a 64-bit machine therefore reads the X86 entry and loads a
                    // DLL of its own bitness.
                    String modulePath = GetModulePath(GetModulePathName());
                    if (String.IsNullOrEmpty(modulePath) == false) 
                    {
                        _moduleHandle = LoadLibrary(modulePath);
                    }
                }

                // at this point, we need to give up and return
                if (_moduleHandle == IntPtr.Zero)
                {
                    Trace.WriteLine("ERROR: FeatureFlagHelper.dll could not be loaded.");
                    return false;
                }
                else
                {
                    // Every member of the enum is looked up, not only those a caller will use. A
                    // missing export is logged and skipped, and loading still counts as
                    // successful. That export's wrapper then returns its fallback instead of
                    // failing.
                    foreach (FeatureFlagHelperMethods method in Enum.GetValues(typeof(FeatureFlagHelperMethods)))
                    {
                        // The name reaches GetProcAddress as ANSI text because the import declares
                        // CharSet.Ansi with ExactSpelling. The export names are plain ASCII, so no
                        // decorated or wide-character variant is looked up.
                        IntPtr funcPtr = GetProcAddress(_moduleHandle, method.ToString());
                        if (funcPtr == IntPtr.Zero)
                        {
                            Trace.WriteLine($"ERROR: Function {method} not found in {FeatureFlagHelperDLL}.");
                        }
                        else
                        {
                            // Only pointers that resolved to non-zero are stored. A later
                            // TryGetValue miss therefore means "export absent" and never means
                            // "export present but null".
                            _functions[method] = funcPtr;
                        }
                    }

                    // The flag is set only after the library loaded. It stays false on every
                    // failure path, so each public query falls straight to its fallback value.
                    _isInitialized = true;
                    return true;
                }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"ERROR: Exception occurred while loading feature flag handlers: {ex.Message}");
                }
                return false;
        }

        /// <summary>
        /// Shared body for the parameterless boolean queries. It returns defaultValue when the
        /// library is not loaded, when the export is missing, when the delegate cannot be built, or
        /// when the call throws. The native result is used only when the call completes. Each
        /// wrapper picks its own default, so a missing library can leave a feature on (true) or off
        /// (false).
        /// </summary>
        private static Boolean StandardCallHelper(FeatureFlagHelperMethods method, bool defaultValue=false)
        {
             try
                {
                    if (!_isInitialized)
                    {
                        Trace.TraceError("FeatureFlagHelper is not initialized.");
                        return defaultValue;
                    }

                    if (!_functions.TryGetValue(method, out var funcPtr))
                    {
                        Trace.TraceError($"Function pointer for {method} was not found.");
                        return defaultValue;
                    }

                    // The delegate is rebuilt on every call and nothing is cached.
                    // StandardDelegate takes no arguments, so it can only be used for exports with
                    // that exact no-argument, boolean-returning StdCall signature.
                    var function = Marshal.GetDelegateForFunctionPointer<StandardDelegate>(funcPtr);

                    if (function == null)
                    {
                        Trace.TraceError($"Failed to get delegate for {method}.");
                        return defaultValue;
                    }

                    // The Boolean return value is marshalled as a 4-byte Win32 BOOL, where any
                    // non-zero value means true.
                    return function();
                }
                catch (Exception ex)
                {
                    Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
                }
            return defaultValue;
        }
        
        /// <summary>
        /// Checks whether the feature flag for AuthmanLite is enabled.
        /// </summary>
        /// <returns>True if the feature flag is enabled, otherwise false.</returns>
        public static Boolean isAuthmanLiteEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAuthmanLiteEnabled, true); }

        /// <summary>
        /// checks whether the feature flag for long lived token is enabled
        /// </summary>
        public static Boolean isLongLivedTokenEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isLongLivedTokenEnabled, true); }

        /// <summary>
        /// checks whether the feature flag for isConnectionLeaseEnabled is enabled
        /// </summary>
        public static Boolean isConnectionLeaseEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isConnectionLeaseEnabled, true); }

        /// <summary>
        /// checks whether the feature flag for isIcaFileInMemoryEnabled is enabled
        /// </summary>
        public static Boolean isIcaFileInMemoryEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isIcaFileInMemoryEnabled, false); }

        /// <summary>
        /// checks whether the feature flag for isSendNetworkInfoToCASEnabled is enabled
        /// </summary>
        public static Boolean isSendNetworkInfoToCASEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSendNetworkInfoToCASEnabled, false); }

        /// <summary>
        /// checks whether the feature flag for isDevicePostureEnabled is enabled
        /// </summary>
        public static Boolean isDevicePostureEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isDevicePostureEnabled, false); }

        /// <summary>
        /// checks whether the feature flag for isSeamlessZtnaSsoEnabled is enabled
        /// </summary>
        public static Boolean isSeamlessZtnaSsoEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSeamlessZtnaSsoEnabled, false); }

        /// <summary>
        /// checks whether the feature flag for isCwaToSraIpcEnabled is enabled
        /// </summary>
        public static Boolean isCwaToSraIpcEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isCwaToSraIpcEnabled, false); }

        /// <summary>
        /// checks whether the feature flag for isCwaToSraCloudStoreEnabled is enabled
        /// </summary>
        public static Boolean isCwaToSraCloudStoreEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isCwaToSraCloudStoreEnabled, false); }

        /// <summary>
        /// checks if CommonGacsLibraryFlow feature is enabled or not
        /// </summary>
        /// <returns>bool isCommonGacsLibraryFlowEnabled</returns>
        public static Boolean isCommonGacsLibraryFlowEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isCommonGacsLibraryFlowEnabled); }

        /// <summary>
        /// Checks whether the feature flag for HTTP Redirection is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isHTTPRedirectionEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isHTTPRedirectionEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for UserAgentController is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isUserAgentControllerEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isUserAgentControllerEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for TokenStoring is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isTokenStoringEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isTokenStoringEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for  configuring accounts from Selfservice when "configAt" is passed is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isConfigAccountFromSelfServiceEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isConfigAccountFromSelfServiceEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for SelfService in Software Rendering Mode is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isSoftwareRenderingEnabledforSelfService()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSoftwareRenderingEnabledforSelfService); }

        /// <summary>
        /// Checks whether the feature flag for Analytics Buffering is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isAnalyticsBufferingEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAnalyticsBufferingEnabled, true); }

        /// <summary>
        /// Checks whether the AccountManagerMigration (Store URL migration) feature flag for is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isAccountMigrationEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAccountMigrationEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Edge Webview2 enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isEdgeWebviewEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isEdgeWebviewEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for removing greys creen dueing overlay appear is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isOverLayGreyScreenRemovalEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isOverLayGreyScreenRemovalEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for Starting jumplist support for Workspace app  is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isJumpListSupportEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isJumpListSupportEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Starting actions under start menu support for Workspace app is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isStartMenuActionsSupportEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isStartMenuActionsSupportEnabled); }

        /// <summary>
        /// Checks whether CIC is going to prompt for the credentials(username and password template) during reconnection is enabled or not 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isReconnectionPromptEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isReconnectionPromptEnabled); }

        /// <summary>
        /// Checks whether new launch experience for E2F feature flag is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isNewLaunchExpEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isNewLaunchExpEnabled); }
        
        /// <summary>
        /// Checks whether the feature flag for Performance instrumentation is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isPerformanceInstrumentationEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isPerformanceInstrumentationEnabled); }

        /// <summary>
        /// Checks if app protection anti dll injection feature flag from BE is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isAppProtectionAntiDllInjectionEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAppProtectionAntiDllInjectionEnabled); }

        /// <summary>
        /// Checks if app protection VdaHealth feature flag from BE is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isAppProtectionHealthCheckerEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAppProtectionHealthCheckerEnabled, true); }

        /// <summary>
        /// Checks if app protectino events upload to director server feature flag from BE is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isAppProtectionEventsToDirectorEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAppProtectionEventsToDirectorEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for isQuickDesktopLaunchEnabled is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isQuickDesktopLaunchEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isQuickDesktopLaunchEnabled); }

        /// <summary>
        /// Checks whether the feature flag for isLaunchCEBFromWSUIEnabled is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isLaunchCEBFromWSUIEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isLaunchCEBFromWSUIEnabled); }

        /// <summary>
        /// Checks whether the feature flag for isDesktopViewerPowerSavingEnabled is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isDesktopViewerPowerSavingEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isDesktopViewerPowerSavingEnabled); }

        /// <summary>
        /// checks whether the feature flag for isNewLaunchExperienceForSFEnabled is enabled 
        /// </summary>
        public static Boolean isNewLaunchExperienceForSFEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isNewLaunchExperienceForSFEnabled); }

        /// <summary>
        /// Checks whether the feature flag for compressed group remoting is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isCompressedGroupsEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isCompressedGroupsEnabled); }

        /// <summary>
        /// Starting desktop shortcut support form WSUI is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isDesktopShortcutsViaWSUIEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isDesktopShortcutsViaWSUIEnabled); }

        /// <summary>
        /// Checks whether QuickLaunch is supported for SF users or not
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isQuickDesktopLaunchForSFEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isQuickDesktopLaunchForSFEnabled); }
        
        /// <summary>
        /// Checks whether unified authentication is enabled or not
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isUnifiedAuthenticationEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isUnifiedAuthenticationEnabled); }

        /// <summary>
        /// Checks whether the feature flag for cloud SSO is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isAADSSOEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAADSSOEnabled); }

        /// <summary>
        /// Checks whether the feature flag for gacs is enabled for authenticated cloud users
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isAuthenticatedGACSSupportEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAuthenticatedGACSSupportEnabled); }

        /// <summary>
        /// Checks whether the feature flag for gacs is enabled for on-prem users after authentication
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isAuthenticatedGACSSupportForOnPremPostAuthEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAuthenticatedGACSSupportForOnPremPostAuthEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Self service refresh performance improvement flow is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isSelfServicePerfImprovementEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSelfServicePerfImprovementEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Browser mode for cloud is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isBrowserModeForCloudEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isBrowserModeForCloudEnabled); }

        /// <summary>
        /// Checks whether the feature flag for On Prem FTU performance improvement flow is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isOnPremFTUPerfImprovementEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isOnPremFTUPerfImprovementEnabled); }

        /// <summary>
        /// Checks whether the feature flag for sta lease need to be restarted while falling back is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isStaLeaseFallbackEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isStaLeaseFallbackEnabled); }

        /// <summary>
        /// Checks whether the feature flag for local App protection enabled or not
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isLocalAppProtectionEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isLocalAppProtectionEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Chromium TabStyle is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isChromiumTabStyleEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isChromiumTabStyleEnabled); }

        /// <summary>
        /// Checks whether the feature flag for go native for cloud is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isGoNativeForCloudEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isGoNativeForCloudEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for resumable download is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isResumableDownloadEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isResumableDownloadEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for MultiStore GACS support is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isMultiStoreGACSSupportEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isMultiStoreGACSSupportEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Single Store Hybrid GACS support is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isSingleStoreHybridGACSSupportEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSingleStoreHybridGACSSupportEnabled); }

        /// <summary>
        /// Checks whether the feature flag for GACS prefer Hybrid over FAS flow for BE is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isGacsHybridForBeEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isGacsHybridForBeEnabled); }

        /// <summary>
        /// Checks whether the feature flag for batching multiple JWT assertions in AzureCache file is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isBatchingFilesForShieldEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isBatchingFilesForShieldEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Visually Ready notifications are enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isVisuallyReadyNotificationsEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isVisuallyReadyNotificationsEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Simplifing CIC logic in beacon selection
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isSimplifyBeaconLogicEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSimplifyBeaconLogicEnabled); }

        /// <summary>
        /// Checks whether the feature flag for workspace restarter is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isWorkspaceRestarterEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isWorkspaceRestarterEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for connection strength indicator is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isConnectionStrengthIndicatorEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isConnectionStrengthIndicatorEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for Offline Availability Indicator is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isOfflineAvailabilityIndicatorEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isOfflineAvailabilityIndicatorEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for sentry for cwa launch failure is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isSentryForLaunchFailureEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSentryForLaunchFailureEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for sentry for CWARequestModule in AccountManager is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isSentryForAmEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSentryForAmEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for scheduled auto update is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isScheduledAutoUpdateEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isScheduledAutoUpdateEnabled); }

        /// <summary>
        /// Checks whether the feature flag for launching diagnostic toolAs admin
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isDiagnosticToolAsAdminEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isDiagnosticToolAsAdminEnabled); }

        /// <summary>
        /// Checks whether the feature flag for dual stack auth resiliency is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isDSAuthResiliencyEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isDSAuthResiliencyEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Gateway DNS Cache is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isGatewayDNSCachingEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isGatewayDNSCachingEnabled, true); }

        /// <summary>
        /// Checks whether the active user update feature is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isActiveUserUpdateFeatureEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isActiveUserUpdateFeatureEnabled, true); }

        /// <summary>
        /// checks whether the feature flag for isSentryForKernelCrashEnabled is enabled
        /// </summary>
        public static Boolean isSentryForKernelCrashEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSentryForKernelCrashEnabled, true); }

        /// <summary>
        /// checks whether the feature flag for isSentryForClientEnabled is enabled
        /// </summary>
        public static Boolean isSentryForClientEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isSentryForClientEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for UDT retry thread usage is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isUdtRetryThreadEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isUdtRetryThreadEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for audio PLC is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isAudioPLCEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isAudioPLCEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for resetting SSL context on new user logon is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isResetSSLContextOnLogonEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isResetSSLContextOnLogonEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Printer and Scanner Monitoor for Client is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isPrinterMonitoringForClientEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isPrinterMonitoringForClientEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for In-Session Reconnect is enabled.
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isInSessionReconnectEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isInSessionReconnectEnabled); }
        
        /// <summary>
        /// Checks whether the feature flag for POP survey dialog box which popped up when disconnect or logoff is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isPopSurveyEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isPopSurveyEnabled); }

        /// <summary>
        /// Checks whether the feature flag for Logoff Support for Web stores is enabled 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isWebLogOffSupportEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isWebLogOffSupportEnabled, true); }

        /// <summary>
        /// Checks whether the feature flag for restarting USB device is fixed version 
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isUsbRestartDeviceV2Enabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isUsbRestartDeviceV2Enabled); }
        
        /// <summary>
        /// Checks whether the feature flag for usb namd VDGUSBN v2 is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isVdgusbnV2Enabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isVdgusbnV2Enabled); }

        /// <summary>
        /// Checks whether EP settings changes like shortcuts, quick launch are enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isNewEndPointSettingsUIEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isNewEndPointSettingsUIEnabled); }

        /// <summary>
        /// Checks whether InSession UI settings changes are enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isNewInSessionSettingsUIEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isNewInSessionSettingsUIEnabled); }

        /// <summary>
        /// Checks whether New Settings UI changes are enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isNewSettingsUIEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isNewSettingsUIEnabled); }

        /// <summary>
        /// Checks whether intelligent routing for hdx direct routes over prefered network WAN or LAN is enabled
        /// </summary>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns>
        public static Boolean isHdxDirectIntelligentRoutingEnabled()
        { return StandardCallHelper(FeatureFlagHelperMethods.isHdxDirectIntelligentRoutingEnabled); }

        /// <summary>
        /// Checks whether the feature flag is enabled
        /// </summary>
        /// <param name="strFeatureKey">name of the feature flag key</param>
        /// <param name="found">returns whether the flag was found or not</param>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isFeatureEnabled(String strFeatureKey, ref bool found)
        {
            // Returns the flag's native boolean and reports in found whether the key exists. found
            // is cleared first, so every early return reports "not found" together with false.
            FeatureFlagHelperMethods method = FeatureFlagHelperMethods.isFeatureEnabled;
            Boolean retVal = false;
            found = false;
            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_isFeatureEnabled>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                // The status starts as "not found" so that a native call which never writes it is
                // not read as "found".
                FeatureFlagHelper.FEATURE_FLAG_STATUS featureFlagStatus = FeatureFlagHelper.FEATURE_FLAG_STATUS.FLAG_NOTFOUND;
                // The key is copied into a StringBuilder because the delegate declares the
                // parameter as a wide-string buffer. The native side only reads it, since the
                // parameter is marked [In].
                retVal = function(new StringBuilder(strFeatureKey), ref featureFlagStatus);
                found = (featureFlagStatus == FeatureFlagHelper.FEATURE_FLAG_STATUS.FLAG_FOUND);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }
        
        /// <summary>
        /// Checks whether the feature flag for sentry for crash reporting is enabled 
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        public static Boolean isSentryCrashReportingEnabled( Boolean isProcessImpersonationNeeded = false)
        {
            // Unlike the other fallbacks in this class, this query defaults to true. Crash
            // reporting stays on when the library or export cannot be used, or when the call
            // throws.
            FeatureFlagHelper.FeatureFlagHelperMethods method = FeatureFlagHelper.FeatureFlagHelperMethods.isSentryCrashReportingEnabled;

            Boolean retVal = true;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_isSentryCrashReportingEnabled>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                // The flag is passed to native code as a 4-byte BOOL, as the delegate declares
                // with MarshalAs(UnmanagedType.Bool).
                retVal = function(isProcessImpersonationNeeded);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

        /// <summary>
        /// Gets the string value of the feature flag
        /// </summary>
        /// <param name="strFeatureKey">name of the feature flag key</param>
        /// <param name="found">returns whether the flag was found or not</param>
        /// <returns>string featureValue</returns> 
        public static string getFeatureFlagStringValue(String strFeatureKey , ref bool found)
        {
            // Returns whatever text the native side wrote into a 256-character buffer, and sets
            // found from the returned status. The text is returned even when the status is "not
            // found", so callers must check found before trusting it. On every early return the
            // result is empty and found is false.
            FeatureFlagHelperMethods method = FeatureFlagHelperMethods.getFeatureFlagStringValue;
            string retVal = string.Empty;
            found = false;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_getFeatureFlagStringValue>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                // The capacity is counted in characters, not bytes. The same number is passed to
                // the native side as the buffer size, so the two must stay equal. For example,
                // with 256 the native side can write up to 255 characters plus the terminator.
                const int FlagValueBufferSize = 256;  // size of the flag value

                StringBuilder strFlagKey = new StringBuilder(strFeatureKey);
                StringBuilder strFlagValue = new StringBuilder(FlagValueBufferSize);
                // found is true only for FLAG_FOUND (0). Any other status value the native side
                // returns counts as not found.
                found = (function(strFlagKey, strFlagValue, FlagValueBufferSize) == FeatureFlagHelper.FEATURE_FLAG_STATUS.FLAG_FOUND);

                return strFlagValue.ToString();
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

        /// <summary>
        /// Gets the feature flag dword value
        /// </summary>
        /// <param name="strFeatureKey">name of the feature flag key</param>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
        /// <param name="found">returns whether the flag was found or not</param>
        /// <returns>dwFlagValue as int</returns> 
        public static int getFeatureFlagDwordValue(String strFeatureKey, ref bool found, Boolean isProcessImpersonationNeeded = false, IntPtr hSessionToken = default)
        {
            // Returns the native value and reports in found whether the flag exists. The value is
            // 0 with found false when the library is unusable or the call throws. It may also be 0
            // with found true, so only found tells an absent flag from a zero value.
            FeatureFlagHelperMethods method =  FeatureFlagHelperMethods.getFeatureFlagDwordValue;
            var retVal = 0;
            found = false;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_getFeatureFlagDwordValue>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                StringBuilder strFlagKey = new StringBuilder(strFeatureKey);
                // The status starts as "not found" so that a native call which never writes it is
                // not read as "found".
                FeatureFlagHelper.FEATURE_FLAG_STATUS FeatureFlagStatus = FeatureFlagHelper.FEATURE_FLAG_STATUS.FLAG_NOTFOUND;
                // hSessionToken defaults to IntPtr.Zero. It is passed through unchanged alongside
                // the impersonation flag, and this code neither opens nor closes the handle.
                retVal = function(strFlagKey, ref FeatureFlagStatus, isProcessImpersonationNeeded, hSessionToken);
                found = (FeatureFlagStatus == FeatureFlagHelper.FEATURE_FLAG_STATUS.FLAG_FOUND);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }


        /// <summary>
        /// if SR Client is managed as WS Uplift Plugin or WSUP itself is enabled
        /// 0 Updater will act as CWA is installed
        /// 1 For WSUP as first time update
        /// 2 SR Client is managed a WS Uplift Plugin
        /// 3 WSUP itself is to be updated
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>int wsupconfigchannel</returns>
        public static int GetUpdaterChannelingConfig(Boolean isProcessImpersonationNeeded = false)
        {
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.GetUpdaterChannelingConfig;
            // The fallback channel is 0, the first value listed in the summary.
            var retVal = 0;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_GetUpdaterChannelingConfig>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }
                    
                retVal = function(isProcessImpersonationNeeded);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

        /// <summary>
        /// if silent autoupdate is enabled
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>Boolean isSilentAutoUpdateEnabled</returns>
        public static Boolean isSilentAutoUpdateEnabled(Boolean isProcessImpersonationNeeded = false)
        {
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.isSilentAutoUpdateEnabled;
            // Silent auto-update is reported as off whenever the native answer cannot be obtained.
            Boolean retVal = false;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_isSilentAutoUpdateEnabled>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }
                    
                retVal = function(isProcessImpersonationNeeded);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

       
        /// <summary>
        /// Gets the plugins feature flag status for C# code
        /// </summary>
        /// <param name="pluginIds">list of plugin ids</param>
        /// <param name="dictOfPlugins">dictionary of plugin ids and their status</param>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        public static void GetPluginsFeatureFlagStatus(List<String> pluginIds, ref Dictionary<string,bool> dictOfPlugins, Boolean isProcessImpersonationNeeded = true)
        {
            FeatureFlagHelper.FeatureFlagHelperMethods method = FeatureFlagHelperMethods.getPluginsFeatureFlagStatusForCsharp;
            // This check comes before the ToDictionary call below, because that call needs at
            // least one id to build the fallback map.
            if (pluginIds == null || pluginIds.Count == 0)
            {
                Trace.TraceError($"No plugin Ids were provided to {method}.");
                // no plugin ids, so an empty dictionary is returned
                dictOfPlugins = new Dictionary<String, Boolean>();
                return;
            }

            // if we encounter an error, we will return a dictionary with all the status as true
            Dictionary<String, Boolean> dictOfPluginsDefault = pluginIds.Where(pluginId => pluginId != null).Distinct().ToDictionary(pluginId => pluginId, pluginId => true);
            // The caller's reference is pointed at the all-true map before any native work starts,
            // so every early return below leaves that map in place.
            dictOfPlugins = dictOfPluginsDefault;
            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_getPluginsFeatureFlagStatusForCsharp>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return;
                }
                
                var pluginCount = pluginIds.Count;
                // One BOOL slot is allocated per id, and the count passed to the native side is
                // the same number. The native side writes status i for id i, so the order of the
                // ids and of the results must stay aligned.
                var pluginStatus = new bool[pluginCount];
                // The ids are marshalled as an array of wide-string pointers. The status array is
                // marked [Out], so the values the native side writes are copied back into
                // pluginStatus after the call.
                function(pluginCount, pluginIds.ToArray(), pluginStatus, isProcessImpersonationNeeded);
                for (int i = 0; i < pluginCount; i++)
                {
                    string pluginId = pluginIds[i];
                    bool enableStatus = pluginStatus[i];
                    // Results are written into the map that was already assigned, which means the
                    // caller receives the fallback map updated in place.
                    dictOfPlugins[pluginId] = enableStatus;
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
                // The map is reset to the fallback here. Without this, entries written before an
                // exception would remain alongside true values.
                dictOfPlugins = dictOfPluginsDefault;
            }
            
        }
        
        /// <summary>
        /// Gets the update channel selected by the feature flag service.
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns> update channel as int </returns>
        public static int GetSelectedUpdaterChannelFromLD(Boolean isProcessImpersonationNeeded = false)
        {
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.GetSelectedUpdaterChannelFromLD;
            // The fallback channel is 1 rather than 0.
            var retVal = 1;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_GetSelectedUpdaterChannelFromLD>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }
                    
                retVal = function(isProcessImpersonationNeeded);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

        /// <summary>
        /// Call the helper function for FF wrapper to load the CEB specific feature flags for Obrotro Workspace application.
        /// </summary>
        public static void useCEBFeatureFlags()
        {
            // This call returns nothing. Any failure is logged and swallowed, so the caller cannot
            // tell whether the native side acted.
            FeatureFlagHelperMethods method = FeatureFlagHelperMethods.useCEBFeatureFlags;
            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_useCEBFeatureFlags>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return;
                }

                // Any effect of this call on later queries happens inside the native library.
                // Nothing in this class changes as a result.
                function();
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return;
        }
        
        /// <summary>
        /// checks whether the feature flag for isAutoUpdateV2Enabled is enabled
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>true if auto-update V2 is enabled</returns>
        public static Boolean isAutoUpdateV2Enabled(Boolean isProcessImpersonationNeeded = false)
        {
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.isAutoUpdateV2Enabled;
            // Auto-update V2 is reported as off whenever the native answer cannot be obtained.
            Boolean retVal = false;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_isAutoUpdateV2Enabled>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }
                    
                retVal = function(isProcessImpersonationNeeded);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

        /// <summary>
        /// Get the enablement status of AotLogCollection
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
        /// <returns>enablement status of AotLogCollection</returns> 
        public static Boolean isAotLogCollectionEnabled(Boolean isProcessImpersonationNeeded = false, IntPtr hSessionToken = default)
        {
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.isAotLogCollectionEnabled;
            // Log collection is reported as off whenever the native answer cannot be obtained.
            Boolean retVal = false;

            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_isAotLogCollectionEnabled>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                retVal = function(isProcessImpersonationNeeded, hSessionToken);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }
        
        /// <summary>
         /// Checks whether a feature flag is enabled
         /// </summary>
         /// <param name="flagName">Name of the feature flag</param>
        /// <param name="bIsProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
         /// <returns>True if the feature flag is enabled, otherwise False</returns>
        public static Boolean IsFeatureFlagEnabled(String flagName, Boolean bIsProcessImpersonationNeeded = false, IntPtr hSessionToken = default) {

            // Unlike isFeatureEnabled, this query has no "found" output. A missing flag and a
            // disabled flag both come back as false.
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.IsFeatureFlagEnabled;
            Boolean retVal = false;
            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_IsFeatureFlagEnabled>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                // The flag name is passed directly as a wide string, without a StringBuilder. The
                // boolean argument is marshalled as a 4-byte BOOL by default.
                retVal = function(flagName, bIsProcessImpersonationNeeded, hSessionToken);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }
        
        /// <summary>
        /// The native signature must match this declaration: StdCall, a UTF-16 name, a 4-byte BOOL,
        /// a handle, and a BOOL return value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate bool Delegate_IsFeatureFlagEnabled([In, MarshalAs(UnmanagedType.LPWStr)] String flagName, Boolean bIsProcessImpersonationNeeded, IntPtr hSessionToken);

        
        /// <summary>
        /// Reads a uint32 Feature Flag value
        /// </summary>
        /// <param name="flagName">Name of the feature flag</param>
        /// <param name="bIsProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
        /// <returns>The DWORD value of the feature flag, or 0 if it does not exist</returns>
        public static uint GetFeatureFlagDword(String flagName, Boolean bIsProcessImpersonationNeeded = false, IntPtr hSessionToken = default) {

            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.GetFeatureFlagDword;
            // An absent flag, an unusable library and a thrown exception all return 0, so 0 cannot
            // tell "missing" apart from "set to zero".
            uint retVal = 0;
            
            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_GetFeatureFlagDword>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                retVal = function(flagName, bIsProcessImpersonationNeeded, hSessionToken);

                return retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }
        /// <summary>
        /// Returns an unsigned 32-bit value, so values of 0x80000000 and above come through intact
        /// rather than negative.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate uint Delegate_GetFeatureFlagDword([In, MarshalAs(UnmanagedType.LPWStr)] String flagName, Boolean bIsProcessImpersonationNeeded, IntPtr hSessionToken);

        /// <summary>
        /// Gets a REG_SZ Feature Flag value
        /// </summary>
        /// <param name="flagName">Name of the feature flag</param>
        /// <param name="bufferSize">Buffer size for the output value</param>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
        /// <returns>The string value of the feature flag, or an empty string if it does not exist</returns>
        public static String GetFeatureFlagString(String flagName, Int32 bufferSize = 260, Boolean isProcessImpersonationNeeded = false, IntPtr hSessionToken = default)
        {
            // Reads a string flag into a buffer of bufferSize characters, 260 by default. An empty
            // string comes back when the native call returns a non-zero status, when the library
            // is unusable, or when the call throws.
            FeatureFlagHelper.FeatureFlagHelperMethods method =  FeatureFlagHelper.FeatureFlagHelperMethods.GetFeatureFlagString;
            String retVal = string.Empty;
            
            try
            {
                if (!_isInitialized)
                {
                    Trace.TraceError("FeatureFlagHelper is not initialized.");
                    return retVal;
                }

                if (!_functions.TryGetValue(method, out var funcPtr))
                {
                    Trace.TraceError($"Function pointer for {method} was not found.");
                    return retVal;
                }

                var function = Marshal.GetDelegateForFunctionPointer<FeatureFlagHelper.Delegate_GetFeatureFlagString>(funcPtr);

                if (function == null)
                {
                    Trace.TraceError($"Failed to get delegate for {method}.");
                    return retVal;
                }

                // The capacity and the size passed to the native side are the same character
                // count, so the native side cannot be told it has more room than was allocated.
                StringBuilder sb = new StringBuilder(bufferSize);
                // A zero return means success. Any non-zero status discards the buffer, even if
                // the native side wrote partial text into it.
                return (function(flagName, sb, bufferSize, isProcessImpersonationNeeded, hSessionToken) == 0) ? sb.ToString() : retVal;
            }
            catch (Exception ex)
            {
                Trace.TraceError($"Exception while trying to execute function {method}: {ex}");
            }

            return retVal;
        }

        /// <summary>
        /// The value buffer is marshalled as an in/out wide-string buffer, and the native side
        /// writes into it up to bufferSize characters.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate Int32 Delegate_GetFeatureFlagString([In, MarshalAs(UnmanagedType.LPWStr)] String flagName,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, Int32 bufferSize, Boolean isProcessImpersonationNeeded, IntPtr hSessionToken);

        

        /// <summary>
        /// Signature shared by the parameterless boolean feature flag checks
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate Boolean StandardDelegate();
        
        /// <summary>
        /// checks whether the feature flag for isSentryCrashReportingEnabled is enabled
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate Boolean Delegate_isSentryCrashReportingEnabled([In, MarshalAs(UnmanagedType.Bool)]Boolean isProcessImpersonationNeeded);

        /// <summary>
        /// Checks whether the feature flag is enabled
        /// </summary>
        /// <param name="strFlagKey">name of the feature flag key</param>
        /// <param name="FeatureFlagStatus">returns whether the flag was found or not</param>
        /// <returns>True if the Feature Flag is enabled, otherwise False</returns> 
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate Boolean Delegate_isFeatureEnabled([In, MarshalAs(UnmanagedType.LPWStr)] StringBuilder strFlagKey, ref FeatureFlagHelper.FEATURE_FLAG_STATUS FeatureFlagStatus);

        /// <summary>
        /// Gets the string value of the feature flag
        /// </summary>
        /// <param name="strFlagKey">name of the feature flag key</param>
        /// <param name="strFlagVal">receives the flag value</param>
        /// <param name="FlagValSize">size of the flag value</param>
        /// <returns>whether the flag was found or not</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate FeatureFlagHelper.FEATURE_FLAG_STATUS Delegate_getFeatureFlagStringValue([In, MarshalAs(UnmanagedType.LPWStr)] StringBuilder strFlagKey, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder strFlagVal, Int32 FlagValSize);

        /// <summary>
        /// Gets the dword value of the feature flag
        /// </summary>
        /// <param name="strFlagKey">name of the feature flag key</param>
        /// <param name="FeatureFlagStatus">returns whether the flag was found or not</param>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
        /// <returns>dwFlagValue as int</returns> 
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        delegate Int32 Delegate_getFeatureFlagDwordValue([In, MarshalAs(UnmanagedType.LPWStr)] StringBuilder strFlagKey, ref FeatureFlagHelper.FEATURE_FLAG_STATUS FeatureFlagStatus, [In, MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded, IntPtr hSessionToken);

        /// <summary>
        /// if SR Client is managed as WS Uplift Plugin or WSUP itself is enabled
        /// 0 Updater will act as CWA is installed
        /// 1 For WSUP as first time update
        /// 2 SR Client is managed a WS Uplift Plugin
        /// 3 WSUP itself is to be updated
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>int wsupconfigchannel</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Int32 Delegate_GetUpdaterChannelingConfig([In, MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded);
        
        /// <summary>
        /// getters whether silent autoupdate is enabled
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>Boolean isSilentAutoUpdateEnabled</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Boolean Delegate_isSilentAutoUpdateEnabled([In, MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded);
        
        /// <summary>
        /// Gets the feature flag status of each plugin
        /// </summary>
        /// <param name="pluginCount">number of plugin Ids</param>
        /// <param name="pluginIds">List of plugin ids</param>
        /// <param name="pluginStatus">returns the Plugin status based on its Id</param>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void Delegate_getPluginsFeatureFlagStatusForCsharp([In] int pluginCount, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] String[] pluginIds, [Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Bool)] Boolean[] pluginStatus, [In, MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded);

        /// <summary>
        /// Gets the update channel selected by the feature flag service.
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns> update channel as int </returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate int Delegate_GetSelectedUpdaterChannelFromLD([In, MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded);

        /// <summary>
        /// Call the helper function for FF wrapper to load the CEB specific feature flags for Obrotro Workspace application.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void Delegate_useCEBFeatureFlags();

        /// <summary>
        /// checks whether the feature flag for isAutoUpdateV2Enabled is enabled
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <returns>true if auto-update V2 is enabled</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate Boolean Delegate_isAutoUpdateV2Enabled([In, MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded);

        /// <summary>
        /// Get the enablement status of AotLogCollection
        /// </summary>
        /// <param name="isProcessImpersonationNeeded">whether process impersonation is needed</param>
        /// <param name="hSessionToken">session token handle</param>
        /// <returns>enablement status of AotLogCollection</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate Boolean Delegate_isAotLogCollectionEnabled([MarshalAs(UnmanagedType.Bool)] Boolean isProcessImpersonationNeeded, IntPtr hSessionToken);

    }
}
