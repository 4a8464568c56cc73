/*
 * Defines metadata for tables and their attributes, and builds an ADO.NET schema from it. A table
 * gives its attributes and child tables through two abstract properties. CreateDataTable fills
 * DtTable with 17 fixed integer columns, then one column per attribute. CreateDataRelations then
 * links this table to each child in ProcessDataSet, going down the child tree. Both methods return
 * 0 and do nothing while ProcessDataSet is null. Relations look tables up by TabName in
 * ProcessDataSet, so those tables must already be in it.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DataModal
{
    /// <summary>
    /// Summary description for BritezaDataMetaAttr.
    /// </summary>
    public class BritezaDataMetaAttr
    {
        public String AttrName = "";
        /// <summary>
        /// Used as the DataColumn name in CreateDataTable, so it must be unique within a table.
        /// </summary>
        public String AttrDisplayName = "";
        /// <summary>
        /// Chooses the column type: "0", "1", "2" and any unlisted value give a String column, and
        /// "3" gives a Boolean.
        /// </summary>
        public String AttrType = "";
        public String IndexName = "A";
        public BritezaDataMetaAttr()
        {
        }
    }
    /// <summary>
    /// The new() constraint lets code build T items directly, while the list itself adds nothing to
    /// List&lt;T&gt;.
    /// </summary>
    public class BritezaDataMetaAttrs<T> : List<T>
        where T : BritezaDataMetaAttr, new()
    {
        public BritezaDataMetaAttrs()
        {
        }
    }

    //BritezaMetaDataObjects
    public abstract class BritezaDataMetaTable //in DataSetObject config file only exist table.element column's information。
    {

        public DataSet ProcessDataSet = null;

        public String TabName = "";
        public String DbTabName = "";
        public String TabDisplayName = "";
        public String TabType = "";
        //表类型0-参数表，1--文本表，2--分录表，3--单行随动控制表，4--多行随动控制表

        public String ClassName = "";//类型名称
        public String ClassID = "";

        //分录表头表名及类中存储参数,系统参数名：关键字，审核状态，作废状态
        public String ParentClassName = "";

        //起票关联角色A名称，主要用于报销单和申请单 单据的关联，和供应商单据，多角色关联存储参数
        public String RoleAClassName = "";
        //单据审批，人员角色B名称
        public String RoleBClassName = "";

        public String LinkTabName = "";
        public String LinkClassName = "";

        /// <summary>
        /// Number of fixed columns that CreateDataTable adds ahead of the attribute columns.
        /// </summary>
        public int SysAttrCount = 17;
        /// <summary>
        /// Starts at 17 and rises by one per attribute, so it ends as the total column count: for
        /// example, 3 attributes give 20.
        /// </summary>
        public int UserAttrCount = 17;

        public DataTable DtTable = new DataTable();

        public BritezaDataMetaTable()
        {
        }
        /// <summary>
        /// Sets TabName and DtTable.TableName to the same value, which matters because relations
        /// find tables by TabName.
        /// </summary>
        public BritezaDataMetaTable(String tableName)
        {
            TabName = tableName;
            DtTable.TableName = tableName;
        }
        /// <summary>
        /// Each item becomes one column of DtTable, in list order.
        /// </summary>
        public abstract BritezaDataMetaAttrs<BritezaDataMetaAttr> DataMetaAttrs
        {
            get;
        }
        /// <summary>
        /// CreateDataRelations walks these, so a cycle among children would recurse without end.
        /// </summary>
        public abstract BritezaDataMetaTables<BritezaDataMetaTable> ChildMetaList { get; }
        /// <summary>
        /// create this table datacolumns and some attrs like 系统表字段
        /// </summary>
        /// <returns></returns>
        public int CreateDataTable()
        {
            if (ProcessDataSet == null)
                return 0;

            // Reset so the count starts again from the fixed columns on each build.
            SysAttrCount = 17;
            UserAttrCount = 17;

            DataColumn dc = null;
            // Calling this a second time on the same DtTable throws DuplicateNameException at
            // OBJ_ID, and the catch only passes the exception on.
            try
            {
                dc = new DataColumn("OBJ_ID", typeof(int)); DtTable.Columns.Add(dc);
                // OBJ_ID has no default, so every row added must supply its own unique, non-null
                // value.
                DtTable.PrimaryKey = new DataColumn[] { dc };

                dc = new DataColumn("roleA_id", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("roleB_id", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("ParentObjID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("EditObjID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("OrderNo", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("OrderNoL", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("ObjState", typeof(int));
                // ObjState is the only fixed column whose default is 1 rather than 0.
                dc.DefaultValue = 1; DtTable.Columns.Add(dc);

                dc = new DataColumn("RowHeight", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                dc = new DataColumn("ModalID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("PartID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("ProcessLinkID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("RouteNodeID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("RouteNodeLinkID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("IsUpdateRouteNodeLink", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("SourceID", typeof(int));
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);
                dc = new DataColumn("IsUpdate", typeof(int));//因为有时字段值拆分为多个表列，如Fnum 拆分Fnum_fireRate等，如果current==value 采用这个字段判断是否有更新过。
                dc.DefaultValue = 0; DtTable.Columns.Add(dc);

                // Two attributes with the same AttrDisplayName make Columns.Add throw here,
                // leaving DtTable partly built.
                foreach (BritezaDataMetaAttr DataMetaAttrItem in DataMetaAttrs)
                {
                    if (DataMetaAttrItem.AttrType == "0" || DataMetaAttrItem.AttrType == "1" || DataMetaAttrItem.AttrType == "2")
                    {
                        dc = new DataColumn(DataMetaAttrItem.AttrDisplayName, typeof(String));
                        dc.DefaultValue = "";
                    }
                    else if (DataMetaAttrItem.AttrType == "3")
                    {
                        dc = new DataColumn(DataMetaAttrItem.AttrDisplayName, typeof(Boolean));
                        dc.DefaultValue = false;
                    }
                    else
                    {
                        dc = new DataColumn(DataMetaAttrItem.AttrDisplayName, typeof(String));
                        dc.DefaultValue = "";
                    }
                    DtTable.Columns.Add(dc);
                    UserAttrCount++;
                }
                return 1;
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

        /// <summary>
        /// create this table-relations every child table。and call child.CreateDataRelations()
        /// </summary>
        /// <returns></returns>
        public int CreateDataRelations()//Create主从表关系
        {
            if (ProcessDataSet == null)
                return 0;
            try
            {
                foreach (BritezaDataMetaTable DataMetaTableItem in ChildMetaList)
                {
                    // The relation is named "Parent_Child"; for example, tables "Main1" and
                    // "Child1" give "Main1_Child1". A repeated name makes Relations.Add throw.
                    String relationName = TabName + "_";
                    relationName += DataMetaTableItem.TabName;
                    // This overload also creates constraints, so the parent's roleB_id values must
                    // be distinct and each child's roleA_id must match a parent roleB_id. A table
                    // missing from ProcessDataSet makes Tables[...] return null and the Columns
                    // access throw.
                    ProcessDataSet.Relations.Add(relationName,
                        ProcessDataSet.Tables[TabName].Columns["roleB_id"],
                        ProcessDataSet.Tables[DataMetaTableItem.TabName].Columns["roleA_id"]);
                    // Recurses only into children that have their own children, so a leaf child
                    // needs no further call.
                    if (DataMetaTableItem.ChildMetaList.Count > 0)
                        DataMetaTableItem.CreateDataRelations();
                }
                return 1;
            }
            catch (Exception e)
            {
                throw (e);
            }

        }
    }
    /// <summary>
    /// 建模开发过程中的元数据，后续可能发生改变。前期不可能进行table级的共享，
    /// 虽然暂时先在主题表加部分属性。这么做完全是为了减小程序改动量。具体属性如下：
    /// Main1表示主表，Child1表示子表；Child0表示单行随动。Obj1
    /// </summary>
    public abstract class BritezaDataMetaTables<T> : List<T>
        where T : BritezaDataMetaTable
    {
        /// <summary>
        /// Unlike the attribute list, T has no new() constraint, so a derived list must create its
        /// tables itself.
        /// </summary>
        protected BritezaDataMetaTables()
        {
        }
    }
}
