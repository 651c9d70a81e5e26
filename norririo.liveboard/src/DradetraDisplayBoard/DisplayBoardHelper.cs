/*
 * Turns live board list and row DTOs into DataTable-backed ListData for display board layouts, and
 * writes named texts and record values straight into a DisplayBoardClientLayout.
 * ToCompetitorListData puts a fixed set of competitor column names ahead of the caller's names,
 * removes exact duplicates and passes the result to ToListData. ToListData creates the string
 * columns, adds bool columns as row flags reveal new keys, and fills every row through
 * FillListRowWithBasicCompetitorInfo. SetTexts and SetRecords bypass the table and set layout
 * values directly.
 */
using DisplayBoard.Client;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using DisplayBoard.Communication;
using norririo.liveboard.LiveBoardData;

namespace norririo.liveboard.DradetraDisplayBoard
{
    public static class DisplayBoardHelper
    {
        /// <summary>
        /// Adds the competitor string columns to an existing table; DataColumnCollection.Add throws
        /// on a name that is already present, so call this only on a table that has none of these
        /// columns.
        /// </summary>
        public static void FillListWithBasicCompetitorColumns(ListData listData)
        {
            listData.Table.Columns.Add("Bib", typeof(string));
            // Filled separately from "Bib": FillListRowWithBasicCompetitorInfo asks GetText for
            // each column by its exact name.
            listData.Table.Columns.Add("BIB", typeof(string));
            listData.Table.Columns.Add("Lastname", typeof(string));
            listData.Table.Columns.Add("Firstname", typeof(string));
            listData.Table.Columns.Add("Infix", typeof(string));
            listData.Table.Columns.Add("Name", typeof(string));
            listData.Table.Columns.Add("FirstnameLastnameUpper", typeof(string));
            listData.Table.Columns.Add("DisplayName", typeof(string));
            listData.Table.Columns.Add("DisplayNameShort", typeof(string));
            listData.Table.Columns.Add("Gender", typeof(string));
            listData.Table.Columns.Add("Club", typeof(string));
            listData.Table.Columns.Add("Nation", typeof(string));
            listData.Table.Columns.Add("Flag", typeof(string));
            listData.Table.Columns.Add("ClubAndNation", typeof(string));
        }

        /// <summary>
        /// Fills cells according to the table's schema, not the DTO: an "Index" column gets
        /// rowDto.Index, bool columns get GetFlag(name), string columns get GetText(name), and
        /// columns of any other type keep their value. Null arguments leave the row unchanged.
        /// </summary>
        public static void FillListRowWithBasicCompetitorInfo(LiveBoardRowDto rowDto, DataRow row)
        {
            if (rowDto == null || row == null) return;

            foreach (DataColumn column in row.Table.Columns)
            {
                // Checked first, so an "Index" column receives the row index whatever its declared
                // type.
                if (column.ColumnName == "Index")
                {
                    row[column.ColumnName] = rowDto.Index;
                }
                else if (column.DataType == typeof(bool))
                {
                    row[column.ColumnName] = rowDto.GetFlag(column.ColumnName);
                }
                else if (column.DataType == typeof(string))
                {
                    row[column.ColumnName] = rowDto.GetText(column.ColumnName);
                }
            }
        }

        /// <summary>
        /// Copies each DTO text to the layout element with the same name; with no names it does
        /// nothing.
        /// </summary>
        public static void SetTexts(DisplayBoardClientLayout layout, LiveBoardListDto dto, params string[] names)
        {
            foreach (string name in names) layout.SetText(name, dto.GetText(name));
        }

        /// <summary>
        /// Uses only the first two records and turns missing ones into empty strings. For example,
        /// a single record with label "A" and value "1.00" gives Records = "A: 1.00", HasRecord1
        /// true and HasRecord2 false.
        /// </summary>
        public static void SetRecords(DisplayBoardClientLayout layout, LiveBoardListDto dto)
        {
            string rl1 = (dto.Records.Count > 0) ? dto.Records[0].Label : "";
            string rv1 = (dto.Records.Count > 0) ? dto.Records[0].Value : "";

            string rl2 = (dto.Records.Count > 1) ? dto.Records[1].Label : "";
            string rv2 = (dto.Records.Count > 1) ? dto.Records[1].Value : "";

            string combinedRecord = "";
            // A record contributes to the combined text only if its value is non-blank; when only
            // the second has a value, the text starts with the three-space separator.
            if (!string.IsNullOrWhiteSpace(rv1)) combinedRecord = rl1 + ": " + rv1;
            if (!string.IsNullOrWhiteSpace(rv2)) combinedRecord += "   " + rl2 + ": " + rv2;

            layout.SetText("RecordLabel1", rl1);
            layout.SetText("Record1", rv1);
            layout.SetProperty("HasRecord1", "Value", !string.IsNullOrWhiteSpace(rv1));

            layout.SetText("RecordLabel2", rl2);
            layout.SetText("Record2", rv2);
            layout.SetProperty("HasRecord2", "Value", !string.IsNullOrWhiteSpace(rv2));

            layout.SetText("Records", combinedRecord);
            layout.SetProperty("HasRecords", "Value", !string.IsNullOrWhiteSpace(combinedRecord));
        }

        /// <summary>
        /// Builds a new ListData with the given string columns first, then a bool column for each
        /// flag key the first time a row carries it. Rows added before a key first appears hold
        /// DBNull in that column.
        /// </summary>
        public static ListData ToListData(LiveBoardListDto dto, params string[] textColumns)
        {
            ListData data = new ListData();

            // Duplicate names in textColumns make Add throw; ToCompetitorListData removes them
            // before calling.
            foreach (string column in textColumns) data.Table.Columns.Add(column, typeof(string));

            foreach (LiveBoardRowDto rowDto in dto.Rows)
            {
                DataRow row = data.Table.NewRow();
                foreach (KeyValuePair<string, bool> column in rowDto.Flags)
                {
                    if (!data.Table.Columns.Contains(column.Key)) data.Table.Columns.Add(column.Key, typeof(bool));
                    row[column.Key] = column.Value;
                }

                // Runs after the flags are copied, so any bool column just created is also filled
                // through GetFlag for this row.
                FillListRowWithBasicCompetitorInfo(rowDto, row);

                data.Table.Rows.Add(row);
            }

            return data;
        }

        /// <summary>
        /// Caller columns follow the fixed competitor columns. Distinct keeps the first occurrence
        /// of each exact name, so passing "Club" again adds no second column and raises no
        /// duplicate-name exception.
        /// </summary>
        public static ListData ToCompetitorListData(LiveBoardListDto dto, params string[] textColumns)
        {
            List<string> columns = new List<string>()
            {
                "Bib", "Lastname", "Firstname", "Infix", "Name", "FirstnameLastnameUpper", "BIB", "DisplayName", "DisplayNameShort",
                "Gender", "Club", "Nation", "Flag", "ClubAndNation"
            };

            columns.AddRange(textColumns);

            return ToListData(dto, columns.Distinct().ToArray());
        }
    }
}
