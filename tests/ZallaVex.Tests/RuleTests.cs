/*
 * xUnit tests that store customers, orders, shipments, receipts and invoices through the HostTest
 * helpers, build the LORRIVEXOrderTreeView graph and check what it shows and refuses. Tree nodes
 * are read as text under a parent key, where "0" is the root list. Lines under a node are ticked
 * through PrevItems.Update, and actions are pressed directly. Failures are checked through the
 * field error on the customer filter or through the PXException message.
 */
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.Objects.PO;
using PX.Objects.SO;
using Xunit;
using ZallaVex;

namespace ZallaVex.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests : HostTest
    {
        [Fact]
        public void UnlicensedOverviewShowsTheErrorAndNothingElse()
        {
            // The customer field is expected to carry the license error and be disabled, and every
            // view and action below must then give nothing.
            StoreSales();
            var graph = PXGraph.CreateInstance<LORRIVEXOrderTreeView>();
            SetFilter(graph, f => f.CustomerID = 1);
            LORRIVEXCustomerFilter filter = graph.CustFilter.Select();
            Assert.Equal(LORRIVEXError.INVALID_LICENSE, PXUIFieldAttribute.GetError<LORRIVEXCustomerFilter.customerID>(graph.CustFilter.Cache, filter));
            Assert.False(PXUIFieldAttribute.GetEnabled<LORRIVEXCustomerFilter.customerID>(graph.CustFilter.Cache, filter));

            // Current is set by hand to a root item, so the tree select has a node to expand and
            // stays empty only because of the license error.
            graph.TreeViewDataSource.Current = new LORRIVEXTreeViewItem { ItemCD = "0", Description = "Acme Orders" };
            Assert.Empty(graph.TreeViewDataSource.Select());
            Assert.Empty(graph.PrevItems.Select());
            graph.PrevItems.Current = new LORRIVEXLineDetails { LineType = "SO", InventoryID = 10 };
            graph.viewInvItemHistory.Press();
            Assert.Empty(graph.SmartPanelGrid.Select());
            Assert.Empty(graph.CustInfoQuery.Select());
        }

        [Fact]
        public void OrderShipmentAndReceiptStatusLabels()
        {
            Store(new FeaturesSet { DistributionModule = true }, new Customer { BAccountID = 1, AcctName = "Acme" });
            // Each status code becomes its own order "O" plus code, and the labels at 48 follow
            // the codes in order, e.g. "N" gives "Open" and "X" gives "Invoiced".
            foreach (var code in "N H P V R C L B S X".Split(' '))
                Store(new SOOrder { OrderType = "SO", OrderNbr = "O" + code, CustomerID = 1, OrderDate = Today, Status = code });
            // All nine shipments hang under order ON, so their labels are read under key "OOON",
            // with both "I" and "X" ending in "Invoiced".
            foreach (var code in "N H C L F I R A X".Split(' '))
                Store(new SOOrderShipment { OrderType = "SO", OrderNbr = "ON", ShipmentType = "I", ShipmentNbr = "S" + code },
                    new SOShipment { ShipmentType = "I", ShipmentNbr = "S" + code, Status = code });
            // Receipts link through shipment type "H", and their nodes keep the "Ship:" prefix.
            foreach (var code in "H B R X".Split(' '))
                Store(new SOOrderShipment { OrderType = "SO", OrderNbr = "OH", ShipmentType = "H", ShipmentNbr = "R" + code }, new POReceipt { ReceiptNbr = "R" + code, Status = code });
            var graph = Overview();

            Assert.Equal(new[] { "Open", "Hold", "Pending Approval", "Voided", "Credit Hold", "Completed", "Cancelled", "Back Order", "Shipping", "Invoiced" },
                Texts(graph, "0").Select(t => t.Substring(t.IndexOf(" - ") + 3)));
            Assert.Equal(new[] { "Open", "Hold", "Completed", "Cancelled", "Confirmed", "Invoiced", "Receipted", "Auto Generated", "Invoiced" },
                Texts(graph, "OOON").Select(t => t.Substring(t.IndexOf(" - ") + 3)));
            // Full texts are compared here, and the unknown code "X" leaves the label after " - "
            // empty.
            Assert.Equal(new[] { "Ship: RH - Hold", "Ship: RB - Balanced", "Ship: RR - Released", "Ship: RX - " }, Texts(graph, "OOOH"));
        }

        [Fact]
        public void InvoiceNodesShowPrintTypeNumberAndStatus()
        {
            Store(new Customer { BAccountID = 1, AcctName = "Acme" });
            // Print types "DM" and "CM" come from ARDocType, and the null print type is shown as
            // "NULL".
            var cases = new[] { ("N", "INV"), ("H", ARDocType.DebitMemo), ("P", ARDocType.CreditMemo), ("V", null), ("R", "FCH"), ("C", "INV"), ("B", "INV"),
                ("S", "INV"), ("W", "INV"), ("Z", "INV"), ("D", "INV"), ("J", "INV"), ("X", "INV") };
            foreach (var (status, printType) in cases)
                Store(new ARInvoice { DocType = "INV", RefNbr = "I" + status, CustomerID = 1, OrigModule = "AR", Status = status, PrintDocType = printType },
                    new ARTran { TranType = "INV", RefNbr = "I" + status, CustomerID = 1, TranDate = Today });

            Assert.Equal(new[] { "INV IN - Open", "DM IH - Hold", "CM IP - Pending Print", "NULL IV - Voided", "FCH IR - Credit Hold", "INV IC - Closed",
                "INV IB - Balanced", "INV IS - Scheduled", "INV IW - CC Hold", "INV IZ - Reserved", "INV ID - Pending Approval", "INV IJ - Rejected", "INV IX - Invoiced" },
                Texts(Overview(), "0"));
        }

        [Fact]
        public void OrdersAreListedOnlyWhileTheDistributionFeatureIsOn()
        {
            StoreSales(distribution: false);
            // With distribution off, the root keeps only the invoice node "DM M1 - Closed", and no
            // orders are listed.
            Assert.Equal(new[] { "DM M1 - Closed" }, Texts(Overview(), "0"));
        }

        [Fact]
        public void CachedLinesKeepTheirTicksUntilTheNodeChanges()
        {
            StoreSales();
            var graph = Overview();
            // A tick on an order line survives a reload of the same node, while the untouched
            // second line stays null.
            var order = Node(graph, "0", "OOA1");
            var line = Lines(graph, order)[0];
            line.Selected = true;
            graph.PrevItems.Update(line);
            Assert.Equal(new bool?[] { true, null }, Lines(graph, order).Select(l => l.Selected));

            var shipment = Node(graph, "OOA1", "SSS1");
            line = Lines(graph, shipment)[0];
            line.Selected = true;
            graph.PrevItems.Update(line);
            Assert.True(Lines(graph, shipment).Single().Selected);
            // Moving to the shipment node and back clears the order's ticks.
            Assert.Equal(new bool?[] { null, null }, Lines(graph, order).Select(l => l.Selected));
        }

        [Fact]
        public void QuickSOCreationNeedsACustomerOrAnOpenSourceOrder()
        {
            StoreSales();
            // With no customer, the new-order action fails before any line is used.
            var graph = Overview(null);
            Assert.Equal(LORRIVEXMessages.CUSTOMER_REQUIRED, Assert.Throws<PXException>(graph.newOrder.Press).Message);

            // The bridge record ties the graph to order A3, and ShowAllCustomers lets the tree
            // list nodes without a customer.
            graph.TriggeredFromSO.Insert(new CWSVSOOrderBridge { OrderType = "SO", OrderNbr = "A3" });
            SetFilter(graph, f => f.ShowAllCustomers = true);
            var line = Lines(graph, Nodes(graph)[0])[0];
            line.Selected = true;
            graph.PrevItems.Update(line);
            Assert.Equal(LORRIVEXMessages.SALES_ORDER_RESTRICTION, Assert.Throws<PXException>(graph.newOrder.Press).Message);
            // Order A3 still has exactly one line, so the refused press added nothing to it.
            Assert.Single(PXSelect<SOLine, Where<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>>>.Select(new PXGraph(), "A3"));
        }
    }
}
