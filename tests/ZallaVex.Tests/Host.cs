/*
 * Base for the overview tests. Its constructor resets culture and the store. Its helpers save rows
 * through a throwaway graph, build the overview graph with a licence row and a customer, read tree
 * nodes by parent code, read the lines grid of a chosen node and unwrap redirects. A test stores
 * rows first, then calls Overview, then SetFilter, Nodes and Lines, so each read sees the rows and
 * filter set before it. Parallel runs are turned off for the whole assembly because every test
 * clears the same store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.Objects.IN;
using PX.Objects.PO;
using PX.Objects.SO;
using Xunit;
using ZallaVex;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZallaVex.Tests
{
    /// <summary>Each test empties the shared store first and stores its own rows.</summary>
    public abstract class HostTest
    {
        protected static readonly DateTime Today = DateTime.Today;

        protected HostTest()
        {
            // Expected strings such as 1,244.50 depend on number formatting, and the invariant
            // culture fixes the comma as thousands separator and the dot as decimal point.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // xUnit builds a new instance for each test, so this runs before every test; rows left
            // by an earlier test would otherwise show up in trees, grids and sums.
            PXDatabase.Clear();
        }

        protected static void Store(params object[] rows)
        {
            // Each row goes into the cache of its own runtime type, so one call can mix customers,
            // orders and invoices, and the single save then writes them all together.
            var graph = new PXGraph();
            foreach (var row in rows)
                graph.Caches[row.GetType()].Insert(row);
            graph.Actions.PressSave();
        }

        /// <summary>The overview, behind the licence check: its own licence row goes in before anything touches that view.</summary>
        protected static LORRIVEXOrderTreeView Overview(int? customerID = 1)
        {
            var graph = PXGraph.CreateInstance<LORRIVEXOrderTreeView>();
            graph.LORRIVEXLicenseView.Insert(new LORRIVEXLicense { IsLicensed = true });
            // Goes through SetFilter so the customer reaches the graph the same way later edits
            // do; the default 1 is Acme, and null leaves no customer, the starting point of J5 and
            // J14.
            SetFilter(graph, f => f.CustomerID = customerID);
            return graph;
        }

        protected static void SetFilter(LORRIVEXOrderTreeView graph, Action<LORRIVEXCustomerFilter> change)
        {
            // The lambda edits the current filter object in place, and Update hands it back
            // through the view so the graph's handlers react, for example by clearing fields tied
            // to the customer.
            var filter = graph.CustFilter.Current;
            change(filter);
            graph.CustFilter.Update(filter);
        }

        /// <summary>
        /// Without a code it returns the top-level nodes, such as the single root Acme Orders; with
        /// a code it returns that node's children, so "0" gives the root's orders and memo and OOA1
        /// the nodes under order A1.
        /// </summary>
        protected static List<LORRIVEXTreeViewItem> Nodes(LORRIVEXOrderTreeView graph, string itemCD = null)
            => (itemCD == null ? graph.TreeViewDataSource.Select() : graph.TreeViewDataSource.Select(itemCD)).Select(r => (LORRIVEXTreeViewItem)r).ToList();

        protected static List<string> Texts(LORRIVEXOrderTreeView graph, string itemCD = null) => Nodes(graph, itemCD).Select(n => n.Description).ToList();

        /// <summary>
        /// Single fails the test when the code is missing or appears twice under that parent.
        /// </summary>
        protected static LORRIVEXTreeViewItem Node(LORRIVEXOrderTreeView graph, string parentCD, string itemCD)
            => Nodes(graph, parentCD).Single(n => n.ItemCD == itemCD);

        /// <summary>Selects the node as the screen does, then reads the lines grid.</summary>
        protected static List<LORRIVEXLineDetails> Lines(LORRIVEXOrderTreeView graph, LORRIVEXTreeViewItem node)
        {
            // The returned rows are the grid's own objects; J11 and J16 edit them and pass them
            // back through PrevItems.Update.
            graph.TreeViewDataSource.Current = node;
            return graph.PrevItems.Select().Select(r => (LORRIVEXLineDetails)r).ToList();
        }

        protected static T Redirect<T>(Action press) where T : PXGraph
        {
            // Assert.Throws requires exactly this exception type and Assert.IsType exactly T, so a
            // derived exception or graph type fails; the caller gets the target graph to inspect
            // its current document.
            var ex = Assert.Throws<PXRedirectRequiredException>(press);
            return Assert.IsType<T>(ex.Graph);
        }

        /// <summary>
        /// Two customers; orders A1 (open, shipment S1 and receipt R1), A3 (completed, no shipment) and
        /// A0 (dated after the filter's range) of customer 1, B1 of customer 2; invoices N1 (SO, of S1),
        /// N3 (SO, of A3), M1 (AR debit memo) of customer 1 and X2 (AR) of customer 2.
        /// </summary>
        protected static void StoreSales(bool distribution = true)
        {
            Store(
                new FeaturesSet { DistributionModule = distribution, SubItem = false },
                new Customer { BAccountID = 1, AcctCD = "ACME", AcctName = "Acme", Status = CustomerStatus.Active, CustomerClassID = "RETAIL" },
                new Customer { BAccountID = 2, AcctCD = "OTHER", AcctName = "Other", Status = CustomerStatus.Active, CustomerClassID = "WHOLESALE" },
                new InventoryItem { InventoryID = 10, InventoryCD = "BOLT", ItemClassID = 100, BaseUnit = "EA" },
                new InventoryItem { InventoryID = 11, InventoryCD = "NUT", ItemClassID = 200, BaseUnit = "PC" },
                new SOOrder { OrderType = "SO", OrderNbr = "A1", CustomerID = 1, OrderDate = Today, Status = "N", CustomerLocationID = 7, ProjectID = 0 },
                new SOOrder { OrderType = "SO", OrderNbr = "A3", CustomerID = 1, OrderDate = Today, Status = "C" },
                new SOOrder { OrderType = "SO", OrderNbr = "A0", CustomerID = 1, OrderDate = Today.AddDays(30), Status = "N" },
                new SOOrder { OrderType = "SO", OrderNbr = "B1", CustomerID = 2, OrderDate = Today, Status = "H" },
                new SOLine { OrderType = "SO", OrderNbr = "A1", LineNbr = 1, CustomerID = 1, InventoryID = 10, SubItemID = 1, SiteID = 5, OrderQty = 2, UOM = "EA", CuryLineAmt = 120, CuryExtCost = 90 },
                new SOLine { OrderType = "SO", OrderNbr = "A1", LineNbr = 2, CustomerID = 1, InventoryID = 11, SiteID = 5, OrderQty = 4, UOM = "PC", UnitPrice = 7.5m, CuryLineAmt = 0, CuryExtCost = 5 },
                new SOLine { OrderType = "SO", OrderNbr = "A3", LineNbr = 1, CustomerID = 1, InventoryID = 10, OrderQty = 1, UOM = "EA", CuryLineAmt = 60, CuryExtCost = 45 },
                new SOLine { OrderType = "SO", OrderNbr = "B1", LineNbr = 1, CustomerID = 2, InventoryID = 10, OrderQty = 9, UOM = "EA", CuryLineAmt = 540, CuryExtCost = 400 },
                new SOOrderShipment { OrderType = "SO", OrderNbr = "A1", ShipmentType = "I", ShipmentNbr = "S1", CustomerID = 1, InvoiceType = "INV", InvoiceNbr = "N1" },
                new SOOrderShipment { OrderType = "SO", OrderNbr = "A1", ShipmentType = "H", ShipmentNbr = "R1", CustomerID = 1 },
                new SOShipment { ShipmentNbr = "S1", ShipmentType = "I", Status = "F" },
                new POReceipt { ReceiptNbr = "R1", Status = "B" },
                new SOShipLine { ShipmentNbr = "S1", LineNbr = 1, OrigOrderType = "SO", OrigOrderNbr = "A1", OrigLineNbr = 1, CustomerID = 1, InventoryID = 10, Qty = 2, LineAmt = 120 },
                new SOShipLine { ShipmentNbr = "S9", LineNbr = 1, OrigOrderType = "SO", OrigOrderNbr = "B1", OrigLineNbr = 1, CustomerID = 2, InventoryID = 10, Qty = 9 },
                new SOLineSplit { OrderType = "SO", OrderNbr = "A1", LineNbr = 2, POReceiptNbr = "R1", InventoryID = 11, Qty = 4 },
                new ARInvoice { DocType = "INV", RefNbr = "N1", CustomerID = 1, OrigModule = "SO", Status = "N", PrintDocType = "INV", DocDate = new DateTime(2020, 5, 1) },
                new ARTran { TranType = "INV", RefNbr = "N1", LineNbr = 1, CustomerID = 1, InventoryID = 10, TranDate = Today, SOOrderType = "SO", SOOrderNbr = "A1", SOOrderLineNbr = 1, TranAmt = 120, Qty = 2 },
                new ARTran { TranType = "INV", RefNbr = "N1", LineNbr = 2, CustomerID = 1, InventoryID = 11, TranDate = Today, SOOrderType = "SO", SOOrderNbr = "A1", SOOrderLineNbr = 2, TranAmt = 30, Qty = 4 },
                new ARInvoice { DocType = "INV", RefNbr = "N3", CustomerID = 1, OrigModule = "SO", Status = "H", PrintDocType = "INV", DocDate = new DateTime(2021, 3, 1) },
                new ARTran { TranType = "INV", RefNbr = "N3", LineNbr = 1, CustomerID = 1, InventoryID = 10, TranDate = Today, SOOrderType = "SO", SOOrderNbr = "A3", SOOrderLineNbr = 1, TranAmt = 60, Qty = 1 },
                new ARInvoice { DocType = ARDocType.DebitMemo, RefNbr = "M1", CustomerID = 1, OrigModule = "AR", Status = "C", PrintDocType = ARDocType.DebitMemo, DocDate = new DateTime(2022, 1, 1) },
                new ARTran { TranType = ARDocType.DebitMemo, RefNbr = "M1", LineNbr = 1, CustomerID = 1, InventoryID = 11, TranDate = Today, TranAmt = 15, Qty = 1 },
                new ARInvoice { DocType = "INV", RefNbr = "X2", CustomerID = 2, OrigModule = "AR", Status = "N", PrintDocType = "INV", DocDate = new DateTime(2023, 1, 1) },
                new ARTran { TranType = "INV", RefNbr = "X2", LineNbr = 1, CustomerID = 2, InventoryID = 10, TranDate = Today, TranAmt = 70, Qty = 1 });
        }
    }
}
