using System;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Data.BQL;
using PX.Objects.IN;

namespace ZallaVex
{
    /// <summary>
    /// One node of the order, shipment and invoice tree; all fields are unbound.
    /// </summary>
    [Serializable]
    [PXCacheName("Tree View Item")]
    public class LORRIVEXTreeViewItem : IBqlTable
    {
        #region ItemCD
        /// <summary>
        /// This is unbound field used to display the inventory item code.
        /// </summary>
        [PXString(10, IsUnicode = true, IsKey = true)]
        [PXUIField(DisplayName = "Item CD")]
        [PXDefault()]
        public virtual String ItemCD { get; set; }
        /// <summary>
        /// ItemCD is the only key, so two nodes with the same value collapse into one cached row.
        /// </summary>
        public abstract class itemCD : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<itemCD> { }
        #endregion

        #region Description
        /// <summary>
        /// This is unbound field used to display the inventory item description.
        /// </summary>
        [PXString(50, IsUnicode = true)]
        [PXUIField(DisplayName = "Description")]
        [PXDefault()]
        public virtual String Description { get; set; }
        /// <summary>
        /// PXDefault with no value makes Description required whenever the cache validates the row.
        /// </summary>
        public abstract class description : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<description> { }
        #endregion

        #region OrderNbr
        /// <summary>
        /// This is unbound field used to display the Order Nbr.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Order Nbr")]
        public virtual String OrderNbr { get; set; }
        public abstract class orderNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<orderNbr> { }
        #endregion

        #region OrderType
        /// <summary>
        /// This is unbound field used to display the Order Type.
        /// </summary>
        [PXString(2)]
        [PXUIField(DisplayName = "Order Type")]
        public virtual String OrderType { get; set; }
        public abstract class orderType : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<orderType> { }
        #endregion

        #region ShipmentNbr
        /// <summary>
        /// This is unbound field used to display the Shipment Nbr.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Shipment Nbr")]
        public virtual String ShipmentNbr { get; set; }
        public abstract class shipmentNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<shipmentNbr> { }
        #endregion

        #region ShipmentSource
        /// <summary>
        /// This is unbound field used to display the Shipment Source.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        public virtual String ShipmentSource { get; set; }
        /// <summary>
        /// ShipmentSource has no UI field, so it is carried on the node but never shown as a
        /// column.
        /// </summary>
        public abstract class shipmentSource : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<shipmentSource> { }
        #endregion

        #region InvoiceNbr
        /// <summary>
        /// This is unbound field used to display the Invoice Nbr.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Invoice Nbr")]
        public virtual String InvoiceNbr { get; set; }
        public abstract class invoiceNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<invoiceNbr> { }
        #endregion

        #region InvoiceDocType
        /// <summary>
        /// This is unbound field used to display the Invoice Doc Type.
        /// </summary>
        [PXString(2)]
        [PXUIField(DisplayName = "Invoice Doc Type")]
        public virtual String InvoiceDocType { get; set; }
        /// <summary>
        /// Paired with InvoiceNbr; a number alone does not identify an invoice without its doc
        /// type.
        /// </summary>
        public abstract class invoiceDocType : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<invoiceDocType> { }
        #endregion

    }
}
