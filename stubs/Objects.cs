// Stand-in for the host ERP framework's application objects (PX.Objects.*): plain data classes with
// the properties and field classes src/ uses, constants, field attributes and the screens whose
// plain part src/ relies on, written from the callers in src/. Not the host's code.
using System;
using System.Linq;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects
{
    /// <summary>
    /// Qty is fixed at 2 in this stub, whereas the host reads its quantity precision from its
    /// common setup, so code that rounds with it here always rounds to two places.
    /// </summary>
    public static class CommonSetupDecPl
    {
        /// <summary>The host's quantity precision setting.</summary>
        public static int Qty => 2;
    }
}

namespace PX.Objects.CM
{
    /// <summary>Only here so that the namespace that src/ imports exists.</summary>
    public abstract class CMMarker { }
}

namespace PX.Objects.CS
{
    public class FeaturesSet : IBqlTable
    {
        public virtual bool? DistributionModule { get; set; }
        public abstract class distributionModule : BqlBool.Field<distributionModule> { }
        public virtual bool? SubItem { get; set; }
        public abstract class subItem : BqlBool.Field<subItem> { }
    }
    public class decimal0 : BqlDecimal.Constant<decimal0> { public decimal0() : base(0m) { } }
    public class decimal100 : BqlDecimal.Constant<decimal100> { public decimal100() : base(100m) { } }
}

namespace PX.Objects.GL
{
    public static class BatchModule
    {
        public class moduleSO : BqlString.Constant<moduleSO> { public moduleSO() : base("SO") { } }
        public class moduleAR : BqlString.Constant<moduleAR> { public moduleAR() : base("AR") { } }
    }
    public class BranchAttribute : Attribute
    {
        /// <summary>
        /// The constructor ignores all five arguments, so this stub adds no branch lookup,
        /// defaulting or restriction to the field, unlike the host's attribute, which builds them
        /// from these arguments.
        /// </summary>
        public BranchAttribute(Type sourceType, Type searchType, bool addDefaultAttribute, bool ignoreRestriction, bool useSessionInfo) { }
    }
}

namespace PX.Objects.CR
{
    public class BAccount : IBqlTable
    {
        public virtual int? BAccountID { get; set; }
        public abstract class bAccountID : BqlInt.Field<bAccountID> { }
    }
    public class Contact : IBqlTable
    {
        public virtual int? ContactID { get; set; }
        public abstract class contactID : BqlInt.Field<contactID> { }
        public virtual int? BAccountID { get; set; }
        public abstract class bAccountID : BqlInt.Field<bAccountID> { }
        public virtual string DisplayName { get; set; }
        public abstract class displayName : BqlString.Field<displayName> { }
        public virtual string ContactType { get; set; }
        public abstract class contactType : BqlString.Field<contactType> { }
        public virtual bool? IsActive { get; set; }
        public abstract class isActive : BqlBool.Field<isActive> { }
    }
    public static class ContactTypesAttribute
    {
        public class bAccountProperty : BqlString.Constant<bAccountProperty> { public bAccountProperty() : base("AP") { } }
    }
    public sealed class WhereEqualNotNull<TField, TOperand> { }
}

