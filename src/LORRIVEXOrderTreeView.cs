/*
 * Builds an Acumatica inquiry screen that shows a customer's sales documents as an expandable
 * tree, the lines of whichever node is selected, an item-history popup and a balance and sales
 * summary. The tree delegate expands a node by the prefix of its key: the root, orders ("OO"),
 * shipments or receipts ("SS") and invoices ("II"). The lines delegate reads
 * TreeViewDataSource.Current to choose which tables to query. Every line mapper fills the same
 * panel row type and puts the document number into OrderNbr, which lets prevItems tell whether its
 * cached lines still belong to the selected node. The actions open the source document, copy an
 * order, or create or extend a sales order from the lines the user ticked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PX.Data;
using PX.Objects;
using PX.Objects.AR;
using PX.Objects.GL;
using PX.Objects.IN;
using PX.Objects.SO;
using PX.Objects.PO;

namespace ZallaVex
{
    /// <summary>
    /// Inquiry graph behind the customer sales tree. Nodes come from treeViewDataSource, the lines
    /// grid from prevItems, the item-history panel from smartPanelGrid and the balance and sales
    /// summary from custInfoQuery. Every data delegate returns nothing while LORRIVEXLicense.IsLicensed
    /// is false.
    /// </summary>
    public class LORRIVEXOrderTreeView : PXGraph<LORRIVEXOrderTreeView>
    {
        #region Local CacheGraph / Filters

        /// <summary>
        /// Holds the single license row. Its RowInserting handler fills IsLicensed when it is null,
        /// and the data delegates and the filter's RowSelected handler read
        /// LORRIVEXLicenseView.Current.IsLicensed to decide whether to show anything.
        /// </summary>
        public PXFilter<LORRIVEXLicense> LORRIVEXLicenseView;
        /// <summary>
        /// Supplies the Current&lt;LORRIVEXCustomerFilter...&gt; parameters used in the tree and
        /// line queries. Each condition is paired with an IsNull alternative, so a filter field
        /// left empty places no restriction on the results.
        /// </summary>
        public PXFilter<LORRIVEXCustomerFilter> CustFilter;
        public PXCancel<LORRIVEXCustomerFilter> Cancel;

        /// <summary>
        /// Unbound row with a single string key that holds a tree node key. The CurrentlySelected
        /// property below makes sure this cache always has a current record.
        /// </summary>
        [PXCacheName("LORRIVEXSelectedNode")]
        public class LORRIVEXSelectedNode : IBqlTable
        {
            #region TreeViewID
            [PXString(IsKey = true)]
            public virtual string TreeViewID
            {
                get;
                set;
            }
            public abstract class treeViewID : PX.Data.BQL.BqlString.Field<treeViewID> { }
            #endregion
        }

        /// <summary>
        /// Returns the current node-key row. When the cache has none, an empty row is inserted
        /// first, so callers never receive null. IsDirty is reset afterwards so that this
        /// placeholder row does not count as an unsaved change on the screen.
        /// </summary>
        protected LORRIVEXSelectedNode CurrentlySelected
        {
            get
            {
                var res = (LORRIVEXSelectedNode)Caches[typeof(LORRIVEXSelectedNode)].Current;
                if (res == null)
                {
                    Caches[typeof(LORRIVEXSelectedNode)].Insert();
                    Caches[typeof(LORRIVEXSelectedNode)].IsDirty = false;
                }
                return (LORRIVEXSelectedNode)Caches[typeof(LORRIVEXSelectedNode)].Current;
            }
        }

        /// <summary>
        /// BQL string constant with the value "MAIN", for use inside query definitions.
        /// </summary>
        public class LocMain : PX.Data.BQL.BqlString.Constant<LocMain>
        {
            public LocMain() : base("MAIN")
            {
            }
        }
        #endregion

        #region Local Views
        /// <summary>
        /// Filled by the treeViewDataSource delegate. A node's ItemCD prefix decides which branch
        /// of that delegate supplies its children, and the node's OrderNbr, ShipmentNbr and
        /// InvoiceNbr decide what prevItems loads.
        /// </summary>
        public PXSelect<LORRIVEXTreeViewItem> TreeViewDataSource;

        /// <summary>
        /// Virtual rows exist only in the cache. prevItems fills the cache through Insert, and
        /// NewOrder reads Cache.Inserted to find the rows the user ticked, so both methods depend
        /// on lines staying in the Inserted collection.
        /// </summary>
        [PXVirtualDAC]
        public PXSelect<LORRIVEXLineDetails> PrevItems;

        public PXSelect<PX.Objects.AR.ARRegister> dummyARRegister;

        /// <summary>
        /// Holds the item and customer that ViewInvItemHistory inserts before it opens the panel.
        /// smartPanelGrid reads both values through Current parameters, and a null customer there
        /// widens the history to all customers.
        /// </summary>
        [PXVirtualDAC]
        public PXFilter<LORRIVEXSmartpanelFilter> SmartPanelHeader;

        /// <summary>
        /// Rows for the item-history panel. smartPanelGrid yields them fresh on each call, grouped
        /// one per order or per invoice.
        /// </summary>
        [PXVirtualDAC]
        [PXFilterable]
        public PXSelect<LORRIVEXLineDetailsSmartPanel> SmartPanelGrid;

        /// <summary>
        /// When this view has a current row, NewOrder adds the ticked items to that existing sales
        /// order instead of creating a new one, and in that case a customer in the filter is not
        /// required.
        /// </summary>
        public PXSelect<CWSVSOOrderBridge> TriggeredFromSO;
        [PXVirtualDAC]
        public PXSelect<LORRIVEXCustomerInfo> CustInfoQuery;

        public PXAction<LORRIVEXCustomerFilter> viewInvItemHistory;
        public PXAction<LORRIVEXCustomerFilter> viewInvSummary;
        public PXAction<LORRIVEXCustomerFilter> newOrder;
        public PXAction<LORRIVEXCustomerFilter> OpenDoc;
        public PXAction<LORRIVEXCustomerFilter> CopyOrder;
        public PXAction<LORRIVEXCustomerFilter> ViewCustomer;
        #endregion

        #region TreeView data source

        /// <summary>
        /// Returns the children of the node whose key is itemCD. A null itemCD is treated as a
        /// request for the top level. The shipment ("SS") and order ("OO") checks are plain if
        /// statements rather than else-if, but a key can start with only one of those prefixes. A
        /// key with any other prefix, such as an invoice "II" key, matches no branch and therefore
        /// has no children.
        /// </summary>
        protected virtual IEnumerable treeViewDataSource([PXString] string itemCD)
        {

            var customerFilterRow = (LORRIVEXCustomerFilter)CustFilter.Select();
            // Shows no nodes when the filter names no customer and all-customers is not ticked, or
            // when there is no license. A ShowAllCustomers value of null does not match false, so
            // a null flag does not block the tree.
            if ((customerFilterRow != null && customerFilterRow.CustomerID == null && customerFilterRow.ShowAllCustomers == false) ||
                LORRIVEXLicenseView.Current.IsLicensed == false)
            {
                yield break;
            }
            // Used only to label the root node. When no customer is found, for example because the
            // customer filter is empty, the label falls back to "All customers Orders".
            Customer custRow = PXSelect<Customer, Where<Customer.bAccountID, Equal<Current<LORRIVEXCustomerFilter.customerID>>>>.Select(this);
            // For a top-level request, the method yields the root with key "0" and then sets
            // itemCD to "1". The value "1" matches none of the branches below, so only the root is
            // returned; its children come on the later call that passes "0".
            if (itemCD == null)
            {
                itemCD = "1";
                yield return
                new LORRIVEXTreeViewItem() { ItemCD = "0",
                                         Description = (custRow != null && custRow.AcctName != null) ? custRow.AcctName + " Orders" : "All customers Orders",
                                         OrderNbr = null,
                                         ShipmentNbr = null };
            }
            // Shipment node: lists the invoices whose lines are tied to this shipment through
            // SOOrderShipment's invoice link. Only SO-originated registers that pass the filter
            // are included. Grouping by refNbr returns each invoice once even when it has many
            // lines. Replace strips the prefix, so the key "SS000123" searches for shipment
            // "000123".
            if (itemCD.StartsWith("SS"))
            {

                foreach (PXResult<ARRegister> result in PXSelectJoinGroupBy<ARRegister,
                                                                           LeftJoin<ARTran, On<ARTran.tranType, Equal<ARRegister.docType>, And<ARTran.refNbr, Equal<ARRegister.refNbr>>>,
                                                                           InnerJoin<SOOrderShipment, On<SOOrderShipment.invoiceType, Equal<ARTran.tranType>, And<SOOrderShipment.invoiceNbr, Equal<ARTran.refNbr>>>,
                                                                           LeftJoin<InventoryItem, On<InventoryItem.inventoryID, Equal<ARTran.inventoryID>>>>>,
                    Where2<Where<ARTran.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>,
                                                  Or2<Where<Current<LORRIVEXCustomerFilter.customerID>, IsNull>, And<True, Equal<True>>>>,
                // Then ALWAYS add rest of the filter options
                    And2<Where<ARTran.inventoryID, Equal<Current<LORRIVEXCustomerFilter.inventoryID>>,
                                   Or<Current<LORRIVEXCustomerFilter.inventoryID>, IsNull>>,
                          And2<Where<InventoryItem.itemClassID, Equal<Current<LORRIVEXCustomerFilter.itemClassID>>,
                                     Or<Current<LORRIVEXCustomerFilter.itemClassID>, IsNull>>,
                               And2<Where<ARTran.tranDate, GreaterEqual<Current<LORRIVEXCustomerFilter.startDate>>,
                                          Or<Current<LORRIVEXCustomerFilter.startDate>, IsNull>>,
                                    And2<Where<ARTran.tranDate, LessEqual<Current<LORRIVEXCustomerFilter.endDate>>,
                                               Or<Current<LORRIVEXCustomerFilter.endDate>, IsNull>>,
                                         And2<Where<ARTran.refNbr, Equal<Current<LORRIVEXCustomerFilter.invoiceNbr>>,
                                                    Or<Current<LORRIVEXCustomerFilter.invoiceNbr>, IsNull>>,
                                                  And<Where<ARRegister.origModule, Equal<BatchModule.moduleSO>,
                                                            And<SOOrderShipment.shipmentNbr, Equal<Required<SOOrderShipment.shipmentNbr>>>>>>>>>>>,
                    Aggregate<GroupBy<ARTran.refNbr>>>.Select(this, itemCD.Replace("SS", "")))
                {
                    ARRegister arRegister = (ARRegister)result;
                    yield return CreateInvoiceNode(arRegister);
                }
            }
            // Order node: first lists that order's shipments or receipts, then the invoices that
            // are not reachable through any shipment node.
            if (itemCD.StartsWith("OO"))
            {
               

                // Left-joins both SOShipment and POReceipt on the same number. Which of the two
                // actually matched decides the node's ShipmentSource and the status text below.
                foreach (PXResult<SOOrderShipment, SOShipment, POReceipt> result in PXSelectJoin<SOOrderShipment,
                                                                                   LeftJoin<SOShipment, On<SOShipment.shipmentNbr, Equal<SOOrderShipment.shipmentNbr>, And<SOShipment.shipmentType, Equal<SOOrderShipment.shipmentType>>>,
                                                                                   LeftJoin<POReceipt, On<POReceipt.receiptNbr, Equal<SOOrderShipment.shipmentNbr>>>>,
                                                                                   Where<SOOrderShipment.orderNbr, Equal<Required<SOOrderShipment.orderNbr>>>>.Select(this, itemCD.Replace("OO", "")))
                {

                    var orderShipment = (SOOrderShipment)result;
                    var shipment = (SOShipment)result;
                    var poReceipt = (POReceipt)result;

                    // An order-shipment row with no shipment number would make an empty node key,
                    // so it is skipped.
                    if (orderShipment?.ShipmentNbr == null)
                        continue;

                    string status = "";
                    string shipmentSource = "";

                    // Maps the shipment status code to the text shown on the node. Any code not
                    // listed here falls to "Invoiced".
                    if (shipment?.ShipmentNbr != null)
                    {
                        shipmentSource = "SOSHIPMENT";
                        switch (shipment.Status.Trim().ToUpper())
                        {
                            case "N":
                                status = "Open";
                                break;
                            case "H":
                                status = "Hold";
                                break;
                            case "C":
                                status = "Completed";
                                break;
                            case "L":
                                status = "Cancelled";
                                break;
                            case "F":
                                status = "Confirmed";
                                break;
                            case "I":
                                status = "Invoiced";
                                break;
                            case "R":
                                status = "Receipted";
                                break;
                            case "A":
                                status = "Auto Generated";
                                break;
                            default:
                                status = "Invoiced";
                                break;
                        }
                    }
                    else if (poReceipt?.ReceiptNbr != null)
                    {
                        // Reached only when no SOShipment matched the number. A receipt status not
                        // listed below leaves status empty, so the description ends in " - ". When
                        // neither table matched, both source and status stay empty; prevItems then
                        // takes its receipt path, because it only checks for "SOSHIPMENT".
                        shipmentSource = "PORECEIPT";                       
                        switch (poReceipt.Status.Trim().ToUpper())
                        {
                            
                            case "H":
                                status = "Hold";
                                break;
                            case "B":
                                status = "Balanced";
                                break;
                            case "R":
                                status = "Released";
                                break;

                            default:
                                break;
                        }
                    }

                    // The node keeps the order number as well as the shipment number. openDoc and
                    // prevItems therefore test ShipmentNbr first, and they use ShipmentSource to
                    // pick between shipment tables and receipt tables.
                    yield return
                          new LORRIVEXTreeViewItem()
                          {
                              ItemCD = "SS" + orderShipment.ShipmentNbr.Trim(),
                              Description = "Ship: " + orderShipment.ShipmentNbr.Trim() + " - " + status,
                              OrderNbr = orderShipment.OrderNbr,
                              ShipmentNbr = orderShipment.ShipmentNbr,
                              ShipmentSource = shipmentSource
                          };
                }
                // Invoices of this order that have no SOOrderShipment record. The left join on
                // order number and type yields a null shipmentNbr only when the order has no
                // shipment rows at all, so invoices of shipped orders appear under their shipment
                // nodes and not here.
                foreach (PXResult<ARRegister> result in PXSelectJoinGroupBy<ARRegister,
                                                                           LeftJoin<ARTran, On<ARTran.tranType, Equal<ARRegister.docType>, And<ARTran.refNbr, Equal<ARRegister.refNbr>>>,
                                                                           LeftJoin<SOLine, On<SOLine.orderType, Equal<ARTran.sOOrderType>, And<SOLine.orderNbr, Equal<ARTran.sOOrderNbr>, And<SOLine.lineNbr, Equal<ARTran.sOOrderLineNbr>>>>,
                                                                           LeftJoin<SOOrderShipment, On<SOOrderShipment.orderNbr, Equal<SOLine.orderNbr>, And<SOOrderShipment.orderType, Equal<SOLine.orderType>>>,
                                                                           LeftJoin<InventoryItem, On<InventoryItem.inventoryID, Equal<ARTran.inventoryID>>>>>>,
                    Where2<Where<ARTran.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>,
                                                  Or2<Where<Current<LORRIVEXCustomerFilter.customerID>, IsNull>, And<True, Equal<True>>>>,
                // Then ALWAYS add rest of the filter options
                    And2<Where<ARTran.inventoryID, Equal<Current<LORRIVEXCustomerFilter.inventoryID>>,
                                   Or<Current<LORRIVEXCustomerFilter.inventoryID>, IsNull>>,
                          And2<Where<InventoryItem.itemClassID, Equal<Current<LORRIVEXCustomerFilter.itemClassID>>,
                                     Or<Current<LORRIVEXCustomerFilter.itemClassID>, IsNull>>,
                               And2<Where<ARTran.tranDate, GreaterEqual<Current<LORRIVEXCustomerFilter.startDate>>,
                                          Or<Current<LORRIVEXCustomerFilter.startDate>, IsNull>>,
                                    And2<Where<ARTran.tranDate, LessEqual<Current<LORRIVEXCustomerFilter.endDate>>,
                                               Or<Current<LORRIVEXCustomerFilter.endDate>, IsNull>>,
                                         And2<Where<ARTran.refNbr, Equal<Current<LORRIVEXCustomerFilter.invoiceNbr>>,
                                                    Or<Current<LORRIVEXCustomerFilter.invoiceNbr>, IsNull>>,
                                                  And<Where<ARRegister.origModule, Equal<BatchModule.moduleSO>,
                                                            And<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>, And<SOOrderShipment.shipmentNbr, IsNull>>>>>>>>>>,
                    Aggregate<GroupBy<ARTran.refNbr>>>.Select(this, itemCD.Replace("OO", "")))
                {
                    ARRegister arRegister = (ARRegister)result;
                    yield return CreateInvoiceNode(arRegister);
                }
            }
            
            // Root node: lists the matching sales orders, but only when the distribution feature
            // is installed. It then lists the invoices that originated in the AR module.
            if (itemCD == "0") //All customers Orders
            {
                if (PXAccess.FeatureInstalled<PX.Objects.CS.FeaturesSet.distributionModule>())
                {
                    // Any order line or shipment can satisfy the item, item-class and shipment
                    // filters. Grouping by order number then collapses the joined rows into a
                    // single node for each order.
                    foreach (PXResult<SOOrder, SOOrderShipment> result in PXSelectJoinGroupBy<SOOrder,
                                                                           LeftJoin<SOOrderShipment, On<SOOrderShipment.orderNbr, Equal<SOOrder.orderNbr>, And<SOOrderShipment.orderType, Equal<SOOrder.orderType>>>,
                                                                           LeftJoin<SOLine, On<SOLine.orderNbr, Equal<SOOrder.orderNbr>, And<SOLine.orderType, Equal<SOOrder.orderType>>>,
                                                                           LeftJoin<InventoryItem, On<InventoryItem.inventoryID, Equal<SOLine.inventoryID>>>>>,
                    Where2<Where<SOOrder.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>,
                                                  Or2<Where<Current<LORRIVEXCustomerFilter.customerID>, IsNull>, And<True, Equal<True>>>>,
                // Then ALWAYS add rest of the filter options
                    And2<Where<SOOrder.orderNbr, Equal<Current<LORRIVEXCustomerFilter.orderNbr>>,
                               Or<Current<LORRIVEXCustomerFilter.orderNbr>, IsNull>>,
                    And2<Where<SOOrderShipment.shipmentNbr, Equal<Current<LORRIVEXCustomerFilter.shipmentNbr>>,
                               Or<Current<LORRIVEXCustomerFilter.shipmentNbr>, IsNull>>,
                             And2<Where<SOLine.inventoryID, Equal<Current<LORRIVEXCustomerFilter.inventoryID>>,
                                        Or<Current<LORRIVEXCustomerFilter.inventoryID>, IsNull>>,
                                  And2<Where<InventoryItem.itemClassID, Equal<Current<LORRIVEXCustomerFilter.itemClassID>>,
                                             Or<Current<LORRIVEXCustomerFilter.itemClassID>, IsNull>>,
                                       And2<Where<SOOrder.orderDate, GreaterEqual<Current<LORRIVEXCustomerFilter.startDate>>,
                                                  Or<Current<LORRIVEXCustomerFilter.startDate>, IsNull>>,
                                            And<Where<SOOrder.orderDate, LessEqual<Current<LORRIVEXCustomerFilter.endDate>>,
                                                      Or<Current<LORRIVEXCustomerFilter.endDate>, IsNull>>>>>>>>>,
                    Aggregate<GroupBy<SOOrder.orderNbr>>>.Select(this))
                    {
                        var order = (SOOrder)result;
                        string status = "";

                        // Maps the order status code to text for the node label. Codes not listed
                        // here show as "Invoiced".
                        switch (order.Status.Trim().ToUpper())
                        {
                            case ("N"):
                                status = "Open";
                                break;
                            case ("H"):
                                status = "Hold";
                                break;
                            case ("P"):
                                status = "Pending Approval";
                                break;
                            case ("V"):
                                status = "Voided";
                                break;
                            case ("R"):
                                status = "Credit Hold";
                                break;
                            case ("C"):
                                status = "Completed";
                                break;
                            case ("L"):
                                status = "Cancelled";
                                break;
                            case ("B"):
                                status = "Back Order";
                                break;
                            case ("S"):
                                status = "Shipping";
                                break;
                            default:
                                status = "Invoiced";
                                break;
                        }

                        // Both the trimmed order number and the order type are kept on the node,
                        // because the order-lines query in prevItems and the redirect in openDoc
                        // search by number and type together.
                        if (!string.IsNullOrEmpty(order.OrderNbr))
                        {
                            yield return
                                new LORRIVEXTreeViewItem()
                                {
                                    ItemCD = "OO" + order.OrderNbr.Trim(),
                                    Description = "Ord: " + order.OrderNbr.Trim() + " - " + status,
                                    OrderNbr = order.OrderNbr.Trim(),
                                    OrderType = order.OrderType.Trim(),
                                    ShipmentNbr = null
                                };
                        }
                    }
                }

                // Only registers with OrigModule AR are listed here; SO-originated invoices appear
                // under their order or shipment nodes instead. The customer is matched on the
                // register itself, while the item, date and number filters are matched on its
                // lines.
                foreach (PXResult<ARRegister> result in PXSelectJoinGroupBy<ARRegister,
                                                                           LeftJoin<ARTran, On<ARTran.tranType, Equal<ARRegister.docType>, And<ARTran.refNbr, Equal<ARRegister.refNbr>>>,
                                                                           LeftJoin<InventoryItem, On<InventoryItem.inventoryID, Equal<ARTran.inventoryID>>>>,
                    Where2<Where<ARRegister.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>,
                                                  Or<Where<Current<LORRIVEXCustomerFilter.customerID>, IsNull>>>,
                // Then ALWAYS add rest of the filter options
                    And2<Where<ARTran.inventoryID, Equal<Current<LORRIVEXCustomerFilter.inventoryID>>,
                                   Or<Current<LORRIVEXCustomerFilter.inventoryID>, IsNull>>,
                          And2<Where<InventoryItem.itemClassID, Equal<Current<LORRIVEXCustomerFilter.itemClassID>>,
                                     Or<Current<LORRIVEXCustomerFilter.itemClassID>, IsNull>>,
                               And2<Where<ARTran.tranDate, GreaterEqual<Current<LORRIVEXCustomerFilter.startDate>>,
                                          Or<Current<LORRIVEXCustomerFilter.startDate>, IsNull>>,
                                    And2<Where<ARTran.tranDate, LessEqual<Current<LORRIVEXCustomerFilter.endDate>>,
                                               Or<Current<LORRIVEXCustomerFilter.endDate>, IsNull>>,
                                         And2<Where<ARTran.refNbr, Equal<Current<LORRIVEXCustomerFilter.invoiceNbr>>,
                                                    Or<Current<LORRIVEXCustomerFilter.invoiceNbr>, IsNull>>,
                                                  And<Where<ARRegister.origModule, Equal<BatchModule.moduleAR>>>>>>>>>,
                    Aggregate<GroupBy<ARTran.refNbr>>>.Select(this))
                {
                    ARRegister arRegister = (ARRegister)result;
                    yield return CreateInvoiceNode(arRegister);
                }
            }
        }
        #endregion

        #region Line details

        /// <summary>
        /// Builds the lines grid for the selected tree node. When the node carries a document
        /// number, the lines already cached are returned as long as they belong to that document.
        /// Otherwise the cache is cleared, the source table for the node type is queried, and every
        /// result is inserted into the cache so the next call can reuse it.
        /// </summary>
        protected virtual IEnumerable prevItems()
        {
            List<LORRIVEXLineDetails> dataList = new List<LORRIVEXLineDetails>();
            var customerFilterRow = (LORRIVEXCustomerFilter)CustFilter.Select();
            // Shows an empty grid under the same filter and license conditions that hide the tree.
            if ((customerFilterRow != null && customerFilterRow.CustomerID == null && customerFilterRow.ShowAllCustomers == false) ||
                LORRIVEXLicenseView.Current.IsLicensed == false)
            {
                return dataList;
            }

            LORRIVEXTreeViewItem node = TreeViewDataSource.Current;
            // The cache check runs only for nodes that carry a document number. The root node
            // skips it and is always re-queried.
            if (node != null && (node.OrderNbr != null || node.ShipmentNbr != null || node.InvoiceNbr != null))
            {
                bool nodeChanged = false;
                // Chooses the number that cached lines must match: the order number, or else the
                // invoice number. For shipment nodes, which also carry an OrderNbr, the shipment
                // number takes over. For example, a node with OrderNbr "SO1" and ShipmentNbr "SH1"
                // is compared against "SH1", which the SH and PO mappers store in OrderNbr.
                string docNbr = node.OrderNbr ?? node.InvoiceNbr;
                string shipmentNbr = node.ShipmentNbr;
                if (shipmentNbr != null)
                {
                    docNbr = null;
                }

                // A single cached line with a different OrderNbr marks the node as changed. For
                // example, lines cached for order "SO1" make this true once invoice node "INV2" is
                // selected, because the invoice mapper stores "INV2" in OrderNbr.
                foreach (LORRIVEXLineDetails line in PrevItems.Cache.Inserted)
                {
                    if ((docNbr != null && line.OrderNbr != docNbr) || (shipmentNbr != null && line.OrderNbr != shipmentNbr))
                    {
                        nodeChanged = true;
                    }
                    dataList.Add(line);
                }

                // When the node has changed, the stale rows are dropped from both the cache and
                // the list and the method falls through to re-query. When nothing was cached, it
                // also falls through to re-query.
                if (nodeChanged)
                {
                    PrevItems.Cache.Clear();
                    dataList.Clear();
                }
                else if (dataList.Count > 0)
                {
                    // The cached rows still match the node, so they are inserted again and
                    // returned without reading the database.
                    foreach (LORRIVEXLineDetails line in dataList)
                        PrevItems.Insert(line);
                    return dataList;
                }
            }

            if (TreeViewDataSource.Current != null)
            {
                // Clears the cache before rebuilding, so rows from the previously selected node
                // cannot mix with the new result or fool the cache check on the next call.
                PrevItems.Cache.Clear();
                // Root node: lists every sales order line that passes the filter. Unlike the
                // tree's order branch, this query has no shipment-number condition and does not
                // check the distribution feature.
                if (TreeViewDataSource.Current.OrderNbr == null && TreeViewDataSource.Current.ShipmentNbr == null && TreeViewDataSource.Current.InvoiceNbr == null)
                {
                    foreach (PXResult<SOLine, SOOrder> result in PXSelectJoin<SOLine,
                                                                 InnerJoin<SOOrder, On<SOOrder.orderType, Equal<SOLine.orderType>, And<SOOrder.orderNbr, Equal<SOLine.orderNbr>>>,
                                                                 LeftJoin<InventoryItem, On<InventoryItem.inventoryID, Equal<SOLine.inventoryID>>>>,
                        Where2<Where<SOLine.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>,
                                     Or2<Where<Current<LORRIVEXCustomerFilter.customerID>, IsNull>, And<True, Equal<True>>>>,
                        And2<Where<SOLine.orderNbr, Equal<Current<LORRIVEXCustomerFilter.orderNbr>>,
                                   Or<Current<LORRIVEXCustomerFilter.orderNbr>, IsNull>>,
                             And2<Where<SOLine.inventoryID, Equal<Current<LORRIVEXCustomerFilter.inventoryID>>,
                                        Or<Current<LORRIVEXCustomerFilter.inventoryID>, IsNull>>,
                                  And2<Where<InventoryItem.itemClassID, Equal<Current<LORRIVEXCustomerFilter.itemClassID>>,
                                             Or<Current<LORRIVEXCustomerFilter.itemClassID>, IsNull>>,
                                       And2<Where<SOOrder.orderDate, GreaterEqual<Current<LORRIVEXCustomerFilter.startDate>>,
                                                  Or<Current<LORRIVEXCustomerFilter.startDate>, IsNull>>,
                                            And<Where<SOOrder.orderDate, LessEqual<Current<LORRIVEXCustomerFilter.endDate>>,
                                                      Or<Current<LORRIVEXCustomerFilter.endDate>, IsNull>>>>>>>>>.Select(this))
                    {
                        SOLine soLineRow = (SOLine)result;
                        CWSVSOLineExt detailExt = soLineRow.GetExtension<CWSVSOLineExt>();

                        // The item class is written onto the line's extension because
                        // SOLineToLineDetailsSmartPanel reads ItemClassID from the extension and
                        // not from the item. When the item is not found, the extension keeps
                        // whatever value it already had.
                        InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, soLineRow.InventoryID);
                        if (item != null)
                        {
                            detailExt.LORRIVEXItemClassID = item.ItemClassID;
                        }

                        dataList.Add(SOLineToLineDetails(soLineRow, detailExt));
                    }
                }
                else if (TreeViewDataSource.Current.OrderNbr != null && TreeViewDataSource.Current.ShipmentNbr == null)
                {
                    // Order node without a shipment: lists the lines of that one order, matched by
                    // both order number and order type.
                    foreach (PXResult<SOLine, SOOrder> result in PXSelectJoin<SOLine,
                                                                 InnerJoin<SOOrder, On<SOOrder.orderNbr, Equal<SOLine.orderNbr>, And<SOOrder.orderType, Equal<SOLine.orderType>>>>,
                                                                 Where<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>, And<SOLine.orderType, Equal<Required<SOLine.orderType>>>>>.Select(this, TreeViewDataSource.Current.OrderNbr, TreeViewDataSource.Current.OrderType))
                    {
                        SOLine soLineRow = (SOLine)result;
                        CWSVSOLineExt detailExt = soLineRow.GetExtension<CWSVSOLineExt>();

                        InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, soLineRow.InventoryID);
                        if (item != null)
                        {
                            detailExt.LORRIVEXItemClassID = item.ItemClassID;
                        }

                        dataList.Add(SOLineToLineDetails(soLineRow, detailExt));
                    }
                }
                else if (TreeViewDataSource.Current.OrderNbr != null && TreeViewDataSource.Current.ShipmentNbr != null)
                {
                    // Shipment node: shipments marked "SOSHIPMENT" list their ship lines, each
                    // joined back to its original order line. Any other source lists the
                    // order-line splits whose POReceiptNbr equals the node's number.
                    if (TreeViewDataSource.Current.ShipmentSource == "SOSHIPMENT")
                    {
                        foreach (PXResult<SOShipLine, SOLine> result in PXSelectJoin<SOShipLine, InnerJoin<SOLine, On<SOLine.orderType, Equal<SOShipLine.origOrderType>,
                                                                                                                          And<SOLine.orderNbr, Equal<SOShipLine.origOrderNbr>,
                                                                                                                          And<SOLine.lineNbr, Equal<SOShipLine.origLineNbr>>>>>,
                                                                                                                Where<SOShipLine.shipmentNbr, Equal<Required<SOShipLine.shipmentNbr>>>>.Select(this, TreeViewDataSource.Current.ShipmentNbr))
                        {
                            SOShipLine soShipLineRow = result;
                            SOLine soLineRow = (SOLine)result;

                            InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, soLineRow.InventoryID);

                            dataList.Add(SOShipLineToLineDetailsSmartPanel(soShipLineRow, soLineRow, item));
                        }
                    }
                    else
                    {
                        foreach (PXResult<SOLineSplit, SOLine> result in PXSelectJoin<SOLineSplit, InnerJoin<SOLine, On<SOLine.orderType, Equal<SOLineSplit.orderType>,
                                                                                                                          And<SOLine.orderNbr, Equal<SOLineSplit.orderNbr>,
                                                                                                                          And<SOLine.lineNbr, Equal<SOLineSplit.lineNbr>>>>>,
                                                                                                              Where<SOLineSplit.pOReceiptNbr, Equal<Required<SOLineSplit.pOReceiptNbr>>>>.Select(this, TreeViewDataSource.Current.ShipmentNbr))
                        {
                            var soLineSplitRow = (SOLineSplit)result;
                            var soLineRow = (SOLine)result;

                            InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, soLineRow.InventoryID);

                            dataList.Add(POReceiptLineToLineDetailsSmartPanel(soLineSplitRow, soLineRow, item));
                        }
                    }
                }
                else if (TreeViewDataSource.Current.InvoiceNbr != null)
                {
                    // Invoice node: lists the AR lines matched by reference number and document
                    // type, both taken from the node.
                    foreach (PXResult<ARTran> result in PXSelect<ARTran, Where<ARTran.refNbr, Equal<Required<ARTran.refNbr>>, And<ARTran.tranType, Equal<Required<ARTran.tranType>>>>>.Select(this, TreeViewDataSource.Current.InvoiceNbr, TreeViewDataSource.Current.InvoiceDocType))
                    {
                        ARTran arTranRow = result;
                        InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, arTranRow.InventoryID);
                        dataList.Add(ARTranToLineDetails(arTranRow, item));
                    }
                }
            }

            // Inserting the rows is what later calls inspect through Cache.Inserted, both for
            // reuse here and for the ticked rows in NewOrder.
            foreach (LORRIVEXLineDetails line in dataList)
                PrevItems.Insert(line);
            return dataList;
        }
        #endregion

        #region Item history panel
        /// <summary>
        /// Rows for the item-history panel, built from the item and customer in SmartPanelHeader
        /// and from the LineType of the grid row currently selected.
        /// </summary>
        protected virtual IEnumerable smartPanelGrid()
        {
            LORRIVEXSmartpanelFilter row = SmartPanelHeader.Current;
            // Yields nothing without a license, or when the header names neither a customer nor an
            // item. A header row that is missing entirely does not stop the queries below.
            if ((row != null && row.CustomerID == null && row.InventoryID == null) || LORRIVEXLicenseView.Current.IsLicensed == false)
            {
                yield break;
            }

            // Lines of type SO, SH and PO show the sales order history of the item. AR lines show
            // its invoice history. Any other type, or no selected line, gives an empty panel.
            if (PrevItems.Current != null && (PrevItems.Current.LineType == "SO" || PrevItems.Current.LineType == "SH" || PrevItems.Current.LineType == "PO"))
            {
                // Grouping by order number gives one row for each sales order that contains the
                // item. When the header's customer is null, orders of every customer are included.
                foreach (PXResult<SOLine> result in PXSelectJoinGroupBy<SOLine, InnerJoin<SOOrder, On<SOLine.orderNbr, Equal<SOOrder.orderNbr>, And<SOLine.orderType, Equal<SOOrder.orderType>>>>,
                                               Where<SOLine.inventoryID, Equal<Current<LORRIVEXSmartpanelFilter.inventoryID>>, And<Where<SOLine.customerID, Equal<Current<LORRIVEXSmartpanelFilter.customerID>>, Or<Current<LORRIVEXSmartpanelFilter.customerID>, IsNull>>>>,
                                               Aggregate<GroupBy<SOOrder.orderNbr>>>.Select(this))
                {
                    SOLine soLineRow = (SOLine)result;
                    CWSVSOLineExt detailExt = soLineRow.GetExtension<CWSVSOLineExt>();

                    InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, soLineRow.InventoryID);

                    if (item != null)
                    {
                        detailExt.LORRIVEXItemClassID = item.ItemClassID;
                    }

                    yield return SOLineToLineDetailsSmartPanel(soLineRow, detailExt);
                }
            }
            else if (PrevItems.Current != null && PrevItems.Current.LineType == "AR")
            {
                // Grouping by reference number gives one row for each invoice that contains the
                // item, limited to the header's customer when one is set.
                foreach (PXResult<ARTran> result in PXSelectJoinGroupBy<ARTran,
                                                    InnerJoin<ARRegister, On<ARTran.refNbr, Equal<ARRegister.refNbr>, And<ARTran.tranType, Equal<ARRegister.docType>>>>,
                                                    Where<ARTran.inventoryID, Equal<Current<LORRIVEXSmartpanelFilter.inventoryID>>, And<Where<ARTran.customerID, Equal<Current<LORRIVEXSmartpanelFilter.customerID>>, Or<Current<LORRIVEXSmartpanelFilter.customerID>, IsNull>>>>,
                                                    Aggregate<GroupBy<ARTran.refNbr>>>.Select(this))
                {
                    ARTran arTranRow = (ARTran)result;
                    InventoryItem item = PXSelect<InventoryItem, Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.Select(this, arTranRow.InventoryID);
                    yield return ARTranToLineDetailsSmartPanel(arTranRow, item);
                }
            }
        }
        #endregion

        #region AR Total

        /// <summary>
        /// Returns the customer summary row. Without a license the list is empty. With a license it
        /// always holds exactly one row, and that row stays blank when the filter has no customer.
        /// </summary>
        protected virtual IEnumerable custInfoQuery()
        {
            List<LORRIVEXCustomerInfo> dataList = new List<LORRIVEXCustomerInfo>();
            if (LORRIVEXLicenseView.Current.IsLicensed == false)
            {                
                return dataList;
            }
            
            LORRIVEXCustomerInfo result = new LORRIVEXCustomerInfo();            
            LORRIVEXCustomerFilter filter = CustFilter.Current;

            if (filter?.CustomerID != null)
            {
                // Balance from ARBalances table
                ARBalances arbalance = PXSelectGroupBy<ARBalances,
                                      Where<ARBalances.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>>,
                                      Aggregate<
                                           GroupBy<ARBalances.customerID,
                                           Sum<ARBalances.currentBal,
                                           Sum<ARBalances.totalOpenOrders,
                                           Max<ARBalances.lastInvoiceDate>>>>>>
                                      .Select(this);
                // The sum runs over all of the customer's ARBalances rows, so Balance is a single
                // total. TotalOpenOrders and LastInvoiceDate are aggregated as well, but only
                // CurrentBal is copied into the result.
                if (arbalance != null)
                {
                    result.Balance = arbalance.CurrentBal;
                }

                // Last order time from SOOrder table
                SOOrder lastOrder = PXSelect<SOOrder,
                                    Where<SOOrder.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>>,
                                    OrderBy<Desc<SOOrder.orderDate>>>.SelectWindowed(this, 0, 1);

                if (lastOrder != null)
                {
                    result.LastOrdDate = lastOrder.OrderDate;
                }

                // Last invoice time from AR register table customer id, DocType = 'INV'
                ARRegister lastInvoice = PXSelect<ARRegister,
                                         Where<ARRegister.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>, And<ARRegister.docType, Equal<LORRIVEXOrderTreeView.DocTypes.Invoice>>>,
                                         OrderBy<Desc<ARRegister.docDate>>>.SelectWindowed(this, 0, 1);
                if (lastInvoice != null)
                {
                    result.LastInvDate = lastInvoice.DocDate;
                }

                // Last payment time from AR register table customer id, DocType = 'PMT'
                ARPayment lastPayment = PXSelect<ARPayment,
                                        Where<ARPayment.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>, And<ARPayment.docType, Equal<LORRIVEXOrderTreeView.DocTypes.Payment>>>,
                                        OrderBy<Desc<ARPayment.docDate>>>.SelectWindowed(this, 0, 1);
                if (lastPayment != null)
                {
                    result.LastPmtDate = lastPayment.DocDate;
                }

                // Last Year Sales. and YTD Sales
                decimal lastYrSales = 0;
                decimal ytdSales = 0;
                // Pairs each by-period history row with the ARHistory row of its last activity
                // period, matched on account, sub-account, branch and customer.
                foreach (PXResult<BaseARHistoryByPeriod, ARHistory> his in PXSelectJoin<BaseARHistoryByPeriod,
                                                    InnerJoin<ARHistory, On<BaseARHistoryByPeriod.accountID, Equal<ARHistory.accountID>,
                                                                                  And<BaseARHistoryByPeriod.customerID, Equal<ARHistory.customerID>,
                                                                                  And<BaseARHistoryByPeriod.lastActivityPeriod, Equal<ARHistory.finPeriodID>,
                                                                                  And<BaseARHistoryByPeriod.subID, Equal<ARHistory.subID>,
                                                                                  And<BaseARHistoryByPeriod.branchID, Equal<ARHistory.branchID>>>>>>>,
                                                    Where<ARHistory.customerID, Equal<Required<LORRIVEXCustomerFilter.customerID>>>>
                                                    .Select(this, filter.CustomerID))
                {
                    ARHistory history = his;
                    BaseARHistoryByPeriod byPeriod = his;
                    string period = history.FinPeriodID;
                    // A period counts toward last-year sales when its first four characters equal
                    // last year and toward year-to-date when they equal this year. For example,
                    // with today in year Y, a period starting with Y-1 adds to lastYrSales and one
                    // starting with Y adds to ytdSales.
                    if (IsPeriodInYear(period, DateTime.Today.AddYears(-1).Year))
                    {
                        // Counts only rows whose own period is also their last activity period,
                        // meaning periods that have their own history row. A later period without
                        // activity points back to an earlier history row, and counting it would
                        // add that period's sales twice.
                        if (byPeriod.FinPeriodID == byPeriod.LastActivityPeriod)
                        {
                            lastYrSales +=history.FinPtdSales.Value;
                        }
                    }
                    if (IsPeriodInYear(period, DateTime.Today.Year))
                    {
                        if (byPeriod.FinPeriodID == byPeriod.LastActivityPeriod)
                        {
                            ytdSales += history.FinPtdSales.Value;
                        }
                    }
                }

                result.LastYRSales = lastYrSales;
                result.YTDSales = ytdSales;
            }
            return new List<LORRIVEXCustomerInfo>
            {
                result
            };
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Evaluates the license once, when the license row is first inserted. Later reads reuse
        /// the stored value for as long as the row stays in the cache.
        /// </summary>
        public virtual void LORRIVEXLicense_RowInserting(PXCache sender, PXRowInsertingEventArgs e)
        {
            LORRIVEXLicense row = e.Row as LORRIVEXLicense;
            if (row == null)
                return;
            if (row.IsLicensed == null)
            {
                row.IsLicensed = LORRIVEXUtils.IsTheLicenseValid(this);
            }
        }


        /// <summary>
        /// Without a license, the customer field shows a row error and is disabled. With a license,
        /// any such error is cleared. This handler runs on every display of the filter row.
        /// </summary>
        public virtual void LORRIVEXCustomerFilter_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            LORRIVEXCustomerFilter row = e.Row as LORRIVEXCustomerFilter;
            if (row == null)
                return;
            if (LORRIVEXLicenseView.Current.IsLicensed == false)
            {
                sender.RaiseExceptionHandling<LORRIVEXCustomerFilter.customerID>(row, null, new PXSetPropertyException("No valid 360 Sales view license key was found, please correct.", PXErrorLevel.RowError));
            }
            else
            {
                sender.RaiseExceptionHandling<LORRIVEXCustomerFilter.customerID>(row, null, null);
            }
            PXUIFieldAttribute.SetEnabled<LORRIVEXCustomerFilter.customerID>(sender, row, LORRIVEXLicenseView.Current.IsLicensed.Value);
        }

        /// <summary>
        /// A new customer invalidates the filters that depend on it, so order, contact, shipment,
        /// item and invoice are cleared, and the customer class is reloaded from the chosen
        /// customer.
        /// </summary>
        protected virtual void LORRIVEXCustomerFilter_CustomerID_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
        {
            if (e.Row == null)
                return;
            LORRIVEXCustomerFilter row = (LORRIVEXCustomerFilter)e.Row;
            row.OrderNbr = null;
            row.ContactID = null;
            row.ShipmentNbr = null;
            row.CustomerClassID = null;
            row.InventoryID = null;
            row.InvoiceNbr = null;
            row.ShowAllCustomers = false;

            PX.Objects.AR.Customer customer =
                    PXSelect<Customer,
                                    Where<PX.Objects.AR.Customer.bAccountID, Equal<Required<PX.Objects.AR.Customer.bAccountID>>>>
                                    .Select(this, row.CustomerID);
            if (customer != null)
            {
                row.CustomerClassID = customer.CustomerClassID;
            }
            // Removing the customer clears the whole graph, so cached tree, lines and summary rows
            // are rebuilt on the next request.
            if (row.CustomerID == null)
            {
                this.Clear();
            }
        }

        protected virtual void LORRIVEXCustomerFilter_ShowAllCustomers_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
        {
            if (e.Row == null)
                return;
            LORRIVEXCustomerFilter row = (LORRIVEXCustomerFilter)e.Row;

            // If we check ShowAllCustomers as true, we set Customer ID to null so if we have selected Customer ID already via Lookup, it resets/disconnects from it:
            if (row.ShowAllCustomers == true)
            {
                row.CustomerID = null;
            }
        }

        /// <summary>
        /// The start date defaults to January 1 of the current year, so the date filters cover the
        /// year to date unless the user changes them.
        /// </summary>
        protected virtual void LORRIVEXCustomerFilter_StartDate_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
        {
            if (e.Row == null)
                return;
            e.NewValue = new DateTime(DateTime.Now.Year, 1, 1);
        }

        /// <summary>
        /// Builds the availability text for a grid line from stock totals. With no row, the text is
        /// empty.
        /// </summary>
        public virtual void LORRIVEXLineDetails_ItemAvailability_FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e)
        {
            if (e.Row == null)
            {
                e.ReturnValue = string.Empty;
                return;
            }

            LORRIVEXLineDetails row = (LORRIVEXLineDetails)e.Row;

            // Sums on-hand, available and hard-available quantities across all of the item's site
            // status rows. When the sub-item feature is off, the sub-item condition is satisfied
            // for every row, so all sub-items are included.
            INSiteStatus itemInSite = PXSelectGroupBy<INSiteStatus,
                                        Where<INSiteStatus.inventoryID, Equal<Required<INSiteStatus.inventoryID>>,
                                           And<Where<INSiteStatus.subItemID, Equal<Required<INSiteStatus.subItemID>>,
                                           Or<Not<FeatureInstalled<PX.Objects.CS.FeaturesSet.subItem>>>>>>,
                                        Aggregate<Sum<INSiteStatus.qtyOnHand, Sum<INSiteStatus.qtyAvail, Sum<INSiteStatus.qtyHardAvail>>>>>.
                                         Select(this, row.InventoryID, row.SubItemID);

            InventoryItem item = PXSelect<InventoryItem,
                                  Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>.
                                  Select(this, row.InventoryID);

            // The text is built only when all three totals are present. Each quantity is followed
            // by the item's base unit.
            if (itemInSite != null && itemInSite.QtyOnHand != null && itemInSite.QtyAvail != null && itemInSite.QtyHardAvail != null)
            {
                e.ReturnValue = PXLocalizer.Localize("On Hand " + FormatQty(itemInSite.QtyOnHand) + " " + item.BaseUnit +
                                ", Available " + FormatQty(itemInSite.QtyAvail) + " " + item.BaseUnit +
                                ", Available for Shipping " + FormatQty(itemInSite.QtyHardAvail) + " " + item.BaseUnit);
            }
            else
            {
                e.ReturnValue = string.Empty;
            }
        }
        #endregion
        #region Local Methods

        /// <summary>
        /// Formats a quantity with the configured number of quantity decimals. For example, with
        /// two decimals "N2" turns 1234.5 into "1,234.50" in an en-US culture; null gives an empty
        /// string.
        /// </summary>
        protected virtual string FormatQty(decimal? value)
        {
            return (value == null) ? string.Empty : ((decimal)value).ToString("N" + CommonSetupDecPl.Qty, NumberFormatInfo.CurrentInfo);
        }

        /// <summary>
        /// Opens the item-history panel for the selected grid line. The header is cleared first, so
        /// the panel never shows the previous item. Whether the dialog answers OK or not, the
        /// action returns adapter.Get().
        /// </summary>
        [PXUIField(DisplayName = "View Item History", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select, Enabled = true)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable ViewInvItemHistory(PXAdapter adapter)
        {
            SmartPanelHeader.Cache.Clear();
            if (PrevItems.Current != null && PrevItems.Current.InventoryID != null)
            {
                LORRIVEXSmartpanelFilter row = new LORRIVEXSmartpanelFilter()
                {
                    InventoryID = PrevItems.Current.InventoryID,
                    CustomerID = CustFilter.Current.CustomerID
                };

                var headerRow = SmartPanelHeader.Insert(row);
                if (headerRow != null)
                {
                    // AskExt shows the panel, and smartPanelGrid fills it from the header row
                    // inserted above.
                    if (SmartPanelGrid.AskExt() == WebDialogResult.OK)
                    {
                        return adapter.Get();
                    }
                }
            }
            return adapter.Get();
        }

        /// <summary>
        /// Opens the inventory summary inquiry in a new window, filtered to the selected line's
        /// item. Nothing happens when no line or no item is selected.
        /// </summary>
        [PXUIField(DisplayName = "View Inventory Summary", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select, Enabled = true)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable ViewInvSummary(PXAdapter adapter)
        {
            if (PrevItems.Current != null && PrevItems.Current.InventoryID != null)
            {
                InventorySummaryEnq instance = CreateInstance<InventorySummaryEnq>();
                InventorySummaryEnqFilter filter = new InventorySummaryEnqFilter() { InventoryID = PrevItems.Current.InventoryID };
                instance.Filter.Insert(filter);
                throw new PXRedirectRequiredException(instance, null)
                {
                    Mode = PXBaseRedirectException.WindowMode.NewWindow
                };
            }
            return adapter.Get();
        }


        /// <summary>
        /// Creates a sales order from the ticked grid lines, or adds them to the order held in
        /// TriggeredFromSO.
        /// </summary>
        [PXUIField(DisplayName = "Quick SO Creation", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select, Enabled = true)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable NewOrder(PXAdapter adapter)
        {
            LORRIVEXCustomerFilter filter = CustFilter.Current;
            // A customer is required only when the screen was not opened from a sales order.
            // Because of this check, filter is known to be non-null in the new-order branch below.
            if (filter == null || filter.CustomerID == null)
            {
                if (TriggeredFromSO.Current == null)
                {
                    throw new PXException(LORRIVEXMessages.CUSTOMER_REQUIRED);
                }
            }

            List<LORRIVEXLineDetails> data = new List<LORRIVEXLineDetails>();
            // Only rows in Cache.Inserted can be ticked, which means only lines that prevItems has
            // put into the cache.
            foreach (LORRIVEXLineDetails i in this.PrevItems.Cache.Inserted)
            {
                if(i.Selected == true)
                {
                    data.Add(i);
                }
            }
            // Only the item IDs are copied, and lines with no item are skipped. Quantities, prices
            // and UOM of the selected lines are not.
            var distinctData = data.Select(i => i.InventoryID).Where(i => i != null).Distinct().ToList();

            SOOrderEntry entry;
            // When no ticked line has an item, nothing is created and the action simply returns.
            if (distinctData.Count > 0)
            {
                // case for invocation from Customer page
                entry = PXGraph.CreateInstance<SOOrderEntry>();
                if (TriggeredFromSO.Current == null)
                {       
                        // The order is inserted first and the customer is then set and passed
                        // through Update, so the order graph's events see the customer change.
                        SOOrder newSOOrder = entry.Document.Insert();
                        newSOOrder.CustomerID = filter.CustomerID;
                        newSOOrder = entry.Document.Update(newSOOrder);

                        foreach (int i in distinctData)
                        {
                            entry.Transactions.Insert(new SOLine() { InventoryID = i });
                        }
                        throw new PXRedirectRequiredException(entry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };                                         
                }
                else
                {
                    // case for invocation from another Sales order
                    entry.Document.Current = entry.Document.Search<SOOrder.orderNbr>(TriggeredFromSO.Current.OrderNbr,
                        TriggeredFromSO.Current.OrderType);
                    // Items can be added only to an order whose status is "N" or "H", which are
                    // the codes the order-node labels show as Open and Hold. The order is saved
                    // directly, with no redirect, so the user stays on this screen.
                    if (entry.Document.Current != null)
                    {
                        if (entry.Document.Current.Status != "N" && entry.Document.Current.Status != "H")
                        {
                            throw new PXException(LORRIVEXMessages.SALES_ORDER_RESTRICTION);
                        }
                        foreach (int i in distinctData)
                        {
                            entry.Transactions.Insert(new SOLine() { InventoryID = i });
                        }
                        entry.Actions.PressSave();
                    }
                }
            }
            return adapter.Get();
        }


        /// <summary>
        /// Opens the document behind the selected tree node in a new window. ShipmentNbr is checked
        /// first because shipment nodes also carry an OrderNbr. A redirect is thrown only when the
        /// document is found; otherwise the action returns normally.
        /// </summary>
        [PXUIField(DisplayName = "View Source", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select, Enabled = true)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable openDoc(PXAdapter adapter)
        {
            if (TreeViewDataSource.Current != null)
            {
                var record = TreeViewDataSource.Current;
                if(record.ShipmentNbr != null)
                {
                    if (record.ShipmentSource == "SOSHIPMENT")
                    {
                        var shipmentEntry = PXGraph.CreateInstance<SOShipmentEntry>();
                        shipmentEntry.Document.Current = shipmentEntry.Document.Search<SOShipment.shipmentNbr>(record.ShipmentNbr);
                        if (shipmentEntry.Document.Current != null)
                        {
                            throw new PXRedirectRequiredException(shipmentEntry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };
                        }
                    }
                    else if (record.ShipmentSource == "PORECEIPT")
                    {
                        var receiptEntry = PXGraph.CreateInstance<POReceiptEntry>();
                        receiptEntry.Document.Current = receiptEntry.Document.Search<POReceipt.receiptNbr>(record.ShipmentNbr);
                        if (receiptEntry.Document.Current != null)
                        {
                            throw new PXRedirectRequiredException(receiptEntry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };
                        }
                    }
                }
                else if (record.OrderNbr != null)
                {
                    var soEntry = PXGraph.CreateInstance<SOOrderEntry>();
                    soEntry.Document.Current = soEntry.Document.Search<SOOrder.orderNbr>(record.OrderNbr, record.OrderType);
                    if (soEntry.Document.Current != null)
                    {
                        throw new PXRedirectRequiredException(soEntry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };
                    }
                }
                else if (record.InvoiceNbr != null)
                {
                    // The invoice is looked up in ARInvoiceEntry first and then in SOInvoiceEntry.
                    // The first graph that finds it throws the redirect, so the second lookup runs
                    // only when the first search finds nothing.
                    var invoiceEntry = PXGraph.CreateInstance<ARInvoiceEntry>();
                    invoiceEntry.Document.Current = invoiceEntry.Document.Search<ARInvoice.refNbr>(record.InvoiceNbr, record.InvoiceDocType);
                    if (invoiceEntry.Document.Current != null)
                    {
                        throw new PXRedirectRequiredException(invoiceEntry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };
                    }

                    var soInvoiceEntry = PXGraph.CreateInstance<SOInvoiceEntry>();
                    soInvoiceEntry.Document.Current = soInvoiceEntry.Document.Search<ARInvoice.refNbr>(record.InvoiceNbr, record.InvoiceDocType);
                    if (soInvoiceEntry.Document.Current != null)
                    {
                        throw new PXRedirectRequiredException(soInvoiceEntry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };
                    }

                }
            }
            return adapter.Get();
        }

        /// <summary>
        /// Copies the selected order into a new sales order. It works only for order nodes, meaning
        /// nodes with an order number and no shipment number.
        /// </summary>
        [PXUIField(DisplayName = "Duplicate Order", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select, Enabled = true)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable copyOrder(PXAdapter adapter)
        {
            if (TreeViewDataSource.Current != null)
            {
                if (TreeViewDataSource.Current.OrderNbr != null && TreeViewDataSource.Current.ShipmentNbr == null)
                {
                    LORRIVEXCustomerFilter filter = CustFilter.Current;
                    var soEntry = PXGraph.CreateInstance<SOOrderEntry>();

                    SOOrder order = soEntry.Document.Insert();
                    // The customer comes from the filter and not from the source order, so the
                    // copy belongs to whichever customer the filter currently names.
                    order.CustomerID = filter.CustomerID;
                    order = soEntry.Document.Update(order);

                    // PrevItems.Select runs prevItems, which returns the order's lines for an
                    // order node. Each line carries over its item, site, quantity and UOM, and the
                    // branch is taken from the new order.
                    foreach (LORRIVEXLineDetails detailsRow in PrevItems.Select())
                    {
                        SOLine soLine = new SOLine()
                        {
                            BranchID = soEntry.Document.Current.BranchID,
                            InventoryID = detailsRow.InventoryID,
                            SiteID = detailsRow.SiteID,
                            OrderQty = detailsRow.OrderQty,
                            UOM = detailsRow.UOM
                        };
                        soEntry.Transactions.Insert(soLine);
                    }

                    throw new PXRedirectRequiredException(soEntry, null) { Mode = PXBaseRedirectException.WindowMode.NewWindow };
                }
            }
            return adapter.Get();
        }


        /// <summary>
        /// Opens the customer of the selected grid line in a new window. Nothing happens when no
        /// line is selected or the customer is not found.
        /// </summary>
        [PXUIField(DisplayName = "View Customer", MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select)]
        [PXButton(CommitChanges = true)]
        public virtual void viewCustomer()
        {
            if (PrevItems.Current == null)
                return;

            var customerEntry = CreateInstance<PX.Objects.AR.CustomerMaint>();

            customerEntry.BAccount.Current = customerEntry.BAccount.Search<PX.Objects.AR.Customer.bAccountID>(PrevItems.Current.CustomerID);
            if (customerEntry.BAccount.Current != null)
            {
                throw new PXRedirectRequiredException(customerEntry, false, "Customer") { Mode = PXBaseRedirectException.WindowMode.NewWindow };
            }
        }
        #endregion
        #region Class Helpers 
        /// <summary>
        /// BQL string constants for the document-type conditions in custInfoQuery: "INV" for the
        /// last-invoice lookup and "PMT" for the last-payment lookup.
        /// </summary>
        public static class DocTypes
        {
            public class Invoice : PX.Data.BQL.BqlString.Constant<Invoice>
            {
                public Invoice() : base("INV")
                {
                }
            }
            public class Payment : PX.Data.BQL.BqlString.Constant<Payment>
            {
                public Payment() : base("PMT")
                {
                }
            }
        }

        /// <summary>
        /// Compares the first four characters of the period ID, read as a number, with year. For
        /// example, period "202403" with year 2024 returns true. The period must have at least four
        /// leading digits.
        /// </summary>
        private bool IsPeriodInYear(string period, int year)
        {
            int p = Convert.ToInt16(period.Substring(0, 4));
            return p == year;
        }

        /// <summary>
        /// Builds an invoice node with an "II" key. That key matches no branch in
        /// treeViewDataSource, so invoice nodes have no children.
        /// </summary>
        private LORRIVEXTreeViewItem CreateInvoiceNode(ARRegister arRegister)
        {
            LORRIVEXTreeViewItem result = new LORRIVEXTreeViewItem();
            string status;
            // Maps the register status code to the text shown on the node. Codes not listed here
            // show as "Invoiced".
            switch (arRegister.Status.Trim().ToUpper()) // docstatus
            {
                case "N":
                    status = "Open";
                    break;
                case "H":
                    status = "Hold";
                    break;
                case "P":
                    status = "Pending Print";
                    break;
                case "V":
                    status = "Voided";
                    break;
                case "R":
                    status = "Credit Hold";
                    break;
                case "C":
                    status = "Closed";
                    break;
                case "B":
                    status = "Balanced";
                    break;
                case "S":
                    status = "Scheduled";
                    break;
                case "E":
                    status = "Pending Email";
                    break;
                case "W":
                    status = "CC Hold";
                    break;
                case "Z":
                    status = "Reserved";
                    break;
                case "D":
                    status = "Pending Approval";
                    break;
                case "J":
                    status = "Rejected";
                    break;
                default:
                    status = "Invoiced";
                    break;
            }
            // When RefNbr is empty, the node is returned with all its fields unset.
            if (!string.IsNullOrEmpty(arRegister.RefNbr))
            {
                result.ItemCD = "II" + arRegister.RefNbr.Trim();
                // The label is the print-type prefix, the reference number and the status. For
                // example, a null print type gives "NULL 000123 - Open".
                result.Description = GetFormattedPrintDocTypeFor(arRegister.PrintDocType) + " " + arRegister.RefNbr.Trim() + " - " + status;
                result.InvoiceNbr = arRegister.RefNbr.Trim();
                result.InvoiceDocType = arRegister.DocType.Trim();
                result.ShipmentNbr = null;
                result.OrderNbr = null;                
            }
            return result;
        }

        /// <summary>
        /// Shortens the print document type for node labels: null becomes "NULL", debit and credit
        /// memos become "DM" and "CM", and any other value is shown as it stands.
        /// </summary>
        private string GetFormattedPrintDocTypeFor(string printDocType)
        {
            switch (printDocType) // SOInvoice.printDocType
            {
                case null:
                    return "NULL";
                case ARDocType.DebitMemo:
                    return "DM";
                case ARDocType.CreditMemo:
                    return "CM";
                default:
                    return printDocType;
            }
        }

        /// <summary>
        /// The mapper for sales order lines, with LineType "SO". Item class and margin come from
        /// the line extension, so callers must set LORRIVEXItemClassID on the extension beforehand.
        /// OrderNbr holds the order number, which is what the cache check in prevItems compares for
        /// order nodes.
        /// </summary>
        private LORRIVEXLineDetailsSmartPanel SOLineToLineDetailsSmartPanel(SOLine soLineRow, CWSVSOLineExt detailExt)
        {
            LORRIVEXLineDetailsSmartPanel newLineDetails = new LORRIVEXLineDetailsSmartPanel();
            if (soLineRow != null)
            {
                newLineDetails.LineType = "SO";
                newLineDetails.LineNbr = soLineRow.LineNbr;
                newLineDetails.BranchID = soLineRow.BranchID;
                newLineDetails.CuryDiscAmt = soLineRow.CuryDiscAmt;
                newLineDetails.CuryExtCost = soLineRow.CuryExtCost;
                newLineDetails.CuryLineAmt = soLineRow.CuryLineAmt;
                newLineDetails.CuryUnitCost = soLineRow.CuryUnitCost;
                newLineDetails.CuryUnitPrice = soLineRow.CuryUnitPrice;
                newLineDetails.CustomerID = soLineRow.CustomerID;
                newLineDetails.Descr = soLineRow.TranDesc;
                newLineDetails.DiscPct = soLineRow.DiscPct;
                newLineDetails.InventoryID = soLineRow.InventoryID;
                newLineDetails.ItemClassID = detailExt.LORRIVEXItemClassID;
                newLineDetails.Margin = detailExt.LORRIVEXMargin;
                newLineDetails.MarginPct = detailExt.LORRIVEXMarginPct;
                newLineDetails.OrderDate = soLineRow.OrderDate;
                newLineDetails.OrderNbr = soLineRow.OrderNbr;
                newLineDetails.OrderQty = soLineRow.OrderQty;
                newLineDetails.OrderType = soLineRow.OrderType;
                newLineDetails.SalesPersonID = soLineRow.SalesPersonID;
                newLineDetails.ShipDate = soLineRow.ShipDate;
                newLineDetails.ShippedQty = soLineRow.ShippedQty;
                newLineDetails.SiteID = soLineRow.SiteID;
                newLineDetails.SubItemID = soLineRow.SubItemID;
                newLineDetails.UOM = soLineRow.UOM;
            }
            return newLineDetails;
        }

        /// <summary>
        /// The mapper for invoice lines ("AR"). The invoice reference goes into OrderNbr, which the
        /// cache reuse in prevItems depends on. Margin and ship fields are fixed at zero or null.
        /// </summary>
        private LORRIVEXLineDetailsSmartPanel ARTranToLineDetailsSmartPanel(ARTran arTranRow, InventoryItem item)
        {
            LORRIVEXLineDetailsSmartPanel newLineDetails = new LORRIVEXLineDetailsSmartPanel();
            if (arTranRow != null)
            {
                newLineDetails.LineType = "AR";
                newLineDetails.LineNbr = arTranRow.LineNbr;
                newLineDetails.BranchID = arTranRow.BranchID;
                newLineDetails.CuryDiscAmt = arTranRow.CuryDiscAmt;
                newLineDetails.CuryExtCost = arTranRow.TranCost;
                newLineDetails.CuryLineAmt = arTranRow.TranAmt;
                // Unit cost is derived from total cost divided by quantity, with zero returned for
                // a zero quantity. For example, a cost of 50 over a quantity of 4 gives 12.5.
                newLineDetails.CuryUnitCost = arTranRow.Qty == 0 ? 0 : arTranRow.TranCost / arTranRow.Qty;
                newLineDetails.CuryUnitPrice = arTranRow.CuryUnitPrice;
                newLineDetails.CustomerID = arTranRow.CustomerID;
                newLineDetails.Descr = arTranRow.TranDesc;
                newLineDetails.DiscPct = arTranRow.DiscPct;
                newLineDetails.InventoryID = arTranRow.InventoryID;
                newLineDetails.ItemClassID = item == null ? null : item.ItemClassID;
                newLineDetails.Margin = 0;
                newLineDetails.MarginPct = 0;
                newLineDetails.OrderDate = arTranRow.TranDate;
                newLineDetails.OrderNbr = arTranRow.RefNbr;
                newLineDetails.OrderQty = arTranRow.Qty;
                newLineDetails.OrderType = arTranRow.InvtDocType;
                newLineDetails.SalesPersonID = arTranRow.SalesPersonID;
                newLineDetails.ShipDate = null;
                newLineDetails.ShippedQty = null;
                newLineDetails.SiteID = arTranRow.SiteID;
                newLineDetails.SubItemID = arTranRow.SubItemID;
                newLineDetails.UOM = arTranRow.UOM;
            }
            return newLineDetails;
        }

        /// <summary>
        /// The mapper for shipment lines, with LineType "SH". Amounts, quantities and dates come
        /// from the ship line, while branch, discount amount and salesperson come from the original
        /// order line. Margin is fixed at zero.
        /// </summary>
        private LORRIVEXLineDetailsSmartPanel SOShipLineToLineDetailsSmartPanel(SOShipLine soShipLineRow, SOLine soLineRow, InventoryItem item)
        {
            LORRIVEXLineDetailsSmartPanel newLineDetails = new LORRIVEXLineDetailsSmartPanel();
            if (soShipLineRow != null)
            {
                newLineDetails.LineType = "SH";
                newLineDetails.LineNbr = soShipLineRow.LineNbr; 
                newLineDetails.BranchID = soLineRow.BranchID;
                newLineDetails.CuryDiscAmt = soLineRow.CuryDiscAmt;
                newLineDetails.CuryExtCost = soShipLineRow.ExtCost;
                newLineDetails.CuryLineAmt = soShipLineRow.LineAmt;
                newLineDetails.CuryUnitCost = soShipLineRow.UnitCost;
                newLineDetails.CuryUnitPrice = soShipLineRow.UnitPrice;
                newLineDetails.CustomerID = soShipLineRow.CustomerID;
                newLineDetails.Descr = soShipLineRow.TranDesc;
                newLineDetails.DiscPct = soShipLineRow.DiscPct;
                newLineDetails.InventoryID = soShipLineRow.InventoryID;
                newLineDetails.ItemClassID = item == null ? null : item.ItemClassID;
                newLineDetails.Margin = 0;
                newLineDetails.MarginPct = 0;
                newLineDetails.OrderDate = soShipLineRow.TranDate;
                newLineDetails.OrderNbr = soShipLineRow.ShipmentNbr; // the grid shows one document number per row
                newLineDetails.OrderQty = soShipLineRow.Qty;
                newLineDetails.OrderType = null;
                newLineDetails.SalesPersonID = soLineRow.SalesPersonID;
                newLineDetails.ShipDate = soShipLineRow.ShipDate;
                newLineDetails.ShippedQty = soShipLineRow.ShippedQty;
                newLineDetails.SiteID = soShipLineRow.SiteID;
                newLineDetails.SubItemID = soShipLineRow.SubItemID;
                newLineDetails.UOM = soShipLineRow.UOM;
            }
            return newLineDetails;
        }

        /// <summary>
        /// The mapper for order-line splits received through a PO receipt, with LineType "PO". It
        /// has no cost or discount data, so those fields are set to zero or null, and the line
        /// amount is the order line's unit price times the split quantity. For example, 12.50 times
        /// 4 gives 50.
        /// </summary>
        private LORRIVEXLineDetailsSmartPanel POReceiptLineToLineDetailsSmartPanel(SOLineSplit soLineSplitRow, SOLine soLineRow, InventoryItem item)
        {
            LORRIVEXLineDetailsSmartPanel newLineDetails = new LORRIVEXLineDetailsSmartPanel();
            if (soLineSplitRow != null)
            {
                newLineDetails.LineType = "PO";
                newLineDetails.LineNbr = soLineSplitRow.LineNbr;
                newLineDetails.BranchID = soLineRow.BranchID;
                newLineDetails.CuryDiscAmt = null;
                newLineDetails.CuryExtCost = 0;
                newLineDetails.CuryLineAmt = soLineRow.UnitPrice * soLineSplitRow.Qty;
                newLineDetails.CuryUnitCost = null;
                newLineDetails.CuryUnitPrice = soLineRow.UnitPrice;
                newLineDetails.CustomerID = soLineRow.CustomerID;
                newLineDetails.Descr = soLineRow.TranDesc;
                newLineDetails.DiscPct = null;
                newLineDetails.InventoryID = soLineSplitRow.InventoryID;
                newLineDetails.ItemClassID = item == null ? null : item.ItemClassID;
                newLineDetails.Margin = 0;
                newLineDetails.MarginPct = 0;
                newLineDetails.OrderDate = soLineSplitRow.TranDate;
                newLineDetails.OrderNbr = soLineSplitRow.POReceiptNbr; // the grid shows one document number per row
                newLineDetails.OrderQty = soLineSplitRow.Qty;
                newLineDetails.OrderType = null;
                newLineDetails.SalesPersonID = soLineRow.SalesPersonID;
                newLineDetails.ShipDate = soLineRow.ShipDate;
                newLineDetails.ShippedQty = soLineRow.ShippedQty;
                newLineDetails.SiteID = soLineSplitRow.SiteID;
                newLineDetails.SubItemID = soLineSplitRow.SubItemID;
                newLineDetails.UOM = soLineSplitRow.UOM;
            }
            return newLineDetails;
        }

        /// <summary>
        /// Returns the grid row type through its base class, because the lines grid holds
        /// LORRIVEXLineDetails rows.
        /// </summary>
        private LORRIVEXLineDetails SOLineToLineDetails(SOLine soLineRow, CWSVSOLineExt detailExt)
        {
            return SOLineToLineDetailsSmartPanel(soLineRow, detailExt);
        }

        /// <summary>
        /// Returns the AR mapper's row through its base class, in the same way as
        /// SOLineToLineDetails, because the lines grid holds LORRIVEXLineDetails rows.
        /// </summary>
        private LORRIVEXLineDetails ARTranToLineDetails(ARTran arTranRow, InventoryItem item)
        {
            return ARTranToLineDetailsSmartPanel(arTranRow, item);
        }
        #endregion
    }
}
