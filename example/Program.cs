/*
 * Describes two tables as name and type-code pairs, turns each into a DataTable in one shared
 * DataSet, links them through the child list and prints every column and relation. Each table is
 * created and added to the DataSet before relations are built from the root, the same order the
 * tests use.
 */
using System;
using System.Data;
using DataModal;

// Builds a master table and a detail table from metadata, links them and prints the schema.
var dataSet = new DataSet();
// Type code 3 gives a Boolean column defaulting to false; 0, 1 and 2 give String columns
// defaulting to an empty string.
var master = new MetaTable("Main1", dataSet, ("Code", "0"), ("Title", "1"), ("Approved", "3"));
var detail = new MetaTable("Child1", dataSet, ("Item", "2"), ("Shipped", "3"));
master.ChildMetaList.Add(detail);

foreach (var table in new[] { master, detail })
{
    table.CreateDataTable();
    dataSet.Tables.Add(table.DtTable);
}
// One call on the root links the whole child tree, joining parent roleB_id to child roleA_id.
master.CreateDataRelations();

foreach (DataTable table in dataSet.Tables)
{
    Console.WriteLine($"Table {table.TableName}");
    foreach (DataColumn column in table.Columns)
        Console.WriteLine($"  {column.ColumnName} {column.DataType.Name} default '{column.DefaultValue}'");
}
foreach (DataRelation relation in dataSet.Relations)
    Console.WriteLine($"Relation {relation.RelationName}: {relation.ParentTable.TableName}.{relation.ParentColumns[0].ColumnName} -> {relation.ChildTable.TableName}.{relation.ChildColumns[0].ColumnName}");

/// <summary>
/// Supplies only the attribute list and child list; table and relation building come from the base
/// class.
/// </summary>
class MetaTable : BritezaDataMetaTable
{
    readonly BritezaDataMetaAttrs<BritezaDataMetaAttr> attrs = new BritezaDataMetaAttrs<BritezaDataMetaAttr>();
    readonly MetaTables children = new MetaTables();

    public MetaTable(String tableName, DataSet dataSet, params (String DisplayName, String Type)[] attributes) : base(tableName)
    {
        ProcessDataSet = dataSet;
        foreach (var (displayName, type) in attributes)
            attrs.Add(new BritezaDataMetaAttr { AttrName = displayName, AttrDisplayName = displayName, AttrType = type });
    }
    public override BritezaDataMetaAttrs<BritezaDataMetaAttr> DataMetaAttrs => attrs;
    public override BritezaDataMetaTables<BritezaDataMetaTable> ChildMetaList => children;
}

class MetaTables : BritezaDataMetaTables<BritezaDataMetaTable> { }
