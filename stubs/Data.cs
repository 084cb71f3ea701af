// Stand-in for the host ERP framework (PX.Common, PX.Data, PX.Data.BQL): the attributes, enums, event
// arguments, exceptions and BQL type markers, written from the callers in src/. Not the host's code.
using System;
using System.Collections.Generic;

namespace PX.Common
{
    public class PXLocalizableAttribute : Attribute
    {
        public PXLocalizableAttribute() { }
        public PXLocalizableAttribute(string prefix) { }
    }
}

namespace PX.Data.BQL
{
    public interface IBqlInt { }
    public interface IBqlString { }
    public interface IBqlBool { }
    public interface IBqlDecimal { }
    public interface IBqlDateTime { }

    /// <summary>A field class names a DAC property (same name, compared without case); a constant holds a value.</summary>
    public abstract class BqlType<TBql, T>
    {
        public abstract class Field<TSelf> : IBqlField { }
        public abstract class Constant<TSelf> : IBqlConstant
        {
            protected Constant(T value) { Value = value; }
            public object Value { get; }
        }
    }
    public abstract class BqlInt : BqlType<IBqlInt, int> { }
    public abstract class BqlString : BqlType<IBqlString, string> { }
    public abstract class BqlBool : BqlType<IBqlBool, bool> { }
    public abstract class BqlDecimal : BqlType<IBqlDecimal, decimal> { }
    public abstract class BqlDateTime : BqlType<IBqlDateTime, DateTime> { }
}

namespace PX.Data.BQL.Fluent
{
    /// <summary>Only here so that the namespace that src/ imports exists.</summary>
    public abstract class FbqlMarker { }
}

namespace PX.Data
{
    public interface IBqlTable { }
    public interface IBqlField { }
    public interface IBqlConstant { object Value { get; } }

    public enum PXEntryStatus { Notchanged, Updated, Inserted }
    public enum PXCacheRights { Select }
    public enum PXUIVisibility { SelectorVisible }
    public enum PXPersistingCheck { Nothing }
    public enum PXSpecialButtonType { Cancel }
    public enum WebDialogResult { OK }
    public enum PXErrorLevel { RowError }

    public class PXException : Exception
    {
        public PXException(string message) : base(message) { }
    }
    public class PXSetPropertyException : PXException
    {
        /// <summary>
        /// The error level is dropped, so a warning and an error look the same. The real exception
        /// keeps it in its ErrorLevel property.
        /// </summary>
        public PXSetPropertyException(string message, PXErrorLevel errorLevel) : base(message) { }
    }
    public class PXBaseRedirectException : PXException
    {
        public enum WindowMode { New, NewWindow }
        public PXBaseRedirectException(string message) : base(message) { }
        public WindowMode Mode { get; set; }
    }
    public class PXRedirectRequiredException : PXBaseRedirectException
    {
        public PXRedirectRequiredException(PXGraph graph, string message) : base(message) { Graph = graph; }
        /// <summary>
        /// newWindow is ignored and Mode keeps its default. The real constructor sets the window
        /// mode from this flag.
        /// </summary>
        public PXRedirectRequiredException(PXGraph graph, bool newWindow, string message) : this(graph, message) { }
        public PXGraph Graph { get; }
    }

    public static class PXLocalizer
    {
        /// <summary>
        /// The text comes back unchanged. The real localizer looks up a translation for the current
        /// locale.
        /// </summary>
        public static string Localize(string text) => text;
    }

    public class PXRowSelectedEventArgs { public object Row { get; internal set; } }
    public class PXRowInsertingEventArgs { public object Row { get; internal set; } public bool Cancel { get; set; } }
    public class PXFieldUpdatedEventArgs { public object Row { get; internal set; } }
    public class PXFieldDefaultingEventArgs { public object Row { get; internal set; } public object NewValue { get; set; } }
    public class PXFieldSelectingEventArgs { public object Row { get; internal set; } public object ReturnValue { get; set; } }

