/*
 * Facts over the overview graph and the screens that open it, mostly on the StoreSales rows. Each
 * one stores data, builds the graph through Overview and sets the filter with SetFilter. It then
 * checks tree texts, grid lines, computed fields or the graph a redirect carries. A press that
 * must open a screen goes through Redirect or Assert.Throws; a bare press must not throw, so it is
 * expected to open nothing. Lists are compared in full, so their order is checked too.
 */
using System;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.Objects.IN;
using PX.Objects.PO;
using PX.Objects.SO;
using Xunit;
using ZallaVex;

namespace ZallaVex.Tests
{
    /// <summary>One test a job of the overview and of the screens that open it.</summary>
    public class JobTests : HostTest
    {
        [Fact]
        public void J1_CustomersScreenOpensTheOverviewForAnActiveCustomer()
        {
            StoreSales();
            Store(new Customer { BAccountID = 3, AcctCD = "GONE", Status = "I" });
            var screen = PXGraph.CreateInstance<CustomerMaint>();
            var action = screen.inquiry.MenuActions.Single(a => a.DisplayName == "360 Sales View");

            screen.BAccount.Current = screen.BAccount.Search<Customer.bAccountID>(1);
            var ex = Assert.Throws<PXRedirectRequiredException>(action.Press);
            Assert.Equal(PXBaseRedirectException.WindowMode.New, ex.Mode);
            // The redirect opens a new window, and its overview carries the chosen customer in the
            // filter.
            Assert.Equal(1, ((LORRIVEXOrderTreeView)ex.Graph).CustFilter.Current.CustomerID);

            screen.BAccount.Current = screen.BAccount.Search<Customer.bAccountID>(3);
            // Three bare presses follow: an inactive stored customer, an inserted but unsaved
            // customer 4 and a new customer with only a code; none may redirect.
            action.Press();
            screen.BAccount.Insert(new Customer { BAccountID = 4, Status = CustomerStatus.Active });
            action.Press();
            screen.BAccount.Insert(new Customer { AcctCD = "NEW", Status = CustomerStatus.Active });
            action.Press();
        }

        [Fact]
        public void J2_StockItemsScreenOpensTheOverviewUnfiltered()
        {
            var screen = PXGraph.CreateInstance<InventoryItemMaint>();
            var action = screen.GetExtension<LORRIVEXInventoryItemMaintExt>().lorriVexOpenCustomerLaunchPad;
            // With no code on the item row the press must open nothing; the row with code NUT
            // below does open the overview.
            screen.Caches[typeof(InventoryItem)].Insert(new InventoryItem { InventoryID = 10 });
            action.Press();

            screen.Caches[typeof(InventoryItem)].Insert(new InventoryItem { InventoryID = 11, InventoryCD = "NUT" });
            var overview = Redirect<LORRIVEXOrderTreeView>(action.Press);
            // Opening from an item leaves neither customer nor order in the filter.
            Assert.Null(overview.CustFilter.Current.CustomerID);
            Assert.Null(overview.CustFilter.Current.OrderNbr);
        }

        [Fact]
        public void J3_SalesOrdersScreenOpensTheOverviewOnTheOrder()
        {
            StoreSales();
            var screen = PXGraph.CreateInstance<SOOrderEntry>();
            var action = screen.GetExtension<CWSVSOOrderEntryExt>().lorriVexOpenCustomerLaunchPad;
            screen.Document.Current = screen.Document.Search<SOOrder.orderNbr>("A3", "SO");
            // A3 is completed (status C), so the press must not redirect; open order A1 below
            // does.
            action.Press();

            screen.Document.Current = screen.Document.Search<SOOrder.orderNbr>("A1", "SO");
            var overview = Redirect<LORRIVEXOrderTreeView>(action.Press);
            Assert.Equal(1, overview.CustFilter.Current.CustomerID);
            Assert.Equal("A1", overview.CustFilter.Current.OrderNbr);
            // Besides customer and order in the filter, the order type and number go into
            // TriggeredFromSO, which J11 uses to add lines to that order.
            Assert.Equal("A1", overview.TriggeredFromSO.Current.OrderNbr);
            Assert.Equal("SO", overview.TriggeredFromSO.Current.OrderType);
        }

