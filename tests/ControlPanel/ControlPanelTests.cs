/*
 * Exercises the preferences panel through PanelSession. Each test seeds values with Seed, whose
 * first argument picks one of two stores, opens the form, changes controls found by name, and
 * checks what Part reads back from the same store and what HostLog recorded. Panes are switched by
 * the names of their menu controls. Message boxes and context menus are handled by
 * PanelSession.Answer and PanelSession.FromMenu around the action that opens them. Tests that set
 * registry keys the panel reads remove them in finally. The auth manager test sits in its own
 * class in the AuthManager collection, so it runs apart from AuthManagerTests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Obrotro.Tests.ControlPanelPart
{
    public class ControlPanelTests
    {
        /// <summary>
        /// Two plugin GUIDs used as inventory key names. Viewer is seeded with a name, version,
        /// status and menu, while Sync has only a name and a start command.
        /// </summary>
        const string Viewer = "{11111111-2222-3333-4444-555555555555}", Sync = "{66666666-7777-8888-9999-000000000000}";

        [Fact]
        public void OpensOnTheNamedPaneAndSwitchesThroughEveryPane()
        {
            using (PanelSession s = new PanelSession())
            {
                // Opening on a named pane makes it current. The loop then visits each other pane
                // and checks a control's text, that the pane's menu control has the Tag selected,
                // and that OK, Cancel and Apply stay visible.
                s.Open("menu:PluginPane.pane");
                Assert.True(s.Pane.Controls.ContainsKey("pluginList"));
                Assert.Equal("Obrotro Receiver Preferences", s.Form.Text);

                string[][] panes =
                {
                    new[] { "menu:General.pane", "prefchange", "Secure connections" },
                    new[] { "menu:NetworkPane.pane", "networkSettings", "Network Settings" },
                    new[] { "menu:UIPane.pane", "uiprefs", "User Interface" },
                    new[] { "menu:Help.pane", "help", "Online help" },
                    new[] { "menu:About.pane", "receiver", "Obrotro Receiver" },
                };
                foreach (string[] pane in panes)
                {
                    s.Switch(pane[0]);
                    Assert.Equal(pane[2], s.Pane.Controls[pane[1]].Text);
                    Assert.Equal("selected", s.Form.Controls.OfType<Control>().First(c => c.Name == pane[0]).Tag);
                    Assert.True(s.Button("btOk").Visible && s.Button("btCancel").Visible && s.Button("btApply").Visible);
                }
            }
        }

        [Fact]
        public void GeneralChoicesAreWrittenOnceByOkAndTheHelpLinkOpens()
        {
            using (PanelSession s = new PanelSession())
            {
                s.Seed(true, "AutoSecureConnection=true", "AutoUpdatesEnabled=true", "AutoUpdate=false");
                s.Open();
                Assert.Equal(2, s.Pane.Controls.OfType<Label>().Count(l => l.BorderStyle == BorderStyle.Fixed3D));
                // The help link opens its address through xdg-open. Until is used because the log
                // line may arrive after Click returns.
                s.Click("generalhelplink");
                PanelSession.Until(() => s.HostLog().Contains("xdg-open https://help.obrotro.example/en/receiver/general-preferences"));

                ((RadioButton)s.Find("rbRequestConnect")).Checked = true;
                ((RadioButton)s.Find("rbNoUpdates")).Checked = true;
                // Changing the radio buttons enables Apply. OK then writes both choices as false,
                // disposes the form and logs SetIconVisibility exactly once, so OK applies only
                // once.
                Assert.True(s.Button("btApply").Enabled);
                s.Click("btOk");

                Assert.True(s.Form.IsDisposed);
                Assert.Contains("AutoSecureConnection=false", s.Part(true));
                Assert.Contains("AutoUpdatesEnabled=false", s.Part(true));
                Assert.Single(s.HostLog().Split('\n').Where(l => l.Contains("SetIconVisibility")));
            }
        }

        [Fact]
        public void UpdateChoicesAreGreyedWithoutBroadcasterOrUpdatesUI()
        {
            // Three seeds: running without a broadcaster, the updates UI disabled, and nothing.
            // Only the empty seed leaves the update group and updchange enabled.
            foreach (string[] seed in new[] { new[] { "RunningWithoutBroadcaster=true" }, new[] { "Inventory\\EnabledUpdatesUI=false" }, new string[0] })
            {
                using (PanelSession s = new PanelSession())
                {
                    s.Seed(true, seed);
                    s.Open();
                    Assert.Equal(seed.Length == 0, s.Find("groupBox2").Enabled);
                    Assert.Equal(seed.Length == 0, s.Find("updchange").Enabled);
                }
            }
        }

        [Fact]
        public void GatewayLocationAndProxyAreWrittenAndBadValuesAreRefused()
        {
            using (PanelSession s = new PanelSession())
            {
                // VPN flags go in the first store, locations and proxy in the second. The combo
                // lists (Default) and then each location in seed order, and the proxy box shows
                // the seeded host.
                s.Seed(true, "VPNInstalled=true", "VPNIsFB=true");
                s.Seed(false, "Inventory\\VPNLocations\\Head Office\\Address=https://gw-head.example.com",
                    "Inventory\\VPNLocations\\Branch\\Address=https://gw-branch.example.com",
                    "Inventory\\VPNLocations\\Regional Office\\Address=https://gw-regional.example.com", "Inventory\\VPNLocations\\Regional Office\\DefaultLocation=true",
                    "Inventory\\ProxyEnabled=true", "Inventory\\ProxyOverrideDefault=true",
                    "Inventory\\ProxyAddress=proxy.example.com", "Inventory\\ProxyPort=8080");
                s.Open("menu:NetworkPane.pane");
                ComboBox gateways = (ComboBox)s.Find("comboAG");
                Assert.Equal(new[] { "(Default)", "Head Office", "Branch", "Regional Office" }, gateways.Items.Cast<string>());
                Assert.Equal("proxy.example.com", s.Find("tbProxy").Text);

                // Index 2 is Branch. Apply writes VPNTemplateSelected, Branch's address and the
                // new port, then disables Apply until the next change.
                gateways.SelectedIndex = 2;
                s.Find("tbProxyPort").Text = "3128";
                s.Click("btApply");
                Assert.Contains("Inventory\\VPNTemplateSelected=true", s.Part(false));
                Assert.Contains("Inventory\\VPNAddress=https://gw-branch.example.com", s.Part(false));
                Assert.Contains("Inventory\\ProxyPort=3128", s.Part(false));
                Assert.False(s.Button("btApply").Enabled);

                // (Default) takes the default location, whose name is longer than the one before it
                gateways.SelectedIndex = 0;
                // The address written is the one seeded with DefaultLocation true, not the first
                // location listed.
                s.Click("btApply");
                Assert.Contains("Inventory\\VPNAddress=https://gw-regional.example.com", s.Part(false));

                TextBox port = (TextBox)s.Find("tbProxyPort");
                // 70000 is above 65535, so raising OnValidating directly shows the range message
                // and sets Cancel, which in WinForms keeps focus in the box.
                port.Text = "70000";
                System.ComponentModel.CancelEventArgs check = new System.ComponentModel.CancelEventArgs();
                Assert.Equal("The port must be a number from 0 to 65535.", PanelSession.Answer(DialogResult.OK, () => PanelSession.Raise(port, "OnValidating", check)));
                Assert.True(check.Cancel);

                port.Text = "8080";
                s.Find("tbProxy").Text = "bad host!";
                string refused = PanelSession.Answer(DialogResult.OK, () => s.Click("btOk"));
                Assert.StartsWith("The proxy server address is not valid.", refused);
                Assert.False(s.Form.IsDisposed);
                Assert.True(s.Button("btApply").Enabled);
                Assert.Contains("Inventory\\ProxyAddress=http://proxy.example.com", s.Part(false));
            }
        }

        [Fact]
        public void GatewaysOfEveryStoreAreListedAndTheChoiceSaved()
        {
            using (PanelSession s = new PanelSession())
            {
                // Gateways are nested under each store key. The combo lists their key names after
                // (Default) in seed order, not their Name values, and UserSelectedGatewayName
                // selects the matching entry at index 2.
                s.Seed(true, "SR\\Store\\S1\\Gateways\\gw\\Name=gw", "SR\\Store\\S1\\Gateways\\gateway-long-name\\Name=x",
                    "SR\\Store\\Store-Two\\Gateways\\third-gateway\\Name=x", "SR\\UserSelectedGatewayName=gateway-long-name");
                s.Open("menu:NetworkPane.pane");
                ComboBox gateways = (ComboBox)s.Find("comboAG");
                Assert.Equal(new[] { "(Default)", "gw", "gateway-long-name", "third-gateway" }, gateways.Items.Cast<string>());
                Assert.Equal(2, gateways.SelectedIndex);
                gateways.SelectedIndex = 3;
                s.Click("btApply");
                Assert.Contains("SR\\UserSelectedGatewayName=third-gateway", s.Part(true));
            }
        }

        [Fact]
        public void InterfaceChoicesAndReconnectModeAreWrittenAndSelfServiceRefreshed()
        {
            using (PanelSession s = new PanelSession())
            using (RegistryKey dazzle = Registry.CurrentUser.CreateSubKey(@"Software\Obrotro\Dazzle"))
            {
                try
                {
                    dazzle.SetValue("Version", "3.0.0.0");
                    dazzle.SetValue("InstallDir", Path.Combine(PanelSession.Root, "stubs", "SelfService") + "/");
                    s.Open("menu:UIPane.pane");
                    Assert.False(((CheckBox)s.Find("cbWindowsLogon")).Checked);
                    Assert.True(((CheckBox)s.Find("cbStartRefresh")).Checked);

                    ((CheckBox)s.Find("cbAdvancedControls")).Checked = true;
                    ((CheckBox)s.Find("cbShowIcon")).Checked = false;
                    ((CheckBox)s.Find("cbWindowsLogon")).Checked = true;
                    // Apply writes the two checkbox choices to the first store and
                    // WSCReconnectModeUser 11 to the registry. It also logs SetIconVisibility 0
                    // and a -refreshConfig run.
                    s.Click("btApply");
                    Assert.Contains("EnableAdvancedControls=true", s.Part(true));
                    Assert.Contains("ShowIcon=false", s.Part(true));
                    Assert.Equal("11", Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Dazzle").GetValue("WSCReconnectModeUser"));
                    PanelSession.Until(() => s.HostLog().Contains("SetIconVisibility 0") && s.HostLog().Contains("SelfService.exe -refreshConfig"));
                }
                finally
                {
                    // Removes the whole Dazzle key, including the values the panel wrote into it
                    // during the test.
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Obrotro\Dazzle");
                }
            }
        }

        [Fact]
        public void ReconnectOptionsNeedANewEnoughSelfService()
        {
            using (PanelSession s = new PanelSession())
            using (RegistryKey dazzle = Registry.CurrentUser.CreateSubKey(@"Software\Obrotro\Dazzle"))
            {
                try
                {
                    // With this older version the Windows logon option is not created at all, so a
                    // search over the whole form finds nothing.
                    dazzle.SetValue("Version", "2.1.0.32645");
                    s.Open("menu:UIPane.pane");
                    Assert.Empty(s.Form.Controls.Find("cbWindowsLogon", true));
                }
                finally
                {
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Obrotro\Dazzle");
                }
            }
        }

        [Fact]
        public void PluginsShowTheirStatusAndTheirMenuOrStart()
        {
            using (PanelSession s = new PanelSession())
            {
                // The menu value holds push and pop lines separated by literal backslash-n
                // sequences. An item with state=disabled is listed with (disabled) added to its
                // text.
                s.Seed(true, "Inventory\\" + Viewer + "\\Name=Desktop Viewer", "Inventory\\" + Viewer + "\\Version=1.2",
                    "Inventory\\" + Viewer + "\\StatusCode=32", "Inventory\\" + Viewer + "\\StatusSubCode=2",
                    "Inventory\\" + Viewer + "\\Menu=push id=1 \"Open Desktop\"\\npop\\npush id=2 state=disabled \"Disconnect\"\\npop",
                    "Inventory\\" + Sync + "\\Name=File Sync");
                s.Seed(false, "Inventory\\" + Sync + "\\StartCommand=/usr/bin/filesync");
                // the status thread must leave the grid to the UI thread
                Control.CheckForIllegalCrossThreadCalls = true;
                s.Open("menu:PluginPane.pane");
                DataGridView grid = (DataGridView)s.Find("pluginList");
                // Rows are expected in this order, with Viewer's version in brackets. The status
                // texts arrive later from the status thread, hence the wait.
                Assert.Equal(new[] { "File Sync", "Desktop Viewer (1.2)" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                PanelSession.Until(() => "Running, sessions active".Equals(grid.Rows[1].Cells[1].Value) && "Status not available".Equals(grid.Rows[0].Cells[1].Value));

                MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0);
                // A right click on row 1 opens Viewer's menu, and FromMenu picks Open Desktop. The
                // host log shows the menu request and Viewer's item 1 selected, taken from its
                // id=1.
                string[] menu = PanelSession.FromMenu("Open Desktop", () => PanelSession.Raise(grid, "OnCellMouseClick", new DataGridViewCellMouseEventArgs(0, 1, 5, 5, right)));
                Assert.Equal(new[] { "Open Desktop", "Disconnect (disabled)" }, menu);
                Assert.Contains("ClientMenusRequested " + Viewer, s.HostLog());
                Assert.Contains("IconItemSelected " + Viewer + "+1", s.HostLog());

                grid.CurrentCell = grid.Rows[1].Cells[0];
                // Shift+F10 on key-up and the Apps key sent through WndProc open the same two-item
                // menu for the current row. Null picks no item.
                Assert.Equal(2, PanelSession.FromMenu(null, () => PanelSession.Raise(grid, "OnKeyUp", new KeyEventArgs(Keys.F10 | Keys.Shift))).Length);
                Message apps = Message.Create(grid.Handle, 0x0101, (IntPtr)(int)Keys.Apps, IntPtr.Zero);
                Assert.Equal(2, PanelSession.FromMenu(null, () => PanelSession.Raise(grid, "WndProc", apps)).Length);

                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Row 0, the plugin with a start command and no menu, offers only Start, opened
                // here with Space. Choosing it logs StartPlugin and sets the plugin's status code
                // in the first store.
                Assert.Equal(new[] { "Start" }, PanelSession.FromMenu("Start", () => PanelSession.Raise(grid, "OnKeyUp", new KeyEventArgs(Keys.Space))));
                Assert.Contains("StartPlugin " + Sync, s.HostLog());
                Assert.Contains("Inventory\\" + Sync + "\\StatusCode=32", s.Part(true));
            }
        }

        [Fact]
        public void LastUpdateCheckFollowsTheErrorLogAndTheLinksWork()
        {
            using (PanelSession s = new PanelSession())
            using (RegistryKey client = Registry.LocalMachine.CreateSubKey(@"Software\Obrotro\Install\ICA Client"))
            {
                try
                {
                    // InstallFolder names the folder whose concentr.exe is expected to log its
                    // start. With one active session seeded, the ConnectionCenter link is expected
                    // to be enabled.
                    client.SetValue("InstallFolder", Path.Combine(PanelSession.Root, "stubs", "ConnectionCenter") + "/");
                    s.Seed(true, "ConnectionCenter\\ActiveSessions=1");
                    string log = Path.Combine(s.Store, "Obrotro", "Receiver", "ErrorLog.xml");
                    Directory.CreateDirectory(Path.GetDirectoryName(log));
                    // With one entry whose Flags is 0, the label shows that entry's TimeStamp as
                    // the last successful check.
                    File.WriteAllText(log, "<ErrorLog><Error Id=\"2\" Code=\"4358\" Flags=\"0\"><Text>Done.</Text><TimeStamp>2026-01-02 09:00</TimeStamp></Error></ErrorLog>");
                    s.Open("menu:PluginPane.pane");
                    Assert.Equal("Last successful update check: 2026-01-02 09:00", s.Find("lastSuccessfulUpdateCheck").Text);

                    s.Click("CheckForUpdates");
                    Assert.Contains("RequestCheckForUpdates", s.HostLog());
                    Assert.True(s.Find("ConnectionCenter").Enabled);
                    s.Click("ConnectionCenter");
                    PanelSession.Until(() => s.HostLog().Contains("concentr.exe"));

                    // The file is rewritten while the panel is open, with a Flags 2 entry first.
                    // The wait lasts until an errorTitle control is added, after which the entry's
                    // Text is shown as the last error.
                    File.WriteAllText(log, "<ErrorLog><Error Id=\"3\" Code=\"4352\" Flags=\"2\"><Text>No server.</Text><TimeStamp>2026-01-03 10:00</TimeStamp><Message>Try again.</Message></Error>" +
                        "<Error Id=\"2\" Code=\"4358\" Flags=\"0\"><Text>Done.</Text><TimeStamp>2026-01-02 09:00</TimeStamp></Error></ErrorLog>");
                    PanelSession.Until(() => s.Form.Controls.Find("errorTitle", true).Length > 0);
                    Assert.Equal("The last update check failed:", s.Find("errorTitle").Text);
                    Assert.Equal("No server.", s.Find("lastError").Text);
                }
                finally
                {
                    // Removes the client key even if an assertion failed.
                    Registry.LocalMachine.DeleteSubKeyTree(@"Software\Obrotro\Install\ICA Client");
                }
            }
        }

        [Fact]
        public void APaneDllInTheProgramsFolderAddsItsPaneAndOneInTheCurrentFolderNone()
        {
            // The current folder is process-wide and is changed below, so it is saved here and
            // restored in finally together with removing the copied DLL.
            string folder = Environment.CurrentDirectory;
            string pane = Path.Combine(PanelSession.Root, "examples", "ExamplePane", "bin", PanelSession.Bin.Parent.Name, "net48", "ExamplePane.dll");
            using (PanelSession s = new PanelSession())
            {
                try
                {
                    // One copy goes beside the programs and one into the current folder; only the
                    // first adds a menu entry. That entry is named menu: plus the file name, and
                    // its pane opens through clickLabel on the control SetActiveMenu returns.
                    File.Copy(pane, Path.Combine(PanelSession.Bin.FullName, "ExamplePane.dll"), true);
                    File.Copy(pane, Path.Combine(s.Store, "CurrentFolderPane.dll"));
                    Environment.CurrentDirectory = s.Store;
                    s.Open();
                    Assert.False(s.Form.Controls.ContainsKey("menu:CurrentFolderPane.dll"));
                    Assert.Equal("E&xample", s.Form.Controls["menu:ExamplePane.dll"].Text);
                    s.Form.clickLabel(s.Form.SetActiveMenu("menu:ExamplePane.dll"), null);
                    Assert.Equal("Example pane", s.Pane.Controls["exampleTitle"].Text);
                }
                finally
                {
                    Environment.CurrentDirectory = folder;
                    File.Delete(Path.Combine(PanelSession.Bin.FullName, "ExamplePane.dll"));
                }
            }
        }

        [Fact]
        public void HelpAndAboutShowTheStoreValuesAndOpenTheirLinks()
        {
            using (PanelSession s = new PanelSession())
            {
                // The help values go in the second store. With no phone number the label reads not
                // set up, and supportgtaaddr, left unset, is disabled.
                s.Seed(false, "Inventory\\SupportEmailAddr=help@example.com", "Inventory\\SupportWebSite=www.example.com/support",
                    "Inventory\\UserGuide=https://help.example.com/en/guide", "Inventory\\LastWorkloadName=Head Office Apps",
                    "MerchServerAddress=https://apps.example.com/store/config.xml");
                s.Seed(true, "ConnectivityStatusMessage=Connected");
                s.Open("menu:Help.pane");
                Assert.Equal("not set up", s.Find("supportphonenumber").Text);
                Assert.False(s.Find("supportgtaaddr").Enabled);
                s.Click("helplink");
                s.Click("supportemaillink");
                s.Click("supportwebsitelink");
                PanelSession.Until(() => s.HostLog().Contains("xdg-open https://help.example.com/en/guide") && s.HostLog().Contains("xdg-open mailto: help@example.com")
                    && s.HostLog().Contains("xdg-open http://www.example.com/support"));
                Assert.Single(s.HostLog().Split('\n'), line => line.EndsWith(" xdg-open mailto: help@example.com"));

                s.Switch("menu:About.pane");
                // About shows the host taken from the full config URL, followed by the
                // connectivity message in brackets, and the last workload name.
                Assert.Equal("Merchandising server: apps.example.com (connected)", s.Pane.Controls["merchserver"].Text);
                Assert.Equal("Delivery: Head Office Apps", s.Pane.Controls["deliveryname"].Text);
                s.Click("copyrightlink");
                PanelSession.Until(() => s.HostLog().Contains("xdg-open https://help.obrotro.example/en/receiver/legal-notices"));
            }
        }

        [Fact]
        public void StagedEditsSurvivePaneSwitchesUntilCancelOrEnter()
        {
            using (PanelSession s = new PanelSession())
            {
                // A choice staged on General survives switching away and back and keeps Apply
                // enabled. OK and Cancel are the form's accept and cancel buttons, so Enter and
                // Escape reach them.
                s.Seed(true, "AutoSecureConnection=true");
                s.Open();
                ((RadioButton)s.Find("rbRequestConnect")).Checked = true;
                s.Switch("menu:UIPane.pane");
                s.Switch("menu:General.pane");
                Assert.True(((RadioButton)s.Find("rbRequestConnect")).Checked);
                Assert.True(s.Button("btApply").Enabled);
                Assert.Same(s.Button("btOk"), s.Form.AcceptButton);
                Assert.Same(s.Button("btCancel"), s.Form.CancelButton);

                // Escape through ProcessDialogKey closes the form without writing, so the stored
                // value stays true and the last host log line is ReceiverUnregister.
                PanelSession.Raise(s.Form, "ProcessDialogKey", Keys.Escape);
                Assert.True(s.Form.IsDisposed);
                Assert.Contains("AutoSecureConnection=true", s.Part(true));
                Assert.EndsWith("ReceiverUnregister\n", s.HostLog());

                // Reopening shows the staged choice again although it was never written. Enter
                // then writes it, as OK would.
                s.Open();
                Assert.True(((RadioButton)s.Find("rbRequestConnect")).Checked);
                PanelSession.Raise(s.Form, "ProcessDialogKey", Keys.Enter);
                Assert.True(s.Form.IsDisposed);
                Assert.Contains("AutoSecureConnection=false", s.Part(true));
            }
        }

        [Fact]
        public void ASecondStartLeavesTheFirstAlone()
        {
            using (PanelSession s = new PanelSession())
            {
                // The same single-instance check for the panel. The second process starts once the
                // first has logged ReceiverRegister, must exit within 20 seconds, and leaves the
                // first running and registered once.
                string exe = Path.Combine(PanelSession.Root, "ControlPanel", "bin", PanelSession.Bin.Parent.Name, "net48", "ControlPanel.exe");
                using (Process first = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
                {
                    try
                    {
                        PanelSession.Until(() => s.HostLog().Contains("ReceiverRegister"));
                        using (Process second = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
                        {
                            Assert.True(second.WaitForExit(20000));
                        }
                        Assert.False(first.HasExited);
                        Assert.Single(s.HostLog().Split('\n').Where(l => l.EndsWith("ReceiverRegister")));
                    }
                    finally
                    {
                        // Runs whatever the assertions did, so no panel process outlives the test.
                        first.Kill();
                        first.WaitForExit();
                    }
                }
            }
        }
    }

    /// <summary>The auth manager is process-wide: this test initialises and uninitialises it.</summary>
    [Collection("AuthManager")]
    public class ClearPasswordsTests
    {
        [Fact]
        public void ClearPasswordsAsksFirstAndClearsTheSavedCredentials()
        {
            using (PanelSession s = new PanelSession())
            {
                string credentials = Path.Combine(s.Store, "credentials.txt");
                // Points the auth manager at the session store, so credentials.txt there is the
                // file the button clears.
                Environment.SetEnvironmentVariable("OBROTRO_AUTHMANAGER_STORE", s.Store);
                File.WriteAllText(credentials, "store.example.com:alice:secret\n");
                s.Open("menu:UIPane.pane");
                Assert.True(s.Find("clearpasswords").Enabled);

                // Answering No leaves the file as it was. Answering Yes empties it but does not
                // delete it.
                string question = PanelSession.Answer(DialogResult.No, () => s.Click("clearpasswords"));
                Assert.StartsWith("All the passwords saved for your accounts will be cleared.", question);
                Assert.Equal("store.example.com:alice:secret\n", File.ReadAllText(credentials));

                PanelSession.Answer(DialogResult.Yes, () => s.Click("clearpasswords"));
                Assert.Equal("", File.ReadAllText(credentials));

                // the panel let its connection go, so no call back reaches what is collected
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // A status report after collection must reach no collected handler; the test
                // expects this call to return without error.
                ObrotroAuthManagerSDK.AuthManagerSDK.ReportWindowStatus(1, 42);
            }
        }
    }
}
