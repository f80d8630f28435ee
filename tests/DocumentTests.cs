/*
 * These tests check how the add-in follows Word's documents. The Campaign Info item is enabled
 * only while logged in and only for the document that carries a CampaignSID. A saved ocCommandID
 * document variable makes opening that file bring up the login once. Closing the last document
 * removes the day's log file.
 */
using System;
using System.IO;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace LorriLia.WordAddIn.Tests
{
    public class DocumentTests : ServiceTest
    {
        [Fact]
        public void CampaignInfoFollowsTheActiveDocumentWhileLoggedIn()
        {
            // The letter is the document AddInTest opened, and the sid set next belongs to it
            // while it is active.
            Word.Document letter = Word.ActiveDocument;
            Connect.Wia.CampaignSID = "501";
            NewDocument("Other");
            letter.Activate();
            // Even with the letter active again, the item stays disabled before login.
            Assert.False(Connect.Menu.CampaignInfoEnabled);

            LogIn(Service.Url);
            NewDocument("Another");
            Assert.False(Connect.Menu.CampaignInfoEnabled);

            letter.Activate();
            // Going back to the letter enables the item again, so the sid travels with the
            // document and not with the session.
            Assert.True(Connect.Menu.CampaignInfoEnabled);
        }

        [Fact]
        public void DocumentWithTheNewCampaignCommandBringsUpTheLoginOnce()
        {
            object path = Path.Combine(InstallDir, "NewCampaign.doc");
            Word.Document command = NewDocument("Hello");
            // Stored as a document variable, so the value is saved with the file and seen when the
            // file is opened.
            object newCampaign = "1";
            command.Variables.Add("ocCommandID", ref newCampaign);
            command.SaveAs(ref path, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing,
                ref Missing, ref Missing, ref Missing, ref Missing);
            // The document is closed so that Open loads it from disk as a new document.
            command.Close(ref Missing, ref Missing, ref Missing);
            // Only one login answer is queued, and Done after Open shows that it was used.
            // CommandID returns to None afterwards.
            AnswerLogIn(Service.Url);

            Word.Documents.Open(ref path, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing,
                ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing);

            Assert.True(Dialogs.Done);
            Assert.Equal(LoginState.LoggedIn, Connect.Menu.LoginState);
            Assert.Equal(AddInCommand.None, Connect.Wia.CommandID);
        }

        [Fact]
        public void ClosingTheLastDocumentClosesAndDeletesTheLog()
        {
            // The log is named after today's date and already exists because the constructor
            // opened a document.
            string log = Path.Combine(InstallDir, "Log", DateTime.Now.ToString("yyyyMMdd") + ".log");
            Assert.True(File.Exists(log));

            Word.ActiveDocument.Close(ref Missing, ref Missing, ref Missing);

            Assert.False(File.Exists(log));
        }
    }
}