namespace PX.Objects.IN
{
    public class InventoryItem : IBqlTable
    {
        public virtual int? InventoryID { get; set; }
        public abstract class inventoryID : BqlInt.Field<inventoryID> { }
        public virtual string InventoryCD { get; set; }
        public virtual int? ItemClassID { get; set; }
        public abstract class itemClassID : BqlInt.Field<itemClassID> { }
        public virtual string BaseUnit { get; set; }
    }
    public class INItemClass : IBqlTable
    {
        public const string Dimension = "INITEMCLASS";
        public virtual int? ItemClassID { get; set; }
        public abstract class itemClassID : BqlInt.Field<itemClassID> { }
        public virtual string ItemClassCD { get; set; }
        public abstract class itemClassCD : BqlString.Field<itemClassCD> { }
        public virtual string Descr { get; set; }
        public abstract class descr : BqlString.Field<descr> { }
    }
    public class INSiteStatus : IBqlTable
    {
        public virtual int? InventoryID { get; set; }
        public abstract class inventoryID : BqlInt.Field<inventoryID> { }
        public virtual int? SubItemID { get; set; }
        public abstract class subItemID : BqlInt.Field<subItemID> { }
        public virtual decimal? QtyOnHand { get; set; }
        public abstract class qtyOnHand : BqlDecimal.Field<qtyOnHand> { }
        public virtual decimal? QtyAvail { get; set; }
        public abstract class qtyAvail : BqlDecimal.Field<qtyAvail> { }
        public virtual decimal? QtyHardAvail { get; set; }
        public abstract class qtyHardAvail : BqlDecimal.Field<qtyHardAvail> { }
    }
    public class InventorySummaryEnqFilter : IBqlTable
    {
        public virtual int? InventoryID { get; set; }
    }
    public class InventoryAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public bool Enabled { get; set; } = true;
    }
    public class AnyInventoryAttribute : InventoryAttribute { }

    public class InventoryItemMaint : PXGraph<InventoryItemMaint>
    {
        public PXAction<InventoryItem> inquiry;
    }
    public class InventorySummaryEnq : PXGraph<InventorySummaryEnq>
    {
        public PXFilter<InventorySummaryEnqFilter> Filter;
    }
}

namespace PX.Objects.PO
{
    public class POReceipt : IBqlTable
    {
        public virtual string ReceiptNbr { get; set; }
        public abstract class receiptNbr : BqlString.Field<receiptNbr> { }
        public virtual string Status { get; set; }
    }
    public class POReceiptEntry : PXGraph<POReceiptEntry>
    {
        public PXSelect<POReceipt> Document;
    }
}