        [Fact]
        public void J4_LicenceIsCheckedAndItsErrorClearedWhenLicensed()
        {
            StoreSales();
            var graph = Overview();
            // Select yields the filter row; with the licence row from Overview it carries no
            // error, its customer field stays editable and the tree has nodes.
            LORRIVEXCustomerFilter filter = graph.CustFilter.Select();
            Assert.Null(PXUIFieldAttribute.GetError<LORRIVEXCustomerFilter.customerID>(graph.CustFilter.Cache, filter));
            Assert.True(PXUIFieldAttribute.GetEnabled<LORRIVEXCustomerFilter.customerID>(graph.CustFilter.Cache, filter));
            Assert.NotEmpty(Nodes(graph));
        }

        [Fact]
        public void J5_FilterDefaultsAndDependentFields()
        {
            StoreSales();
            var graph = Overview(null);
            var filter = graph.CustFilter.Current;
            // Defaults run from January 1 of this year to today, which is why A0, dated 30 days
            // ahead, stays hidden until J6 widens the range.
            Assert.Equal(new DateTime(DateTime.Now.Year, 1, 1), filter.StartDate);
            Assert.Equal(Today, filter.EndDate);
            Assert.False(filter.ShowAllCustomers);
            Assert.Empty(Nodes(graph));

            SetFilter(graph, f => { f.CustomerID = 1; f.OrderNbr = "A1"; f.ContactID = 5; f.ShipmentNbr = "S1"; f.InventoryID = 10; f.InvoiceNbr = "N1"; });
            // Changing the customer clears order, contact, shipment, item and invoice and copies
            // the new customer's class, WHOLESALE for customer 2.
            SetFilter(graph, f => f.CustomerID = 2);
            filter = graph.CustFilter.Current;
            Assert.Equal(new object[] { 2, null, null, null, null, null, false, "WHOLESALE" },
                new object[] { filter.CustomerID, filter.OrderNbr, filter.ContactID, filter.ShipmentNbr, filter.InventoryID, filter.InvoiceNbr, filter.ShowAllCustomers, filter.CustomerClassID });

            // Ticking ShowAllCustomers clears the customer, and the root then reads All customers
            // Orders where customer 1 gives Acme Orders.
            SetFilter(graph, f => f.ShowAllCustomers = true);
            Assert.Null(graph.CustFilter.Current.CustomerID);
            Assert.Equal("All customers Orders", Texts(graph).Single());

            SetFilter(graph, f => { f.ShowAllCustomers = false; f.CustomerID = 1; });
            // Lines are loaded first so clearing the customer has rows to drop; afterwards the
            // grid cache holds no inserted rows and no node is current.
            Lines(graph, Nodes(graph)[0]);
            SetFilter(graph, f => f.CustomerID = null);
            Assert.Empty(graph.PrevItems.Cache.Inserted);
            Assert.Null(graph.TreeViewDataSource.Current);

            SetFilter(graph, f => f.CustomerID = 1);
            graph.Cancel.Press();
            Assert.Null(graph.CustFilter.Cache.Current);
        }

