/*
 * Holds a single hidden licence flag in a virtual record that is never stored in a table. Nothing
 * in this type sets the flag.
 */
using System;

using PX.Data;

#pragma warning disable CS0618 // Type or member is obsolete
namespace ZallaVex
{
	[System.SerializableAttribute]
	[PXVirtual]
	[PXCacheName("LORRIVEXLicense")]
	public class LORRIVEXLicense : IBqlTable
	{
		#region IsLicensed (nodb)
		[PXBool]
		[PXUIField(DisplayName = "Licensed", Visible = false)]
		public virtual bool? IsLicensed { get; set; }
		public abstract class isLicensed : PX.Data.BQL.BqlBool.Field<isLicensed> { }
		#endregion
	}
}
#pragma warning restore CS0618 // Type or member is obsolete
