/*
 * Lists the project statuses used by the project list, as an enum nested in RWSEnumConfig; each
 * member carries a Description with display text.
 */
#nullable enable
using System.ComponentModel;
using System.Runtime.Serialization;

namespace LorreRel.RWSModels
{
    public class RWSEnumConfig
    {
        #region Enum for Project List

        /// <summary>
        /// Values are implicit: Preparing is 0 and each later member is one higher, so inserting a
        /// member shifts the number of every member after it.
        /// </summary>
        public enum ProjectStatusEnum
        {
            [Description("Preparing")]
            Preparing,
            [Description("For Approval")]
            ForApproval,
            /// <summary>
            /// Converters that read EnumMember write the spaced text here; members without
            /// EnumMember fall back to their plain names.
            /// </summary>
            [Description("In Progress"), EnumMember(Value = "In Progress")]
            InProgress,
            [Description("For Download"), EnumMember(Value = "For Download")]
            ForDownload,
            [Description("Completed")]
            Completed,
            [Description("Partial Download"), EnumMember(Value = "Partial Download")]
            PartialDownload,
            [Description("In Review")]
            InReview,
            [Description("Reviewed")]
            Reviewed,
            [Description("InSign off")]
            InSignoff,
            [Description("Signed off")]
            Signedoff,
            [Description("For Vendor Selection")]
            ForVendorSelection,
            [Description("Cancelled")]
            Cancelled,
            [Description("New")]
            New
        }

        #endregion
    }
}
