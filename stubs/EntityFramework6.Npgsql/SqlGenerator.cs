// Stand-in written for this project for the EF6 PostgreSQL provider package (EntityFramework6.Npgsql),
// which is not served here. Turns EF6 store command trees (query, insert, update, delete) into PostgreSQL.
//
// How it works: every expression compiles to a Value, which is either a SQL fragment or a record of named
// Values (rows and entities, which SQL has no direct form for). Every relational expression compiles to a
// Select under construction; an operator is folded into the Select it applies to when SQL allows it
// (a filter on a scan adds a WHERE, a projection over a sort keeps the ORDER BY, ...), otherwise that
// Select becomes a subquery in the FROM clause of a new one. Aliases are unique in the whole command, so
// folded FROM clauses never clash.

using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Npgsql
{
    internal sealed class SqlGenerator
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>A SQL fragment, or a record of named values.</summary>
        private sealed class Value
        {
            public string Sql;
            public List<KeyValuePair<string, Value>> Fields;

            public bool IsRecord => Fields != null;

            public static Value Leaf(string sql) => new Value { Sql = sql };

            public static Value Record(IEnumerable<string> names, IEnumerable<Value> values) =>
                new Value { Fields = names.Zip(values, (n, v) => new KeyValuePair<string, Value>(n, v)).ToList() };

            public Value Field(string name)
            {
                foreach (var field in Fields)
                    if (field.Key == name)
                        return field.Value;
                throw new InvalidOperationException("No field " + name + " in the record.");
            }

            public IEnumerable<string> Leaves() => IsRecord ? Fields.SelectMany(f => f.Value.Leaves()) : new[] { Sql };
        }

        /// <summary>A SELECT statement under construction.</summary>
        private sealed class Select
        {
            public string From;                     // FROM clause, null for a SELECT without one
            public bool FromIsJoin;                 // FROM is a join, to be parenthesised when nested
            public Value Element;                   // the current row, in terms of the FROM aliases
            public List<string> Columns;            // select list, once projected
            public Value Shape;                     // the projected row, whose leaves are column names
            public bool Distinct;
            public List<string> Where = new List<string>();
            public List<string> GroupBy;
            public List<string> OrderBy;
            public string Limit, Offset;
            public bool WithTies;

            public bool IsProjected => Columns != null;
            public bool CanFilter => !IsProjected && Limit == null && Offset == null;
            public bool IsPlainFrom => From != null && !IsProjected && Where.Count == 0 && OrderBy == null && Limit == null && Offset == null;
        }

        private readonly List<KeyValuePair<string, Value>> scope = new List<KeyValuePair<string, Value>>();
        private readonly List<NpgsqlParameter> dmlParameters;
        private int aliasCount;

        private SqlGenerator(List<NpgsqlParameter> dmlParameters)
        {
            this.dmlParameters = dmlParameters;
        }

        /// <summary>
        /// SQL for a command tree. For insert, update and delete trees the constants become parameters,
        /// added to <paramref name="parameters"/>.
        /// </summary>
        public static string Generate(DbCommandTree tree, List<NpgsqlParameter> parameters)
        {
            switch (tree)
            {
                case DbQueryCommandTree query: return new SqlGenerator(null).Query(query);
                case DbInsertCommandTree insert: return new SqlGenerator(parameters).Insert(insert);
                case DbUpdateCommandTree update: return new SqlGenerator(parameters).Update(update);
                case DbDeleteCommandTree delete: return new SqlGenerator(parameters).Delete(delete);
                default: throw new NotSupportedException("The PostgreSQL provider does not support " + tree.GetType().Name + ".");
            }
        }

        public static string QuoteIdentifier(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        public static string TableName(EntitySetBase set)
        {
            if (!string.IsNullOrEmpty(set.DefiningQuery))
                return "(" + set.DefiningQuery + ")";
            string table = QuoteIdentifier(set.Table ?? set.Name);
            return string.IsNullOrEmpty(set.Schema) ? table : QuoteIdentifier(set.Schema) + "." + table;
        }

        // ---------------------------------------------------------------- commands

        private string Query(DbQueryCommandTree tree)
        {
            Select select = tree.Query.ResultType.EdmType is CollectionType
                ? Relation(tree.Query)
                : new Select { Element = Scalar(tree.Query) };
            return ToSql(select);
        }

        private string Insert(DbInsertCommandTree tree)
        {
            var sql = new StringBuilder("INSERT INTO ");
            sql.Append(DmlTarget(tree.Target, out Value row));
            Push(tree.Target.VariableName, row);
            if (tree.SetClauses.Count == 0)
                sql.Append(" DEFAULT VALUES");
            else
            {
                var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
                sql.Append(" (").Append(string.Join(", ", clauses.Select(c => QuoteIdentifier(((DbPropertyExpression)c.Property).Property.Name))))
                   .Append(") VALUES (").Append(string.Join(", ", clauses.Select(c => Scalar(c.Value).Sql))).Append(')');
            }
            AppendReturning(sql, tree.Returning);
            return sql.ToString();
        }

        private string Update(DbUpdateCommandTree tree)
        {
            var sql = new StringBuilder("UPDATE ");
            sql.Append(DmlTarget(tree.Target, out Value row));
            Push(tree.Target.VariableName, row);
            var clauses = tree.SetClauses.Cast<DbSetClause>()
                .Select(c => QuoteIdentifier(((DbPropertyExpression)c.Property).Property.Name) + " = " + Scalar(c.Value).Sql)
                .ToList();
            if (clauses.Count == 0)
            {
                // Nothing to change in this table (the change is in another table of the entity), but EF
                // still needs the row count of the concurrency check: touch the key, which changes nothing.
                string key = QuoteIdentifier(((EntitySetBase)((DbScanExpression)tree.Target.Expression).Target).ElementType.KeyMembers[0].Name);
                clauses.Add(key + " = " + key);
            }
            sql.Append(" SET ").Append(string.Join(", ", clauses));
            sql.Append(" WHERE ").Append(Scalar(tree.Predicate).Sql);
            AppendReturning(sql, tree.Returning);
            return sql.ToString();
        }

        private string Delete(DbDeleteCommandTree tree)
        {
            var sql = new StringBuilder("DELETE FROM ");
            sql.Append(DmlTarget(tree.Target, out Value row));
            Push(tree.Target.VariableName, row);
            sql.Append(" WHERE ").Append(Scalar(tree.Predicate).Sql);
            return sql.ToString();
        }

        /// <summary>The target table; its row is its columns, unqualified.</summary>
        private static string DmlTarget(DbExpressionBinding target, out Value row)
        {
            var set = (EntitySetBase)((DbScanExpression)target.Expression).Target;
            row = Value.Record(set.ElementType.Members.Select(m => m.Name), set.ElementType.Members.Select(m => Value.Leaf(QuoteIdentifier(m.Name))));
            return TableName(set);
        }

        /// <summary>RETURNING gives EF the store-generated values, and one row per row changed.</summary>
        private void AppendReturning(StringBuilder sql, DbExpression returning)
        {
            if (returning == null)
                return;
            var columns = new List<string>();
            Flatten(Scalar(returning), "C", columns, new HashSet<string>());
            sql.Append(" RETURNING ").Append(string.Join(", ", columns));
        }

        // ---------------------------------------------------------------- relational expressions

        private Select Relation(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    {
                        var set = ((DbScanExpression)e).Target;
                        string alias = NewAlias("E");
                        var members = set.ElementType.Members;
                        return new Select
                        {
                            From = TableName(set) + " AS " + QuoteIdentifier(alias),
                            Element = Value.Record(members.Select(m => m.Name), members.Select(m => Value.Leaf(QuoteIdentifier(alias) + "." + QuoteIdentifier(m.Name)))),
                        };
                    }
                case DbExpressionKind.Filter:
                    {
                        var filter = (DbFilterExpression)e;
                        var select = Relation(filter.Input.Expression);
                        if (!select.CanFilter)
                            select = Wrap(select);
                        select.Where.Add(Bound(filter.Input.VariableName, select.Element, () => Scalar(filter.Predicate)).Sql);
                        return select;
                    }
                case DbExpressionKind.Project:
                    {
                        var project = (DbProjectExpression)e;
                        var select = Relation(project.Input.Expression);
                        if (select.IsProjected)
                            select = Wrap(select);
                        Project(select, Bound(project.Input.VariableName, select.Element, () => Scalar(project.Projection)));
                        return select;
                    }
                case DbExpressionKind.Sort:
                    {
                        var sort = (DbSortExpression)e;
                        return Sorted(sort.Input, sort.SortOrder);
                    }
                case DbExpressionKind.Skip:
                    {
                        var skip = (DbSkipExpression)e;
                        var select = Sorted(skip.Input, skip.SortOrder);
                        select.Offset = Scalar(skip.Count).Sql;
                        return select;
                    }
                case DbExpressionKind.Limit:
                    {
                        var limit = (DbLimitExpression)e;
                        var select = Relation(limit.Argument);
                        if (select.Limit != null)
                            select = Wrap(select);
                        select.Limit = Scalar(limit.Limit).Sql;
                        select.WithTies = limit.WithTies;
                        return select;
                    }
                case DbExpressionKind.Distinct:
                    {
                        var select = Relation(((DbDistinctExpression)e).Argument);
                        if (select.Limit != null || select.Offset != null)
                            select = Wrap(select);
                        select.OrderBy = null; // a distinct set has no order, and SQL forbids ordering it on other columns
                        if (!select.IsProjected)
                            Project(select, select.Element);
                        select.Distinct = true;
                        return select;
                    }
                case DbExpressionKind.GroupBy:
                    return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                case DbExpressionKind.FullOuterJoin:
                    {
                        var join = (DbJoinExpression)e;
                        string left = FromItem(Relation(join.Left.Expression), out Value leftRow);
                        string right = FromItem(Relation(join.Right.Expression), out Value rightRow);
                        Push(join.Left.VariableName, leftRow);
                        Push(join.Right.VariableName, rightRow);
                        string condition = Scalar(join.JoinCondition).Sql;
                        Pop(2);
                        string keyword = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN "
                            : e.ExpressionKind == DbExpressionKind.LeftOuterJoin ? " LEFT OUTER JOIN " : " FULL OUTER JOIN ";
                        return new Select
                        {
                            From = left + keyword + right + " ON " + condition,
                            FromIsJoin = true,
                            Element = Value.Record(RowNames(e), new[] { leftRow, rightRow }),
                        };
                    }
                case DbExpressionKind.CrossJoin:
                    {
                        var rows = new List<Value>();
                        var items = new List<string>();
                        foreach (var input in ((DbCrossJoinExpression)e).Inputs)
                        {
                            items.Add(FromItem(Relation(input.Expression), out Value row));
                            rows.Add(row);
                        }
                        return new Select { From = string.Join(" CROSS JOIN ", items), FromIsJoin = true, Element = Value.Record(RowNames(e), rows) };
                    }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                    {
                        var apply = (DbApplyExpression)e;
                        string left = FromItem(Relation(apply.Input.Expression), out Value leftRow);
                        Push(apply.Input.VariableName, leftRow);
                        var applied = Relation(apply.Apply.Expression);
                        Pop(1);
                        string right;
                        Value rightRow;
                        if (applied.IsPlainFrom && !applied.FromIsJoin)
                            // a bare table cannot refer to the left side; a subquery (a UNION of includes) can
                            right = (applied.From.StartsWith("(") ? "LATERAL " : "") + FromItem(applied, out rightRow);
                        else
                        {
                            var wrapped = Wrap(applied);
                            right = "LATERAL " + wrapped.From;
                            rightRow = wrapped.Element;
                        }
                        string from = e.ExpressionKind == DbExpressionKind.CrossApply
                            ? left + " CROSS JOIN " + right
                            : left + " LEFT OUTER JOIN " + right + " ON TRUE";
                        return new Select { From = from, FromIsJoin = true, Element = Value.Record(RowNames(e), new[] { leftRow, rightRow }) };
                    }
                case DbExpressionKind.UnionAll:
                    return SetOperation((DbBinaryExpression)e, "UNION ALL");
                case DbExpressionKind.Intersect:
                    return SetOperation((DbBinaryExpression)e, "INTERSECT");
                case DbExpressionKind.Except:
                    return SetOperation((DbBinaryExpression)e, "EXCEPT");
                case DbExpressionKind.NewInstance:
                    {
                        // A literal collection; EF uses { 1 } as a one-row table.
                        var arguments = ((DbNewInstanceExpression)e).Arguments;
                        if (arguments.Count == 1)
                            return Wrap(new Select { Element = Scalar(arguments[0]) }); // wrapped, so the row is made of column references
                        if (arguments.Count == 0)
                        {
                            var empty = new Select { Element = NullValue(ElementType(e)) };
                            empty.Where.Add("FALSE");
                            return empty;
                        }
                        var parts = arguments.Select(a =>
                        {
                            var part = new Select { Element = Scalar(a) };
                            Project(part, part.Element);
                            return part;
                        }).ToList();
                        string alias = NewAlias("U");
                        return new Select
                        {
                            From = "(" + string.Join(" UNION ALL ", parts.Select(ToSql)) + ") AS " + QuoteIdentifier(alias),
                            Element = Qualify(parts[0].Shape, alias),
                        };
                    }
                default:
                    throw new NotSupportedException("The PostgreSQL provider does not support the relational expression " + e.ExpressionKind + ".");
            }
        }

        /// <summary>The input, ordered by the given keys (a new ORDER BY replaces an earlier one).</summary>
        private Select Sorted(DbExpressionBinding input, IList<DbSortClause> keys)
        {
            var select = Relation(input.Expression);
            if (select.IsProjected || select.Limit != null || select.Offset != null)
                select = Wrap(select);
            Push(input.VariableName, select.Element);
            // A constant key orders nothing, and PostgreSQL would read an integer constant as a column position.
            select.OrderBy = keys.Where(k => !IsConstant(k.Expression)).Select(k =>
            {
                string key = Scalar(k.Expression).Sql;
                if (!string.IsNullOrEmpty(k.Collation))
                    key += " COLLATE " + QuoteIdentifier(k.Collation);
                return key + (k.Ascending ? " ASC" : " DESC");
            }).ToList();
            Pop(1);
            return select;
        }

        private static bool IsConstant(DbExpression e) =>
            e.ExpressionKind == DbExpressionKind.Constant || e.ExpressionKind == DbExpressionKind.Null || e.ExpressionKind == DbExpressionKind.ParameterReference;

        private Select GroupBy(DbGroupByExpression e)
        {
            var select = Relation(e.Input.Expression);
            if (select.IsProjected || select.Limit != null || select.Offset != null)
                select = Wrap(select);
            select.OrderBy = null;
            Push(e.Input.VariableName, select.Element);
            Push(e.Input.GroupVariableName, select.Element);
            var keys = e.Keys.Select(Scalar).ToList();
            var aggregates = e.Aggregates.Select(Aggregate).ToList();
            Pop(2);

            Project(select, Value.Record(RowNames(e), keys.Concat(aggregates)));
            // Group by position: the keys are the first columns, and a position also works for constant keys.
            int keyColumns = keys.Sum(k => k.Leaves().Count());
            select.GroupBy = Enumerable.Range(1, keyColumns).Select(i => i.ToString(Invariant)).ToList();
            return select;
        }

        private Value Aggregate(DbAggregate aggregate)
        {
            var functionAggregate = aggregate as DbFunctionAggregate
                ?? throw new NotSupportedException("The PostgreSQL provider does not support " + aggregate.GetType().Name + ".");
            var argument = Scalar(functionAggregate.Arguments[0]);
            string distinct = functionAggregate.Distinct ? "DISTINCT " : "";
            string name;
            switch (functionAggregate.Function.Name)
            {
                case "Count":
                case "BigCount":
                    name = "count";
                    if (argument.IsRecord)
                        return Value.Leaf(Cast("count(" + (functionAggregate.Distinct ? "DISTINCT (" + string.Join(", ", argument.Leaves()) + ")" : "*") + ")", aggregate.ResultType));
                    break;
                case "Sum": name = "sum"; break;
                case "Min": name = "min"; break;
                case "Max": name = "max"; break;
                case "Avg": name = "avg"; break;
                case "StDev": name = "stddev_samp"; break;
                case "StDevP": name = "stddev_pop"; break;
                case "Var": name = "var_samp"; break;
                case "VarP": name = "var_pop"; break;
                default:
                    if (functionAggregate.Function.NamespaceName == "Edm")
                        throw new NotSupportedException("The PostgreSQL provider does not support the aggregate " + functionAggregate.Function.Name + ".");
                    name = functionAggregate.Function.Name;
                    break;
            }
            // PostgreSQL widens count, sum and avg (count gives int8, sum(int4) gives int8, ...): cast back to
            // the type EF materializes.
            return Value.Leaf(Cast(name + "(" + distinct + argument.Sql + ")", aggregate.ResultType));
        }

        private Select SetOperation(DbBinaryExpression e, string op)
        {
            var left = Relation(e.Left);
            if (!left.IsProjected)
                Project(left, left.Element);
            var right = Relation(e.Right);
            if (!right.IsProjected)
                Project(right, right.Element);
            string alias = NewAlias("U");
            return new Select
            {
                From = "((" + ToSql(left) + ") " + op + " (" + ToSql(right) + ")) AS " + QuoteIdentifier(alias),
                Element = Qualify(left.Shape, alias),
            };
        }

        /// <summary>The select as an item of a FROM clause: its own FROM when nothing else is set, else a subquery.</summary>
        private string FromItem(Select select, out Value row)
        {
            if (select.IsPlainFrom)
            {
                row = select.Element;
                return select.FromIsJoin ? "(" + select.From + ")" : select.From;
            }
            var wrapped = Wrap(select);
            row = wrapped.Element;
            return wrapped.From;
        }

        /// <summary>Makes the select a subquery of a new one.</summary>
        private Select Wrap(Select select)
        {
            string sql = ToSql(select);
            string alias = NewAlias("S");
            return new Select { From = "(" + sql + ") AS " + QuoteIdentifier(alias), Element = Qualify(select.Shape, alias) };
        }

        /// <summary>Sets the select list from a row, flattening records into columns.</summary>
        private static void Project(Select select, Value row)
        {
            select.Columns = new List<string>();
            select.Shape = Flatten(row, "C", select.Columns, new HashSet<string>());
            select.Element = null;
        }

        private static Value Flatten(Value value, string name, List<string> columns, HashSet<string> used)
        {
            if (value.IsRecord)
                return Value.Record(value.Fields.Select(f => f.Key), value.Fields.Select(f => Flatten(f.Value, f.Key, columns, used)).ToList());
            string column = name.Length > 50 ? name.Substring(0, 50) : name;
            for (int i = 1; !used.Add(column); i++)
                column = (name.Length > 50 ? name.Substring(0, 50) : name) + i.ToString(Invariant);
            columns.Add(value.Sql + " AS " + QuoteIdentifier(column));
            return Value.Leaf(column);
        }

        private static Value Qualify(Value shape, string alias)
        {
            if (shape.IsRecord)
                return Value.Record(shape.Fields.Select(f => f.Key), shape.Fields.Select(f => Qualify(f.Value, alias)).ToList());
            return Value.Leaf(QuoteIdentifier(alias) + "." + QuoteIdentifier(shape.Sql));
        }

        private static Value MapLeaves(Value shape, Func<string, string> leaf)
        {
            if (shape.IsRecord)
                return Value.Record(shape.Fields.Select(f => f.Key), shape.Fields.Select(f => MapLeaves(f.Value, leaf)).ToList());
            return Value.Leaf(leaf(shape.Sql));
        }

        private static string ToSql(Select select)
        {
            if (!select.IsProjected)
                Project(select, select.Element);
            var sql = new StringBuilder("SELECT ");
            if (select.Distinct)
                sql.Append("DISTINCT ");
            sql.Append(string.Join(", ", select.Columns));
            if (select.From != null)
                sql.Append(" FROM ").Append(select.From);
            if (select.Where.Count > 0)
                sql.Append(" WHERE ").Append(string.Join(" AND ", select.Where));
            if (select.GroupBy != null && select.GroupBy.Count > 0)
                sql.Append(" GROUP BY ").Append(string.Join(", ", select.GroupBy));
            if (select.OrderBy != null && select.OrderBy.Count > 0)
                sql.Append(" ORDER BY ").Append(string.Join(", ", select.OrderBy));
            if (select.WithTies)
            {
                if (select.Offset != null)
                    sql.Append(" OFFSET ").Append(select.Offset).Append(" ROWS");
                sql.Append(" FETCH FIRST ").Append(select.Limit).Append(" ROWS WITH TIES");
            }
            else
            {
                if (select.Limit != null)
                    sql.Append(" LIMIT ").Append(select.Limit);
                if (select.Offset != null)
                    sql.Append(" OFFSET ").Append(select.Offset);
            }
            return sql.ToString();
        }

        /// <summary>A subquery for EXISTS: its columns do not matter.</summary>
        private string ExistsSubquery(Select select)
        {
            if (!select.IsProjected)
                Project(select, Value.Leaf("1"));
            return ToSql(select);
        }

        // ---------------------------------------------------------------- scalar expressions

        private Value Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    {
                        var constant = (DbConstantExpression)e;
                        return Value.Leaf(dmlParameters != null ? Parameter(constant.Value, constant.ResultType) : Literal(constant.Value));
                    }
                case DbExpressionKind.Null:
                    return NullValue(e.ResultType);
                case DbExpressionKind.ParameterReference:
                    return Value.Leaf("@" + ((DbParameterReferenceExpression)e).ParameterName);
                case DbExpressionKind.VariableReference:
                    {
                        string name = ((DbVariableReferenceExpression)e).VariableName;
                        for (int i = scope.Count - 1; i >= 0; i--)
                            if (scope[i].Key == name)
                                return scope[i].Value;
                        throw new InvalidOperationException("Unknown variable " + name + ".");
                    }
                case DbExpressionKind.Property:
                    {
                        var property = (DbPropertyExpression)e;
                        var instance = Scalar(property.Instance);
                        if (!instance.IsRecord)
                            throw new NotSupportedException("The PostgreSQL provider cannot read the property " + property.Property.Name + " of a scalar.");
                        return instance.Field(property.Property.Name);
                    }
                case DbExpressionKind.NewInstance:
                    {
                        var instance = (DbNewInstanceExpression)e;
                        if (instance.ResultType.EdmType is CollectionType)
                            throw new NotSupportedException("The PostgreSQL provider does not support a collection as a value.");
                        return Value.Record(RowNames(instance.ResultType.EdmType), instance.Arguments.Select(Scalar).ToList());
                    }
                case DbExpressionKind.Equals: return Binary(e, " = ");
                case DbExpressionKind.NotEquals: return Binary(e, " <> ");
                case DbExpressionKind.LessThan: return Binary(e, " < ");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, " <= ");
                case DbExpressionKind.GreaterThan: return Binary(e, " > ");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, " >= ");
                case DbExpressionKind.And: return Binary(e, " AND ");
                case DbExpressionKind.Or: return Binary(e, " OR ");
                case DbExpressionKind.Plus: return Arithmetic(e, " + ");
                case DbExpressionKind.Minus: return Arithmetic(e, " - ");
                case DbExpressionKind.Multiply: return Arithmetic(e, " * ");
                case DbExpressionKind.Divide: return Arithmetic(e, " / ");
                case DbExpressionKind.Modulo: return Arithmetic(e, " % ");
                case DbExpressionKind.UnaryMinus:
                    return Value.Leaf("(-" + Scalar(((DbArithmeticExpression)e).Arguments[0]).Sql + ")");
                case DbExpressionKind.Not:
                    {
                        var argument = ((DbNotExpression)e).Argument;
                        if (argument.ExpressionKind == DbExpressionKind.IsEmpty)
                            return Value.Leaf("EXISTS (" + ExistsSubquery(Relation(((DbIsEmptyExpression)argument).Argument)) + ")");
                        return Value.Leaf("(NOT " + Scalar(argument).Sql + ")");
                    }
                case DbExpressionKind.IsEmpty:
                    return Value.Leaf("(NOT EXISTS (" + ExistsSubquery(Relation(((DbIsEmptyExpression)e).Argument)) + "))");
                case DbExpressionKind.IsNull:
                    {
                        var argument = Scalar(((DbIsNullExpression)e).Argument);
                        return Value.Leaf("(" + string.Join(" AND ", argument.Leaves().Select(l => l + " IS NULL")) + ")");
                    }
                case DbExpressionKind.Case:
                    {
                        var caseExpression = (DbCaseExpression)e;
                        var sql = new StringBuilder("CASE");
                        for (int i = 0; i < caseExpression.When.Count; i++)
                            sql.Append(" WHEN ").Append(Scalar(caseExpression.When[i]).Sql).Append(" THEN ").Append(ScalarLeaf(caseExpression.Then[i]));
                        sql.Append(" ELSE ").Append(ScalarLeaf(caseExpression.Else)).Append(" END");
                        return Value.Leaf(sql.ToString());
                    }
                case DbExpressionKind.Cast:
                    {
                        var cast = (DbCastExpression)e;
                        string argument = ScalarLeaf(cast.Argument);
                        if (IsInteger(cast.ResultType) && (Kind(cast.Argument.ResultType) == PrimitiveTypeKind.Single
                            || Kind(cast.Argument.ResultType) == PrimitiveTypeKind.Double || Kind(cast.Argument.ResultType) == PrimitiveTypeKind.Decimal))
                            argument = "trunc(" + argument + ")"; // C# truncates, PostgreSQL rounds
                        return Value.Leaf(Cast(argument, cast.ResultType));
                    }
                case DbExpressionKind.Like:
                    {
                        var like = (DbLikeExpression)e;
                        string escape = like.Escape.ExpressionKind == DbExpressionKind.Null ? "''" : ScalarLeaf(like.Escape);
                        return Value.Leaf("(" + ScalarLeaf(like.Argument) + " LIKE " + ScalarLeaf(like.Pattern) + " ESCAPE " + escape + ")");
                    }
                case DbExpressionKind.In:
                    {
                        var inExpression = (DbInExpression)e;
                        if (inExpression.List.Count == 0)
                            return Value.Leaf("FALSE");
                        return Value.Leaf("(" + ScalarLeaf(inExpression.Item) + " IN (" + string.Join(", ", inExpression.List.Select(ScalarLeaf)) + "))");
                    }
                case DbExpressionKind.Element:
                    {
                        var select = Relation(((DbElementExpression)e).Argument);
                        if (!select.IsProjected)
                            Project(select, select.Element);
                        if (!(e.ResultType.EdmType is StructuralType))
                        {
                            if (select.Columns.Count != 1)
                                throw new NotSupportedException("The PostgreSQL provider cannot use a row of several columns as a value.");
                            return Value.Leaf("(" + ToSql(select) + ")");
                        }
                        // A row (an entity, e.g. FirstOrDefault() != null): one scalar subquery per column.
                        string row = ToSql(select), rowAlias = QuoteIdentifier(NewAlias("S"));
                        return MapLeaves(select.Shape, column => "(SELECT " + rowAlias + "." + QuoteIdentifier(column) + " FROM (" + row + ") AS " + rowAlias + ")");
                    }
                case DbExpressionKind.Any:
                case DbExpressionKind.All:
                    {
                        var quantifier = (DbQuantifierExpression)e;
                        var select = Relation(quantifier.Input.Expression);
                        if (!select.CanFilter)
                            select = Wrap(select);
                        string predicate = Bound(quantifier.Input.VariableName, select.Element, () => Scalar(quantifier.Predicate)).Sql;
                        if (e.ExpressionKind == DbExpressionKind.Any)
                        {
                            select.Where.Add(predicate);
                            return Value.Leaf("EXISTS (" + ExistsSubquery(select) + ")");
                        }
                        select.Where.Add("(NOT " + predicate + " OR " + predicate + " IS NULL)");
                        return Value.Leaf("(NOT EXISTS (" + ExistsSubquery(select) + "))");
                    }
                case DbExpressionKind.Function:
                    return Value.Leaf(Function((DbFunctionExpression)e));
                default:
                    throw new NotSupportedException("The PostgreSQL provider does not support the expression " + e.ExpressionKind + ".");
            }
        }

        private string ScalarLeaf(DbExpression e)
        {
            var value = Scalar(e);
            if (value.IsRecord)
                throw new NotSupportedException("The PostgreSQL provider cannot use a row as a single value (" + e.ExpressionKind + ").");
            return value.Sql;
        }

        private Value Binary(DbExpression e, string op)
        {
            var binary = (DbBinaryExpression)e;
            return Value.Leaf("(" + ScalarLeaf(binary.Left) + op + ScalarLeaf(binary.Right) + ")");
        }

        private Value Arithmetic(DbExpression e, string op)
        {
            var arguments = ((DbArithmeticExpression)e).Arguments;
            return Value.Leaf("(" + ScalarLeaf(arguments[0]) + op + ScalarLeaf(arguments[1]) + ")");
        }

        private T Bound<T>(string variable, Value value, Func<T> compile)
        {
            Push(variable, value);
            try { return compile(); }
            finally { Pop(1); }
        }

        private void Push(string variable, Value value) => scope.Add(new KeyValuePair<string, Value>(variable, value));

        private void Pop(int count) => scope.RemoveRange(scope.Count - count, count);

        private string NewAlias(string prefix) => prefix + (++aliasCount).ToString(Invariant);

        // ---------------------------------------------------------------- functions

        private string Function(DbFunctionExpression e)
        {
            var function = e.Function;
            var args = e.Arguments.Select(ScalarLeaf).ToList();
            if (function.NamespaceName == "Edm")
                return CanonicalFunction(function.Name, args, e);

            // A store function (or a user-defined one from the store model).
            string name = function.StoreFunctionNameAttribute ?? function.Name;
            if (function.NiladicFunctionAttribute)
                return name;
            if (!function.BuiltInAttribute)
                name = (string.IsNullOrEmpty(function.Schema) ? "" : QuoteIdentifier(function.Schema) + ".") + QuoteIdentifier(name);
            return name + "(" + string.Join(", ", args) + ")";
        }

        private static string CanonicalFunction(string name, List<string> a, DbFunctionExpression e)
        {
            // Lengths and positions may come as int8 (DbFunctions.Left takes a long); PostgreSQL wants int4.
            for (int i = 1; i < a.Count && (name == "Substring" || name == "Left" || name == "Right"); i++)
                if (Kind(e.Arguments[i].ResultType) == PrimitiveTypeKind.Int64)
                    a[i] = "CAST(" + a[i] + " AS int4)";
            switch (name)
            {
                // strings (positions are 1-based in both EF and PostgreSQL)
                case "Concat": return "(" + a[0] + " || " + a[1] + ")";
                case "Contains": return "(strpos(" + a[0] + ", " + a[1] + ") > 0)";
                case "StartsWith": return "(strpos(" + a[0] + ", " + a[1] + ") = 1)";
                case "EndsWith": return "(right(" + a[0] + ", char_length(" + a[1] + ")) = " + a[1] + ")";
                case "IndexOf": return "strpos(" + a[1] + ", " + a[0] + ")";
                case "Length": return "char_length(" + a[0] + ")";
                case "Substring": return "substr(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "ToLower": return "lower(" + a[0] + ")";
                case "ToUpper": return "upper(" + a[0] + ")";
                case "Trim": return "btrim(" + a[0] + ")";
                case "LTrim": return "ltrim(" + a[0] + ")";
                case "RTrim": return "rtrim(" + a[0] + ")";
                case "Replace": return "replace(" + a[0] + ", " + a[1] + ", " + a[2] + ")";
                case "Left": return "left(" + a[0] + ", " + a[1] + ")";
                case "Right": return "right(" + a[0] + ", " + a[1] + ")";
                case "Reverse": return "reverse(" + a[0] + ")";

                // dates and times
                case "CurrentDateTime": return "LOCALTIMESTAMP";
                case "CurrentUtcDateTime": return "(now() AT TIME ZONE 'UTC')";
                case "CurrentDateTimeOffset": return "CURRENT_TIMESTAMP";
                case "Year": return DatePart("YEAR", a[0]);
                case "Month": return DatePart("MONTH", a[0]);
                case "Day": return DatePart("DAY", a[0]);
                case "Hour": return DatePart("HOUR", a[0]);
                case "Minute": return DatePart("MINUTE", a[0]);
                case "Second": return DatePart("SECOND", a[0]);
                case "Millisecond": return "(" + DatePart("MILLISECONDS", a[0]) + " % 1000)";
                case "DayOfYear": return DatePart("DOY", a[0]);
                case "GetTotalOffsetMinutes": return "CAST(EXTRACT(TIMEZONE FROM " + a[0] + ") / 60 AS int4)";
                case "TruncateTime":
                    return Kind(e.ResultType) == PrimitiveTypeKind.DateTimeOffset
                        ? "date_trunc('day', " + a[0] + ")"
                        : "date_trunc('day', CAST(" + a[0] + " AS timestamp))";
                case "AddYears": return AddInterval(a, "1 year");
                case "AddMonths": return AddInterval(a, "1 month");
                case "AddDays": return AddInterval(a, "1 day");
                case "AddHours": return AddInterval(a, "1 hour");
                case "AddMinutes": return AddInterval(a, "1 minute");
                case "AddSeconds": return AddInterval(a, "1 second");
                case "AddMilliseconds": return AddInterval(a, "1 millisecond");
                case "AddMicroseconds": return AddInterval(a, "1 microsecond");
                case "AddNanoseconds": return "(" + a[0] + " + (" + a[1] + " / 1000) * INTERVAL '1 microsecond')";
                // Differences count the boundaries crossed, as EF's canonical functions define them.
                case "DiffYears": return "(" + DatePart("YEAR", a[1]) + " - " + DatePart("YEAR", a[0]) + ")";
                case "DiffMonths":
                    return "((" + DatePart("YEAR", a[1]) + " - " + DatePart("YEAR", a[0]) + ") * 12 + "
                        + DatePart("MONTH", a[1]) + " - " + DatePart("MONTH", a[0]) + ")";
                case "DiffDays": return DiffTruncated(a, "day", 86400);
                case "DiffHours": return DiffTruncated(a, "hour", 3600);
                case "DiffMinutes": return DiffTruncated(a, "minute", 60);
                case "DiffSeconds": return DiffTruncated(a, "second", 1);
                case "DiffMilliseconds": return DiffTruncated(a, "milliseconds", 0.001m);
                case "DiffMicroseconds": return DiffTruncated(a, "microseconds", 0.000001m);
                case "DiffNanoseconds": return "(" + DiffTruncated(a, "microseconds", 0.000001m) + " * 1000)";
                case "CreateDateTime":
                    return "make_timestamp(" + a[0] + ", " + a[1] + ", " + a[2] + ", " + a[3] + ", " + a[4] + ", " + a[5] + ")";
                case "CreateDateTimeOffset":
                    return "((make_timestamp(" + a[0] + ", " + a[1] + ", " + a[2] + ", " + a[3] + ", " + a[4] + ", " + a[5] + ") - "
                        + a[6] + " * INTERVAL '1 minute') AT TIME ZONE 'UTC')";
                case "CreateTime": return "make_time(" + a[0] + ", " + a[1] + ", " + a[2] + ")";

                // math
                case "Abs": return "abs(" + a[0] + ")";
                case "Ceiling": return "ceiling(" + a[0] + ")";
                case "Floor": return "floor(" + a[0] + ")";
                case "Power": return "power(" + a[0] + ", " + a[1] + ")";
                case "Round":
                case "Truncate":
                    {
                        string function = name == "Round" ? "round" : "trunc";
                        if (a.Count == 1)
                            return function + "(" + a[0] + ")";
                        // round(x, n) and trunc(x, n) exist for numeric only.
                        if (Kind(e.ResultType) == PrimitiveTypeKind.Decimal)
                            return function + "(" + a[0] + ", " + a[1] + ")";
                        return "CAST(" + function + "(CAST(" + a[0] + " AS numeric), " + a[1] + ") AS " + TypeName(e.ResultType) + ")";
                    }

                // bits
                case "BitwiseAnd": return "(" + a[0] + " & " + a[1] + ")";
                case "BitwiseOr": return "(" + a[0] + " | " + a[1] + ")";
                case "BitwiseXor": return "(" + a[0] + " # " + a[1] + ")";
                case "BitwiseNot": return "(~ " + a[0] + ")";

                case "NewGuid": return "gen_random_uuid()";
                default:
                    throw new NotSupportedException("The PostgreSQL provider does not support the canonical function Edm." + name + ".");
            }
        }

        private static string DatePart(string part, string argument) => "CAST(floor(EXTRACT(" + part + " FROM " + argument + ")) AS int4)";

        private static string AddInterval(List<string> a, string unit) => "(" + a[0] + " + " + a[1] + " * INTERVAL '" + unit + "')";

        private static string DiffTruncated(List<string> a, string unit, decimal seconds)
        {
            return "CAST(round(EXTRACT(EPOCH FROM (date_trunc('" + unit + "', " + a[1] + ") - date_trunc('" + unit + "', " + a[0] + "))) / "
                + seconds.ToString(Invariant) + ") AS int4)";
        }

        // ---------------------------------------------------------------- types and literals

        private static PrimitiveTypeKind? Kind(TypeUsage type)
        {
            if (type.EdmType is EnumType enumType)
                return enumType.UnderlyingType.PrimitiveTypeKind;
            return (type.EdmType as PrimitiveType)?.PrimitiveTypeKind;
        }

        private static bool IsInteger(TypeUsage type)
        {
            var kind = Kind(type);
            return kind == PrimitiveTypeKind.Byte || kind == PrimitiveTypeKind.SByte || kind == PrimitiveTypeKind.Int16
                || kind == PrimitiveTypeKind.Int32 || kind == PrimitiveTypeKind.Int64;
        }

        /// <summary>The PostgreSQL type to cast to: the store type itself, or the usual one for an EDM type.</summary>
        private static string TypeName(TypeUsage type)
        {
            if (type.EdmType is PrimitiveType primitive && primitive.NamespaceName == "Npgsql")
                return primitive.Name;
            switch (Kind(type))
            {
                case PrimitiveTypeKind.Boolean: return "bool";
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return "int2";
                case PrimitiveTypeKind.Int32: return "int4";
                case PrimitiveTypeKind.Int64: return "int8";
                case PrimitiveTypeKind.Decimal: return "numeric";
                case PrimitiveTypeKind.Single: return "float4";
                case PrimitiveTypeKind.Double: return "float8";
                case PrimitiveTypeKind.String: return "text";
                case PrimitiveTypeKind.DateTime: return "timestamp";
                case PrimitiveTypeKind.DateTimeOffset: return "timestamptz";
                case PrimitiveTypeKind.Time: return "time";
                case PrimitiveTypeKind.Guid: return "uuid";
                case PrimitiveTypeKind.Binary: return "bytea";
                default: throw new NotSupportedException("The PostgreSQL provider does not support the type " + type.EdmType.FullName + ".");
            }
        }

        private static string Cast(string sql, TypeUsage type) => "CAST(" + sql + " AS " + TypeName(type) + ")";

        /// <summary>A typed NULL, so that PostgreSQL knows its type in unions and subqueries.</summary>
        private static Value NullValue(TypeUsage type)
        {
            if (type.EdmType is StructuralType structural)
                return Value.Record(structural.Members.Select(m => m.Name), structural.Members.Select(m => NullValue(m.TypeUsage)).ToList());
            return Value.Leaf(Cast("NULL", type));
        }

        private static TypeUsage ElementType(DbExpression e) => ((CollectionType)e.ResultType.EdmType).TypeUsage;

        /// <summary>Field names of a row type, or of the rows of a collection.</summary>
        private static IEnumerable<string> RowNames(DbExpression e) => RowNames(ElementType(e).EdmType);

        private static IEnumerable<string> RowNames(EdmType type) => ((StructuralType)type).Members.Select(m => m.Name);

        /// <summary>DML values travel as parameters, typed like the column.</summary>
        private string Parameter(object value, TypeUsage type)
        {
            var parameter = new NpgsqlParameter { ParameterName = "p" + dmlParameters.Count.ToString(Invariant) };
            NpgsqlServices.SetParameterType(parameter, type);
            if (value != null && value.GetType().IsEnum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), Invariant);
            parameter.Value = value ?? DBNull.Value;
            dmlParameters.Add(parameter);
            return "@" + parameter.ParameterName;
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null: return "NULL";
                case bool b: return b ? "TRUE" : "FALSE";
                case byte n: return "CAST(" + n.ToString(Invariant) + " AS int2)";
                case sbyte n: return "CAST(" + n.ToString(Invariant) + " AS int2)";
                case short n: return "CAST(" + n.ToString(Invariant) + " AS int2)";
                case int n: return n < 0 ? "(" + n.ToString(Invariant) + ")" : n.ToString(Invariant);
                case long n: return "CAST(" + n.ToString(Invariant) + " AS int8)";
                case decimal d:
                    {
                        string text = d.ToString(Invariant);
                        if (text.IndexOf('.') < 0)
                            text += ".0"; // a literal with a point is numeric in PostgreSQL
                        return d < 0 ? "(" + text + ")" : text;
                    }
                case double d:
                    return "CAST(" + (double.IsNaN(d) || double.IsInfinity(d) ? "'" + FloatSpecial(d) + "'" : d.ToString("R", Invariant)) + " AS float8)";
                case float f:
                    return "CAST(" + (float.IsNaN(f) || float.IsInfinity(f) ? "'" + FloatSpecial(f) + "'" : f.ToString("R", Invariant)) + " AS float4)";
                case string s: return QuoteString(s);
                case DateTime dt: return "TIMESTAMP '" + dt.ToString("yyyy-MM-dd HH:mm:ss.ffffff", Invariant) + "'";
                case DateTimeOffset dto: return "TIMESTAMPTZ '" + dto.ToString("yyyy-MM-dd HH:mm:ss.ffffffzzz", Invariant) + "'";
                case TimeSpan ts:
                    return ts >= TimeSpan.Zero && ts < TimeSpan.FromDays(1)
                        ? "TIME '" + ts.ToString(@"hh\:mm\:ss\.ffffff", Invariant) + "'"
                        : "INTERVAL '" + (ts.Ticks / 10).ToString(Invariant) + " microseconds'";
                case Guid g: return "CAST('" + g.ToString("D") + "' AS uuid)";
                case byte[] bytes: return "decode('" + string.Concat(bytes.Select(x => x.ToString("x2"))) + "', 'hex')";
                case Enum en: return Literal(Convert.ChangeType(en, Enum.GetUnderlyingType(en.GetType()), Invariant));
                default: throw new NotSupportedException("The PostgreSQL provider does not support constants of type " + value.GetType().Name + ".");
            }
        }

        private static string FloatSpecial(double d) => double.IsNaN(d) ? "NaN" : d > 0 ? "Infinity" : "-Infinity";

        /// <summary>A string literal; backslashes use the E'' form so the result does not depend on standard_conforming_strings.</summary>
        private static string QuoteString(string s)
        {
            string quoted = s.Replace("'", "''");
            return s.IndexOf('\\') >= 0 ? "E'" + quoted.Replace("\\", "\\\\") + "'" : "'" + quoted + "'";
        }
    }
}