    /// <summary>The business date and other session values; the graph holds one row with today's date.</summary>
    public class AccessInfo : IBqlTable
    {
        public virtual DateTime? BusinessDate { get; set; }
        public abstract class businessDate : BQL.BqlDateTime.Field<businessDate> { }
    }

    #region Attributes
    public abstract class PXEventSubscriberAttribute : Attribute
    {
        public bool IsKey { get; set; }
    }
    public class PXBoolAttribute : PXEventSubscriberAttribute { }
    public class PXDBBoolAttribute : PXBoolAttribute { }
    public class PXIntAttribute : PXEventSubscriberAttribute { }
    public class PXDBIntAttribute : PXIntAttribute { }
    public class PXDateAttribute : PXEventSubscriberAttribute { }
    public class PXStringAttribute : PXEventSubscriberAttribute
    {
        public PXStringAttribute() { }
        public PXStringAttribute(int length) { }
        public bool IsUnicode { get; set; }
        public bool IsFixed { get; set; }
        public string InputMask { get; set; }
    }
    public class PXDecimalAttribute : PXEventSubscriberAttribute
    {
        public PXDecimalAttribute() { }
        public PXDecimalAttribute(int precision) { Precision = precision; }
        public int? Precision { get; }
    }
    public class PXDBDecimalAttribute : PXDecimalAttribute
    {
        public PXDBDecimalAttribute() { }
        public PXDBDecimalAttribute(int precision) : base(precision) { }
    }

    /// <summary>A default: a constant, a TypeCode with its text, or a field read from its cache's current row.</summary>
    public class PXDefaultAttribute : Attribute
    {
        public PXDefaultAttribute() { }
        public PXDefaultAttribute(object constant) { Constant = constant; }
        /// <summary>
        /// This constructor is protected here and takes only a field read from its cache's current
        /// row. In the real class it is public and also accepts a Search query.
        /// </summary>
        protected PXDefaultAttribute(Type sourceField) { SourceField = sourceField; }
        public PXDefaultAttribute(TypeCode converter, string constant)
        {
            Constant = Convert.ChangeType(constant, converter, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// PersistingCheck is never read, so saving stores rows whose defaulted fields are still
        /// null. The real PXDefault refuses to save them unless the check is Nothing.
        /// </summary>
        public PXPersistingCheck PersistingCheck { get; set; }
        internal object Constant { get; }
        internal Type SourceField { get; }
    }
    public class PXUnboundDefaultAttribute : PXDefaultAttribute
    {
        public PXUnboundDefaultAttribute() { }
        public PXUnboundDefaultAttribute(object constant) : base(constant) { }
        public PXUnboundDefaultAttribute(Type sourceField) : base(sourceField) { }
        public PXUnboundDefaultAttribute(TypeCode converter, string constant) : base(converter, constant) { }
    }

    public class PXUIFieldAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public PXUIVisibility Visibility { get; set; }
        public PXCacheRights MapEnableRights { get; set; }
        public PXCacheRights MapViewRights { get; set; }

        /// <summary>
        /// The state belongs to the one row passed in. A null row does not reach every row as it
        /// does in the real class, and the attribute's own Enabled value is never consulted.
        /// </summary>
        public static void SetEnabled<TField>(PXCache cache, object row, bool isEnabled) where TField : IBqlField
            => cache.FieldState(row, typeof(TField)).Enabled = isEnabled;
        public static bool GetEnabled<TField>(PXCache cache, object row) where TField : IBqlField
            => cache.FieldState(row, typeof(TField)).Enabled;
        public static string GetError<TField>(PXCache cache, object row) where TField : IBqlField
            => cache.FieldState(row, typeof(TField)).Error;
    }

