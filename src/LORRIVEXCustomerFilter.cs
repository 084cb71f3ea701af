/*
 * Holds the unbound filter values for a customer lookup screen built on the PX.Data framework. The
 * values are a customer, a contact, a sales order, a shipment, an item class, an inventory item,
 * an invoice and a date range. Every field uses an unbound attribute, so the values live only in
 * the screen's cache and are never written to a table. The contact, order, shipment and invoice
 * lookups read the current customer through Current<customerID>. The shipment lookup also reads
 * the current order. When either of those fields is null, its condition passes and the list is not
 * narrowed by it.
 */
using System;

using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.IN;
using PX.Objects.SO;


namespace ZallaVex
{
	[Serializable]
	[PXCacheName("Customer Filter")]
	public class LORRIVEXCustomerFilter : IBqlTable
	{
		#region CustomerID
		/// <summary>
		/// The contact, order, shipment and invoice selectors read this value, so changing it
		/// changes what those lookups offer. The customer's account name is shown next to the ID.
		/// </summary>
		[CustomerActive(DisplayName = "Customer ID", Visibility = PXUIVisibility.SelectorVisible, DescriptionField = typeof(Customer.acctName), Filterable = true, TabOrder = 2)]
		public virtual int? CustomerID { get; set; }
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		#endregion
		#region ShowAllCustomers
		/// <summary>
		/// Starts as false each time a new filter record is created in the cache, because the
		/// default is unbound.
		/// </summary>
		[PXBool]
		[PXUnboundDefault(false)]
		[PXUIField(DisplayName = "Show All Customers")]
		public virtual bool? ShowAllCustomers { get; set; }
		public abstract class showAllCustomers : PX.Data.BQL.BqlBool.Field<showAllCustomers> { }
		#endregion
		#region CustomerClassID
		/// <summary>
		/// Disabled in the UI, so a user cannot enter it. It shows a value only when code sets one.
		/// CacheGlobal lets the class list be cached across sessions instead of being queried
		/// again.
		/// </summary>
		[PXString(10, IsUnicode = true)]
		[PXSelector(typeof(CustomerClass.customerClassID), DescriptionField = typeof(CustomerClass.descr), CacheGlobal = true)]
		[PXUIField(DisplayName = "Customer Class", Enabled = false)]
		public virtual string CustomerClassID { get; set; }
		public abstract class customerClassID : PX.Data.BQL.BqlString.Field<customerClassID> { }
		#endregion
		#region ContactID
		/// <summary>
		/// The first restrictor drops contacts whose type is the account's own property contact.
		/// Through WhereEqualNotNull, it keeps only the chosen customer's contacts when customerID
		/// is set, and contacts of any account when it is null. The second restrictor keeps only
		/// active contacts. Both restrictors pass an empty message string.
		/// </summary>
		[PXInt]
		[PXUIField(DisplayName = "Contact ID", Visibility = PXUIVisibility.SelectorVisible)]
		[PXSelector(typeof(Search2<Contact.contactID,
						   InnerJoin<BAccount,
							   On<BAccount.bAccountID, Equal<Contact.bAccountID>
						   >>>),
				    DescriptionField = typeof(Contact.displayName),
				    Filterable = true, DirtyRead = true)]
		[PXRestrictor(typeof(Where<Contact.contactType, NotEqual<ContactTypesAttribute.bAccountProperty>,
						     And<PX.Objects.CR.WhereEqualNotNull<BAccount.bAccountID, LORRIVEXCustomerFilter.customerID>>>),
			          "",
			          new Type[] { })]
		[PXRestrictor(typeof(Where<Contact.isActive, Equal<PX.Data.True>>), "", typeof(Contact.displayName))]
		public virtual int? ContactID { get; set; }
		public abstract class contactID : PX.Data.BQL.BqlInt.Field<contactID> { }
		#endregion
		#region OrderNbr
		/// <summary>
		/// The mask upper-cases up to 15 characters. The lookup lists the current customer's
		/// orders, or every order when no customer is chosen. The inner join to Customer leaves out
		/// orders that have no matching customer record.
		/// </summary>
		[PXString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXUIField(DisplayName = "Order Nbr.", Visibility = PXUIVisibility.SelectorVisible)]
		[PX.Objects.SO.SO.RefNbr( typeof(Search2<SOOrder.orderNbr,
						   InnerJoin<Customer,
							   On<SOOrder.customerID, Equal<Customer.bAccountID>
						   >>,
						   Where<SOOrder.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>, Or<Current<LORRIVEXCustomerFilter.customerID>,IsNull>>>))]
		public virtual string OrderNbr { get; set; }
		public abstract class orderNbr : PX.Data.BQL.BqlString.Field<orderNbr> { }
		#endregion
		#region ShipmentNbr
		/// <summary>
		/// Joining on both shipmentNbr and shipmentType ties each order-shipment link to its
		/// shipment header. Both filters pass when their field is null. For example, with a
		/// customer chosen and no order, the list shows every shipment of that customer. DirtyRead
		/// lets the lookup include rows still held in the cache.
		/// </summary>
		[PXString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Shipment Nbr.")]
		[PXSelector(typeof(Search2<SOOrderShipment.shipmentNbr,
						   InnerJoin<SOShipment,
							   On<SOShipment.shipmentNbr, Equal<SOOrderShipment.shipmentNbr>,
							   And<SOShipment.shipmentType, Equal<SOOrderShipment.shipmentType>>>>,
						   Where2<Where<SOOrderShipment.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>, Or<Current<LORRIVEXCustomerFilter.customerID>, IsNull>>,
								 And<Where<SOOrderShipment.orderNbr, Equal<Current<LORRIVEXCustomerFilter.orderNbr>>, Or<Current<LORRIVEXCustomerFilter.orderNbr>, IsNull>>>>>),
					typeof(SOShipment.shipmentNbr),
					typeof(SOOrderShipment.orderNbr),
					typeof(SOOrderShipment.customerID),
					DirtyRead = true )]
		public virtual string ShipmentNbr { get; set; }
		public abstract class shipmentNbr : PX.Data.BQL.BqlString.Field<shipmentNbr> { }
		#endregion
		#region ItemClassID
		/// <summary>
		/// The field stores the integer class key, but the dimension selector shows the user the
		/// segmented itemClassCD.
		/// </summary>
		[PXInt]
		[PXUIField(DisplayName = "Item Class ID")]
		[PXDimensionSelector(INItemClass.Dimension, typeof(Search<INItemClass.itemClassID>), typeof(INItemClass.itemClassCD), DescriptionField = typeof(INItemClass.descr))]
		public virtual int? ItemClassID { get; set; }
		public abstract class itemClassID : PX.Data.BQL.BqlInt.Field<itemClassID> { }
		#endregion
		#region InventoryID
		[AnyInventory(DisplayName = "Inventory ID")]
		public virtual int? InventoryID { get; set; }
		public abstract class inventoryID : PX.Data.BQL.BqlInt.Field<inventoryID> { }
		#endregion
		#region InvoiceNbr
		/// <summary>
		/// The invoice is joined to its register row on both docType and refNbr. The list is
		/// filtered by customer, or not at all when none is chosen. Only refNbr is stored, so the
		/// document type of the chosen invoice is not kept.
		/// </summary>
		[PXString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Invoice Nbr.")]
		[PXSelector(typeof(Search2<ARInvoice.refNbr,
						   InnerJoin<ARRegister,
							   On<ARInvoice.docType, Equal<ARRegister.docType>,
							   And<ARInvoice.refNbr, Equal<ARRegister.refNbr>>>>,
						   Where<ARRegister.customerID, Equal<Current<LORRIVEXCustomerFilter.customerID>>, Or<Current<LORRIVEXCustomerFilter.customerID>, IsNull>>>),
					typeof(ARInvoice.refNbr),
					typeof(ARInvoice.invoiceNbr),
					typeof(ARRegister.customerID),
					typeof(ARRegister.customerID_Customer_acctName),
					typeof(ARRegister.customerLocationID),
					DirtyRead = true)]
		public virtual string InvoiceNbr { get; set; }
		public abstract class invoiceNbr : PX.Data.BQL.BqlString.Field<invoiceNbr> { }
		#endregion
		#region StartDate
		/// <summary>
		/// No default source is given, so the start date begins empty until the user picks one.
		/// </summary>
		[PXDate]
		[PXUIField(DisplayName = "From Date")]
		[PXUnboundDefault]
		public virtual DateTime? StartDate { get; set; }
		public abstract class startDate : PX.Data.BQL.BqlDateTime.Field<startDate> { }
		#endregion
		#region EndDate
		/// <summary>
		/// Defaults to the current business date from AccessInfo.
		/// </summary>
		[PXDate]
		[PXUnboundDefault(typeof(AccessInfo.businessDate))]
		[PXUIField(DisplayName = "To Date")]
		public virtual DateTime? EndDate { get; set; }
		public abstract class endDate : PX.Data.BQL.BqlDateTime.Field<endDate> { }
		#endregion
	}
}