namespace PX.Objects.AR
{
    public static class CustomerStatus
    {
        public const string Active = "A";
    }
    public static class ARDocType
    {
        public const string DebitMemo = "DRM";
        public const string CreditMemo = "CRM";
    }
    public class Customer : IBqlTable
    {
        public virtual int? BAccountID { get; set; }
        public abstract class bAccountID : BqlInt.Field<bAccountID> { }
        public virtual string AcctCD { get; set; }
        public virtual string AcctName { get; set; }
        public abstract class acctName : BqlString.Field<acctName> { }
        public virtual string Status { get; set; }
        public virtual string CustomerClassID { get; set; }
    }
    public class CustomerClass : IBqlTable
    {
        public virtual string CustomerClassID { get; set; }
        public abstract class customerClassID : BqlString.Field<customerClassID> { }
        public virtual string Descr { get; set; }
        public abstract class descr : BqlString.Field<descr> { }
    }
    public class ARRegister : IBqlTable
    {
        public virtual string DocType { get; set; }
        public abstract class docType : BqlString.Field<docType> { }
        public virtual string RefNbr { get; set; }
        public abstract class refNbr : BqlString.Field<refNbr> { }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public abstract class customerID_Customer_acctName : BqlString.Field<customerID_Customer_acctName> { }
        public virtual int? CustomerLocationID { get; set; }
        public abstract class customerLocationID : BqlInt.Field<customerLocationID> { }
        public virtual string OrigModule { get; set; }
        public abstract class origModule : BqlString.Field<origModule> { }
        public virtual DateTime? DocDate { get; set; }
        public abstract class docDate : BqlDateTime.Field<docDate> { }
        public virtual string Status { get; set; }
        public virtual string PrintDocType { get; set; }
    }
    public class ARInvoice : ARRegister
    {
        public virtual string InvoiceNbr { get; set; }
        public abstract class invoiceNbr : BqlString.Field<invoiceNbr> { }
    }
    public class ARPayment : ARRegister { }
    public class ARTran : IBqlTable
    {
        public virtual string TranType { get; set; }
        public abstract class tranType : BqlString.Field<tranType> { }
        public virtual string RefNbr { get; set; }
        public abstract class refNbr : BqlString.Field<refNbr> { }
        public virtual int? LineNbr { get; set; }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual int? InventoryID { get; set; }
        public abstract class inventoryID : BqlInt.Field<inventoryID> { }
        public virtual DateTime? TranDate { get; set; }
        public abstract class tranDate : BqlDateTime.Field<tranDate> { }
        public virtual string SOOrderType { get; set; }
        public abstract class sOOrderType : BqlString.Field<sOOrderType> { }
        public virtual string SOOrderNbr { get; set; }
        public abstract class sOOrderNbr : BqlString.Field<sOOrderNbr> { }
        public virtual int? SOOrderLineNbr { get; set; }
        public abstract class sOOrderLineNbr : BqlInt.Field<sOOrderLineNbr> { }
        public virtual int? BranchID { get; set; }
        public virtual decimal? CuryDiscAmt { get; set; }
        public virtual decimal? TranAmt { get; set; }
        public virtual decimal? TranCost { get; set; }
        public virtual decimal? CuryUnitPrice { get; set; }
        public virtual string TranDesc { get; set; }
        public virtual decimal? DiscPct { get; set; }
        public virtual decimal? Qty { get; set; }
        public virtual string InvtDocType { get; set; }
        public virtual int? SalesPersonID { get; set; }
        public virtual int? SiteID { get; set; }
        public virtual int? SubItemID { get; set; }
        public virtual string UOM { get; set; }
    }
    public class ARBalances : IBqlTable
    {
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual decimal? CurrentBal { get; set; }
        public abstract class currentBal : BqlDecimal.Field<currentBal> { }
        public virtual decimal? TotalOpenOrders { get; set; }
        public abstract class totalOpenOrders : BqlDecimal.Field<totalOpenOrders> { }
        public virtual DateTime? LastInvoiceDate { get; set; }
        public abstract class lastInvoiceDate : BqlDateTime.Field<lastInvoiceDate> { }
    }
    public class ARHistory : IBqlTable
    {
        public virtual int? BranchID { get; set; }
        public abstract class branchID : BqlInt.Field<branchID> { }
        public virtual int? AccountID { get; set; }
        public abstract class accountID : BqlInt.Field<accountID> { }
        public virtual int? SubID { get; set; }
        public abstract class subID : BqlInt.Field<subID> { }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual string FinPeriodID { get; set; }
        public abstract class finPeriodID : BqlString.Field<finPeriodID> { }
        public virtual decimal? FinPtdSales { get; set; }
    }
    public class BaseARHistoryByPeriod : IBqlTable
    {
        public virtual int? BranchID { get; set; }
        public abstract class branchID : BqlInt.Field<branchID> { }
        public virtual int? AccountID { get; set; }
        public abstract class accountID : BqlInt.Field<accountID> { }
        public virtual int? SubID { get; set; }
        public abstract class subID : BqlInt.Field<subID> { }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual string LastActivityPeriod { get; set; }
        public abstract class lastActivityPeriod : BqlString.Field<lastActivityPeriod> { }
        public virtual string FinPeriodID { get; set; }
    }
    /// <summary>
    /// In this stub the attribute only stores these settings and does nothing with them, whereas
    /// the host's attribute acts as a customer selector that offers active customers.
    /// </summary>
    public class CustomerActiveAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public PXUIVisibility Visibility { get; set; }
        public Type DescriptionField { get; set; }
        public bool Filterable { get; set; }
        public int TabOrder { get; set; }
    }
    public class SalesPersonAttribute : Attribute
    {
        public string DisplayName { get; set; }
    }

    public class CustomerMaint : PXGraph<CustomerMaint>
    {
        public PXSelect<Customer> BAccount;
        public PXAction<Customer> inquiry;
    }
    /// <summary>Finds only AR-module invoices, by number and document type.</summary>
    public class ARInvoiceEntry : PXGraph<ARInvoiceEntry>
    {
        public PXSelect<ARInvoice, Where<ARInvoice.docType, Equal<Required<ARInvoice.docType>>,
            And<ARInvoice.origModule, Equal<GL.BatchModule.moduleAR>>>> Document;
    }
}

