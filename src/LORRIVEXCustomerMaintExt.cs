/*
 * Adds an inquiry-menu action to the customer, stock item and sales order screens that opens
 * LORRIVEXOrderTreeView in a new window. Each extension registers the action in Initialize and
 * enables or disables it in a RowSelected handler. When pressed, the action creates a fresh
 * instance of that graph, seeds its filter from the current record where one applies, and leaves
 * by throwing PXRedirectRequiredException. The customer and order actions put the customer into
 * CustFilter, and the order action also records the source order in TriggeredFromSO.
 */
using System.Collections;
using System.Linq;
using PX.Data;
using PX.Common;
using PX.Objects.AR;
using PX.Objects.SO;
using System.Collections.Generic;
using PX.Objects.IN;

namespace ZallaVex
{
    /// <summary>
    /// Class Extension for Customers
    /// </summary>
    public class LORRIVEXCustomerMaintExt : PXGraphExtension<PX.Objects.AR.CustomerMaint>
    {
        /// <summary>
        /// The field name is lower-case and matches the handler method apart from case, which is
        /// how the framework links an action to its delegate.
        /// </summary>
        public PXAction<Customer> lorriVexOpenCustomerLaunchPad;

        public override void Initialize()
        {
            // Places the action in the screen's inquiry dropdown menu.
            Base.inquiry.AddMenuAction(lorriVexOpenCustomerLaunchPad);
        }

        [PXUIField(DisplayName = "360 Sales View", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable LORRIVEXOpenCustomerLaunchPad(PXAdapter adapter)
        {

            // A new customer that is not saved yet has no real account ID (only a placeholder) and
            // cannot pre-fill the filter, so the action just returns the current records.
            if (this.Base.BAccount.Current != null && Base.BAccount.Current.BAccountID != null &&
                Base.BAccount.Cache.GetStatus(Base.BAccount.Current) != PXEntryStatus.Inserted)
            {
                // Clear drops any cached state, so the new graph holds only the filter row
                // inserted below.
                LORRIVEXOrderTreeView graph = PXGraph.CreateInstance<LORRIVEXOrderTreeView>();
                graph.Clear();
                
                LORRIVEXCustomerFilter filter = new LORRIVEXCustomerFilter()
                {
                    CustomerID = this.Base.BAccount.Current.BAccountID
                };
                
                // Makes the customer filter the current filter row in the new graph before the
                // window opens.
                graph.CustFilter.Insert(filter);

                // The redirect is signalled by throwing, so this branch never returns; the
                // prepared graph is carried with the exception.
                throw new PXRedirectRequiredException(graph, null) { Mode = PXBaseRedirectException.WindowMode.New };
            }
                             
            // Reached when there is no current customer, it has no ID, or it is still unsaved; the
            // current records are returned unchanged.
            return adapter.Get();
            
        }

        //override the RowSelected to enable the button in Add New Record status
        protected virtual void Customer_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            if (e.Row == null)
            {
                return;
            }
            Customer row = (Customer)e.Row;
            // Example: an unsaved Active customer with AcctCD already typed is enabled, yet
            // pressing the action does nothing, because the action itself skips Inserted rows.
            bool actionsEnable = (sender.GetStatus(row) != PXEntryStatus.Inserted || row.AcctCD != null)
                                        && row.Status == CustomerStatus.Active;

            lorriVexOpenCustomerLaunchPad.SetEnabled(actionsEnable);

        }
	}

    /// <summary>
    /// Class Extension for Stock Items
    /// </summary>
    public class LORRIVEXInventoryItemMaintExt : PXGraphExtension<InventoryItemMaint>
    {
        public PXAction<InventoryItem> lorriVexOpenCustomerLaunchPad;

        public override void Initialize()
        {
            Base.inquiry.AddMenuAction(lorriVexOpenCustomerLaunchPad);
        }

        [PXUIField(DisplayName = "Customer Launch Pad", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select)]
        [PXButton(CommitChanges = true)]
        public virtual IEnumerable LORRIVEXOpenCustomerLaunchPad(PXAdapter adapter)
        {
            // No filter row is seeded from the item.
            LORRIVEXOrderTreeView graph = PXGraph.CreateInstance<LORRIVEXOrderTreeView>();
            graph.Clear();

            throw new PXRedirectRequiredException(graph, null) { Mode = PXBaseRedirectException.WindowMode.New };
        }

        protected virtual void InventoryItem_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            if (e.Row == null)
            {
                return;
            }
            InventoryItem row = (InventoryItem)e.Row;
            // Enabled for saved items, or for unsaved items that already have an InventoryCD.
            bool actionsEnable = sender.GetStatus(row) != PXEntryStatus.Inserted
                                || row.InventoryCD != null;

            lorriVexOpenCustomerLaunchPad.SetEnabled(actionsEnable);

        }


    }

    /// <summary>
    /// Class Extension for Sales Order
    /// </summary>
    public class CWSVSOOrderEntryExt : PXGraphExtension<SOOrderEntry>
    {
        public PXAction<SOOrder> lorriVexOpenCustomerLaunchPad;

        public override void Initialize()
        {
            Base.inquiry.AddMenuAction(lorriVexOpenCustomerLaunchPad);
        }

        [PXUIField(DisplayName = "360 Sales View", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select)]
        [PXButton(CommitChanges = true, OnClosingPopup = PXSpecialButtonType.Cancel)]
        public virtual IEnumerable LORRIVEXOpenCustomerLaunchPad(PXAdapter adapter)
        {
            // With no current order, the action falls through and returns the current records.
            if (Base.Document.Current != null)
            {
                LORRIVEXOrderTreeView graph = PXGraph.CreateInstance<LORRIVEXOrderTreeView>();
                graph.Clear();

                LORRIVEXCustomerFilter filter = new LORRIVEXCustomerFilter()
                {
                    CustomerID = Base.Document.Current.CustomerID
                };
                // Insert returns the row held by the cache, so the result is kept and later
                // updated instead of the local object.
                filter = graph.CustFilter.Insert(filter);
                // The order number of an unsaved order is not passed on, so OrderNbr stays null in
                // that case.
                filter.OrderNbr = Base.Document.Cache.GetStatus(Base.Document.Current) != PXEntryStatus.Inserted ? Base.Document.Current.OrderNbr : null;
                graph.CustFilter.Update(filter);

                SOOrder orderDoc = Base.Document.Current;
                // Type and number are recorded whatever the order's status.
                CWSVSOOrderBridge bridge = new CWSVSOOrderBridge() { OrderNbr = orderDoc.OrderNbr, 
                    OrderType = orderDoc.OrderType };
                graph.TriggeredFromSO.Insert(bridge);
                
                throw new PXRedirectRequiredException(graph, null) { Mode = PXBaseRedirectException.WindowMode.New };
            }
                        
            return adapter.Get();
            
        }

        protected virtual void SOOrder_RowSelected(PXCache sender, PXRowSelectedEventArgs e)
        {
            if (e.Row == null)
            {
                return;
            }
            SOOrder row = (SOOrder)e.Row;

            // Enabled only for saved orders that have a customer, a customer location and a
            // project.
            lorriVexOpenCustomerLaunchPad.SetEnabled(sender.GetStatus(row) != PXEntryStatus.Inserted
                                        && row.CustomerID != null && row.CustomerLocationID != null &&
                                        row.ProjectID != null);

        }
    }


}
