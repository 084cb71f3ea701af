/*
 * Describes one row of a virtual grid of document lines that is never saved to a table. The row
 * carries the customer, item, quantity, price, discount, cost and shipping data, plus a
 * salesperson and an availability text. The cache identifies each row by its combined key of
 * OrderType, OrderNbr and LineNbr. Margin and MarginPct are not entered by the user. Their
 * formulas recompute them from CuryLineAmt and CuryExtCost whenever either of those changes in the
 * cache.
 */
using System;

using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.CR;
using PX.Objects.GL;
using PX.Objects.IN;
using PX.Objects.PO;
using PX.Objects.SO;


namespace ZallaVex
{
	[PXVirtual]
	[PXCacheName("Line Details")]
	public class LORRIVEXLineDetails : IBqlTable
	{
		#region Selected
		/// <summary>
		/// Unbound checkbox for marking rows in the grid. It has no default, so it starts null
		/// rather than false.
		/// </summary>
		[PXBool]
		[PXUIField(DisplayName = "Selected")]
		public virtual bool? Selected
		{
			get;
			set;
		}
		public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
		#endregion
		#region LineType
		protected string _LineType;
		/// <summary>
		/// A fixed two-character code, hidden and read-only in the grid.
		/// </summary>
		[PXString(2, IsFixed = true)]
		[PXUIField(DisplayName = "Line Type", Visible = false, Enabled = false)]
		public virtual string LineType
		{
			get
			{
				return _LineType;
			}
			set
			{
				_LineType = value;
			}
		}
		public abstract class lineType : PX.Data.BQL.BqlString.Field<lineType> { }
		#endregion
		#region BranchID
		protected Int32? _BranchID;
		[Branch(null, null, true, true, true)]
		public virtual Int32? BranchID
		{
			get
			{
				return _BranchID;
			}
			set
			{
				_BranchID = value;
			}
		}
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		#endregion
		#region CustomerID
		protected Int32? _CustomerID;
		[CustomerActive]
		public virtual Int32? CustomerID
		{
			get
			{
				return _CustomerID;
			}
			set
			{
				_CustomerID = value;
			}
		}
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		#endregion
		#region OrderType
		protected String _OrderType;
		/// <summary>
		/// The first of three key fields. Two rows with the same OrderType, OrderNbr and LineNbr
		/// are treated by the cache as one record, so each loaded line needs a distinct
		/// combination.
		/// </summary>
		[PXString(2, IsKey = true, IsFixed = true)]
		[PXUIField(DisplayName = "Doc Type", Visible = false, Enabled = false)]
		public virtual String OrderType
		{
			get
			{
				return _OrderType;
			}
			set
			{
				_OrderType = value;
			}
		}
		public abstract class orderType : PX.Data.BQL.BqlString.Field<orderType> { }
		#endregion
		#region OrderNbr
		protected String _OrderNbr;
		[PXString(15, IsKey = true)]
		[PXUIField(DisplayName = "Doc Nbr.")]
		public virtual String OrderNbr
		{
			get
			{
				return _OrderNbr;
			}
			set
			{
				_OrderNbr = value;
			}
		}
		public abstract class orderNbr : PX.Data.BQL.BqlString.Field<orderNbr> { }
		#endregion
		#region LineNbr
		protected Int32? _LineNbr;
		[PXInt(IsKey = true)]
		[PXUIField(DisplayName = "Line Nbr")]
		public virtual Int32? LineNbr
		{
			get
			{
				return _LineNbr;
			}
			set
			{
				_LineNbr = value;
			}
		}
		public abstract class lineNbr : PX.Data.BQL.BqlInt.Field<lineNbr> { }
		#endregion
		#region InventoryID
		protected Int32? _InventoryID;
		[Inventory(DisplayName="Item")]
		public virtual Int32? InventoryID
		{
			get
			{
				return _InventoryID;
			}
			set
			{
				_InventoryID = value;
			}
		}
		public abstract class inventoryID : PX.Data.BQL.BqlInt.Field<inventoryID> { }
		#endregion
		#region SiteID
		protected Int32? _SiteID;
		/// <summary>
		/// A plain integer with no selector, so the grid shows the raw site ID and not a site code.
		/// </summary>
		[PXInt()]
		[PXUIField(DisplayName = "Site ID")]
		public virtual Int32? SiteID
		{
			get
			{
				return _SiteID;
			}
			set
			{
				_SiteID = value;
			}
		}
		public abstract class siteID : PX.Data.BQL.BqlInt.Field<siteID> { }
		#endregion
		#region Descr
		protected String _Descr;
		[PXString()]
		[PXUIField(DisplayName = "Description")]
		public virtual String Descr
		{
			get
			{
				return _Descr;
			}
			set
			{
				_Descr = value;
			}
		}
		public abstract class descr : PX.Data.BQL.BqlString.Field<descr> { }
		#endregion
		#region ItemClassID
		protected Int32? _ItemClassID;
		/// <summary>
		/// Stores the integer class key. The dimension selector shows the segmented itemClassCD and
		/// caches the class list globally.
		/// </summary>
		[PXDimensionSelector(INItemClass.Dimension, typeof(Search<INItemClass.itemClassID>), typeof(INItemClass.itemClassCD), DescriptionField = typeof(INItemClass.descr), CacheGlobal = true)]
		public virtual Int32? ItemClassID
		{
			get
			{
				return _ItemClassID;
			}
			set
			{
				_ItemClassID = value;
			}
		}
		public abstract class itemClassID : PX.Data.BQL.BqlInt.Field<itemClassID> { }
		#endregion
		#region SubItemID
		protected Int32? _SubItemID;
		/// <summary>
		/// A plain integer with no selector, shown as the raw ID.
		/// </summary>
		[PXInt()]
		[PXUIField(DisplayName = "SubItem ID")]
		public virtual Int32? SubItemID
		{
			get
			{
				return _SubItemID;
			}
			set
			{
				_SubItemID = value;
			}
		}
		public abstract class subItemID : PX.Data.BQL.BqlInt.Field<subItemID> { }
		#endregion
		#region OrderDate
		protected DateTime? _OrderDate;
		[PXDate()]
		[PXUIField(DisplayName = "Doc Date")]
		public virtual DateTime? OrderDate
		{
			get
			{
				return _OrderDate;
			}
			set
			{
				_OrderDate = value;
			}
		}
		public abstract class orderDate : PX.Data.BQL.BqlDateTime.Field<orderDate> { }
		#endregion

