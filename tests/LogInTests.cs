/*
 * These tests cover logging in to the service and logging off, checking the menu's login state,
 * the enabled state and caption of its items, and the defaults saved after a successful login.
 * Each one drives the login menu item with queued dialog answers.
 */
using System.IO;
using System.Linq;
using Xunit;
using Office = Microsoft.Office.Core;

namespace LorriLia.WordAddIn.Tests
{
    public class LogInTests : ServiceTest
    {
        [Fact]
        public void WrongPasswordKeepsTheDialogThenTheMemberLogsIn()
        {
            // Both answers are queued before the menu runs. The first fails, and its error box is
            // closed with OK because the head is the second LogInDlg step, which then fills the
            // same dialog again.
            AnswerLogIn(Service.Url, "autumn");
            LogIn(Service.Url);

            Assert.Equal(new[] { "Unrecognized Email address or password!" }, Dialogs.Messages);
            Assert.True(Dialogs.Done);
            Assert.Equal(LoginState.LoggedIn, Connect.Menu.LoginState);
            // After login every item except the last is enabled.
            Assert.Equal(new[] { true, true, true, true, false }, LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().Select(b => b.Enabled));
            Assert.Equal("&Log Off", LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().First().Caption);
            // The defaults are read back from the file the add-in wrote, not from memory.
            WordAddInDefaults saved = new WordAddInDefaults(Path.Combine(InstallDir, "LorriLiaDefaults.xml"));
            Assert.Equal(Service.Url, saved.WebServicesUrl);
            Assert.Equal("ann@example.com", saved.EmailAddress);
        }

        [Fact]
        public void LogOffEndsTheSessionAndResetsTheMenu()
        {
            LogIn(Service.Url);

            MenuItem("&Log Off").Execute();

            bool loggedIn;
            // A session object still exists after logging off, but it reports that it is not
            // logged in.
            Assert.True(Connect.Oc.IsSessionExists(out loggedIn));
            Assert.False(loggedIn);
            Assert.Equal(LoginState.LoggedOff, Connect.Menu.LoginState);
            // After logging off only the first item stays enabled, and its caption returns to the
            // login text.
            Assert.Equal(new[] { true, false, false, false, false }, LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().Select(b => b.Enabled));
            Assert.Equal("&Login to LorriLia", LorriLiaMenu.Controls.Cast<Office.CommandBarButton>().First().Caption);
        }

        [Fact]
        public void UnreachableServiceClosesTheDialogLoggedOff()
        {
            // The URL is kept before the process is killed, so the login is attempted against a
            // port with nothing listening. The second Dispose from ServiceTest then only waits.
            string url = Service.Url;
            Service.Dispose();

            LogIn(url);

            // The failure gives exactly one message, and the dialog is closed without being
            // treated as unexpected.
            Assert.Single(Dialogs.Messages);
            Assert.Equal(LoginState.LoggedOff, Connect.Menu.LoginState);
            Assert.False(MenuItem("Insert Campaign Fields").Enabled);
        }
    }
}
