using System;
using System.IO;
using Extensibility;
using System.Linq;
using Xunit;
using Office = Microsoft.Office.Core;

namespace LorriLia.WordAddIn.Tests
{
    public class StartTests : AddInTest
    {
        [Fact]
        public void WordLoadsTheAddInLoggedOffWithItsMenuAndLog()
        {
            Menu menu = Connect.Menu;
            string[] captions = LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().Select(b => b.Caption).ToArray();
            Assert.Equal(new[] { "&Login to LorriLia", "Insert Campaign Fields", "Execute Mail Merge", "Save As to LorriLia", "Campaign Info" }, captions);
            Assert.Equal(new[] { true, false, false, false, false }, LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().Select(b => b.Enabled));
            Assert.Equal(LoginState.LoggedOff, Connect.Menu.LoginState);
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(InstallDir, "Log"), "*.log"));

            // Connected again, the add-in replaces the menu left behind.
            Array custom = new object[0];
            new Connect().OnConnection(Word, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            Assert.Equal(1, Word.CommandBars.ActiveMenuBar.Controls.Count);
            Assert.NotSame(Connect.Menu, menu);
        }
    }
}