namespace PX.Objects.SO
{
    public class SOOrder : IBqlTable
    {
        public virtual string OrderType { get; set; }
        public abstract class orderType : BqlString.Field<orderType> { }
        public virtual string OrderNbr { get; set; }
        public abstract class orderNbr : BqlString.Field<orderNbr> { }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual DateTime? OrderDate { get; set; }
        public abstract class orderDate : BqlDateTime.Field<orderDate> { }
        public virtual string Status { get; set; }
        public virtual int? CustomerLocationID { get; set; }
        public virtual int? ProjectID { get; set; }
        public virtual int? BranchID { get; set; }
    }
    public class SOLine : IBqlTable
    {
        public virtual string OrderType { get; set; }
        public abstract class orderType : BqlString.Field<orderType> { }
        public virtual string OrderNbr { get; set; }
        public abstract class orderNbr : BqlString.Field<orderNbr> { }
        public virtual int? LineNbr { get; set; }
        public abstract class lineNbr : BqlInt.Field<lineNbr> { }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual int? InventoryID { get; set; }
        public abstract class inventoryID : BqlInt.Field<inventoryID> { }
        public virtual decimal? CuryLineAmt { get; set; }
        public abstract class curyLineAmt : BqlDecimal.Field<curyLineAmt> { }
        public virtual decimal? CuryExtCost { get; set; }
        public abstract class curyExtCost : BqlDecimal.Field<curyExtCost> { }
        public virtual int? BranchID { get; set; }
        public virtual decimal? CuryDiscAmt { get; set; }
        public virtual decimal? CuryUnitCost { get; set; }
        public virtual decimal? CuryUnitPrice { get; set; }
        public virtual decimal? UnitPrice { get; set; }
        public virtual string TranDesc { get; set; }
        public virtual decimal? DiscPct { get; set; }
        public virtual DateTime? OrderDate { get; set; }
        public virtual decimal? OrderQty { get; set; }
        public virtual int? SalesPersonID { get; set; }
        public virtual DateTime? ShipDate { get; set; }
        public virtual decimal? ShippedQty { get; set; }
        public virtual int? SiteID { get; set; }
        public virtual int? SubItemID { get; set; }
        public virtual string UOM { get; set; }
    }
    public class SOShipment : IBqlTable
    {
        public virtual string ShipmentNbr { get; set; }
        public abstract class shipmentNbr : BqlString.Field<shipmentNbr> { }
        public virtual string ShipmentType { get; set; }
        public abstract class shipmentType : BqlString.Field<shipmentType> { }
        public virtual string Status { get; set; }
    }
    public class SOOrderShipment : IBqlTable
    {
        public virtual string OrderType { get; set; }
        public abstract class orderType : BqlString.Field<orderType> { }
        public virtual string OrderNbr { get; set; }
        public abstract class orderNbr : BqlString.Field<orderNbr> { }
        public virtual string ShipmentType { get; set; }
        public abstract class shipmentType : BqlString.Field<shipmentType> { }
        public virtual string ShipmentNbr { get; set; }
        public abstract class shipmentNbr : BqlString.Field<shipmentNbr> { }
        public virtual int? CustomerID { get; set; }
        public abstract class customerID : BqlInt.Field<customerID> { }
        public virtual string InvoiceType { get; set; }
        public abstract class invoiceType : BqlString.Field<invoiceType> { }
        public virtual string InvoiceNbr { get; set; }
        public abstract class invoiceNbr : BqlString.Field<invoiceNbr> { }
    }
    public class SOShipLine : IBqlTable
    {
        public virtual string ShipmentNbr { get; set; }
        public abstract class shipmentNbr : BqlString.Field<shipmentNbr> { }
        public virtual int? LineNbr { get; set; }
        public virtual string OrigOrderType { get; set; }
        public abstract class origOrderType : BqlString.Field<origOrderType> { }
        public virtual string OrigOrderNbr { get; set; }
        public abstract class origOrderNbr : BqlString.Field<origOrderNbr> { }
        public virtual int? OrigLineNbr { get; set; }
        public abstract class origLineNbr : BqlInt.Field<origLineNbr> { }
        public virtual int? CustomerID { get; set; }
        public virtual int? InventoryID { get; set; }
        public virtual decimal? LineAmt { get; set; }
        public virtual decimal? ExtCost { get; set; }
        public virtual decimal? UnitCost { get; set; }
        public virtual decimal? UnitPrice { get; set; }
        public virtual string TranDesc { get; set; }
        public virtual decimal? DiscPct { get; set; }
        public virtual DateTime? TranDate { get; set; }
        public virtual decimal? Qty { get; set; }
        public virtual DateTime? ShipDate { get; set; }
        public virtual decimal? ShippedQty { get; set; }
        public virtual int? SiteID { get; set; }
        public virtual int? SubItemID { get; set; }
        public virtual string UOM { get; set; }
    }
    public class SOLineSplit : IBqlTable
    {
        public virtual string OrderType { get; set; }
        public abstract class orderType : BqlString.Field<orderType> { }
        public virtual string OrderNbr { get; set; }
        public abstract class orderNbr : BqlString.Field<orderNbr> { }
        public virtual int? LineNbr { get; set; }
        public abstract class lineNbr : BqlInt.Field<lineNbr> { }
        public virtual string POReceiptNbr { get; set; }
        public abstract class pOReceiptNbr : BqlString.Field<pOReceiptNbr> { }
        public virtual int? InventoryID { get; set; }
        public virtual decimal? Qty { get; set; }
        public virtual DateTime? TranDate { get; set; }
        public virtual int? SiteID { get; set; }
        public virtual int? SubItemID { get; set; }
        public virtual string UOM { get; set; }
    }
    public static class SO
    {
        public class RefNbrAttribute : Attribute
        {
            /// <summary>
            /// The search type is ignored here, so no reference-number selector is attached to the
            /// field, unlike the host's attribute, which builds one from it.
            /// </summary>
            public RefNbrAttribute(Type searchType) { }
        }
    }

