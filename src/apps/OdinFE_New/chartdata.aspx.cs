/*
 * Serves chart data for one instrument as plain text. On a first (non-postback) request with no
 * "param" query value, the page reads settings from the query string and picks one of four stored
 * procedures by TypeOfData. It then copies the named columns of the first result table into a new
 * table. FT.FECommonMethod.ProcessDataTable turns that table into text using the column and row
 * separators, and the text is written to the response. Any exception along the way is logged
 * rather than returned to the caller.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Web.Profile;
using FT.GenericBL;
using Microsoft.Practices.EnterpriseLibrary.Data;

public partial class FrontEnd_ChartData : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// These fields hold the query-string values. Each integer stays 0 when its key is absent, and
    /// each string keeps its initial value.
    /// </summary>
    int MarketSegment;
    int LastUpdateTime;
    int Token;
    int ChartType;
    int Records;
    int IntradayHistoric;
    String TypeOfData = "";

    String Continuous = "";
    String Symbol = "";

    /// <summary>
    /// Description   : Landing Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // ChartData runs only on the initial request, not on postbacks.
        if (!Page.IsPostBack)
        {
            ChartData();
        }
    }

    /// <summary>
    /// These are the default separators for the text output. The colsep and rowsep query values
    /// replace them.
    /// </summary>
    String colsep = "|";
    String rowsep = "\r\n";
    String strRes = string.Empty;
    DataTable dtNew = new DataTable();
    DataSet dsRes = new DataSet();
    /// <summary>
    /// Holds the pipe-separated column names chosen by TypeOfData. It is always split on '|',
    /// whatever colsep is.
    /// </summary>
    String colSeq = "";
    /// <summary>
    /// colSeq1 serves TypeOfData 1, colSeq2 serves 2 and 3, and colSeq4 serves 4.
    /// </summary>
    String colSeq1 = "nLastUpdateTime|nLastTradedPrice|nLastTradedQuantity";
    String colSeq2 = "nLastUpdateTime|sData";
    String colSeq4 = "nLastUpdateTime|nTotalQuantityTraded|nValue"; // FOR EXPIRY/STRATEGY

    /// <summary>
    /// Always returns true, whether data was written, no rows were found, or an exception was
    /// logged.
    /// </summary>
    public Boolean ChartData()
    {
        // A request carrying a "param" key skips all work and writes nothing.
        if (Request.QueryString["param"] == null)
        {
            try
            {
                #region GET PARAM
                // Convert.ToInt32 throws on non-numeric or out-of-range text. The catch below logs
                // the error and no data is written.
                if (Request.QueryString["MarketSegment"] != null)
                {
                    MarketSegment = Convert.ToInt32(Request.QueryString["MarketSegment"].Trim());
                }
                if (Request.QueryString["LastUpdateTime"] != null)
                {
                    LastUpdateTime = Convert.ToInt32(Request.QueryString["LastUpdateTime"].Trim());
                }
                if (Request.QueryString["Token"] != null)
                {
                    Token = Convert.ToInt32(Request.QueryString["Token"].Trim());
                }
                if (Request.QueryString["TypeOfData"] != null)
                {
                    TypeOfData = Request.QueryString["TypeOfData"].Trim();
                }
                if (Request.QueryString["IntradayHistoric"] != null)
                {
                    IntradayHistoric = Convert.ToInt32(Request.QueryString["IntradayHistoric"].Trim());
                }

                if (Request.QueryString["ChartType"] != null)
                {
                    ChartType = Convert.ToInt32(Request.QueryString["ChartType"].Trim());
                }
                if (Request.QueryString["Records"] != null)
                {
                    Records = Convert.ToInt32(Request.QueryString["Records"].Trim());
                }
                if (Request.QueryString["Continuous"] != null)
                {
                    Continuous = Request.QueryString["Continuous"].Trim();
                }
                if (Request.QueryString["colsep"] != null)
                {
                    colsep = Request.QueryString["colsep"].Trim();
                }
                if (Request.QueryString["rowsep"] != null)
                {
                    rowsep = Request.QueryString["rowsep"].Trim();
                }
                #endregion
                // The connection comes from the configured feed connection string.
                Database dbFab = DatabaseFactory.CreateDatabase(GenericConfigManager.ODINFEED_CONN_STRING, true);

                #region GET Live or Historic data
                // Queries run only when both the token and the market segment are positive.
                if (Token > 0 && MarketSegment > 0)
                {
                    if (this.TypeOfData == "1")
                    {
                        this.colSeq = this.colSeq1;
                        // Arguments are passed by position, so their order must match the stored
                        // procedure's parameter list.
                        dsRes = dbFab.ExecuteDataSet("stp_GetMarketTickInfoForChart", MarketSegment, Token, LastUpdateTime, IntradayHistoric);
                    }
                    else if (TypeOfData == "2")
                    {
                        this.colSeq = this.colSeq2;
                        dsRes = dbFab.ExecuteDataSet("stp_GetHistoricTickInfoForChart", MarketSegment, Token, LastUpdateTime, ChartType, Records);
                    }
                    else if (TypeOfData == "3")
                    {
                        this.colSeq = this.colSeq2;
                        // Symbol is passed as its field value, which no query key sets.
                        dsRes = dbFab.ExecuteDataSet("stp_GetHistoricDataCD", MarketSegment, Token, LastUpdateTime, Symbol, Continuous, ChartType, Records);
                    }
                    else if (TypeOfData == "4")
                    {
                        this.colSeq = this.colSeq4; // FOR EXPIRY/STRATEGY
                        dsRes = dbFab.ExecuteDataSet("stp_GetMarketTickInfoForExpiryStrategy", MarketSegment, Token, LastUpdateTime);
                    }
                    

                }
                #endregion GET Live or Historic data
                #region COLSEQ Nullify Master Table
                // For TypeOfData "1" this yields three names, nLastUpdateTime, nLastTradedPrice
                // and nLastTradedQuantity, which become the output columns in that order.
                string[] arrColSeq = colSeq.Trim().Split(new Char[] { '|' });
                // Columns are added only when the sequence holds at least two names.
                if (arrColSeq.Length > 1)
                {
                    for (int j = 0; j < arrColSeq.Length; j++)
                    {
                        dtNew.Columns.Add(arrColSeq[j].Trim());
                    }
                }
                #endregion UpdateColSeq and Nullify Master Table
                #region PRINT OUT
                // Only the first result table is read. Any columns it returns beyond the chosen
                // names are dropped.
                if (dsRes != null && dsRes.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsRes.Tables[0].Rows.Count; i++)
                    {
                        // The row is added before it is filled so that dtNew.Rows[i] refers to it.
                        // Because dtNew starts empty, its row index matches the source row index
                        // i.
                        DataRow drNew = dtNew.NewRow();
                        dtNew.Rows.Add(drNew);
                        for (int j = 0; j < arrColSeq.Length; j++)
                        {
                            // Each chosen name must exist as a column in the procedure's result.
                            // Otherwise the lookup throws and the error is logged.
                            dtNew.Rows[i][arrColSeq[j].Trim()] = dsRes.Tables[0].Rows[i][arrColSeq[j].Trim()];
                        }
                    }
                    strRes = FT.FECommonMethod.ProcessDataTable(dtNew, colsep, rowsep);
                    // Marking the output as plain text with nosniff keeps browsers from treating
                    // it as another content type.
                    this.Page.Response.ContentType = "text/plain";
                    this.Page.Response.AddHeader("X-Content-Type-Options", "nosniff");
                    this.Page.Response.Write(strRes);
                    return true;
                }
                else
                {
                    // This message is stored but not written here.
                    strRes = "No record found";
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Logs the full exception text under this page's name.
                FT.LogWriter.WriteLog("ChartData.aspx", "Page_Load", ex.ToString(), "FE");
            }
        }
        return true;
    }

}
