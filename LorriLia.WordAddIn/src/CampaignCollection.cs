/*
 * Keeps an in-memory list of campaigns and answers lookups on it by sid, by name or by position.
 * The list is filled one campaign at a time or from a data table with sid, attachmentSid, name and
 * description columns. Every name comparison trims and lowercases both sides, so "Sales " and
 * "sales" count as equal. Render, GetCampaignType and IsNameInCurrentOrganization read the shared
 * Connect.Wia.CampaignSID, so their answers change with the current campaign. Campaigns returns
 * the live list, so changes made through it show up here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorriLia.WordAddIn
{
    public class CampaignCollection
    {
        private List<Campaign> _arCampaigns;

        public CampaignCollection()
        {
            _arCampaigns = new List<Campaign>();
        }

        public void Add(string campaignSid, string attachmentSid, string name, string description)
        {
            _arCampaigns.Add(new Campaign(campaignSid, attachmentSid, name, description));
        }

        /// <summary>
        /// Each row must hold strings in all four columns, because a DBNull value makes the string
        /// cast throw.
        /// </summary>
        public CampaignCollection(System.Data.DataTable dtCampaigns)
        {
            _arCampaigns = new List<Campaign>();

            foreach (System.Data.DataRow dr in dtCampaigns.Rows)
            {
                Campaign c = new Campaign((string)dr["sid"],
                    (string)dr["attachmentSid"],
                    (string)dr["name"],
                    (string)dr["description"]);

                _arCampaigns.Add(c);
            }
        }

        /// <summary>
        /// The campaign whose sid equals sid is skipped, so a campaign is never reported as
        /// clashing with itself. For example, renaming "A" to " a " returns false when the only "A"
        /// has that sid.
        /// </summary>
        public bool IsCampaignNameTaken(string sid, string name)
        {
            foreach (Campaign c in _arCampaigns)
            {
                if (c.CampaignSID.Equals(sid))
                     continue;

                if (name.Trim().ToLower().Equals(c.Name.Trim().ToLower()))
                    return true;
            }

            return false;
        }

        public List<Campaign> Campaigns { get { return _arCampaigns; } }

        /// <summary>
        /// index counts list positions until the sid matches. A match on the third entry returns it
        /// with index 2, and no match returns null with index -1.
        /// </summary>
        public Campaign GetCampaign(string campaignSid, out int index)
        {
            index = 0;

            foreach (Campaign c in _arCampaigns)
            {
                if(c.CampaignSID == campaignSid)
                    return c;

                index++;
            }

            index =  -1;

            return null;
        }

        /// <summary>
        /// Rebuilds the list view from scratch. The row whose sid equals the current campaign sid
        /// is selected, and its name and description are returned. Both stay empty when there is no
        /// current campaign or none matches.
        /// </summary>
        public void Render(ref ListView lvCampaigns, out string campaignName, out string campaignDescription)
        {
            lvCampaigns.Items.Clear();

            campaignName = campaignDescription = string.Empty;
            string ccSid = Connect.Wia.CampaignSID;

            foreach (Campaign c in _arCampaigns)
            {
                ListViewItem item = new ListViewItem(c.Name);

                if (ccSid != string.Empty)
                {
                    if (c.CampaignSID == ccSid)
                    {
                        campaignName = c.Name;
                        campaignDescription = c.Description;
                        item.Selected = true;
                    }
                }

                lvCampaigns.Items.Add(item);
            }
        }

        public int Count { get { return _arCampaigns.Count; } }

        public Campaign this[int idx]
        {
            get { return _arCampaigns[idx]; }
        }

        /// <summary>
        /// The first name match decides the result. It is UpdatedCampaign when that campaign is the
        /// current one, and OverwriteCampaign otherwise. With no match the result is NewCampaign
        /// and index ends equal to Count, not -1.
        /// </summary>
        public CampaignType GetCampaignType(string selectedCampaignName, out int index)
        {
            index = 0;

            foreach (Campaign c in _arCampaigns)
            {
                if (c.Name.Trim().ToLower().Equals(selectedCampaignName.Trim().ToLower()))
                {
                    if(Connect.Wia.CampaignSID.Equals(c.CampaignSID))
                        return CampaignType.UpdatedCampaign;

                     return CampaignType.OverwriteCampaign;
                }
                index++;
            }

            return CampaignType.NewCampaign;
        }

        /// <summary>
        /// Only a campaign other than the current one counts, so the current campaign's own name
        /// returns false.
        /// </summary>
        public bool IsNameInCurrentOrganization(string name)
        {
            string ccSid = Connect.Wia.CampaignSID;

            foreach (Campaign c in _arCampaigns)
            {
                if (c.Name.Trim().ToLower().Equals(name.Trim().ToLower()))
                {
                    if (c.CampaignSID.Equals(ccSid))
                        continue;

                    return true;
                }
            }
            return false;
        }
    }
}
