/*
 * Starts the add-in as Word would and checks its menu, its login state and its log file, then
 * starts it a second time to check that the menu is replaced and that the login dialog is
 * prefilled from the saved defaults.
 */
using System;
using System.IO;
using Extensibility;
using System.Linq;
using System.Windows.Forms;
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
            // While logged off, only the login button is enabled.
            Assert.Equal(new[] { true, false, false, false, false }, LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().Select(b => b.Enabled));
            Assert.Equal(LoginState.LoggedOff, Connect.Menu.LoginState);
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(InstallDir, "Log"), "*.log"));

            // Started again, the add-in replaces the menu left behind and prefills the login from
            // the defaults file.
            Connect.UpdateUserDefaults("http://localhost:8080/lorrilia/service/web/driver.asmx", "ann@example.com");
            Array custom = new object[0];
            // A second startup call on a fresh Connect mimics a restart while the earlier menu is
            // still present.
            new Connect().OnConnection(Word, ext_ConnectMode.ext_cm_Startup, null, ref custom);
            // One control on the menu bar means the old LorriLia menu was replaced rather than
            // duplicated.
            Assert.Equal(1, Word.CommandBars.ActiveMenuBar.Controls.Count);
            Assert.NotSame(Connect.Menu, menu);
            string prefilled = null;
            // The handler is registered before the menu item runs so it is in place when the login
            // dialog opens; it reads both fields and then cancels, which leaves the add-in logged
            // off.
            Dialogs.Then("LogInDlg", dlg =>
            {
                prefilled = Dialogs.Control<TextBox>(dlg, "tbUrl").Text + " " + Dialogs.Control<TextBox>(dlg, "tbEmailAddress").Text;
                Dialogs.Click(dlg, "btnCancel");
            });
            MenuItem("&Login to LorriLia").Execute();
            Assert.Equal("http://localhost:8080/lorrilia/service/web/driver.asmx ann@example.com", prefilled);
            Assert.Equal(LoginState.LoggedOff, Connect.Menu.LoginState);
        }
    }
}
