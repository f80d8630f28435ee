/*
 * Tests for the add-in's Word-free rules: how merge-field templates fill the parent and child
 * combo boxes, how a campaign name is classed against the stored campaigns and the current
 * CampaignSID, how the defaults file is written and read back, and how the contact picker moves
 * contacts between its two lists. Each test builds its own inputs and runs against the Word
 * instance and install directory that AddInTest provides.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LorriLia.WordAddIn.Tests
{
    public class RuleTests : AddInTest
    {
        [Fact]
        public void MergeFieldTemplatesKeepContactAndMemberRowsWithTheirFields()
        {
            // The Tracker row (itemConstant 5) never reaches the parent combo box, while the
            // Contact (1) and Member (19) rows do, each keeping its comma-separated values as its
            // children.
            DataTable templates = new DataTable();
            templates.Columns.Add("itemConstant", typeof(int));
            templates.Columns.Add("name");
            templates.Columns.Add("values");
            templates.Rows.Add(5, "Tracker", "project,status");
            templates.Rows.Add(1, "Contact", "firstName,city");
            templates.Rows.Add(19, "Member", "email");
            ComboBox parents = new ComboBox(), children = new ComboBox();
            ParentChildItemsCollection fields = new ParentChildItemsCollection(templates);

            // The child box starts with the first parent's fields split on commas, so
            // "firstName,city" yields two items.
            fields.InitParentChildComboBoxes(parents, children);
            Assert.Equal(new[] { "Contact", "Member" }, parents.Items.Cast<string>());
            Assert.Equal(new[] { "firstName", "city" }, children.Items.Cast<string>());

            // Index 1 refers to the second parent shown, Member, not to the template row; its
            // first field becomes selected.
            fields.RenderChildComboBox(1, children);
            Assert.Equal(new[] { "email" }, children.Items.Cast<string>());
            Assert.Equal("email", children.SelectedItem);
        }

        [Fact]
        public void CampaignNamesDecideBetweenNewUpdatedAndOverwrittenCampaigns()
        {
            CampaignCollection campaigns = new CampaignCollection();
            campaigns.Add("1", "11", "Spring", "");
            campaigns.Add("2", "12", "Autumn Sale", "");
            // Campaign "2" is made current, so matching its name counts as an update and matching
            // any other campaign's name counts as an overwrite.
            Connect.Wia.CampaignSID = "2";
            int index;

            // Names match regardless of case and surrounding spaces; the out index is the
            // campaign's position, here 1.
            Assert.Equal(CampaignType.UpdatedCampaign, campaigns.GetCampaignType(" autumn sale ", out index));
            Assert.Equal(1, index);
            Assert.Equal(CampaignType.OverwriteCampaign, campaigns.GetCampaignType("SPRING", out index));
            Assert.Equal(0, index);
            Assert.Equal(CampaignType.NewCampaign, campaigns.GetCampaignType("Winter", out index));
            // With no match, the index is the collection count, the slot a new campaign would
            // take.
            Assert.Equal(2, index);

            // A name is not taken when it belongs to the campaign with the given id itself.
            Assert.False(campaigns.IsCampaignNameTaken("2", "Autumn sale"));
            Assert.True(campaigns.IsCampaignNameTaken("2", "spring "));
            Assert.True(campaigns.IsNameInCurrentOrganization("Spring"));
            Assert.False(campaigns.IsNameInCurrentOrganization("Autumn Sale"));
            Assert.Null(campaigns.GetCampaign("3", out index));
            Assert.Equal(-1, index);
        }

        [Fact]
        public void DefaultsAreWrittenAndReadBack()
        {
            string path = Path.Combine(InstallDir, "LorriLiaDefaults.xml");
            WordAddInDefaults missing = new WordAddInDefaults(path);
            // A missing file leaves the strings empty and DeleteLogFileOnExit true, with no error
            // recorded.
            Assert.Equal(new object[] { "", "", true, "" }, new object[] { missing.EmailAddress, missing.WebServicesUrl, missing.DeleteLogFileOnExit, missing.Error });

            // Saved after the last document closed its log.
            Word.ActiveDocument.Close(ref Missing, ref Missing, ref Missing);
            Connect.UpdateUserDefaults("http://localhost/lorrilia/service/web/driver.asmx", "ann@example.com");
            // Each new instance reads the file again, so these values come from disk and not from
            // memory.
            WordAddInDefaults read = new WordAddInDefaults(path);

            Assert.Equal(new object[] { "ann@example.com", "http://localhost/lorrilia/service/web/driver.asmx", true, "" },
                new object[] { read.EmailAddress, read.WebServicesUrl, read.DeleteLogFileOnExit, read.Error });

            // An empty address is read back as empty, and the settings after it still load.
            Connect.UpdateUserDefaults("http://localhost/lorrilia/service/web/driver.asmx", "");
            read = new WordAddInDefaults(path);

            Assert.Equal(new object[] { "", "http://localhost/lorrilia/service/web/driver.asmx", "" },
                new object[] { read.EmailAddress, read.WebServicesUrl, read.Error });
        }

        [Fact]
        public void SelectContactsMovesTheHighlightedOrAllContacts()
        {
            // Dora is flagged true, so she starts in lbSelected; both lists show "Last, First".
            SelectItemsDlgContactsCollection contacts = new SelectItemsDlgContactsCollection();
            contacts.Add(new SelectItemsDlgContactItem("1", "Carl", "Adams"));
            contacts.Add(new SelectItemsDlgContactItem("2", "Dora", "Evans", true));
            contacts.Add(new SelectItemsDlgContactItem("3", "Frank", "Gray"));
            using (SelectItemsDlg dlg = new SelectItemsDlg())
            {
                dlg.Items = contacts;
                dlg.Show();
                ListBox available = Dialogs.Control<ListBox>(dlg, "lbAvailable");
                Assert.Equal(new[] { "Adams, Carl", "Gray, Frank" }, Items(dlg, "lbAvailable"));
                Assert.Equal(new[] { "Evans, Dora" }, Items(dlg, "lbSelected"));

                available.SetSelected(1, true);
                Dialogs.Click(dlg, "btnAddContact");
                // After the add, SelectedItems is ordered by SID rather than by the order in which
                // contacts were moved.
                Assert.Empty(Items(dlg, "lbAvailable"));
                Assert.Equal(new[] { "1", "2", "3" }, dlg.SelectedItems.Cast<SelectItemsDlgContactItem>().Select(c => c.SID));

                ListBox selected = Dialogs.Control<ListBox>(dlg, "lbSelected");
                // Clearing first ensures only Adams (row 0) and Gray (row 2) are highlighted,
                // leaving Evans in lbSelected.
                selected.ClearSelected();
                selected.SetSelected(0, true);
                selected.SetSelected(2, true);
                Dialogs.Click(dlg, "btnRemoveContact");
                Assert.Equal(new[] { "Adams, Carl", "Gray, Frank" }, Items(dlg, "lbAvailable"));

                Dialogs.Click(dlg, "btnDeselectAll");
                Assert.Empty(Items(dlg, "lbSelected"));
                Dialogs.Click(dlg, "btnSelectAll");
                Assert.Equal(3, dlg.SelectedItems.Count);
            }
        }
    }
}
