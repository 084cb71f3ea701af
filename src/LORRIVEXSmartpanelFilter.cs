/*
 * Holds the filter values for a panel: a read-only inventory item and a customer chosen from
 * active customers.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.IN;

namespace ZallaVex
{
    [Serializable]
    [PXCacheName("Smart Panel Filter")]
    public class LORRIVEXSmartpanelFilter : IBqlTable
    {
        #region InventoryID
        [Inventory(DisplayName = "Inventory ID", Enabled = false)]
        public virtual int? InventoryID { get; set; }
        public abstract class inventoryID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<inventoryID> { }
        #endregion

        #region CustomerID
        /// <summary>
        /// CustomerActive limits the lookup to active customers, shows the account name as
        /// description, and places the field second in tab order.
        /// </summary>
        [CustomerActive(DisplayName = "Customer ID", DescriptionField = typeof(Customer.acctName), Filterable = true, TabOrder = 2)]
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<customerID> { }
        #endregion
    }
}
