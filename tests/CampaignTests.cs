/*
 * These tests cover the add-in's "Save As to LorriLia" and "Campaign Info" commands, end to end
 * against a service process started for each test. Each test logs in, then queues its answers with
 * Dialogs.Then in the order the forms will appear. It then executes a menu item, which blocks
 * while the modal dialogs run. Afterwards it checks the message box texts that were collected, the
 * static state on Connect, and the rows the service holds, which Campaigns reads back through a
 * client of its own. Queued steps are used strictly in order, so the order of the Then calls must
 * match the order in which the command opens its dialogs.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LorriLia.WordAddIn.Tests
{
    public class CampaignTests : ServiceTest
    {
        /// <summary>
        /// Reads rows through a fresh Service.Client, so the read has its own session and never
        /// touches the add-in's. SetOrganization narrows the GetDataSet call to orgSid. The first
        /// table's rows come back as an array so that callers can use Single or Empty on it.
        /// </summary>
        private DataRow[] Campaigns(string orgSid)
        {
            OcWebServices.LorriLiaGeneric client = Service.Client();
            client.SetOrganization(orgSid);
            return client.GetDataSet(28, -1, "", "", "", -1).Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// Returns the text of each item in lvCampaigns, in display order.
        /// </summary>
        private static string[] Listed(Form dlg)
        {
            return Dialogs.Control<ListView>(dlg, "lvCampaigns").Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        private static void Pick(Form dlg, int index)
        {
            // Selecting by index throws if the list holds fewer items.
            Dialogs.Control<ListView>(dlg, "lvCampaigns").Items[index].Selected = true;
        }

        [Fact]
        public void SaveAsStoresTheDocumentAsANewCampaignAndThenUpdatesIt()
        {
            LogIn(Service.Url);
            NewDocument("Hello «Contact_firstName»");
            // The first Save has no name, so a validation message box appears and the wizard stays
            // open. That box is closed with OK because the queue head is still a SaveAsCampaignDlg
            // step, and the second queued step then fills in the same dialog.
            Dialogs.Then("SaveAsCampaignDlg", dlg => Dialogs.Click(dlg, "btnSave"))
                   .Then("SaveAsCampaignDlg", dlg =>
                   {
                       Dialogs.Type(dlg, "tbName", "Autumn Sale");
                       Dialogs.Type(dlg, "tbDescription", "Apples");
                       Dialogs.Click(dlg, "btnSave");
                   });

            // Execute returns only after the wizard has closed, so every assertion below sees the
            // finished save.
            MenuItem("Save As to LorriLia").Execute();

            // Only the validation text appears here, which shows that the successful save opened
            // no message box.
            Assert.Equal(new[] { "Campaign name must be furnished." }, Dialogs.Messages);
            DataRow saved = Campaigns("10").Single();
            // The CampaignSID the add-in keeps must equal the sid the service gave the new row.
            Assert.Equal(new object[] { Connect.Wia.CampaignSID, "Autumn Sale", "Apples" }, new[] { saved["sid"], saved["name"], saved["description"] });
            Assert.NotEqual("", saved["attachmentSid"]);
            Assert.Equal("10", Connect.Wia.OrgSID);
            Assert.True(Word.ActiveDocument.Saved);
            Assert.True(Connect.Menu.CampaignInfoEnabled);
            // The merge field must come through the save unchanged as a field.
            Assert.Equal("Hello «Contact_firstName»", Word.ActiveDocument.Body);

            // The value is captured inside the step, because the form is gone by the time Execute
            // returns.
            string prefilled = null;
            Dialogs.Then("SaveAsCampaignDlg", dlg =>
            {
                prefilled = Dialogs.Control<TextBox>(dlg, "tbName").Text;
                Dialogs.Type(dlg, "tbDescription", "Apples and pears");
                Dialogs.Click(dlg, "btnSave");
            });
            MenuItem("Save As to LorriLia").Execute();

            Assert.Equal("Autumn Sale", prefilled);
            // Single shows that the second save updated the existing row rather than adding
            // another.
            Assert.Equal("Apples and pears", Campaigns("10").Single()["description"]);
        }

        [Fact]
        public void SavingUnderAnotherCampaignsNameOverwritesItOnceConfirmed()
        {
            LogIn(Service.Url);
            // Picking the first listed campaign of another organization leads to an overwrite
            // question, and the queued MessageBox step answers it with Yes.
            Dialogs.Then("SaveAsCampaignDlg", dlg =>
            {
                SelectOrganization(dlg, "Green Garden Club");
                Pick(dlg, 0);
                Dialogs.Click(dlg, "btnSave");
            }).Then("MessageBox", box => box.DialogResult = DialogResult.Yes);

            MenuItem("Save As to LorriLia").Execute();

            // Single fails if any other message box was shown along the way.
            Assert.Equal("Campaign \"Spring Newsletter\" already exists. Overwrite it?", Dialogs.Messages.Single());
            Assert.Equal("501", Connect.Wia.CampaignSID);
            Assert.Equal("20", Connect.Wia.OrgSID);
            // The organization still holds one row, so the campaign was overwritten, not
            // duplicated.
            Assert.Single(Campaigns("20"));
        }

        [Fact]
        public void CampaignsAreRenamedEditedAndDeletedFromTheWizard()
        {
            LogIn(Service.Url);
            string[] renamed = null, deleted = null;
            object described = null;
            // Each wizard step clicks a button that opens a modal sub-dialog. That step's action
            // stays blocked until the sub-dialog has been answered, and only then is the wizard
            // free for the next queued SaveAsCampaignDlg step.
            Dialogs.Then("SaveAsCampaignDlg", dlg =>
            {
                SelectOrganization(dlg, "Green Garden Club");
                Pick(dlg, 0);
                Dialogs.Click(dlg, "btnRename");
            }).Then("RenameCampaignDlg", dlg =>
            {
                Dialogs.Type(dlg, "tbName", "Summer Newsletter");
                Dialogs.Click(dlg, "btnUpdate");
            }).Then("SaveAsCampaignDlg", dlg =>
            {
                renamed = Listed(dlg);
                Pick(dlg, 0);
                Dialogs.Click(dlg, "btnProperties");
            }).Then("UpdateCampaignInfoDlg", dlg =>
            {
                Dialogs.Type(dlg, "tbDescription", "Garden news for summer");
                Dialogs.Click(dlg, "btnUpdate");
            }).Then("SaveAsCampaignDlg", dlg =>
            {
                // The service is read while the wizard is still open, between the edit and the
                // delete.
                described = Campaigns("20").Single()["description"];
                Pick(dlg, 0);
                Dialogs.Click(dlg, "btnDelete");
            }).Then("MessageBox", box => box.DialogResult = DialogResult.Yes)
              .Then("SaveAsCampaignDlg", dlg =>
            {
                deleted = Listed(dlg);
                Dialogs.Click(dlg, "btnCancel");
            });

            MenuItem("Save As to LorriLia").Execute();

            // Done shows that every queued step ran, the last of which cancelled the wizard.
            Assert.True(Dialogs.Done);
            Assert.Equal(new[] { "Summer Newsletter" }, renamed);
            Assert.Equal("Garden news for summer", described);
            Assert.Empty(deleted);
            Assert.Empty(Campaigns("20"));
            Assert.False(Service.Client().Delete(24, "601"));
        }

        [Fact]
        public void CampaignInfoFindsTheCampaignInAnotherOrganizationAndSwitchesBack()
        {
            LogIn(Service.Url);
            // Setting the sid directly lets Campaign Info look up a campaign without saving one
            // first.
            Connect.Wia.CampaignSID = "501";
            string shown = null;
            Dialogs.Then("CampaignInfoDlg", dlg =>
            {
                shown = Dialogs.Control<TextBox>(dlg, "tbName").Text + " / " + Dialogs.Control<TextBox>(dlg, "tbDescription").Text;
                Dialogs.Click(dlg, "btnClose");
            });

            MenuItem("Campaign Info").Execute();

            Assert.Equal("Spring Newsletter / Garden news for spring", shown);
            string orgSid;
            // After finding the campaign in another organization, the add-in is back in the
            // organization it started in.
            Assert.True(Connect.Oc.GetOrgSid(out orgSid));
            Assert.Equal("10", orgSid);

            // No organization holds this sid, so the lookup must fail with one message and still
            // leave the organization unchanged.
            Connect.Wia.CampaignSID = "999";
            MenuItem("Campaign Info").Execute();

            Assert.Equal(new[] { "Campaign was not found in any of your organizations." }, Dialogs.Messages);
            Assert.True(Connect.Oc.GetOrgSid(out orgSid));
            Assert.Equal("10", orgSid);
        }
    }
}
