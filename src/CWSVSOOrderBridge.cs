/*
 * Carries an order type and an order number as an in-memory record. Both fields are unbound, so
 * nothing is read from or written to a database table, and no key field is declared.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.IN;

namespace ZallaVex
{
    [Serializable]
    [PXCacheName("SO Order Bridge")]
    public class CWSVSOOrderBridge : IBqlTable
    {
        #region OrderNbr
        [PXString(15)]
        public virtual string OrderNbr { get; set; }
        public abstract class orderNbr : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<orderNbr> { }
        #endregion

        #region OrderType
        [PXString(2)]
        public virtual string OrderType { get; set; }
        public abstract class orderType : PX.Data.BQL.BqlType<PX.Data.BQL.IBqlString, string>.Field<orderType> { }
        #endregion
    }
}