        [Fact]
        public void J6_TreeOfOrdersShipmentsAndInvoices()
        {
            StoreSales();
            var graph = Overview();
            Assert.Equal(new[] { "Acme Orders" }, Texts(graph));
            // Under the root come customer 1's orders in range and the debit memo M1, which is
            // tied to no order; status codes show as words, N as Open and C as Completed for
            // orders, C as Closed for the memo.
            Assert.Equal(new[] { "Ord: A1 - Open", "Ord: A3 - Completed", "DM M1 - Closed" }, Texts(graph, "0"));
            // A1 has shipment S1 and receipt R1, both with the Ship prefix; N3 hangs under A3,
            // which has no shipment, and N1 under S1.
            Assert.Equal(new[] { "Ship: S1 - Confirmed", "Ship: R1 - Balanced" }, Texts(graph, "OOA1"));
            Assert.Equal(new[] { "INV N3 - Hold" }, Texts(graph, "OOA3"));
            Assert.Equal(new[] { "INV N1 - Open" }, Texts(graph, "SSS1"));

            SetFilter(graph, f => f.InventoryID = 11);
            Assert.Equal(new[] { "Ord: A1 - Open", "DM M1 - Closed" }, Texts(graph, "0"));
            SetFilter(graph, f => { f.InventoryID = null; f.OrderNbr = "A3"; f.InvoiceNbr = "X"; });
            Assert.Equal(new[] { "Ord: A3 - Completed" }, Texts(graph, "0"));
            // Shipment S1 with item class 100, the class of item 10, keeps A1 and leaves N1 under
            // S1.
            SetFilter(graph, f => { f.OrderNbr = null; f.InvoiceNbr = null; f.ShipmentNbr = "S1"; f.ItemClassID = 100; });
            Assert.Equal(new[] { "Ord: A1 - Open" }, Texts(graph, "0"));
            Assert.Equal(new[] { "INV N1 - Open" }, Texts(graph, "SSS1"));
            // A range from tomorrow to 40 days ahead holds only A0, so A1 and with it S1's invoice
            // drop out.
            SetFilter(graph, f => { f.ShipmentNbr = null; f.ItemClassID = null; f.StartDate = Today.AddDays(1); f.EndDate = Today.AddDays(40); });
            Assert.Equal(new[] { "Ord: A0 - Open" }, Texts(graph, "0"));
            Assert.Empty(Texts(graph, "SSS1"));
        }

        [Fact]
        public void J7_LinesGridOfTheSelectedNode()
        {
            StoreSales();
            var graph = Overview();
            // The root lists every line of customer 1's orders in range, two of A1 and one of A3;
            // B1 belongs to customer 2.
            Assert.Equal(new[] { "A1/1", "A1/2", "A3/1" }, Lines(graph, Nodes(graph)[0]).Select(l => l.OrderNbr + "/" + l.LineNbr));

            var order = Lines(graph, Node(graph, "0", "OOA1"));
            Assert.Equal(new[] { "SO:10", "SO:11" }, order.Select(l => l.LineType + ":" + l.InventoryID));

            var shipment = Lines(graph, Node(graph, "OOA1", "SSS1")).Single();
            // A shipment node gives SH lines, with the shipment number in OrderNbr and the shipped
            // quantity 2.
            Assert.Equal(("SH", "S1", 10, 2m), (shipment.LineType, shipment.OrderNbr, shipment.InventoryID, shipment.OrderQty));

            var receipt = Lines(graph, Node(graph, "OOA1", "SSR1")).Single();
            Assert.Equal(("PO", "R1", 11, 30m), (receipt.LineType, receipt.OrderNbr, receipt.InventoryID, receipt.CuryLineAmt));

            var invoice = Lines(graph, Node(graph, "SSS1", "IIN1"));
            Assert.Equal(new[] { "AR:N1:120", "AR:N1:30" }, invoice.Select(l => l.LineType + ":" + l.OrderNbr + ":" + l.CuryLineAmt));
        }

