using System;

using PX.Common;

using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;


#pragma warning disable CS0618 // Type or member is obsolete
namespace ZallaVex
{
	[Serializable]
	[PXCacheName("Customer Info")]
	public class LORRIVEXCustomerInfo : IBqlTable
	{
		#region LastOrdDate
		[PXDate]
		[PXUIField(DisplayName = "Last Order Date", Enabled = false)]
		[PXDefault()]
		public virtual DateTime? LastOrdDate
		{
			get;
			set;
		}
		public abstract class lastOrdDate : PX.Data.BQL.BqlDateTime.Field<lastOrdDate> { }
		#endregion

		#region LastPmtDate
		[PXDate]
		[PXUIField(DisplayName = "Last Pmt Date", Enabled = false)]
		[PXDefault()]
		public virtual DateTime? LastPmtDate
		{
			get;
			set;
		}
		public abstract class lastPmtDate : PX.Data.BQL.BqlDateTime.Field<lastPmtDate> { }
		#endregion

		#region LastInvDate
		[PXDate]
		[PXUIField(DisplayName = "Last Invc Date", Enabled = false)]
		[PXDefault()]
		public virtual DateTime? LastInvDate
		{
			get;
			set;
		}
		public abstract class lastInvDate : PX.Data.BQL.BqlDateTime.Field<lastInvDate> { }
		#endregion

		#region Balance
		/// <summary>
		/// PXDecimal(2) keeps two decimal places. The same applies to the two sales totals below.
		/// </summary>
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Balance", Enabled = false)]
		[PXDefault()]
		public virtual decimal? Balance
		{
			get;
			set;
		}
		public abstract class balance : PX.Data.BQL.BqlDecimal.Field<balance> { }
		#endregion

		#region YTD Sales
		[PXDecimal(2)]
		[PXUIField(DisplayName = "YTD Sales", Enabled = false)]
		[PXDefault()]
		public virtual decimal? YTDSales
		{
			get;
			set;
		}
		public abstract class yTDSales : PX.Data.BQL.BqlDecimal.Field<yTDSales> { }
		#endregion

		#region LastYRSales
		[PXDecimal(2)]
		[PXUIField(DisplayName = "Last YR Sales", Enabled = false)]
		[PXDefault()]
		public virtual decimal? LastYRSales
		{
			get;
			set;
		}
		public abstract class lastYRSales : PX.Data.BQL.BqlDecimal.Field<lastYRSales> { }
		#endregion
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
