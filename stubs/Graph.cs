// Stand-in for the host ERP framework (PX.Data): an in-memory store, graphs with their extensions,
// caches, events, views and actions, written from the callers in src/. Not the host's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PX.Data
{
    /// <summary>Stored rows, per data class; a graph's save is the only writer, and queries read copies.</summary>
    public static class PXDatabase
    {
        static readonly List<object> rows = new List<object>();

        public static void Clear() => rows.Clear();

        /// <summary>
        /// The store does not check keys, so saving a row twice keeps both copies, where a real
        /// database refuses a duplicate primary key.
        /// </summary>
        internal static void Insert(object row) => rows.Add(DacInfo.Copy(row));

        /// <summary>Rows of a derived class (ARInvoice) are rows of its base class (ARRegister) too.</summary>
        internal static IEnumerable<object> Rows(Type type) => rows.Where(type.IsInstanceOfType);
    }

    public static class PXAccess
    {
        public static bool FeatureInstalled<TFeature>() where TFeature : IBqlField => FeatureInstalled(typeof(TFeature));

        /// <summary>Reads the feature's switch on the stored FeaturesSet row; no row: off.</summary>
        internal static bool FeatureInstalled(Type feature)
        {
            var row = PXDatabase.Rows(feature.DeclaringType).FirstOrDefault();
            return row != null && DacInfo.Value(row, feature) is true;
        }
    }

    public class PXGraph
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Lazy<List<Type>> extensionTypes = new Lazy<List<Type>>(FindExtensions);

        internal readonly List<PXGraphExtension> Extensions = new List<PXGraphExtension>();
        Dictionary<string, List<(object Target, MethodInfo Method)>> handlers;

        public PXGraph()
        {
            Caches = new PXCacheCollection(this);
            Actions = new PXActionCollection(this);
            SetAccessInfo();
            CreateMembers(this);
        }

        public PXCacheCollection Caches { get; }
        public PXActionCollection Actions { get; }

        /// <summary>Creates the graph and attaches every PXGraphExtension of it found in the application's assemblies.</summary>
        public static TGraph CreateInstance<TGraph>() where TGraph : PXGraph, new()
        {
            var graph = new TGraph();
            foreach (var type in extensionTypes.Value)
            {
                var target = type.BaseType;
                while (!target.IsGenericType || target.GetGenericTypeDefinition() != typeof(PXGraphExtension<>))
                    target = target.BaseType;
                // An extension is attached whenever its graph type fits. The real framework also
                // skips an extension whose static IsActive method returns false.
                if (!target.GetGenericArguments()[0].IsAssignableFrom(typeof(TGraph)))
                    continue;
                var extension = (PXGraphExtension)Activator.CreateInstance(type);
                extension.SetBase(graph);
                graph.CreateMembers(extension);
                graph.Extensions.Add(extension);
                graph.handlers = null;
                extension.Initialize();
            }
            return graph;
        }

        public T GetExtension<T>() where T : PXGraphExtension => Extensions.OfType<T>().FirstOrDefault();

        public virtual void Clear()
        {
            foreach (var cache in Caches.All)
                cache.Clear();
            SetAccessInfo();
        }

        void SetAccessInfo() => Caches[typeof(AccessInfo)].Current = new AccessInfo { BusinessDate = DateTime.Today };

        /// <summary>The host loads the customization's assemblies from the application's folder.</summary>
        static List<Type> FindExtensions()
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                try { Assembly.Load(AssemblyName.GetAssemblyName(file)); } catch (Exception) { }
            var stubs = typeof(PXGraph).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && typeof(PXGraphExtension).IsAssignableFrom(t))
                .ToList();
        }

        /// <summary>Creates every view and action field that the graph or extension declares.</summary>
        void CreateMembers(object owner)
        {
            for (var type = owner.GetType(); type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (typeof(PXSelectBase).IsAssignableFrom(field.FieldType))
                    {
                        var view = (PXSelectBase)Activator.CreateInstance(field.FieldType, this);
                        view.Name = field.Name;
                        field.SetValue(owner, view);
                    }
                    else if (typeof(PXAction).IsAssignableFrom(field.FieldType))
                    {
                        var action = (PXAction)Activator.CreateInstance(field.FieldType, this);
                        action.Bind(owner, field.Name);
                        field.SetValue(owner, action);
                    }
                }
        }

        /// <summary>A method of the graph or of one of its extensions with this name, compared without case.</summary>
        internal (object Target, MethodInfo Method) FindMethod(string name)
        {
            foreach (var target in new object[] { this }.Concat(Extensions))
            {
                var method = MethodNamed(target.GetType(), name);
                if (method != null)
                    return (target, method);
            }
            return (null, null);
        }

        internal static MethodInfo MethodNamed(Type type, string name)
            => type.GetMethods(All).FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Raises Dac_Event or Dac_Field_Event on the graph's and its extensions' handlers.</summary>
        internal void Raise(string name, PXCache cache, object args)
        {
            if (handlers == null)
            {
                handlers = new Dictionary<string, List<(object, MethodInfo)>>();
                foreach (var target in new object[] { this }.Concat(Extensions))
                    for (var type = target.GetType(); type != typeof(object); type = type.BaseType)
                        foreach (var m in type.GetMethods(All | BindingFlags.DeclaredOnly))
                        {
                            var ps = m.GetParameters();
                            // Only two-parameter handlers named Dac_Event or Dac_Field_Event are
                            // found. The real framework also calls handlers that take a
                            // base-handler delegate, and the generic Events handlers.
                            if (ps.Length != 2 || ps[0].ParameterType != typeof(PXCache) || !m.Name.Contains('_'))
                                continue;
                            if (!handlers.TryGetValue(m.Name, out var list))
                                handlers[m.Name] = list = new List<(object, MethodInfo)>();
                            if (!list.Any(h => h.Item1 == target))
                                list.Add((target, m));
                        }
            }
            if (handlers.TryGetValue(name, out var found))
                foreach (var (target, method) in found)
                    Invoke(method, target, cache, args);
        }

        internal static object Invoke(MethodInfo method, object target, params object[] args)
            => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal void Persist()
        {
            foreach (var cache in Caches.All)
                cache.Persist();
        }
    }

    public class PXGraph<TGraph> : PXGraph where TGraph : PXGraph, new() { }

    public abstract class PXGraphExtension
    {
        internal abstract void SetBase(PXGraph graph);
        public virtual void Initialize() { }
    }

    public abstract class PXGraphExtension<TGraph> : PXGraphExtension where TGraph : PXGraph
    {
        public TGraph Base { get; private set; }
        internal override void SetBase(PXGraph graph) => Base = (TGraph)graph;
    }

    public sealed class PXCacheCollection
    {
        readonly PXGraph graph;
        readonly Dictionary<Type, PXCache> caches = new Dictionary<Type, PXCache>();
        internal PXCacheCollection(PXGraph graph) { this.graph = graph; }

        public PXCache this[Type itemType] => caches.TryGetValue(itemType, out var cache) ? cache : caches[itemType] = new PXCache(graph, itemType);

        internal IEnumerable<PXCache> All => caches.Values.ToList();
    }

    public sealed class PXActionCollection
    {
        readonly PXGraph graph;
        internal PXActionCollection(PXGraph graph) { this.graph = graph; }

        /// <summary>Stores a copy of every inserted row of every cache.</summary>
        public void PressSave() => graph.Persist();
    }

    public abstract class PXCacheExtension { }
    public abstract class PXCacheExtension<TDac> : PXCacheExtension where TDac : IBqlTable { }

    public static class PXCacheEx
    {
        static readonly ConditionalWeakTable<object, Dictionary<Type, object>> extensions = new ConditionalWeakTable<object, Dictionary<Type, object>>();

        /// <summary>The row's one extension, made on the first call with its defaults and its formulas computed from the row.</summary>
        public static T GetExtension<T>(this IBqlTable row) where T : PXCacheExtension, new()
        {
            // Defaults and formulas are set once, on the first call, with no graph: a default or
            // formula that reads a current row gives null. Later changes to the row never
            // recompute them, unlike real extension fields, which the cache's events keep up to
            // date.
            var all = extensions.GetOrCreateValue(row);
            if (!all.TryGetValue(typeof(T), out var extension))
            {
                all[typeof(T)] = extension = new T();
                var info = DacInfo.Get(typeof(T));
                foreach (var p in info.Props)
                    p.SetValue(extension, DacInfo.Default(p, null));
                foreach (var (p, formula, _) in info.Formulas)
                    p.SetValue(extension, DacInfo.Compute(p, formula, row, null));
            }
            return (T)extension;
        }
    }

    public sealed class PXCache
    {
        readonly List<object> rows = new List<object>();
        readonly Dictionary<object, PXEntryStatus> status = new Dictionary<object, PXEntryStatus>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, object> snapshots = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<(object, string), FieldState> states = new Dictionary<(object, string), FieldState>();
        readonly Type itemType;

        internal PXCache(PXGraph graph, Type itemType)
        {
            Graph = graph;
            this.itemType = itemType;
        }

        public PXGraph Graph { get; }
        public object Current { get; set; }
        public bool IsDirty { get; set; }
        public IEnumerable Inserted => rows.Where(r => status[r] == PXEntryStatus.Inserted).ToList();

        public PXEntryStatus GetStatus(object item) => status.TryGetValue(item, out var s) ? s : PXEntryStatus.Notchanged;

        public object Insert() => Insert(Activator.CreateInstance(itemType));

        /// <summary>
        /// Stores and returns a copy: defaults each null field, lets RowInserting cancel, and refuses a
        /// row whose keys match a cached one.
        /// </summary>
        public object Insert(object item)
        {
            var row = DacInfo.Copy(item);
            var info = DacInfo.Get(row.GetType());
            foreach (var p in info.Props.Where(p => p.GetValue(row) == null))
            {
                var defaulting = new PXFieldDefaultingEventArgs { Row = row, NewValue = DacInfo.Default(p, Graph) };
                Graph.Raise(itemType.Name + "_" + p.Name + "_FieldDefaulting", this, defaulting);
                if (defaulting.NewValue != null)
                    p.SetValue(row, defaulting.NewValue);
            }
            var inserting = new PXRowInsertingEventArgs { Row = row };
            Graph.Raise(itemType.Name + "_RowInserting", this, inserting);
            if (inserting.Cancel || (info.Keys.Length > 0 && rows.Any(r => info.SameKeys(r, row))))
                return null;
            rows.Add(row);
            status[row] = PXEntryStatus.Inserted;
            snapshots[row] = DacInfo.Copy(row);
            Current = row;
            IsDirty = true;
            // RowInserted and FieldVerifying are never raised, while the real Insert raises them.
            // A handler written for those events runs only in the real framework.
            return row;
        }

        /// <summary>
        /// Copies the values into the cached row, raises FieldUpdated for each field changed since the
        /// last insert or update and recomputes the formulas that depend on them.
        /// </summary>
        public object Update(object item)
        {
            var info = DacInfo.Get(item.GetType());
            // Only cached rows are searched. A row that exists only in the store is therefore
            // inserted as new, where the real Update loads it from the database and marks it
            // updated.
            var row = rows.FirstOrDefault(r => info.Keys.Length > 0 ? info.SameKeys(r, item) : r == item);
            if (row == null)
                return Insert(item);
            if (row != item)
                foreach (var p in info.Props)
                    p.SetValue(row, p.GetValue(item));
            var old = snapshots[row];
            var changed = info.Props.Where(p => !Equals(p.GetValue(old), p.GetValue(row))).ToList();
            Current = row;
            // RowUpdating and RowUpdated are not raised, so nothing can cancel the change. The
            // real Update raises both around FieldUpdated.
            foreach (var p in changed)
                Graph.Raise(itemType.Name + "_" + p.Name + "_FieldUpdated", this, new PXFieldUpdatedEventArgs { Row = row });
            foreach (var (p, formula, depends) in info.Formulas)
                if (changed.Any(c => depends.Contains(c.Name)))
                    p.SetValue(row, DacInfo.Compute(p, formula, row, Graph));
            if (status.TryGetValue(row, out var s))
            {
                if (s != PXEntryStatus.Inserted)
                    status[row] = PXEntryStatus.Updated;
                snapshots[row] = DacInfo.Copy(row);
            }
            return row;
        }

        public void Clear()
        {
            rows.Clear();
            status.Clear();
            snapshots.Clear();
            states.Clear();
            Current = null;
            IsDirty = false;
        }

        public void RaiseExceptionHandling<TField>(object row, object newValue, Exception exception) where TField : IBqlField
            => FieldState(row, typeof(TField)).Error = exception?.Message;

        /// <summary>Raises FieldSelecting, ReturnValue starting at the property's value, and returns ReturnValue.</summary>
        public object GetValueExt<TField>(object row) where TField : IBqlField
        {
            var prop = DacInfo.Get(row.GetType()).Prop(typeof(TField).Name);
            var args = new PXFieldSelectingEventArgs { Row = row, ReturnValue = prop.GetValue(row) };
            Graph.Raise(itemType.Name + "_" + prop.Name + "_FieldSelecting", this, args);
            // The raw ReturnValue comes back. The real GetValueExt can return a PXFieldState that
            // wraps the value.
            return args.ReturnValue;
        }

        /// <summary>As the host does when it shows a row.</summary>
        public void RaiseRowSelected(object row) => Graph.Raise(itemType.Name + "_RowSelected", this, new PXRowSelectedEventArgs { Row = row });

        internal FieldState FieldState(object row, Type field)
        {
            var key = (row, field.Name.ToLowerInvariant());
            if (!states.TryGetValue(key, out var state))
                states[key] = state = new FieldState();
            return state;
        }

        internal void Persist()
        {
            // Only inserted rows reach the store. Updated and deleted rows are not written, no
            // RowPersisting or RowPersisted events run, and IsDirty stays true, unlike the real
            // save.
            foreach (var row in Inserted)
            {
                PXDatabase.Insert(row);
                status[row] = PXEntryStatus.Notchanged;
            }
        }
    }

    internal sealed class FieldState
    {
        public bool Enabled = true;
        public string Error;
    }

    public abstract class PXSelectBase
    {
        internal PXGraph Graph;
        internal string Name;
    }

    /// <summary>A view: rows from the graph's or an extension's method named like it, else from its query over the store.</summary>
    public abstract class PXSelectBase<T> : PXSelectBase where T : class, IBqlTable, new()
    {
        readonly BqlCommand command;
        (object Target, MethodInfo Method)? source;

        internal PXSelectBase(PXGraph graph, BqlCommand command)
        {
            Graph = graph;
            this.command = command;
        }

        public PXCache Cache => Graph.Caches[typeof(T)];
        public virtual T Current { get => (T)Cache.Current; set => Cache.Current = value; }

        public PXResultset<T> Select(params object[] arguments)
        {
            var (target, method) = source ??= Graph.FindMethod(Name);
            List<PXResult<T>> results;
            if (method != null)
            {
                var pars = new object[method.GetParameters().Length];
                Array.Copy(arguments, pars, Math.Min(arguments.Length, pars.Length));
                results = ((IEnumerable)PXGraph.Invoke(method, target, pars)).Cast<object>()
                    .Select(o => o as PXResult<T> ?? new PXResult<T>(o)).ToList();
            }
            else
                results = Fetch(arguments);
            foreach (var result in results)
                Cache.RaiseRowSelected(result.Items[0]);
            return new PXResultset<T>(results);
        }

        /// <summary>
        /// Each Select reads fresh copies from the store and leaves out rows inserted or changed in
        /// the cache. The real view merges those cached changes into its results.
        /// </summary>
        internal virtual List<PXResult<T>> Fetch(object[] arguments) => Results(command, command.Select(Graph, arguments));

        public T Insert(T item) => (T)Cache.Insert(item);
        public T Insert() => (T)Cache.Insert();
        public T Update(T item) => (T)Cache.Update(item);

        /// <summary>The rows of the view's query where TField equals value; arguments feed its Required parameters.</summary>
        public PXResultset<T> Search<TField>(object value, params object[] arguments) where TField : IBqlField
            => new PXResultset<T>(Results(command, command.Select(Graph, arguments, typeof(TField), value)));

        /// <summary>Stands for the host's dialog, answered OK; the host shows the panel's view afterwards.</summary>
        public WebDialogResult AskExt() => WebDialogResult.OK;

        internal static PXResultset<T> Run(BqlCommand command, PXGraph graph, object[] arguments, int start = 0, int count = int.MaxValue)
            => new PXResultset<T>(Results(command, command.Select(graph, arguments).Skip(start).Take(count).ToList()));

        static readonly Type[] resultTypes = { typeof(PXResult<>), typeof(PXResult<,>), typeof(PXResult<,,>), typeof(PXResult<,,,>), typeof(PXResult<,,,,>) };

        /// <summary>Each result is a PXResult of all the query's tables, in order.</summary>
        static List<PXResult<T>> Results(BqlCommand command, List<object[]> tuples)
        {
            var type = resultTypes[command.Tables.Length - 1].MakeGenericType(command.Tables);
            return tuples.Select(t => (PXResult<T>)Activator.CreateInstance(type, new object[] { t })).ToList();
        }
    }

    public class PXSelect<T> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), null, null, null, null);
        public PXSelect(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);
    }

    public class PXSelect<T, TWhere> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), null, typeof(TWhere), null, null);
        public PXSelect(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);
    }

    public class PXSelect<T, TWhere, TOrderBy> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), null, typeof(TWhere), null, typeof(TOrderBy));
        public PXSelect(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);
    }

    public class PXSelectJoin<T, TJoin, TWhere> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), typeof(TJoin), typeof(TWhere), null, null);
        public PXSelectJoin(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);
    }

    public class PXSelectJoinGroupBy<T, TJoin, TWhere, TAggregate> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), typeof(TJoin), typeof(TWhere), typeof(TAggregate), null);
        public PXSelectJoinGroupBy(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);
    }

    public class PXSelectGroupBy<T, TWhere, TAggregate> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), null, typeof(TWhere), typeof(TAggregate), null);
        public PXSelectGroupBy(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);
    }

    /// <summary>A one-row view: with no current row a new one is inserted, so its defaults and RowInserting run.</summary>
    public class PXFilter<T> : PXSelectBase<T> where T : class, IBqlTable, new()
    {
        static readonly BqlCommand command = new BqlCommand(typeof(T), null, null, null, null);
        public PXFilter(PXGraph graph) : base(graph, command) { }
        public static PXResultset<T> Select(PXGraph graph, params object[] pars) => Run(command, graph, pars);
        public static PXResultset<T> SelectWindowed(PXGraph graph, int startRow, int totalRows, params object[] pars) => Run(command, graph, pars, startRow, totalRows);

        public override T Current
        {
            get => (T)Cache.Current ?? Insert(new T());
            set => Cache.Current = value;
        }

        internal override List<PXResult<T>> Fetch(object[] arguments) => new List<PXResult<T>> { new PXResult<T>(Current) };
    }

    public class PXResult<T0>
    {
        internal readonly object[] Items;
        public PXResult(params object[] items) { Items = items; }
        public static implicit operator T0(PXResult<T0> result) => result == null ? default : (T0)result.Items[0];
    }
    public class PXResult<T0, T1> : PXResult<T0>
    {
        public PXResult(params object[] items) : base(items) { }
        public static implicit operator T1(PXResult<T0, T1> result) => (T1)result.Items[1];
    }
    public class PXResult<T0, T1, T2> : PXResult<T0, T1>
    {
        public PXResult(params object[] items) : base(items) { }
        public static implicit operator T2(PXResult<T0, T1, T2> result) => (T2)result.Items[2];
    }
    public class PXResult<T0, T1, T2, T3> : PXResult<T0, T1, T2>
    {
        public PXResult(params object[] items) : base(items) { }
        public static implicit operator T3(PXResult<T0, T1, T2, T3> result) => (T3)result.Items[3];
    }
    public class PXResult<T0, T1, T2, T3, T4> : PXResult<T0, T1, T2, T3>
    {
        public PXResult(params object[] items) : base(items) { }
        public static implicit operator T4(PXResult<T0, T1, T2, T3, T4> result) => (T4)result.Items[4];
    }

    /// <summary>Enumerates the results; converts to its first row, null when empty.</summary>
    public class PXResultset<T> : IEnumerable<PXResult<T>> where T : class
    {
        readonly List<PXResult<T>> results;
        internal PXResultset(List<PXResult<T>> results) { this.results = results; }
        public IEnumerator<PXResult<T>> GetEnumerator() => results.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public static implicit operator T(PXResultset<T> resultset) => resultset.results.Count == 0 ? null : (T)resultset.results[0];
    }

    public abstract class PXAction
    {
        internal readonly PXGraph Graph;
        object owner;
        MethodInfo method;
        bool enabled = true;
        readonly List<PXAction> menu = new List<PXAction>();

        internal PXAction(PXGraph graph) { Graph = graph; }

        /// <summary>Binds to the owner's method with the field's name, compared without case.</summary>
        internal void Bind(object owner, string name)
        {
            this.owner = owner;
            method = PXGraph.MethodNamed(owner.GetType(), name);
        }

        internal abstract PXCache Cache { get; }

        public string DisplayName => method?.GetCustomAttribute<PXUIFieldAttribute>()?.DisplayName;

        /// <summary>The actions recorded in this menu, where the host finds them.</summary>
        public IReadOnlyList<PXAction> MenuActions => menu;

        public void SetEnabled(bool enabled) => this.enabled = enabled;
        public void AddMenuAction(PXAction action) => menu.Add(action);

        /// <summary>Raises RowSelected for the current row, then runs the method if the action is enabled.</summary>
        public virtual void Press()
        {
            if (Cache.Current != null)
                Cache.RaiseRowSelected(Cache.Current);
            if (!enabled || method == null)
                return;
            var result = PXGraph.Invoke(method, owner, method.GetParameters().Length == 1 ? new object[] { new PXAdapter(Cache) } : new object[0]);
            if (result is IEnumerable rows)
                foreach (var _ in rows) { }
        }
    }

    public class PXAction<TNode> : PXAction where TNode : class, IBqlTable, new()
    {
        public PXAction(PXGraph graph) : base(graph) { }
        internal override PXCache Cache => Graph.Caches[typeof(TNode)];
    }

    public class PXCancel<TNode> : PXAction<TNode> where TNode : class, IBqlTable, new()
    {
        public PXCancel(PXGraph graph) : base(graph) { }
        /// <summary>
        /// Press only clears the caches and resets the business date. The real Cancel also reloads
        /// the current record by its keys.
        /// </summary>
        public override void Press() => Graph.Clear();
    }

    public class PXAdapter
    {
        readonly PXCache cache;
        internal PXAdapter(PXCache cache) { this.cache = cache; }

        /// <summary>The current row of the action's cache.</summary>
        public IEnumerable Get()
        {
            if (cache.Current != null)
                yield return cache.Current;
        }
    }
}