        [Fact]
        public void J8_ItemAvailabilityTextSumsTheWarehouses()
        {
            // No StoreSales here: item 10 has status rows for subitems 1 and 2, and item 12 has
            // none.
            Store(new InventoryItem { InventoryID = 10, BaseUnit = "EA" }, new InventoryItem { InventoryID = 12, BaseUnit = "EA" },
                new INSiteStatus { InventoryID = 10, SubItemID = 1, QtyOnHand = 10, QtyAvail = 8, QtyHardAvail = 6 },
                new INSiteStatus { InventoryID = 10, SubItemID = 2, QtyOnHand = 1234.5m, QtyAvail = 2, QtyHardAvail = 1 },
                new INSiteStatus { InventoryID = 11, SubItemID = 1, QtyOnHand = 99, QtyAvail = 99, QtyHardAvail = 99 });
            var graph = Overview();
            string Text(int item) => (string)graph.PrevItems.Cache.GetValueExt<LORRIVEXLineDetails.itemAvailability>(new LORRIVEXLineDetails { InventoryID = item, SubItemID = 1 });

            // With no features row stored, both of item 10's rows are summed: on hand 10 + 1,234.5
            // = 1,244.50, available 8 + 2 = 10, for shipping 6 + 1 = 7, each with two decimals and
            // the base unit EA.
            Assert.Equal("On Hand 1,244.50 EA, Available 10.00 EA, Available for Shipping 7.00 EA", Text(10));
            Assert.Equal("", Text(12));
            Store(new FeaturesSet { SubItem = true });
            // With the SubItem feature on, only subitem 1's row counts (10, 8 and 6); the graph
            // built earlier must see the newly stored features row.
            Assert.Equal("On Hand 10.00 EA, Available 8.00 EA, Available for Shipping 6.00 EA", Text(10));
        }

        [Fact]
        public void J9_ItemHistoryPanel()
        {
            StoreSales();
            var graph = Overview();
            graph.PrevItems.Current = Lines(graph, Node(graph, "0", "OOA1"))[0];
            // The panel takes item and customer from the current grid line, item 10 of A1 for
            // customer 1, and lists that customer's SO lines of the item: A1 and A3, not B1.
            graph.viewInvItemHistory.Press();
            Assert.Equal((10, 1), (graph.SmartPanelHeader.Current.InventoryID, graph.SmartPanelHeader.Current.CustomerID));
            Assert.Equal(new[] { "SO:A1", "SO:A3" }, graph.SmartPanelGrid.Select().Select(r => ((LORRIVEXLineDetailsSmartPanel)r).LineType + ":" + ((LORRIVEXLineDetailsSmartPanel)r).OrderNbr));

            graph.PrevItems.Current = Lines(graph, Node(graph, "SSS1", "IIN1"))[0];
            // From an invoice line, typed AR, the panel lists AR lines instead: N1 and N3 hold
            // item 10, and M1 does not.
            graph.viewInvItemHistory.Press();
            Assert.Equal(new[] { "AR:N1", "AR:N3" }, graph.SmartPanelGrid.Select().Select(r => ((LORRIVEXLineDetailsSmartPanel)r).LineType + ":" + ((LORRIVEXLineDetailsSmartPanel)r).OrderNbr));

            SetFilter(graph, f => f.ShowAllCustomers = true);
            graph.viewInvItemHistory.Press();
            Assert.Equal(new[] { "N1", "N3", "X2" }, graph.SmartPanelGrid.Select().Select(r => ((LORRIVEXLineDetailsSmartPanel)r).OrderNbr));
        }

