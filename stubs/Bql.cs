// Stand-in for the host ERP framework: evaluates the BQL types of src/ (joins, conditions, aggregates,
// ordering, formulas) over the rows of the in-memory store, as a database would. Not the host's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
    /// <summary>Properties, keys, defaults and formulas of a data class, read once from its attributes.</summary>
    internal sealed class DacInfo
    {
        static readonly Dictionary<Type, DacInfo> all = new Dictionary<Type, DacInfo>();
        static readonly Func<object, object> clone = (Func<object, object>)Delegate.CreateDelegate(typeof(Func<object, object>),
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic));

        public readonly PropertyInfo[] Props;
        public readonly PropertyInfo[] Keys;
        public readonly List<(PropertyInfo Prop, Type Formula, HashSet<string> Depends)> Formulas = new List<(PropertyInfo, Type, HashSet<string>)>();

        DacInfo(Type type)
        {
            Props = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite).ToArray();
            Keys = Props.Where(p => p.GetCustomAttribute<PXEventSubscriberAttribute>(true)?.IsKey == true).ToArray();
            foreach (var p in Props)
            {
                var formula = p.GetCustomAttribute<PXFormulaAttribute>(true)?.Formula;
                if (formula != null)
                    Formulas.Add((p, formula, new HashSet<string>(Fields(formula).Select(f => f.Name), StringComparer.OrdinalIgnoreCase)));
            }
        }

        public static DacInfo Get(Type type)
        {
            if (!all.TryGetValue(type, out var info))
                all[type] = info = new DacInfo(type);
            return info;
        }

        public static object Copy(object row) => clone(row);

        public PropertyInfo Prop(string name) => Props.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
            ?? throw new InvalidOperationException(Props.FirstOrDefault()?.DeclaringType?.Name + " has no property " + name);

        /// <summary>A field class is read through the row's property of the same name, compared without case.</summary>
        public static object Value(object row, Type field) => Get(row.GetType()).Prop(field.Name).GetValue(row);

        public bool SameKeys(object a, object b) => Keys.All(k => Equals(k.GetValue(a), k.GetValue(b)));

        /// <summary>The value of the property's PXDefault or PXUnboundDefault: a constant, or a field of its cache's current row.</summary>
        public static object Default(PropertyInfo prop, PXGraph graph)
        {
            var attr = prop.GetCustomAttribute<PXDefaultAttribute>(true);
            if (attr?.SourceField == null || graph == null)
                return attr?.Constant;
            var current = graph.Caches[attr.SourceField.DeclaringType].Current;
            return current == null ? null : Value(current, attr.SourceField);
        }

        /// <summary>Computes a PXFormula for a row, rounded to the property's PXDecimal precision.</summary>
        public static object Compute(PropertyInfo prop, Type formula, object row, PXGraph graph)
        {
            int required = 0;
            var value = Bql.Operand(formula, ref required)(new BqlContext(graph, new[] { row.GetType() }, new[] { row }, null));
            var precision = prop.GetCustomAttribute<PXDecimalAttribute>(true)?.Precision;
            return value is decimal d && precision != null ? Math.Round(d, precision.Value, MidpointRounding.AwayFromZero) : value;
        }

        static IEnumerable<Type> Fields(Type t) => typeof(IBqlField).IsAssignableFrom(t) ? new[] { t }
            : t.IsGenericType ? t.GetGenericArguments().SelectMany(Fields) : Enumerable.Empty<Type>();
    }

    /// <summary>One joined row of a query: the tables in order, the rows joined so far and Select's arguments.</summary>
    internal sealed class BqlContext
    {
        public readonly PXGraph Graph;
        public readonly Type[] Tables;
        public object[] Rows;
        public readonly object[] Args;

        public BqlContext(PXGraph graph, Type[] tables, object[] rows, object[] args)
        {
            Graph = graph; Tables = tables; Rows = rows; Args = args ?? new object[0];
        }

        /// <summary>A field binds to the first table whose class is the field's class or derives from it.</summary>
        public int Bind(Type field)
        {
            var dac = field.DeclaringType;
            for (int i = 0; i < Tables.Length; i++)
                if (Tables[i] == dac || Tables[i].IsSubclassOf(dac))
                    return i;
            throw new InvalidOperationException(field.FullName + " is not in the query");
        }

        public object Field(Type field) => DacInfo.Value(Rows[Bind(field)], field);
    }

    internal static class Bql
    {
        static string Name(Type t) => t.IsGenericType ? t.Name.Substring(0, t.Name.IndexOf('`')) : t.Name;

        /// <summary>
        /// A condition chain groups as SQL does, AND before OR; each nested Where, Where2, And2, Or2,
        /// And&lt;W&gt; and Or&lt;W&gt; is one term in its own parentheses.
        /// </summary>
        public static Func<BqlContext, bool> Condition(Type t, ref int required)
        {
            var terms = new List<(bool Or, Func<BqlContext, bool> Term)>();
            Chain(t, false, terms, ref required);
            return ctx =>
            {
                bool any = false, group = true;
                foreach (var (or, term) in terms)
                {
                    if (or) { any |= group; group = true; }
                    group = group && term(ctx);
                }
                return any || group;
            };
        }

        static void Chain(Type t, bool or, List<(bool, Func<BqlContext, bool>)> terms, ref int required)
        {
            var name = Name(t);
            var a = t.GetGenericArguments();
            if (name.StartsWith("And")) or = false;
            if (name.StartsWith("Or")) or = true;
            switch (name)
            {
                case "Where": case "On": case "And": case "Or":
                    if (a.Length == 1) { terms.Add((or, Condition(a[0], ref required))); return; }
                    terms.Add((or, Compare(a[0], a[1], ref required)));
                    if (a.Length == 3) Chain(a[2], or, terms, ref required);
                    return;
                case "Where2": case "And2": case "Or2":
                    terms.Add((or, Condition(a[0], ref required)));
                    Chain(a[1], or, terms, ref required);
                    return;
                case "Not":
                    var inner = Condition(a[0], ref required);
                    terms.Add((or, ctx => !inner(ctx)));
                    return;
                case "FeatureInstalled":
                    terms.Add((or, ctx => PXAccess.FeatureInstalled(a[0])));
                    return;
            }
            throw new NotSupportedException("BQL condition " + t);
        }

        /// <summary>SQL's rule for null: a comparison with null is false, and only IsNull holds for it.</summary>
        static Func<BqlContext, bool> Compare(Type operand, Type comparison, ref int required)
        {
            var left = Operand(operand, ref required);
            if (comparison == typeof(IsNull))
                return ctx => left(ctx) == null;
            var right = Operand(comparison.GetGenericArguments()[0], ref required);
            Func<int, bool> test;
            // Only Equal, NotEqual, GreaterEqual, LessEqual and IsNull are known here; any other
            // comparison that real BQL offers, such as Greater, Less, IsNotNull or Like, throws
            // NotSupportedException when the query is built.
            switch (Name(comparison))
            {
                case "Equal": test = c => c == 0; break;
                case "NotEqual": test = c => c != 0; break;
                case "GreaterEqual": test = c => c >= 0; break;
                case "LessEqual": test = c => c <= 0; break;
                default: throw new NotSupportedException("BQL comparison " + comparison);
            }
            return ctx =>
            {
                object l = left(ctx), r = right(ctx);
                return l != null && r != null && test(CompareValues(l, r));
            };
        }

        public static int CompareValues(object a, object b)
        {
            if (a is string || b is string) return string.CompareOrdinal(a.ToString(), b.ToString());
            if (a is DateTime da && b is DateTime db) return da.CompareTo(db);
            return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
        }

        /// <summary>A field, a constant, Current&lt;F&gt;, Required&lt;F&gt; or a formula; null in gives null out.</summary>
        public static Func<BqlContext, object> Operand(Type t, ref int required)
        {
            if (typeof(IBqlField).IsAssignableFrom(t))
                return ctx => ctx.Field(t);
            if (typeof(IBqlConstant).IsAssignableFrom(t))
            {
                var value = ((IBqlConstant)Activator.CreateInstance(t)).Value;
                return ctx => value;
            }
            var a = t.GetGenericArguments();
            switch (Name(t))
            {
                // With no current row in the field's cache, this gives null. The real Current<>
                // falls back to the field's default value there, and only Current2<> gives null.
                case "Current":
                    return ctx =>
                    {
                        var current = ctx.Graph?.Caches[a[0].DeclaringType].Current;
                        return current == null ? null : DacInfo.Value(current, a[0]);
                    };
                case "Required":
                    int index = required++;
                    return ctx => index < ctx.Args.Length ? ctx.Args[index] : null;
                // Sub, Mult and Div are the only arithmetic operators here, so a formula that uses
                // Add or any other real BQL operator throws NotSupportedException.
                case "Sub": return Arithmetic(a, (x, y) => x - y, ref required);
                case "Mult": return Arithmetic(a, (x, y) => x * y, ref required);
                case "Div": return Arithmetic(a, (x, y) => x / y, ref required);
                // Only one Case is read: the condition and value of the first Case, then the
                // default. Real Switch also takes further Case types chained inside the first one.
                case "Switch":
                    var c = a[0].GetGenericArguments();
                    var when = Condition(c[0], ref required);
                    var then = Operand(c[1], ref required);
                    var otherwise = Operand(a[1], ref required);
                    return ctx => when(ctx) ? then(ctx) : otherwise(ctx);
            }
            throw new NotSupportedException("BQL operand " + t);
        }

        static Func<BqlContext, object> Arithmetic(Type[] a, Func<decimal, decimal, decimal> op, ref int required)
        {
            var x = Operand(a[0], ref required);
            var y = Operand(a[1], ref required);
            return ctx =>
            {
                object l = x(ctx), r = y(ctx);
                return l == null || r == null ? null : (object)op(Convert.ToDecimal(l), Convert.ToDecimal(r));
            };
        }
    }

    /// <summary>
    /// A query: the main table, then each InnerJoin and LeftJoin joined on its On condition, filtered
    /// by Where, grouped by Aggregate and sorted by OrderBy. Required parameters are numbered in the
    /// order they appear (joins first, then Where).
    /// </summary>
    internal sealed class BqlCommand
    {
        public readonly Type[] Tables;
        readonly List<(bool Left, Func<BqlContext, bool> On)> joins = new List<(bool, Func<BqlContext, bool>)>();
        readonly Func<BqlContext, bool> where;
        readonly List<(string Kind, Type Field)> aggregate = new List<(string, Type)>();
        readonly Type orderBy;

        public BqlCommand(Type main, Type join, Type where, Type aggregate, Type orderBy)
        {
            var tables = new List<Type> { main };
            int required = 0;
            for (var j = join; j != null;)
            {
                var a = j.GetGenericArguments();
                tables.Add(a[0]);
                joins.Add((Name(j) == "LeftJoin", Bql.Condition(a[1], ref required)));
                j = a.Length == 3 ? a[2] : null;
            }
            Tables = tables.ToArray();
            if (where != null) this.where = Bql.Condition(where, ref required);
            for (var f = aggregate?.GetGenericArguments()[0]; f != null;)
            {
                var a = f.GetGenericArguments();
                this.aggregate.Add((Name(f), a[0]));
                f = a.Length == 2 ? a[1] : null;
            }
            this.orderBy = orderBy?.GetGenericArguments()[0];
        }

        static string Name(Type t) => t.Name.Substring(0, t.Name.IndexOf('`'));

        /// <summary>Copies of the joined rows, one array per result; searchField = searchValue narrows further.</summary>
        public List<object[]> Select(PXGraph graph, object[] args, Type searchField = null, object searchValue = null)
        {
            var ctx = new BqlContext(graph, Tables, null, args);
            var tuples = PXDatabase.Rows(Tables[0]).Select(r => new[] { r }).ToList();
            for (int j = 0; j < joins.Count; j++)
            {
                var right = PXDatabase.Rows(Tables[j + 1]).ToList();
                var next = new List<object[]>();
                foreach (var t in tuples)
                {
                    bool matched = false;
                    foreach (var r in right)
                    {
                        ctx.Rows = t.Append(r).ToArray();
                        if (joins[j].On(ctx)) { next.Add(ctx.Rows); matched = true; }
                    }
                    if (!matched && joins[j].Left)
                        next.Add(t.Append(Activator.CreateInstance(Tables[j + 1])).ToArray());
                }
                tuples = next;
            }
            tuples = tuples.Where(t =>
            {
                ctx.Rows = t;
                return (where == null || where(ctx))
                    && (searchField == null || (searchValue != null && ctx.Field(searchField) is object v && Bql.CompareValues(v, searchValue) == 0));
            }).Select(t => t.Select(DacInfo.Copy).ToArray()).ToList();

            if (aggregate.Count > 0)
                tuples = Aggregate(tuples, ctx);
            // The stub always sorts descending on a single field, the argument of the OrderBy's
            // one sort type. The real OrderBy also sorts ascending and takes further sort fields
            // after the first. Nulls compare lowest, so they come last.
            if (orderBy != null)
            {
                var field = orderBy.GetGenericArguments()[0];
                var comparer = Comparer<object>.Create((x, y) => x == null ? (y == null ? 0 : -1) : y == null ? 1 : Bql.CompareValues(x, y));
                tuples = tuples.OrderByDescending(t => { ctx.Rows = t; return ctx.Field(field); }, comparer).ToList();
            }
            return tuples;
        }

        /// <summary>
        /// One result for each distinct value of the GroupBy fields, in the order they first appear: the
        /// group's first row with each Sum and Max field replaced; with no GroupBy, one result over all rows.
        /// </summary>
        List<object[]> Aggregate(List<object[]> tuples, BqlContext ctx)
        {
            var groups = new List<List<object[]>>();
            var index = new Dictionary<string, List<object[]>>();
            foreach (var t in tuples)
            {
                ctx.Rows = t;
                var key = string.Join("\u0001", aggregate.Where(a => a.Kind == "GroupBy").Select(a => ctx.Field(a.Field)?.ToString() ?? "\u0000"));
                if (!index.TryGetValue(key, out var group))
                    groups.Add(index[key] = group = new List<object[]>());
                group.Add(t);
            }
            foreach (var group in groups)
                foreach (var (kind, field) in aggregate.Where(a => a.Kind != "GroupBy"))
                {
                    var values = group.Select(t => { ctx.Rows = t; return ctx.Field(field); }).Where(v => v != null).ToList();
                    object result = values.Count == 0 ? null
                        : kind == "Sum" ? values.Sum(Convert.ToDecimal)
                        : values.Aggregate((x, y) => Bql.CompareValues(x, y) >= 0 ? x : y);
                    ctx.Rows = group[0];
                    var row = group[0][ctx.Bind(field)];
                    DacInfo.Get(row.GetType()).Prop(field.Name).SetValue(row, result);
                }
            return groups.Select(g => g[0]).ToList();
        }
    }
}
