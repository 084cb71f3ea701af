/*
 * Describes a grid row that ties an item to an order, line and shipment, with dates, quantities,
 * last price and cost, a selection flag and a quantity to order. Only Selected and Counter carry
 * database-bound attributes; every other field is unbound and lives only in the cache. Counter is
 * the single key, so rows are told apart by it alone. Columns marked Enabled = false are
 * read-only, while Selected and QtyToOrder stay editable.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.SO;
using PX.Objects.IN;


namespace ZallaVex
{
    [Serializable]
    [PXCacheName("Previous Item")]
    public class LORRIVEXPreviousItems : IBqlTable
    {
        #region Selected
        /// <summary>
        /// Defaults to false, and PersistingCheck.Nothing skips the required-value check, so a null
        /// flag never fails validation.
        /// </summary>
        [PXDBBool()]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Selected")]
        public virtual bool? Selected { get; set; }
        public abstract class selected : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<selected> { }

        #endregion

        #region Counter
        /// <summary>
        /// The only key: the cache treats two rows with the same Counter as one record, so each
        /// inserted row needs a distinct value.
        /// </summary>
        [PXDBInt(IsKey = true)]
        public virtual int? Counter { get; set; }
        public abstract class counter : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<counter> { }
        #endregion

        #region OrderNbr
        /// <summary>
        /// The '&gt;' in the mask upper-cases input, and the 15 C positions match the 15-character
        /// length; the selector searches sales order numbers.
        /// </summary>
        [PXString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXUIField(DisplayName = "Order Nbr.", Visibility = PXUIVisibility.SelectorVisible)]
        [SO.RefNbr(typeof(Search<SOOrder.orderNbr>))]
        public virtual string OrderNbr { get; set; }
        public abstract class orderNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<orderNbr> { }
        #endregion

        #region ShipmentNbr
        /// <summary>
        /// DirtyRead lets the lookup include shipment rows that are cached but not yet saved.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Shipment Nbr.")]
        [PXSelector(typeof(Search<SOOrderShipment.shipmentNbr>),
                  typeof(SOShipment.shipmentNbr),
                  typeof(SOOrderShipment.orderNbr),
                  typeof(SOOrderShipment.customerID),
                  DirtyRead = true)]
        public virtual String ShipmentNbr { get; set; }
        public abstract class shipmentNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<shipmentNbr> { }

        #endregion

        #region ItemID
        /// <summary>
        /// The Inventory attribute shows and accepts the item code while the property stores the
        /// integer inventory ID.
        /// </summary>
        [Inventory(DisplayName = "Inventory ID")]
        public virtual int? ItemID { get; set; }
        public abstract class itemID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<itemID> { }
        #endregion

        #region ItemClassID
        /// <summary>
        /// Stores the integer class ID while the dimension selector lets the user enter the
        /// segmented class code, shown with its description.
        /// </summary>
        [PXInt()]
        [PXUIField(DisplayName = "Item Class ID")]
        [PXDimensionSelector(INItemClass.Dimension, typeof(Search<INItemClass.itemClassID>), typeof(INItemClass.itemClassCD), DescriptionField = typeof(INItemClass.descr))]
        public virtual int? ItemClassID { get; set; }
        public abstract class itemClassID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<itemClassID> { }
        #endregion

        #region LineNbr
        [PXInt()]
        [PXUIField(DisplayName = "Line Nbr")]
        public virtual int? LineNbr { get; set; }
        public abstract class lineNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<lineNbr> { }
        #endregion

        #region OrderDate
        [PXDate()]
        [PXUIField(DisplayName = "Order Date")]
        public virtual DateTime? OrderDate { get; set; }
        public abstract class orderDate : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<orderDate> { }
        #endregion

        #region OrderQty
        /// <summary>
        /// Quantities and amounts from here on are declared with 2 decimal places, fewer than the 4
        /// used for margins on the sales line.
        /// </summary>
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Ordered Qty")]
        public virtual decimal? OrderQty { get; set; }
        public abstract class orderQty : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<orderQty> { }
        #endregion

        #region ShipDate
        [PXDate()]
        [PXUIField(DisplayName = "Ship Date")]
        public virtual DateTime? ShipDate { get; set; }
        public abstract class shipDate : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<shipDate> { }
        #endregion

        #region ShippedQty
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Shipped Qty")]
        public virtual decimal? ShippedQty { get; set; }
        public abstract class shippedQty : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<shippedQty> { }
        #endregion

        #region UOM
        /// <summary>
        /// No length is given, so the string has no declared maximum.
        /// </summary>
        [PXString()]
        [PXUIField(DisplayName = "UOM")]
        public virtual string UOM { get; set; }
        public abstract class uOM : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<uOM> { }
        #endregion

        #region LastOrdDate
        /// <summary>
        /// Enabled = false here and on the following looked-up figures makes them read-only in the
        /// UI.
        /// </summary>
        [PXDate()]
        [PXUIField(DisplayName = "Last Purchased", Enabled = false)]
        public virtual DateTime? LastOrdDate { get; set; }
        public abstract class lastOrdDate : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDateTime, System.DateTime>.Field<lastOrdDate> { }
        #endregion

        #region TotQtyPrev
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Tot Prev Qty", Enabled = false)]
        public virtual decimal? TotQtyPrev { get; set; }
        public abstract class totQtyPrev : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<totQtyPrev> { }
        #endregion

        #region QtyAvail
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Qty Avail", Enabled = false)]
        public virtual decimal? QtyAvail { get; set; }
        public abstract class qtyAvail : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<qtyAvail> { }
        #endregion

        #region LastPrice
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Last Price", Enabled = false)]
        public virtual decimal? LastPrice { get; set; }
        public abstract class lastPrice : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<lastPrice> { }
        #endregion

        #region LastCost
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Last Cost", Enabled = false)]
        public virtual decimal? LastCost { get; set; }
        public abstract class lastCost : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<lastCost> { }
        #endregion

        #region LastQty
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Last Qty", Enabled = false)]
        public virtual decimal? LastQty { get; set; }
        public abstract class lastQty : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<lastQty> { }
        #endregion

        #region QtyToOrder
        /// <summary>
        /// Left editable, unlike the looked-up figures above, so the user can enter the quantity to
        /// order for a selected row.
        /// </summary>
        [PXDecimal(2)]
        [PXUIField(DisplayName = "Ord Qty")]
        public virtual decimal? QtyToOrder { get; set; }
        public abstract class qtyToOrder : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<qtyToOrder> { }
        #endregion
    }
}
