/*
 * Checks, through a minimal concrete subclass, how metadata becomes ADO.NET schema. Seventeen
 * fixed system columns come before the user columns, type codes pick column types and defaults,
 * and OBJ_ID is the primary key. Relations join parent roleB_id to child roleA_id down the whole
 * child tree. Tables must be created and placed in the same DataSet before relations are built,
 * and without a DataSet both methods return 0 and add nothing.
 */
using System;
using System.Data;
using System.Linq;
using DataModal;
using Xunit;

public class BritezaDataMetaTests
{
    // The caller's part: one concrete table class and one list class.
    class MetaTable : BritezaDataMetaTable
    {
        readonly BritezaDataMetaAttrs<BritezaDataMetaAttr> attrs = new BritezaDataMetaAttrs<BritezaDataMetaAttr>();
        readonly MetaTables children = new MetaTables();

        /// <summary>
        /// Both AttrName and AttrDisplayName take the passed name, and the tests expect columns
        /// under exactly that name.
        /// </summary>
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

    /// <summary>
    /// Expected order of the system columns; its length, 17, is what SysAttrCount reports.
    /// </summary>
    static readonly String[] SystemColumns =
    {
        "OBJ_ID", "roleA_id", "roleB_id", "ParentObjID", "EditObjID", "OrderNo", "OrderNoL", "ObjState", "RowHeight",
        "ModalID", "PartID", "ProcessLinkID", "RouteNodeID", "RouteNodeLinkID", "IsUpdateRouteNodeLink", "SourceID", "IsUpdate",
    };

    /// <summary>
    /// Builds the schema and registers it in the table's own DataSet, which must happen for every
    /// table before CreateDataRelations joins them.
    /// </summary>
    static MetaTable Added(MetaTable table)
    {
        table.CreateDataTable();
        table.ProcessDataSet.Tables.Add(table.DtTable);
        return table;
    }

    [Fact]
    public void CreateDataTable_AddsSystemThenUserColumns_AndRowsTakeTheDefaults()
    {
        var table = new MetaTable("Main1", new DataSet(), ("Code", "0"), ("Checked", "3"));

        Assert.Equal(1, table.CreateDataTable());

        var names = table.DtTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName);
        Assert.Equal(SystemColumns.Concat(new[] { "Code", "Checked" }), names);
        DataRow row = table.DtTable.NewRow();
        // OBJ_ID is the primary key, so it is set before the row is added; every other column
        // takes its default.
        row["OBJ_ID"] = 1;
        table.DtTable.Rows.Add(row);
        Assert.Equal(0, row["roleA_id"]);
        Assert.Equal(1, row["ObjState"]);
        Assert.Equal(0, row["IsUpdate"]);
        Assert.Equal("", row["Code"]);
        Assert.Equal(false, row["Checked"]);
    }

    [Fact]
    public void CreateDataRelations_LinksTheWholeTreeFromTheRoot()
    {
        var dataSet = new DataSet();
        var root = Added(new MetaTable("Main1", dataSet));
        var child = Added(new MetaTable("Child1", dataSet));
        var grandChild = Added(new MetaTable("Child2", dataSet));
        root.ChildMetaList.Add(child);
        child.ChildMetaList.Add(grandChild);

        // One call on the root returns 1 and also links grandChild, because child is reached
        // through the root's list.
        Assert.Equal(1, root.CreateDataRelations());

        Assert.Equal(new[] { "Main1_Child1", "Child1_Child2" }, dataSet.Relations.Cast<DataRelation>().Select(r => r.RelationName));
        foreach (DataRelation relation in dataSet.Relations)
        {
            Assert.Equal("roleB_id", relation.ParentColumns.Single().ColumnName);
            Assert.Equal("roleA_id", relation.ChildColumns.Single().ColumnName);
        }
        // Values fill columns in order: OBJ_ID 1, roleA_id 0, roleB_id 5; the child row gets
        // OBJ_ID 2 and roleA_id 5, matching the parent's roleB_id 5.
        DataRow parent = root.DtTable.Rows.Add(1, 0, 5);
        child.DtTable.Rows.Add(2, 5);
        Assert.Equal(2, parent.GetChildRows("Main1_Child1").Single()["OBJ_ID"]);
    }

    [Fact]
    public void CreateDataTable_TypesUserColumnsByAttrType()
    {
        // Every code other than 3, including 9 and the empty string, falls back to a String
        // column.
        var table = new MetaTable("Main1", new DataSet(), ("T0", "0"), ("T1", "1"), ("T2", "2"), ("T3", "3"), ("Other", "9"), ("Empty", ""));
        table.CreateDataTable();

        foreach (var name in new[] { "T0", "T1", "T2", "Other", "Empty" })
        {
            Assert.Equal(typeof(String), table.DtTable.Columns[name].DataType);
            Assert.Equal("", table.DtTable.Columns[name].DefaultValue);
        }
        Assert.Equal(typeof(Boolean), table.DtTable.Columns["T3"].DataType);
        Assert.Equal(false, table.DtTable.Columns["T3"].DefaultValue);
    }

    [Fact]
    public void CreateDataTable_KeysOnObjId_CountsAttrs_AndThrowsWhenCalledAgain()
    {
        var table = new MetaTable("Main1", new DataSet(), ("A", "0"), ("B", "1"), ("C", "3"));
        table.CreateDataTable();

        Assert.Equal("OBJ_ID", table.DtTable.PrimaryKey.Single().ColumnName);
        Assert.Equal(17, table.SysAttrCount);
        // UserAttrCount counts every column: 17 system plus 3 user gives 20.
        Assert.Equal(20, table.UserAttrCount);
        // A second call on the same instance is not ignored; it throws.
        Assert.Throws<DuplicateNameException>(() => table.CreateDataTable());
    }

    [Fact]
    public void BothMethods_ReturnZeroAndAddNothing_WithoutProcessDataSet()
    {
        var table = new MetaTable("Main1", null, ("A", "0"));
        var child = new MetaTable("Child1", null);
        table.ChildMetaList.Add(child);

        Assert.Equal(0, table.CreateDataTable());
        Assert.Equal(0, table.CreateDataRelations());
        // DtTable exists even without a DataSet but stays without columns.
        Assert.Empty(table.DtTable.Columns);
    }
}
