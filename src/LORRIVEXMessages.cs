/*
 * Localizable user messages, registered under PREFIX through PXLocalizable, for a missing customer
 * and for inserts into non-open sales orders.
 */
using PX.Common;

namespace ZallaVex
{
    [PXLocalizable(PREFIX)]
    public static class LORRIVEXMessages
    {
        public const string PREFIX = "360 Sales View";

        public const string CUSTOMER_REQUIRED = "A Customer ID must be indicated";

        public const string SALES_ORDER_RESTRICTION = "Records can only be inserted in open Sales Orders";
    }
}