		#region CuryUnitPrice
		protected decimal? _CuryUnitPrice;
		[PXDecimal()]
		[PXUIField(DisplayName = "Unit Price", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual decimal? CuryUnitPrice
		{
			get
			{
				return this._CuryUnitPrice;
			}
			set
			{
				this._CuryUnitPrice = value;
			}
		}
		public abstract class curyUnitPrice : PX.Data.BQL.BqlDecimal.Field<curyUnitPrice> { }
		#endregion
		#region OrderQty
		protected Decimal? _OrderQty;
		[PXDBDecimal()]
		[PXUIField(DisplayName = "Quantity")]
		public virtual Decimal? OrderQty
		{
			get
			{
				return _OrderQty;
			}
			set
			{
				_OrderQty = value;
			}
		}
		public abstract class orderQty : PX.Data.BQL.BqlDecimal.Field<orderQty> { }
		#endregion
		#region UOM
		protected String _UOM;
		[PXString(6)]
		[PXUIField(DisplayName = "UOM")]
		public virtual String UOM
		{
			get
			{
				return _UOM;
			}
			set
			{
				_UOM = value;
			}
		}
		public abstract class uOM : PX.Data.BQL.BqlString.Field<uOM> { }
		#endregion
		#region DiscPct
		protected Decimal? _DiscPct;
		/// <summary>
		/// Declared with six decimal places.
		/// </summary>
		[PXDBDecimal(6)]
		[PXUIField(DisplayName = "Discount Percent")]
		public virtual Decimal? DiscPct
		{
			get
			{
				return _DiscPct;
			}
			set
			{
				_DiscPct = value;
			}
		}
		public abstract class discPct : PX.Data.BQL.BqlDecimal.Field<discPct> { }
		#endregion
		#region CuryDiscAmt
		protected decimal? _CuryDiscAmt;
		[PXDecimal()]
		[PXUIField(DisplayName = "Discount Amount")]
		public virtual decimal? CuryDiscAmt
		{
			get
			{
				return this._CuryDiscAmt;
			}
			set
			{
				this._CuryDiscAmt = value;
			}
		}
		public abstract class curyDiscAmt : PX.Data.BQL.BqlDecimal.Field<curyDiscAmt> { }
		#endregion
		#region CuryLineAmt
		protected decimal? _CuryLineAmt;
		/// <summary>
		/// The input both margin formulas read. Setting it makes the cache recompute Margin and
		/// MarginPct.
		/// </summary>
		[PXDecimal()]
		[PXUIField(DisplayName = "Ext. Price")]
		public virtual decimal? CuryLineAmt
		{
			get
			{
				return this._CuryLineAmt;
			}
			set
			{
				this._CuryLineAmt = value;
			}
		}
		public abstract class curyLineAmt : PX.Data.BQL.BqlDecimal.Field<curyLineAmt> { }
		#endregion
		#region CuryUnitCost
		protected decimal? _CuryUnitCost;
		[PXDecimal()]
		[PXUIField(DisplayName = "Unit Cost")]
		public virtual decimal? CuryUnitCost
		{
			get
			{
				return this._CuryUnitCost;
			}
			set
			{
				this._CuryUnitCost = value;
			}
		}
		public abstract class curyUnitCost : PX.Data.BQL.BqlDecimal.Field<curyUnitCost> { }
		#endregion
		#region CuryExtCost
		protected decimal? _CuryExtCost;
		/// <summary>
		/// The cost that both margin formulas subtract from CuryLineAmt.
		/// </summary>
		[PXDecimal()]
		[PXUIField(DisplayName = "Extended Cost")]
		public virtual decimal? CuryExtCost
		{
			get
			{
				return this._CuryExtCost;
			}
			set
			{
				this._CuryExtCost = value;
			}
		}
		public abstract class curyExtCost : PX.Data.BQL.BqlDecimal.Field<curyExtCost> { }
		#endregion
		#region Margin
		/// <summary>
		/// Recomputed as CuryLineAmt minus CuryExtCost whenever either value changes. For example,
		/// 150 minus 120 gives 30. The value starts at 0.0 before either input is set.
		/// </summary>
		[PXDecimal(4)]
		[PXUIField(DisplayName = "Margin")]
		[PXFormula(typeof(Sub<LORRIVEXLineDetails.curyLineAmt, LORRIVEXLineDetails.curyExtCost>))]
		[PXUnboundDefault(TypeCode.Decimal, "0.0")]
		public virtual decimal? Margin
		{
			get;
			set;
		}
		public abstract class margin : PX.Data.BQL.BqlDecimal.Field<margin> { }
		#endregion
		#region MarginPct

		/// <summary>
		/// When CuryLineAmt is zero or negative, the Switch returns 0 and never divides by that
		/// amount. Otherwise the result is (CuryLineAmt − CuryExtCost) / CuryLineAmt × 100. For
		/// example, 150 and 120 give 30 / 150 × 100 = 20. A line amount of 0 gives 0. The result is
		/// kept to four decimal places.
		/// </summary>
		[PXDecimal(4)]
		[PXUIField(DisplayName = "Margin Percent")]
		[PXFormula(typeof(Switch<
			Case<Where<LORRIVEXLineDetails.curyLineAmt, LessEqual<PX.Objects.CS.decimal0>>, PX.Objects.CS.decimal0>,
			Mult<Div<Sub<LORRIVEXLineDetails.curyLineAmt, LORRIVEXLineDetails.curyExtCost>, LORRIVEXLineDetails.curyLineAmt>,
			PX.Objects.CS.decimal100>>))]
		[PXUnboundDefault(TypeCode.Decimal, "0.0")]
		public virtual decimal? MarginPct
		{
			get;
			set;
		}
		public abstract class marginPct : PX.Data.BQL.BqlDecimal.Field<marginPct> { }
		#endregion
	
		#region ShipDate
		protected DateTime? _ShipDate;
		[PXDate()]
		[PXUIField(DisplayName = "Ship Date", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual DateTime? ShipDate
		{
			get
			{
				return _ShipDate;
			}
			set
			{
				_ShipDate = value;
			}
		}
		public abstract class shipDate : PX.Data.BQL.BqlDateTime.Field<shipDate> { }
		#endregion
		#region ShippedQty
		protected Decimal? _ShippedQty;
		/// <summary>
		/// The grid labels this value as the quantity on shipments.
		/// </summary>
		[PXDecimal()]
		[PXUIField(DisplayName = "Qty. On Shipments")]
		public virtual Decimal? ShippedQty
		{
			get
			{
				return _ShippedQty;
			}
			set
			{
				_ShippedQty = value;
			}
		}
		public abstract class shippedQty : PX.Data.BQL.BqlDecimal.Field<shippedQty> { }
		#endregion
	
		#region SalesPersonID
		protected Int32? _SalesPersonID;
		[SalesPerson(DisplayName = "Salesperson ID")]
		public virtual Int32? SalesPersonID
		{
			get
			{
				return _SalesPersonID;
			}
			set
			{
				_SalesPersonID = value;
			}
		}
		public abstract class salesPersonID : PX.Data.BQL.BqlInt.Field<salesPersonID> { }
		#endregion

		#region ItemAvailability
		/// <summary>
		/// A Unicode string with no length limit, read-only in the UI. It holds only what other
		/// code writes into it.
		/// </summary>
		[PXString(IsUnicode = true)]
		[PXUIField(DisplayName = "Item Availability", Enabled = false)]
		public virtual string ItemAvailability { get; set; }
		public abstract class itemAvailability : PX.Data.BQL.BqlString.Field<itemAvailability> { }
		#endregion
	}
}