    public class PXSelectorAttribute : Attribute
    {
        /// <summary>
        /// The selector does nothing here: a value is never checked against its query, while the
        /// real selector rejects a value it cannot find.
        /// </summary>
        public PXSelectorAttribute(Type type, params Type[] fieldList) { }
        public Type DescriptionField { get; set; }
        public bool CacheGlobal { get; set; }
        public bool DirtyRead { get; set; }
        public bool Filterable { get; set; }
    }
    public class PXDimensionSelectorAttribute : Attribute
    {
        public PXDimensionSelectorAttribute(string dimension, Type type, Type substituteKey) { }
        public Type DescriptionField { get; set; }
        public bool CacheGlobal { get; set; }
    }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PXRestrictorAttribute : Attribute
    {
        /// <summary>
        /// The restriction is ignored, so no value is refused with its message as the real
        /// restrictor would.
        /// </summary>
        public PXRestrictorAttribute(Type where, string message, params Type[] pars) { }
    }
    public class PXFormulaAttribute : Attribute
    {
        public PXFormulaAttribute(Type formula) { Formula = formula; }
        internal Type Formula { get; }
    }
    public class PXVirtualAttribute : Attribute { }
    public class PXVirtualDACAttribute : Attribute { }
    public class PXFilterableAttribute : Attribute { }
    public class PXCacheNameAttribute : Attribute
    {
        public PXCacheNameAttribute(string name) { }
    }
    public class PXButtonAttribute : Attribute
    {
        public bool CommitChanges { get; set; }
        public PXSpecialButtonType OnClosingPopup { get; set; }
    }
    #endregion

    #region BQL markers, evaluated by BqlCommand
    public sealed class Where<TOperand, TComparison> { }
    public sealed class Where<TOperand, TComparison, TNext> { }
    public sealed class Where2<TWhere, TNext> { }
    public sealed class And<TWhere> { }
    public sealed class And<TOperand, TComparison> { }
    public sealed class And<TOperand, TComparison, TNext> { }
    public sealed class And2<TWhere, TNext> { }
    public sealed class Or<TWhere> { }
    public sealed class Or<TOperand, TComparison> { }
    public sealed class Or<TOperand, TComparison, TNext> { }
    public sealed class Or2<TWhere, TNext> { }
    public sealed class Not<TWhere> { }
    public sealed class FeatureInstalled<TFeature> { }
    public sealed class On<TOperand, TComparison> { }
    public sealed class On<TOperand, TComparison, TNext> { }
    public sealed class Equal<TOperand> { }
    public sealed class NotEqual<TOperand> { }
    public sealed class GreaterEqual<TOperand> { }
    public sealed class LessEqual<TOperand> { }
    public sealed class IsNull { }
    public sealed class Current<TField> { }
    public sealed class Required<TField> { }
    public sealed class True : BQL.BqlBool.Constant<True> { public True() : base(true) { } }
    public sealed class InnerJoin<TTable, TOn> { }
    public sealed class InnerJoin<TTable, TOn, TNext> { }
    public sealed class LeftJoin<TTable, TOn> { }
    public sealed class LeftJoin<TTable, TOn, TNext> { }
    public sealed class Aggregate<TFunctions> { }
    public sealed class GroupBy<TField> { }
    public sealed class GroupBy<TField, TNext> { }
    public sealed class Sum<TField> { }
    public sealed class Sum<TField, TNext> { }
    public sealed class Max<TField> { }
    public sealed class OrderBy<TSort> { }
    public sealed class Desc<TField> { }
    public sealed class Search<TField> { }
    public sealed class Search2<TField, TJoin> { }
    public sealed class Search2<TField, TJoin, TWhere> { }
    public sealed class Sub<TOperand1, TOperand2> { }
    public sealed class Mult<TOperand1, TOperand2> { }
    public sealed class Div<TOperand1, TOperand2> { }
    public sealed class Switch<TCase, TDefault> { }
    public sealed class Case<TWhere, TValue> { }
    #endregion
}