    /// <summary>Finds one order by number and type; each inserted line gets the order's keys, customer and next line number.</summary>
    public class SOOrderEntry : PXGraph<SOOrderEntry>
    {
        public PXSelect<SOOrder, Where<SOOrder.orderType, Equal<Required<SOOrder.orderType>>>> Document;
        public PXSelect<SOLine> Transactions;
        public PXAction<SOOrder> inquiry;

        /// <summary>
        /// When no order is current, the handler leaves the inserted line as it is, so its keys,
        /// customer and line number stay null.
        /// </summary>
        protected virtual void SOLine_RowInserting(PXCache sender, PXRowInsertingEventArgs e)
        {
            var line = (SOLine)e.Row;
            var order = Document.Current;
            if (order == null)
                return;
            line.OrderType = order.OrderType;
            line.OrderNbr = order.OrderNbr;
            line.CustomerID = order.CustomerID;
            line.LineNbr = PXSelect<SOLine, Where<SOLine.orderType, Equal<Required<SOLine.orderType>>, And<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>>>>
                .Select(this, order.OrderType, order.OrderNbr).Select(r => (SOLine)r).Concat(sender.Inserted.Cast<SOLine>())
                .Select(l => l.LineNbr ?? 0).DefaultIfEmpty().Max() + 1;
        }
    }
    public class SOShipmentEntry : PXGraph<SOShipmentEntry>
    {
        public PXSelect<SOShipment> Document;
    }
    /// <summary>Finds only SO-module invoices, by number and document type.</summary>
    public class SOInvoiceEntry : PXGraph<SOInvoiceEntry>
    {
        public PXSelect<AR.ARInvoice, Where<AR.ARInvoice.docType, Equal<Required<AR.ARInvoice.docType>>,
            And<AR.ARInvoice.origModule, Equal<GL.BatchModule.moduleSO>>>> Document;
    }
}