        [Fact]
        public void J10_CustomerSummary()
        {
            StoreSales();
            int year = DateTime.Today.Year;
            // Customer 1's balance rows add up to 100 + 50 = 150, and only PMT documents set the
            // last payment date, so the later REF document F1 is ignored.
            Store(new ARBalances { CustomerID = 1, CurrentBal = 100, LastInvoiceDate = Today }, new ARBalances { CustomerID = 1, CurrentBal = 50 },
                new ARBalances { CustomerID = 2, CurrentBal = 999 },
                new ARPayment { DocType = "PMT", RefNbr = "P1", CustomerID = 1, DocDate = new DateTime(2021, 6, 1) },
                new ARPayment { DocType = "PMT", RefNbr = "P0", CustomerID = 1, DocDate = new DateTime(2020, 6, 1) },
                new ARPayment { DocType = "REF", RefNbr = "F1", CustomerID = 1, DocDate = new DateTime(2025, 6, 1) },
                new ARHistory { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 1, FinPeriodID = year + "03", FinPtdSales = 100 },
                new BaseARHistoryByPeriod { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 1, LastActivityPeriod = year + "03", FinPeriodID = year + "03" },
                new BaseARHistoryByPeriod { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 1, LastActivityPeriod = year + "03", FinPeriodID = year + "04" },
                new ARHistory { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 1, FinPeriodID = (year - 1) + "11", FinPtdSales = 40 },
                new BaseARHistoryByPeriod { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 1, LastActivityPeriod = (year - 1) + "11", FinPeriodID = (year - 1) + "11" },
                new ARHistory { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 2, FinPeriodID = year + "03", FinPtdSales = 7 },
                new BaseARHistoryByPeriod { BranchID = 1, AccountID = 1, SubID = 1, CustomerID = 2, LastActivityPeriod = year + "03", FinPeriodID = year + "03" });
            var graph = Overview();
            var info = (LORRIVEXCustomerInfo)graph.CustInfoQuery.Select().Single();
            // Last order is A0, outside the filter range; last invoice is N3 of 2021, not the 2022
            // memo M1; this year's 100 and last year's 40 come from periods 03 and 11; customer
            // 2's figures stay out.
            Assert.Equal(new object[] { 150m, Today.AddDays(30), new DateTime(2021, 3, 1), new DateTime(2021, 6, 1), 100m, 40m },
                new object[] { info.Balance, info.LastOrdDate, info.LastInvDate, info.LastPmtDate, info.YTDSales, info.LastYRSales });

            SetFilter(graph, f => f.ShowAllCustomers = true);
            info = (LORRIVEXCustomerInfo)graph.CustInfoQuery.Select().Single();
            Assert.Equal(new object[] { null, null, null, null }, new object[] { info.Balance, info.LastOrdDate, info.YTDSales, info.LastYRSales });
        }

        [Fact]
        public void J11_QuickSOCreationFromTickedLines()
        {
            StoreSales();
            Store(new SOLine { OrderType = "SO", OrderNbr = "A3", LineNbr = 2, CustomerID = 1, OrderQty = 1, TranDesc = "Freight" });
            var graph = Overview();
            // Pressed before any line is ticked, it must neither throw nor redirect.
            graph.newOrder.Press();
            foreach (var line in Lines(graph, Nodes(graph)[0]))
            {
                line.Selected = true;
                graph.PrevItems.Update(line);
            }

            var entry = Redirect<SOOrderEntry>(graph.newOrder.Press);
            Assert.Equal(1, entry.Document.Current.CustomerID);
            Assert.Equal(PXEntryStatus.Inserted, entry.Document.Cache.GetStatus(entry.Document.Current));
            // The new order is for customer 1, inserted but not saved, and holds two lines, items
            // 10 then 11, though more lines were ticked.
            Assert.Equal(new int?[] { 10, 11 }, entry.Transactions.Cache.Inserted.Cast<SOLine>().Select(l => l.InventoryID));

            graph.TriggeredFromSO.Insert(new CWSVSOOrderBridge { OrderType = "SO", OrderNbr = "A1" });
            graph.newOrder.Press();
            var stored = PXSelect<SOLine, Where<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>>>.Select(new PXGraph(), "A1").Select(r => (SOLine)r);
            Assert.Equal(new[] { "1:10", "2:11", "3:10", "4:11" }, stored.Select(l => l.LineNbr + ":" + l.InventoryID));
        }

