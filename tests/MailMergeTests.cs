/*
 * These tests cover inserting campaign merge fields and running the mail merge. They check the
 * guards that need an open document and at least one campaign field, the fields offered by the
 * merge-fields dialog, the merged output for the chosen contacts, the recipient updates written
 * back to a campaign, and the column mapping built by GetDataForMailMerge.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace LorriLia.WordAddIn.Tests
{
    public class MailMergeTests : ServiceTest
    {
        [Fact]
        public void InsertCampaignFieldsPutsTheChosenFieldIntoTheDocument()
        {
            LogIn(Service.Url);
            // The starting document holds no merge field, so the merge refuses with a message and
            // the item becomes disabled.
            MenuItem("Execute Mail Merge").Execute();
            Assert.Equal(new[] { "This menu option requires at least one Campaign field to be present!" }, Dialogs.Messages);
            Assert.False(MenuItem("Execute Mail Merge").Enabled);

            MenuItem("Insert Campaign Fields").Execute();
            // The form is looked up right after Execute returns, so this dialog stays open without
            // blocking the call.
            Form dlg = OpenForm("MergeFieldsDlg");
            ComboBox parents = Dialogs.Control<ComboBox>(dlg, "cbParent");
            ComboBox children = Dialogs.Control<ComboBox>(dlg, "cbChild");
            Assert.Equal(new[] { "Contact", "Member" }, parents.Items.Cast<string>());
            // Choosing the second parent fills the child list with that parent's fields.
            parents.SelectedIndex = 1;
            Assert.Equal(new[] { "firstName", "lastName", "email", "company" }, children.Items.Cast<string>());
            children.SelectedIndex = 2;
            Dialogs.Click(dlg, "btnInsert");

            // The inserted field is named parent_child.
            Assert.Equal("Dear «Member_email»", Word.ActiveDocument.Body);
            Assert.True(MenuItem("Execute Mail Merge").Enabled);

            // With the service gone, the fields cannot be fetched: a message, no dialog, logged off.
            Service.Dispose();
            Dialogs.Messages.Clear();
            // Called directly, with the service already gone and no steps queued.
            Connect.ShowMergeFieldsDlg(true);

            Assert.NotEmpty(Dialogs.Messages);
            // Only a visible instance counts, because a hidden form may still be among the open
            // forms.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form.Name == "MergeFieldsDlg" && form.Visible);
            Assert.Equal(LoginState.LoggedOff, Connect.Menu.LoginState);
        }

        [Fact]
        public void MenuItemsNeedAnOpenDocument()
        {
            // Closing the only document leaves Word with none open.
            Word.ActiveDocument.Close(ref Missing, ref Missing, ref Missing);

            MenuItem("Insert Campaign Fields").Execute();

            Assert.Equal(new[] { "This menu option requires at least one document to be opened!" }, Dialogs.Messages);
            // The document check comes before any login prompt.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form.Name == "LogInDlg");
        }

        [Fact]
        public void MailMergeMakesOneRecordForEachChosenContact()
        {
            LogIn(Service.Url);
            NewDocument("Dear «Contact_firstName» «Contact_lastName», from «Member_firstName».");
            string[] available = null;
            Dialogs.Then("SelectItemsDlg", dlg =>
            {
                ListBox contacts = Dialogs.Control<ListBox>(dlg, "lbAvailable");
                available = Items(dlg, "lbAvailable");
                // The selection is cleared first so that exactly the first and third contacts are
                // added.
                contacts.ClearSelected();
                contacts.SetSelected(0, true);
                contacts.SetSelected(2, true);
                Dialogs.Click(dlg, "btnAddContact");
                Dialogs.Click(dlg, "btnDone");
            });

            MenuItem("Execute Mail Merge").Execute();

            Assert.Equal(new[] { "Adams, Carl", "Evans, Dora", "Gray, Frank" }, available);
            Assert.Empty(Dialogs.Messages);
            // Each chosen contact gives one merged paragraph, in list order. Word's \r paragraph
            // marks are removed before comparing.
            Assert.Equal("Dear Carl Adams, from Ann.\nDear Frank Gray, from Ann.\n", Word.ActiveDocument.Body.Replace("\r", ""));
        }

        [Fact]
        public void MailMergeForACampaignStartsFromItsRecipientsAndUpdatesThem()
        {
            LogIn(Service.Url);
            NewDocument("Hello «Contact_firstName»");
            // With a campaign sid set, the dialog starts from that campaign's recipients, which
            // appear only once the organization holding the campaign is selected.
            Connect.Wia.CampaignSID = "501";
            string[] inFirstOrganization = null, recipients = null;
            Dialogs.Then("SelectItemsDlg", dlg =>
            {
                inFirstOrganization = Items(dlg, "lbSelected");
                SelectOrganization(dlg, "Green Garden Club");
                recipients = Items(dlg, "lbSelected");
                ListBox selected = Dialogs.Control<ListBox>(dlg, "lbSelected");
                selected.ClearSelected();
                selected.SetSelected(1, true);
                Dialogs.Click(dlg, "btnRemoveContact");
                Dialogs.Click(dlg, "btnDone");
            });

            MenuItem("Execute Mail Merge").Execute();

            Assert.Empty(inFirstOrganization);
            Assert.Equal(new[] { "Irwin, Hanna", "Jones, Ian" }, recipients);
            Assert.Equal("Hello Hanna\n", Word.ActiveDocument.Body.Replace("\r", ""));
            DataSet campaign = Service.Client().GetDataByKey(29, -1, "501");
            // After removing the second recipient, the contactIds stored for the campaign hold
            // only the one that is left.
            Assert.Equal("201", campaign.Tables[0].Rows[0]["contactIds"]);
        }

        [Fact]
        public void MergeDataMatchesEachFieldToItsColumnOnce()
        {
            LogIn(Service.Url);
            DataTable data;

            // "Contact_city" is requested twice but gets one column, in first-seen order.
            // "Letter_date" matches no data and comes back empty. Rows follow the order of the
            // given contacts rather than their ids, and the member's last name repeats on every
            // row.
            Assert.True(Connect.Oc.GetDataForMailMerge(
                new List<string> { "Contact_city", "Letter_date", "Contact_firstName", "Contact_city", "Member_lastName" },
                new List<SelectItemsDlgItem> { new SelectItemsDlgContactItem("102", "Dora", "Evans"), new SelectItemsDlgContactItem("101", "Carl", "Adams") },
                out data));

            Assert.Equal(new[] { "Contact_city", "Letter_date", "Contact_firstName", "Member_lastName" },
                data.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new[] { "Denver", "", "Dora", "Baker" }, data.Rows[0].ItemArray.Select(value => value.ToString()));
            Assert.Equal(new[] { "Boston", "", "Carl", "Baker" }, data.Rows[1].ItemArray.Select(value => value.ToString()));
        }
    }
}
