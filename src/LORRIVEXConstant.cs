/*
 * Defines display labels for document statuses, kept in a localizable class so the texts can be
 * translated where they are shown.
 */
using PX.Common;

namespace ZallaVex
{
    public static class LORRIVEXConstant
    {
        /// <summary>
        /// PXLocalizable sits on this nested class, not on the outer one, so these constants are
        /// the strings gathered for translation.
        /// </summary>
        [PXLocalizable]
        public static class LORRIVEXDocStatus
        {
            public const string OPEN = "Open";
            public const string HOLD = "Hold";
            public const string COMPLETED = "Completed";
            public const string CANCELLED = "Cancelled";
            public const string CONFIRMED = "Confirmed";
            public const string INVOICED = "Invoiced";
            public const string RECEIPTED = "Receipted";
            /// <summary>
            /// Several constant names are shortened forms of their text, such as AUTO, PARTIAL,
            /// CREDIT, BACK and CC, so read the text rather than guess it from the name.
            /// </summary>
            public const string AUTO = "Auto Generated";
            public const string PARTIAL  = "Partially Invoiced";
            public const string PENDING = "Pending Approval";
            public const string VOIDED = "Voided";
            public const string CREDIT = "Credit Hold";
            public const string BACK = "Back Order";
            public const string SHIPPING = "Shipping";
            public const string PENDING_PRINT = "Pending Print";
            public const string CLOSED = "Closed";
            public const string BALANCED = "Balanced";
            public const string SCHEDULED = "Scheduled";
            public const string PENDING_EMAIL = "Pending Email";
            public const string CC = "CC Hold";
            public const string RESERVED = "Reserved";
            public const string REJECTED = "Rejected";
        }
    }
}