        [Fact]
        public void J12_ViewSourceOpensTheNodesDocument()
        {
            StoreSales();
            var graph = Overview();
            void Select(string parent, string itemCD) => graph.TreeViewDataSource.Current = Node(graph, parent, itemCD);

            // Each node kind opens its own screen on its document; invoices N1 and M1 differ in
            // OrigModule, SO and AR, and open SOInvoiceEntry and ARInvoiceEntry.
            Select("OOA1", "SSS1");
            Assert.Equal("S1", Redirect<SOShipmentEntry>(graph.OpenDoc.Press).Document.Current.ShipmentNbr);
            Select("OOA1", "SSR1");
            Assert.Equal("R1", Redirect<POReceiptEntry>(graph.OpenDoc.Press).Document.Current.ReceiptNbr);
            Select("0", "OOA1");
            Assert.Equal("A1", Redirect<SOOrderEntry>(graph.OpenDoc.Press).Document.Current.OrderNbr);
            Select("0", "IIM1");
            Assert.Equal("M1", Redirect<ARInvoiceEntry>(graph.OpenDoc.Press).Document.Current.RefNbr);
            Select("SSS1", "IIN1");
            Assert.Equal("N1", Redirect<SOInvoiceEntry>(graph.OpenDoc.Press).Document.Current.RefNbr);
        }

        [Fact]
        public void J13_DuplicateOrderCopiesTheOrderNodesLines()
        {
            StoreSales();
            var graph = Overview();
            graph.TreeViewDataSource.Current = Node(graph, "OOA1", "SSS1");
            // With a shipment node current, the press must neither throw nor redirect.
            graph.CopyOrder.Press();

            graph.TreeViewDataSource.Current = Node(graph, "0", "OOA1");
            var entry = Redirect<SOOrderEntry>(graph.CopyOrder.Press);
            Assert.Equal(1, entry.Document.Current.CustomerID);
            Assert.Equal(new[] { "10:5:2:EA", "11:5:4:PC" },
                entry.Transactions.Cache.Inserted.Cast<SOLine>().Select(l => $"{l.InventoryID}:{l.SiteID}:{l.OrderQty}:{l.UOM}"));
        }

        [Fact]
        public void J14_ViewCustomerOpensTheLinesCustomer()
        {
            StoreSales();
            var graph = Overview(null);
            SetFilter(graph, f => f.ShowAllCustomers = true);
            // The filter has no customer, so ViewCustomer must take it from the current line, B1's
            // customer 2.
            graph.PrevItems.Current = Lines(graph, Nodes(graph)[0]).Single(l => l.OrderNbr == "B1");
            Assert.Equal(2, Redirect<CustomerMaint>(graph.ViewCustomer.Press).BAccount.Current.BAccountID);
        }

        [Fact]
        public void J15_ViewInventorySummaryOpensTheLinesItem()
        {
            StoreSales();
            var graph = Overview();
            graph.PrevItems.Current = Lines(graph, Node(graph, "0", "OOA1"))[1];
            // The second line of A1 is item 11, and the inventory summary opens filtered on it.
            Assert.Equal(11, Redirect<InventorySummaryEnq>(graph.viewInvSummary.Press).Filter.Current.InventoryID);
        }

        [Fact]
        public void J16_MarginsOnOrderLinesAndTheGrid()
        {
            StoreSales();
            SOLine line = PXSelect<SOLine, Where<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>>>.Select(new PXGraph(), "A1");
            // The order line extension gives amount minus cost, 120 − 90 = 30, and 30 / 120 = 25
            // percent.
            var ext = line.GetExtension<CWSVSOLineExt>();
            Assert.Equal((30m, 25m), (ext.LORRIVEXMargin, ext.LORRIVEXMarginPct));

            var graph = Overview();
            var rows = Lines(graph, Node(graph, "0", "OOA1"));
            Assert.Equal(new decimal?[] { 30, 25, -5, 0 }, new[] { rows[0].Margin, rows[0].MarginPct, rows[1].Margin, rows[1].MarginPct });

            rows[0].CuryLineAmt = 150;
            rows[0].CuryExtCost = 100;
            // Updating the row recomputes both: 150 − 100 = 50, and 50 / 150 × 100 gives 33.3333,
            // kept to four decimals.
            var edited = graph.PrevItems.Update(rows[0]);
            Assert.Equal((50m, 33.3333m), (edited.Margin, edited.MarginPct));
        }
    }
}
