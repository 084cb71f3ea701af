/*
 * Adds unbound columns to each sales order line: a selection flag, item class and shipment
 * lookups, read-only availability text, and margin values. The platform recomputes the margin
 * values from the line amount and extended cost whenever those change. The BQL field classes let
 * queries and formulas refer to the new properties.
 */
using System;
using PX.Data;
using PX.Objects.CS;
using PX.Objects.SO;
using PX.Objects.IN;

namespace ZallaVex
{
    public sealed class CWSVSOLineExt : PXCacheExtension<PX.Objects.SO.SOLine>
    {
        #region LORRIVEXSelected
        /// <summary>
        /// Defaults to false, and PersistingCheck.Nothing skips the required-value check, so a null
        /// here never blocks saving the line.
        /// </summary>
        [PXBool()]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Selected")]
        public bool? LORRIVEXSelected { get; set; }
        public abstract class lorriVexSelected : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlBool, bool>.Field<lorriVexSelected> { }
        #endregion

        #region LORRIVEXItemClassID
        /// <summary>
        /// Stores the integer class ID while the dimension selector lets the user pick the
        /// segmented class code.
        /// </summary>
        [PXInt()]
        [PXUIField(DisplayName = "Item Class ID")]
        [PXDimensionSelector(INItemClass.Dimension, typeof(Search<INItemClass.itemClassID>), typeof(INItemClass.itemClassCD), DescriptionField = typeof(INItemClass.descr))]
        public int? LORRIVEXItemClassID { get; set; }
        public abstract class lorriVexItemClassID : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlInt, int>.Field<lorriVexItemClassID> { }
        #endregion

        #region LORRIVEXShipmentNbr
        /// <summary>
        /// DirtyRead lets the lookup also list shipment rows held in the cache but not yet saved.
        /// </summary>
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Shipment Nbr.")]
        [PXSelector(typeof(Search<SOOrderShipment.shipmentNbr>),
                  typeof(SOOrderShipment.shipmentNbr),
                  typeof(SOOrderShipment.orderNbr),
                  typeof(SOOrderShipment.customerID),
                  DirtyRead = true)]
        public String LORRIVEXShipmentNbr { get; set; }
        public abstract class lorriVexShipmentNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<lorriVexShipmentNbr> { }
        #endregion

        #region LORRIVEXItemAvailability
        [PXString(IsUnicode = true)]
        [PXUIField(DisplayName = "Item Availability", Enabled = false)]
        public String LORRIVEXItemAvailability { get; set; }
        public abstract class lorriVexItemAvailability : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<lorriVexItemAvailability> { }
        #endregion

        #region LORRIVEXMargin
        /// <summary>
        /// Line amount minus extended cost, kept to 4 decimals, e.g. 200.00 - 150.00 = 50.0000.
        /// </summary>
        [PXDecimal(4)]
        [PXUIField(DisplayName = "Margin")]
        [PXFormula(typeof(Sub<SOLine.curyLineAmt, SOLine.curyExtCost>))]
        [PXDefault(TypeCode.Decimal, "0.0")]
        public Decimal? LORRIVEXMargin { get; set; }
        public abstract class lorriVexMargin : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<lorriVexMargin> { }
        #endregion

        #region LORRIVEXMarginPct
        /// <summary>
        /// Gives 0 when the line amount is zero or negative, which also avoids division by zero;
        /// otherwise (amount - cost) / amount * 100, e.g. (200 - 150) / 200 * 100 = 25.0000.
        /// </summary>
        [PXDecimal(4)]
        [PXUIField(DisplayName = "Margin Percent")]
        [PXFormula(typeof(Switch<Case<Where<SOLine.curyLineAmt, LessEqual<decimal0>>, decimal0>,
                           Mult<Div<Sub<SOLine.curyLineAmt, SOLine.curyExtCost>, SOLine.curyLineAmt>, decimal100>>))]
        [PXDefault(TypeCode.Decimal, "0.0")]
        public Decimal? LORRIVEXMarginPct { get; set; }
        public abstract class lorriVexMarginPct : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlDecimal, decimal>.Field<lorriVexMarginPct> { }
        #endregion
    }
}
