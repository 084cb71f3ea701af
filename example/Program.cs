// The start: does the host's part and no more. It stores a customer with an order, opens the Customers
// screen on it, presses "360 Sales View" in the Inquiries menu and prints what the overview shows.
// The licensing stand-in refuses, so the overview shows the licence error and nothing else.
using System;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.SO;
using ZallaVex;

PXDatabase.Clear();
var setup = new PXGraph();
setup.Caches[typeof(Customer)].Insert(new Customer { BAccountID = 1, AcctCD = "C0001", AcctName = "Northwind", Status = CustomerStatus.Active });
setup.Caches[typeof(SOOrder)].Insert(new SOOrder { OrderType = "SO", OrderNbr = "000001", CustomerID = 1, OrderDate = DateTime.Today, Status = "N" });
setup.Caches[typeof(SOLine)].Insert(new SOLine { OrderType = "SO", OrderNbr = "000001", LineNbr = 1, CustomerID = 1, InventoryID = 10, OrderQty = 2, CuryLineAmt = 120, CuryExtCost = 90 });
setup.Actions.PressSave();

var customers = PXGraph.CreateInstance<CustomerMaint>();
customers.BAccount.Current = customers.BAccount.Search<Customer.bAccountID>(1);
var entry = customers.inquiry.MenuActions.First(a => a.DisplayName == "360 Sales View");
LORRIVEXOrderTreeView overview;
try
{
    entry.Press();
    Console.WriteLine("The overview did not open.");
    return;
}
catch (PXRedirectRequiredException redirect)
{
    overview = (LORRIVEXOrderTreeView)redirect.Graph;
}

LORRIVEXCustomerFilter filter = overview.CustFilter.Select();
Console.WriteLine("Customer: " + filter.CustomerID);
Console.WriteLine("Error on the customer field: " + PXUIFieldAttribute.GetError<LORRIVEXCustomerFilter.customerID>(overview.CustFilter.Cache, filter));
var tree = overview.TreeViewDataSource.Select().Select(r => (LORRIVEXTreeViewItem)r).ToList();
Console.WriteLine("Tree: " + (tree.Count == 0 ? "(empty)" : ""));
foreach (var root in tree)
{
    Console.WriteLine("  " + root.Description);
    foreach (LORRIVEXTreeViewItem child in overview.TreeViewDataSource.Select(root.ItemCD))
        Console.WriteLine("    " + child.Description);
}
var summary = overview.CustInfoQuery.Select().Select(r => (LORRIVEXCustomerInfo)r).ToList();
Console.WriteLine("Summary: " + (summary.Count == 0 ? "(empty)" : ""));
foreach (var info in summary)
    Console.WriteLine($"  Balance {info.Balance}, last order {info.LastOrdDate:d}, YTD sales {info.YTDSales}, last year {info.LastYRSales}");
