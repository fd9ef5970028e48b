// Stand-in for an Entity Framework 4 store provider for SQLite: no package that can be had here
// is an EF4 (System.Data.Entity) provider for SQLite. This file turns EF's store command trees
// into SQLite SQL.
//
// The scheme: every relational input is rendered as a subselect "(SELECT ...) AS "var"" named by
// its binding variable, and every subselect names its columns by the path of the value in the
// element type ("Name", or "Extent1.Name" for a row of rows such as a join's). A property chain
// var.a.b is then always the column "var"."a.b". Every constant is sent as a parameter.
using System;
using System.Collections.Generic;
using System.Data.Common.CommandTrees;
using System.Data.Common.CommandTrees.ExpressionBuilder;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace Stubs.Sqlite
{
    internal sealed class SqliteSqlGenerator
    {
        internal sealed class Result
        {
            public string Text;
            public List<SqliteParameter> Parameters;
            /// <summary>The CLR type EF expects for each result column, by ordinal (null: as read).</summary>
            public Type[] ColumnTypes;
        }

        private const string ScalarColumn = "_";
        private readonly List<SqliteParameter> parameters = new List<SqliteParameter>();
        private readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
        private int constantCount, aliasCount;

        public static Result Generate(DbCommandTree tree)
        {
            var g = new SqliteSqlGenerator();
            var result = new Result { Parameters = g.parameters, ColumnTypes = new Type[0] };
            if (tree is DbQueryCommandTree)
            {
                var q = (DbQueryCommandTree)tree;
                foreach (var p in q.Parameters)
                    g.parameters.Add(SqliteProviderServices.CreateParameter(p.Key, p.Value, null));
                result.Text = g.Select(q.Query);
                result.ColumnTypes = ColumnTypes(ElementType(q.Query.ResultType));
            }
            else if (tree is DbInsertCommandTree)
            {
                var t = (DbInsertCommandTree)tree;
                var table = g.Target(t.Target);
                var sb = new StringBuilder("INSERT INTO ").Append(table);
                if (t.SetClauses.Count == 0) sb.Append(" DEFAULT VALUES");
                else
                {
                    var sets = t.SetClauses.Cast<DbSetClause>().ToList();
                    sb.Append(" (").Append(string.Join(", ", sets.Select(s => Q(((DbPropertyExpression)s.Property).Property.Name))))
                      .Append(") VALUES (").Append(string.Join(", ", sets.Select(s => g.Expr(s.Value)))).Append(")");
                }
                if (t.Returning != null)
                {
                    // The row read back is found by last_insert_rowid(), so Returning only finds a
                    // row in a table with a rowid, namely the last row inserted on this
                    // connection.
                    sb.Append(";\nSELECT ").Append(g.Columns(t.Returning)).Append(" FROM ").Append(table)
                      .Append(" WHERE rowid = last_insert_rowid()");
                    result.ColumnTypes = ColumnTypes(t.Returning.ResultType);
                }
                result.Text = sb.ToString();
            }
            else if (tree is DbUpdateCommandTree)
            {
                var t = (DbUpdateCommandTree)tree;
                var table = g.Target(t.Target);
                var sets = t.SetClauses.Cast<DbSetClause>().ToList();
                var sb = new StringBuilder("UPDATE ").Append(table).Append(" SET ");
                if (sets.Count == 0)
                {
                    // Nothing to set (EF only checks the row is there): touch the first key column.
                    var key = Q(((DbScanExpression)t.Target.Expression).Target.ElementType.KeyMembers[0].Name);
                    sb.Append(key).Append(" = ").Append(key);
                }
                else
                    sb.Append(string.Join(", ", sets.Select(s => Q(((DbPropertyExpression)s.Property).Property.Name) + " = " + g.Expr(s.Value))));
                var where = t.Predicate == null ? "" : " WHERE " + g.Expr(t.Predicate);
                sb.Append(where);
                if (t.Returning != null)
                {
                    sb.Append(";\nSELECT ").Append(g.Columns(t.Returning)).Append(" FROM ").Append(table).Append(where);
                    result.ColumnTypes = ColumnTypes(t.Returning.ResultType);
                }
                result.Text = sb.ToString();
            }
            else if (tree is DbDeleteCommandTree)
            {
                var t = (DbDeleteCommandTree)tree;
                var table = g.Target(t.Target);
                result.Text = "DELETE FROM " + table + (t.Predicate == null ? "" : " WHERE " + g.Expr(t.Predicate));
            }
            else
                throw new NotSupportedException("Stubs.Sqlite: command tree " + tree.GetType().Name + " is not supported.");
            return result;
        }

        // ---- names, types and paths ----

        private static string Q(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        private static string Join(string prefix, string name) { return prefix == null ? name : prefix + "." + name; }

        private static string ColumnName(string path) { return path ?? ScalarColumn; }

        private static TypeUsage ElementType(TypeUsage collection)
        {
            var ct = collection.EdmType as CollectionType;
            return ct != null ? ct.TypeUsage : collection;
        }

        private static IList<EdmProperty> Members(TypeUsage type)
        {
            var st = type.EdmType as StructuralType;
            return st == null ? null : st.Members.OfType<EdmProperty>().ToList();
        }

        /// <summary>The scalar leaves of a type, by path, in column order.</summary>
        private static void Leaves(TypeUsage type, string prefix, List<KeyValuePair<string, TypeUsage>> into)
        {
            var members = Members(type);
            if (members == null) { into.Add(new KeyValuePair<string, TypeUsage>(prefix, type)); return; }
            foreach (var m in members) Leaves(m.TypeUsage, Join(prefix, m.Name), into);
        }

        private static List<KeyValuePair<string, TypeUsage>> Leaves(TypeUsage type)
        {
            var list = new List<KeyValuePair<string, TypeUsage>>();
            Leaves(type, null, list);
            return list;
        }

        private static Type[] ColumnTypes(TypeUsage rowType)
        {
            return Leaves(rowType).Select(l =>
            {
                var pt = l.Value.EdmType as PrimitiveType;
                return pt == null ? null : pt.ClrEquivalentType;
            }).ToArray();
        }

        private string Alias(string variable)
        {
            string a;
            return aliases.TryGetValue(variable, out a) ? a : variable;
        }

        private string NewAlias() { return "_t" + (aliasCount++).ToString(CultureInfo.InvariantCulture); }

        /// <summary>The column for the value at path in the rows of variable.</summary>
        private string Resolve(string variable, string path)
        {
            return Q(Alias(variable)) + "." + Q(ColumnName(path));
        }

        /// <summary>var.a.b as (var, "a.b"); false if e is not such a chain.</summary>
        private static bool TryPath(DbExpression e, out string variable, out string path)
        {
            if (e.ExpressionKind == DbExpressionKind.VariableReference)
            {
                variable = ((DbVariableReferenceExpression)e).VariableName;
                path = null;
                return true;
            }
            if (e.ExpressionKind == DbExpressionKind.Property)
            {
                var p = (DbPropertyExpression)e;
                if (TryPath(p.Instance, out variable, out path))
                {
                    path = Join(path, p.Property.Name);
                    return true;
                }
            }
            variable = path = null;
            return false;
        }

        /// <summary>"col AS name" for every leaf of the rows of variable.</summary>
        private string AllColumns(string variable, TypeUsage elementType)
        {
            return string.Join(", ", Leaves(elementType).Select(l => Resolve(variable, l.Key) + " AS " + Q(ColumnName(l.Key))));
        }

        /// <summary>The columns of a join's row: each member is one input variable.</summary>
        private string JoinColumns(IEnumerable<DbExpressionBinding> inputs)
        {
            var cols = new List<string>();
            foreach (var b in inputs)
                foreach (var l in Leaves(b.VariableType))
                    cols.Add(Resolve(b.VariableName, l.Key) + " AS " + Q(Join(b.VariableName, l.Key)));
            return string.Join(", ", cols);
        }

        /// <summary>The select list for a projection (a row constructor or any value).</summary>
        private string Columns(DbExpression e)
        {
            var cols = new List<string>();
            Columns(e, null, cols);
            return string.Join(", ", cols);
        }

        private void Columns(DbExpression e, string prefix, List<string> cols)
        {
            var members = Members(e.ResultType);
            if (members != null && e.ExpressionKind == DbExpressionKind.NewInstance)
            {
                var args = ((DbNewInstanceExpression)e).Arguments;
                for (int i = 0; i < members.Count; i++) Columns(args[i], Join(prefix, members[i].Name), cols);
            }
            else if (members != null)
            {
                string v, path;
                if (!TryPath(e, out v, out path))
                    throw new NotSupportedException("Stubs.Sqlite: a row-typed " + e.ExpressionKind + " in a projection is not supported.");
                foreach (var l in Leaves(e.ResultType))
                    cols.Add(Resolve(v, Join(path, l.Key)) + " AS " + Q(ColumnName(Join(prefix, l.Key))));
            }
            else
                cols.Add(Expr(e) + " AS " + Q(ColumnName(prefix)));
        }

        // ---- relational expressions ----

        private static string TableName(EntitySetBase set)
        {
            MetadataProperty mp;
            if (set.MetadataProperties.TryGetValue("Table", false, out mp) && mp.Value is string && (string)mp.Value != "")
                return (string)mp.Value;
            return set.Name;
        }

        private static string Table(EntitySetBase set)
        {
            MetadataProperty mp;
            if (set.MetadataProperties.TryGetValue("DefiningQuery", false, out mp) && mp.Value is string && (string)mp.Value != "")
                return "(" + mp.Value + ")";
            return Q(TableName(set));
        }

        /// <summary>The table of a modification; the target variable then names the table itself.</summary>
        private string Target(DbExpressionBinding target)
        {
            var name = TableName(((DbScanExpression)target.Expression).Target);
            // The target variable maps to the bare table name, so predicates and set values
            // resolve to "Table"."column" with no alias.
            aliases[target.VariableName] = name;
            return Q(name);
        }

        private string From(DbExpressionBinding b) { return From(b.Expression, b.VariableName); }

        private string From(DbExpression input, string variable)
        {
            var alias = Q(Alias(variable));
            if (input.ExpressionKind == DbExpressionKind.Scan)
                return Table(((DbScanExpression)input).Target) + " AS " + alias;
            return "(" + Select(input) + ") AS " + alias;
        }

        private string OrderBy(IList<DbSortClause> keys)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k =>
                Expr(k.Expression) + (string.IsNullOrEmpty(k.Collation) ? "" : " COLLATE " + k.Collation) + (k.Ascending ? " ASC" : " DESC")));
        }

        /// <summary>
        /// Sort, Skip and Limit over Sort/Skip become "FROM input ORDER BY .. LIMIT .. OFFSET ..", so a
        /// projection over them keeps its order without a subselect in between.
        /// </summary>
        private bool TryOrdered(DbExpression e, out string from, out string variable, out TypeUsage elementType, out string tail)
        {
            from = tail = variable = null;
            elementType = null;
            DbExpression limit = null;
            if (e.ExpressionKind == DbExpressionKind.Limit)
            {
                limit = ((DbLimitExpression)e).Limit;
                e = ((DbLimitExpression)e).Argument;
            }
            if (e.ExpressionKind == DbExpressionKind.Sort)
            {
                var s = (DbSortExpression)e;
                from = From(s.Input);
                variable = s.Input.VariableName;
                elementType = s.Input.VariableType;
                tail = OrderBy(s.SortOrder) + (limit == null ? "" : " LIMIT " + Expr(limit));
                return true;
            }
            if (e.ExpressionKind == DbExpressionKind.Skip)
            {
                var s = (DbSkipExpression)e;
                from = From(s.Input);
                variable = s.Input.VariableName;
                elementType = s.Input.VariableType;
                // A Skip with no Limit gets LIMIT -1, which SQLite takes as no limit, because
                // OFFSET is only allowed after a LIMIT.
                tail = OrderBy(s.SortOrder) + " LIMIT " + (limit == null ? "-1" : Expr(limit)) + " OFFSET " + Expr(s.Count);
                return true;
            }
            return false;
        }

        /// <summary>A SELECT statement for a relational (collection-typed) expression.</summary>
        private string Select(DbExpression e)
        {
            string from, variable, tail;
            TypeUsage elementType;
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    {
                        var alias = NewAlias();
                        return "SELECT " + AllColumns(alias, ElementType(e.ResultType)) + " FROM " + From(e, alias);
                    }
                case DbExpressionKind.Filter:
                    {
                        var f = (DbFilterExpression)e;
                        return "SELECT " + AllColumns(f.Input.VariableName, f.Input.VariableType) + " FROM " + From(f.Input) + " WHERE " + Expr(f.Predicate);
                    }
                case DbExpressionKind.Project:
                    {
                        var p = (DbProjectExpression)e;
                        if (TryOrdered(p.Input.Expression, out from, out variable, out elementType, out tail))
                        {
                            // The projection's variable borrows the sorted input's alias, because
                            // the SELECT reads straight from that input rather than from a
                            // subselect named for the projection.
                            aliases[p.Input.VariableName] = Alias(variable);
                            return "SELECT " + Columns(p.Projection) + " FROM " + from + tail;
                        }
                        return "SELECT " + Columns(p.Projection) + " FROM " + From(p.Input);
                    }
                case DbExpressionKind.Sort:
                case DbExpressionKind.Skip:
                case DbExpressionKind.Limit:
                    {
                        if (TryOrdered(e, out from, out variable, out elementType, out tail))
                            return "SELECT " + AllColumns(variable, elementType) + " FROM " + from + tail;
                        // This is reached only by a Limit over something other than Sort or Skip,
                        // since TryOrdered accepts every Sort and Skip. Its rows then keep no set
                        // order.
                        var l = (DbLimitExpression)e;
                        var alias = NewAlias();
                        return "SELECT " + AllColumns(alias, ElementType(e.ResultType)) + " FROM " + From(l.Argument, alias) + " LIMIT " + Expr(l.Limit);
                    }
                case DbExpressionKind.Distinct:
                    {
                        var alias = NewAlias();
                        return "SELECT DISTINCT " + AllColumns(alias, ElementType(e.ResultType)) + " FROM " + From(((DbDistinctExpression)e).Argument, alias);
                    }
                case DbExpressionKind.UnionAll:
                case DbExpressionKind.Except:
                case DbExpressionKind.Intersect:
                    {
                        var b = (DbBinaryExpression)e;
                        var op = e.ExpressionKind == DbExpressionKind.UnionAll ? " UNION ALL " : e.ExpressionKind == DbExpressionKind.Except ? " EXCEPT " : " INTERSECT ";
                        return SetSide(b.Left, e.ResultType) + op + SetSide(b.Right, e.ResultType);
                    }
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                    {
                        var j = (DbJoinExpression)e;
                        var op = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                        return "SELECT " + JoinColumns(new[] { j.Left, j.Right }) + " FROM " + From(j.Left) + op + From(j.Right) + " ON " + Expr(j.JoinCondition);
                    }
                case DbExpressionKind.CrossJoin:
                    {
                        var j = (DbCrossJoinExpression)e;
                        return "SELECT " + JoinColumns(j.Inputs) + " FROM " + string.Join(" CROSS JOIN ", j.Inputs.Select(From));
                    }
                case DbExpressionKind.GroupBy:
                    {
                        var g = (DbGroupByExpression)e;
                        // The group variable borrows the input's alias, so aggregates over the
                        // group resolve against the input's columns.
                        aliases[g.Input.GroupVariableName] = Alias(g.Input.VariableName);
                        var names = Members(ElementType(e.ResultType));
                        var cols = new List<string>();
                        for (int i = 0; i < g.Keys.Count; i++) cols.Add(Expr(g.Keys[i]) + " AS " + Q(names[i].Name));
                        for (int i = 0; i < g.Aggregates.Count; i++) cols.Add(Aggregate(g.Aggregates[i]) + " AS " + Q(names[g.Keys.Count + i].Name));
                        return "SELECT " + string.Join(", ", cols) + " FROM " + From(g.Input.Expression, g.Input.VariableName)
                            + (g.Keys.Count == 0 ? "" : " GROUP BY " + string.Join(", ", g.Keys.Select(Expr)));
                    }
                case DbExpressionKind.NewInstance:
                    {
                        // A collection constructor: one SELECT without FROM per element.
                        var n = (DbNewInstanceExpression)e;
                        if (n.Arguments.Count == 0)
                            return "SELECT " + string.Join(", ", Leaves(ElementType(e.ResultType)).Select(l => "NULL AS " + Q(ColumnName(l.Key)))) + " WHERE 0";
                        return string.Join(" UNION ALL ", n.Arguments.Select(a => "SELECT " + Columns(a)));
                    }
                default:
                    throw new NotSupportedException("Stubs.Sqlite: relational expression " + e.ExpressionKind + " is not supported.");
            }
        }

        /// <summary>One side of UNION ALL/EXCEPT/INTERSECT, its columns renamed to the result's.</summary>
        private string SetSide(DbExpression side, TypeUsage resultType)
        {
            var alias = NewAlias();
            var mine = Leaves(ElementType(side.ResultType));
            var theirs = Leaves(ElementType(resultType));
            var cols = mine.Select((l, i) => Q(alias) + "." + Q(ColumnName(l.Key)) + " AS " + Q(ColumnName(theirs[i].Key)));
            return "SELECT " + string.Join(", ", cols) + " FROM (" + Select(side) + ") AS " + Q(alias);
        }

        private string Aggregate(DbAggregate a)
        {
            var fa = a as DbFunctionAggregate;
            if (fa == null) throw new NotSupportedException("Stubs.Sqlite: aggregate " + a.GetType().Name + " is not supported.");
            string name;
            switch (fa.Function.Name)
            {
                case "Count": case "BigCount": name = "COUNT"; break;
                case "Sum": name = "SUM"; break;
                case "Max": name = "MAX"; break;
                case "Min": name = "MIN"; break;
                case "Avg": name = "AVG"; break;
                default: throw new NotSupportedException("Stubs.Sqlite: aggregate " + fa.Function.Name + " is not supported.");
            }
            var arg = fa.Arguments[0];
            // COUNT over a constant becomes COUNT(*), which counts every row, nulls included. Any
            // other argument counts only non-null values.
            if (name == "COUNT" && !fa.Distinct && arg.ExpressionKind == DbExpressionKind.Constant) return "COUNT(*)";
            return name + "(" + (fa.Distinct ? "DISTINCT " : "") + Expr(arg) + ")";
        }

        // ---- scalar expressions ----

        private string Expr(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    {
                        var c = (DbConstantExpression)e;
                        // Each constant becomes a new parameter, @sqlite_c0, @sqlite_c1 and so on,
                        // in the order Expr meets them, so no value is written into the SQL text.
                        var name = "sqlite_c" + (constantCount++).ToString(CultureInfo.InvariantCulture);
                        parameters.Add(SqliteProviderServices.CreateParameter(name, c.ResultType, c.Value));
                        return "@" + name;
                    }
                case DbExpressionKind.Null:
                    return "NULL";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                    {
                        string v, path;
                        if (TryPath(e, out v, out path)) return Resolve(v, path);
                        return PropertyOf((DbPropertyExpression)e);
                    }
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Not: return "(NOT " + Expr(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull: return "(" + Expr(((DbIsNullExpression)e).Argument) + " IS NULL)";
                case DbExpressionKind.IsEmpty: return "(NOT EXISTS (" + Select(((DbIsEmptyExpression)e).Argument) + "))";
                case DbExpressionKind.Element: return "(" + Select(((DbElementExpression)e).Argument) + ")";
                case DbExpressionKind.Like:
                    {
                        var l = (DbLikeExpression)e;
                        return "(" + Expr(l.Argument) + " LIKE " + Expr(l.Pattern)
                            + (l.Escape.ExpressionKind == DbExpressionKind.Null ? "" : " ESCAPE " + Expr(l.Escape)) + ")";
                    }
                case DbExpressionKind.Case:
                    {
                        var c = (DbCaseExpression)e;
                        var sb = new StringBuilder("(CASE");
                        for (int i = 0; i < c.When.Count; i++)
                            sb.Append(" WHEN ").Append(Expr(c.When[i])).Append(" THEN ").Append(Expr(c.Then[i]));
                        return sb.Append(" ELSE ").Append(Expr(c.Else)).Append(" END)").ToString();
                    }
                case DbExpressionKind.Cast:
                    {
                        var c = (DbCastExpression)e;
                        var pt = c.ResultType.EdmType as PrimitiveType;
                        var kind = pt == null ? PrimitiveTypeKind.String : pt.PrimitiveTypeKind;
                        if (kind == PrimitiveTypeKind.Int16 || kind == PrimitiveTypeKind.Int32 || kind == PrimitiveTypeKind.Int64 || kind == PrimitiveTypeKind.Byte)
                            return "CAST(" + Expr(c.Argument) + " AS INTEGER)";
                        if (kind == PrimitiveTypeKind.Double || kind == PrimitiveTypeKind.Single)
                            return "CAST(" + Expr(c.Argument) + " AS REAL)";
                        // A cast to any other type, String and DateTime among them, is dropped.
                        // The argument passes unconverted and keeps its SQLite storage class.
                        return Expr(c.Argument);
                    }
                case DbExpressionKind.Plus: return Arithmetic(e, " + ");
                case DbExpressionKind.Minus: return Arithmetic(e, " - ");
                case DbExpressionKind.Multiply: return Arithmetic(e, " * ");
                case DbExpressionKind.Divide: return Arithmetic(e, " / ");
                case DbExpressionKind.Modulo: return Arithmetic(e, " % ");
                case DbExpressionKind.UnaryMinus: return "(-" + Expr(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Function: return Function((DbFunctionExpression)e);
                default:
                    // Any other kind with a collection result is tried as a subquery, and Select
                    // throws for kinds it does not know.
                    if (e.ResultType.EdmType is CollectionType) return "(" + Select(e) + ")";
                    throw new NotSupportedException("Stubs.Sqlite: expression " + e.ExpressionKind + " is not supported.");
            }
        }

        private string Binary(DbExpression e, string op)
        {
            var b = (DbBinaryExpression)e;
            return "(" + Expr(b.Left) + op + Expr(b.Right) + ")";
        }

        private string Arithmetic(DbExpression e, string op)
        {
            return "(" + string.Join(op, ((DbArithmeticExpression)e).Arguments.Select(Expr)) + ")";
        }

        /// <summary>A property of something other than a variable: a row constructor or Element(...).</summary>
        private string PropertyOf(DbPropertyExpression p)
        {
            var names = new List<string>();
            DbExpression e = p;
            while (e.ExpressionKind == DbExpressionKind.Property)
            {
                names.Insert(0, ((DbPropertyExpression)e).Property.Name);
                e = ((DbPropertyExpression)e).Instance;
            }
            if (e.ExpressionKind == DbExpressionKind.NewInstance)
            {
                var n = (DbNewInstanceExpression)e;
                var members = Members(n.ResultType);
                var i = members.IndexOf(members.First(m => m.Name == names[0]));
                DbExpression arg = n.Arguments[i];
                foreach (var name in names.Skip(1)) arg = DbExpressionBuilder.Property(arg, name);
                return Expr(arg);
            }
            if (e.ExpressionKind == DbExpressionKind.Element)
            {
                var alias = NewAlias();
                return "(SELECT " + Q(alias) + "." + Q(string.Join(".", names)) + " FROM (" + Select(((DbElementExpression)e).Argument) + ") AS " + Q(alias) + ")";
            }
            throw new NotSupportedException("Stubs.Sqlite: a property of " + e.ExpressionKind + " is not supported.");
        }

        private string Function(DbFunctionExpression f)
        {
            // Collection arguments get no text here; only the aggregate case below uses them.
            var a = f.Arguments.Select(x => x.ResultType.EdmType is CollectionType ? null : Expr(x)).ToList();
            if (f.Function.NamespaceName != "Edm")
            {
                // A store function from the SSDL: called by its store name.
                MetadataProperty mp;
                // A store function is called, unquoted, by its StoreFunctionNameAttribute when
                // that is a string, and otherwise by its own name.
                var name = f.Function.MetadataProperties.TryGetValue("StoreFunctionNameAttribute", false, out mp) && mp.Value is string
                    ? (string)mp.Value : f.Function.Name;
                return name + "(" + string.Join(", ", a) + ")";
            }
            switch (f.Function.Name)
            {
                // ef_lower and ef_upper exist only on connections opened after
                // SqliteProviderFactory's static constructor has registered them.
                case "ToLower": return "ef_lower(" + a[0] + ")";
                case "ToUpper": return "ef_upper(" + a[0] + ")";
                case "Trim": return "trim(" + a[0] + ")";
                case "LTrim": return "ltrim(" + a[0] + ")";
                case "RTrim": return "rtrim(" + a[0] + ")";
                case "Length": return "length(" + a[0] + ")";
                case "Concat": return "(" + string.Join(" || ", a) + ")";
                // instr takes the searched text first, the reverse of Edm.IndexOf, which names the
                // text sought first. The result is 1-based, and 0 when the text is absent.
                case "IndexOf": return "instr(" + a[1] + ", " + a[0] + ")";
                case "Contains": return "(instr(" + a[0] + ", " + a[1] + ") > 0)";
                // StartsWith and EndsWith compare substrings instead of using LIKE, so %, _ and ~
                // in the argument need no escaping. The = uses the column's collation, which is
                // BINARY unless the column declares another.
                case "StartsWith": return "(substr(" + a[0] + ", 1, length(" + a[1] + ")) = " + a[1] + ")";
                case "EndsWith": return "(substr(" + a[0] + ", -length(" + a[1] + ")) = " + a[1] + ")";
                case "Substring": return "substr(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Left": return "substr(" + a[0] + ", 1, " + a[1] + ")";
                case "Right": return "substr(" + a[0] + ", -(" + a[1] + "))";
                case "Replace": return "replace(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Abs": return "abs(" + a[0] + ")";
                case "Round": return "round(" + string.Join(", ", a) + ")";
                // strftime gives NULL for a value it cannot read as a date, so the part is then
                // NULL too.
                case "Year": return DatePart("%Y", a[0]);
                case "Month": return DatePart("%m", a[0]);
                case "Day": return DatePart("%d", a[0]);
                case "Hour": return DatePart("%H", a[0]);
                case "Minute": return DatePart("%M", a[0]);
                case "Second": return DatePart("%S", a[0]);
                // These return text with milliseconds, which SqliteEfDataReader turns into a
                // DateTime when the column expects one.
                case "CurrentDateTime": return "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')";
                case "CurrentUtcDateTime": return "strftime('%Y-%m-%d %H:%M:%f', 'now')";
                case "Count": case "BigCount": case "Sum": case "Max": case "Min": case "Avg":
                    {
                        var name = f.Function.Name == "BigCount" ? "COUNT" : f.Function.Name.ToUpperInvariant();
                        var arg = f.Arguments[0];
                        if (!(arg.ResultType.EdmType is CollectionType)) return name + "(" + a[0] + ")";
                        // An aggregate over a subquery: aggregate its one column.
                        var alias = NewAlias();
                        // An aggregate over a subquery aggregates the subquery's first leaf
                        // column.
                        return "(SELECT " + name + "(" + Q(alias) + "." + Q(ColumnName(Leaves(ElementType(arg.ResultType))[0].Key))
                            + ") FROM (" + Select(arg) + ") AS " + Q(alias) + ")";
                    }
                default: throw new NotSupportedException("Stubs.Sqlite: function Edm." + f.Function.Name + " is not supported.");
            }
        }

        private static string DatePart(string format, string arg)
        {
            return "CAST(strftime('" + format + "', " + arg + ") AS INTEGER)";
        }
    }
}
