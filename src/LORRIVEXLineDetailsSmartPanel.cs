/*
 * Adds no fields of its own, but as a separate DAC type it gets its own cache, so the smart
 * panel's rows stay apart from the main line grid.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

using PX.Objects.CM;
using PX.Objects.CR;
using PX.Objects.IN;
using PX.Objects.SO;


namespace ZallaVex
{
	[PXVirtual]
	[PXCacheName("LineDetailsSmartPanel")]
	public class LORRIVEXLineDetailsSmartPanel : LORRIVEXLineDetails
	{
	}
}
