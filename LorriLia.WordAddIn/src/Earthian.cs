/*
 * Declares the add-in's shared value types: enums for commands, application kinds, campaign
 * states, login state, service kinds and name order, plus two plain data holders for an
 * organization and a campaign. Org and Campaign both return their name from ToString, and Campaign
 * fixes its two identifiers at construction while letting name and description change.
 */
using System;

namespace LorriLia.WordAddIn {
    public enum AddInCommand {
        None,
        NewCampaign,
    }

    /// <summary>
    /// Values are set explicitly and leave gaps (4, 6, 11 and 12 have no member), so casting one of
    /// those integers gives an unnamed value rather than an error.
    /// </summary>
    public enum ApplicationType {
        None = 0,
        Calendar = 1,
        CustomMessage = 2,
        GroupBookmark = 3,
        Tracker = 5,
        ExpenseReport = 7,
        Timesheet = 8,
        BulletinBoard = 9,
        DocumentManagement = 10,
        Member = 13,
        HomePage = 14,
        Alerts = 15,
        Polls = 16,
        Photos = 17,
        Announcements = 18,
        Email = 19,
        Tasks = 20,
        Notes = 21,
        ContactManager = 22,
        Extranet = 23,
        AccountManager = 24,
        Newsfeed = 25,
        AddressBook = 26,
        Campaigns = 27,
        Opportunities = 28,
        Projects = 29,
        PunchClock = 30,
    }

    public enum CampaignType {
        Unknown,
        NewCampaign,
        UpdatedCampaign,
        OverwriteCampaign,
    }

    /// <summary>
    /// Org is marked Serializable, so all three of its fields take part in binary serialization.
    /// </summary>
    [Serializable]
    public class Org {
        public Org() {
            // The chained assignment starts both identifier and name as empty strings, so a
            // default Org never returns null from OrgID, OrgName or ToString.
            _orgId = _orgName = string.Empty;
        }

        /// <summary>
        /// Arguments are stored as given, so a null id or name stays null here, unlike in Campaign.
        /// </summary>
        public Org(string sid, string name) {
            _orgId = sid;
            _orgName = name;
        }

        public string OrgName {
            get {
                return _orgName;
            }
            set {
                _orgName = value;
            }
        }

        public override string ToString() {
            return _orgName;
        }

        public string OrgID {
            get {
                return _orgId;
            }
            set {
                _orgId = value;
            }
        }

        public bool IsDefault {
            get {
                return _default;
            }
            set {
                _default = value;
            }
        }

        private string _orgId;
        private string _orgName;
        /// <summary>
        /// IsDefault is false unless a caller sets it.
        /// </summary>
        private bool _default = false;
    }

    public class Campaign
    {
        private string _campaignSid;
        private string _name;
        private string _description;
        private string _attachmentSid;

        public Campaign(string campaignSid, string attachmentSid, string name, string description)
        {
            // Each null argument becomes an empty string, so every property reads non-null right
            // after construction.
            _campaignSid = campaignSid == null ? string.Empty : campaignSid;
            _attachmentSid = attachmentSid == null ? string.Empty : attachmentSid;
            _name = name == null ? string.Empty : name;
            _description = description == null ? string.Empty : description;
        }

        public string Name
        {
            get { return _name; }
            // The setter does not repeat that null check, so Name, and likewise Description, can
            // become null later.
            set { _name = value; }
        }

        public override string ToString()
        {
            return _name;
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// CampaignSID and AttachmentSID have no setters, so both stay as the constructor stored
        /// them.
        /// </summary>
        public string CampaignSID
        {
            get { return _campaignSid; }
        }

        public string AttachmentSID
        {
            get { return _attachmentSid; }
        }
    }

    public enum LoginState: int {
        LoggedIn, LoggedOff
    }

    /// <summary>
    /// Members have no explicit values, so they number from None = 0 in declaration order;
    /// inserting or reordering a member changes the number of every member after it.
    /// </summary>
    public enum OCServiceType : int {
        None,
        OCServiceTrackerProject,
        OCServiceTrackerField,
        OCServiceTrackerFields,
        OCServiceTrackerCase,
        OCServiceRole,
        OCServiceSecurityObject,
        OCServiceSecurity,
        OCServiceTask,
        OCServiceTasks,
        OCServiceAddressBookEntry,
        OCServiceMember,
        OCServiceAddressBook,
        OCServiceGroup,
        OCServiceEvent,
        OCServiceGroupEvents,
        OCServicePersonalEvents,
        OCServiceMetaValue,
        OCServiceContact,
        OCServiceContacts,
        OCServiceNote,
        OCMetaHistoryInfo,
        OCServiceMetaInfo,
        OCServiceTemplateParentChild,
        OCServiceAttachment,
        OCServiceReturnValue,
        OCServiceDocument,
        OCServiceTemplateKeyValue,
        OCServiceCampaign,
        OCServiceCampaignRecipients,
        OcServiceSystemInfo,
    };

    /// <summary>
    /// Without an access modifier this enum is internal to the assembly.
    /// </summary>
    enum NameOrder : int { FirstLast, LastFirst };
}
