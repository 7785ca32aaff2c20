using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obrotro.Tests.ControlPanelPart
{
    public class ControlPanelTests
    {
        [Fact]
        public void OpensOnTheNamedPaneAndSwitchesThroughEveryPane()
        {
            using (PanelSession s = new PanelSession())
            {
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
    }
}
