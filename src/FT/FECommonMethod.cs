using System;
using System.Collections.Generic;
using System.Data;

namespace FT
{
    public static class FECommonMethod
    {
        /// <summary>
        /// Description   : Each row's values joined by colsep, the rows joined by rowsep
        /// </summary>
        public static String ProcessDataTable(DataTable dtData, String colsep, String rowsep)
        {
            List<String> rows = new List<String>();
            foreach (DataRow dr in dtData.Rows)
            {
                rows.Add(String.Join(colsep, dr.ItemArray));
            }
            // A table with no rows gives an empty string.
            return String.Join(rowsep, rows);
        }
    }
}
