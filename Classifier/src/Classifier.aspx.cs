/*
 * Sets up a page for one visitor's company and serves that page's script calls through static page
 * methods. On first load, Page_Load reads a company GUID, a load permission and a document type
 * from the request, and stores the company and permission in the session. It also sets the page
 * title and the company label. Later calls list downloaded or recently uploaded receipts as
 * ready-made HTML table rows, check RFC ownership, upload the selected receipts in three ordered
 * steps, or export them to an Excel file. Every request and visitor shares one static addManager,
 * while the company and permission are kept apart per visitor in the session, so most page methods
 * rely on Page_Load having filled that session first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using XMLOnline.ADD;
using XMLOnline.ADD.Entities;
using Excel = Microsoft.Office.Interop.Excel;
using XMLOnline.Logger;
using System.Reflection;
using System.IO;
using System.Web.Services;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services.Protocols;

public partial class Classifier : System.Web.UI.Page
{
    /// <summary>
    /// Static, so one manager instance serves every request and every visitor, and the static page
    /// methods, which have no page object, can reach it.
    /// </summary>
    private static IADDManager addManager = new ADDManager();

    #region Members

    /// <summary>
    /// Casts the context's profile, so a profile of any other type throws InvalidCastException on
    /// access.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)this.Context.Profile); }
    }

    protected System.Web.HttpApplication ApplicationInstance
    {
        get { return (this.Context.ApplicationInstance); }
    }

    //*******************************************************************************************************
    //  La compañia y el permiso de carga son de cada visitante: se guardan en su sesión
    //*******************************************************************************************************
    public static string GuidCompany
    {
        // Reads null when the session has no company yet, for example when a page method is called
        // before Page_Load stored one.
        get { return (string)HttpContext.Current.Session["GuidCompany"]; }
        set { HttpContext.Current.Session["GuidCompany"] = value; }
    }

    private static bool CanLoadDocuments
    {
        // A missing or non-boolean session value reads as false, so loading stays denied until
        // Page_Load stores an explicit permission.
        get { return HttpContext.Current.Session["CanLoadDocuments"] as bool? ?? false; }
        set { HttpContext.Current.Session["CanLoadDocuments"] = value; }
    }
    /// <summary>
    /// Plain auto-properties kept on the page object, so LoadType and SN hold values only while the
    /// current request renders.
    /// </summary>
    public string LoadType { get; set; }
    public string SN { get; set; }

    #endregion

    #region Events

    /// <summary>
    /// Runs all its setup only on the first GET; postbacks return at once and keep whatever the
    /// session already holds.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Any exception ends setup quietly with no message, and every step after the failing one
        // is skipped.
        try
        {
            //*******************************************************************************************************
            //  Validar que solo se cargue la primera vez la interfaz
            //*******************************************************************************************************
            if (IsPostBack) return;

            //*******************************************************************************************************
            //  Lee GUID de la compañia
            //*******************************************************************************************************
            string guidCompany    = Request["GuidCompany"];
            // Each value may be null. A company GUID that fails Guid.Parse, or that matches no
            // company, throws inside the try, so the permission further down is then never stored
            // for this request.
            string canLoadReceipt = Request["CanLoadDocuments"];
            string typeReceipt    = Request["TypeDocument"];

            // TryParse resets type to 0 on failure, but a non-numeric TypeDocument skips the
            // switch and SetType entirely.
            int type = 0; 

            // InitSession is called before the type and company are handled, on every first load.
            addManager.InitSession();
            
            // Stays empty unless the type is 1 to 4, so a missing type and an unknown type look
            // the same here.
            LoadType = "";
            if( int.TryParse( typeReceipt, out type ))
            {
                switch( type )
                {
                    case 1:
                                LoadType = "satemitidos";
                                page_title.InnerText = "Comprobantes emitidos descargados del SAT";
                        break;

                    case 2:
                                LoadType = "satrecibidos";
                                page_title.InnerText = "Comprobantes recibidos descargados del SAT";
                        break;
                    case 3:
                                LoadType = "localemitidos";
                                page_title.InnerText = "Comprobantes emitidos locales";
                        break;
                    case 4:
                                LoadType = "localrecibidos";
                                page_title.InnerText = "Comprobantes recibidos locales";
                        break;
                    // Any other number, such as 0 or 7, only changes the title and leaves LoadType
                    // empty.
                    default:
                                page_title.InnerText = "Seleccione una opción de carga de comprobantes";
                        break;
                }
                // Called for every integer that parses, including ones outside 1 to 4, such as 0
                // or 7.
                addManager.SetType( type );
            }

            //*******************************************************************************************************
            //  Si la cadena no tiene datos, no se hace nada.
            //*******************************************************************************************************
            if (!String.IsNullOrEmpty(guidCompany))

                //*******************************************************************************************************
                //  Valida que la compania no contenga solo ceros en el GUID
                //*******************************************************************************************************
                if (Guid.Empty != Guid.Parse(guidCompany))
                {
                    //*******************************************************************************************************
                    //  Guarda el Guid de la compania
                    //*******************************************************************************************************
                    GuidCompany = guidCompany;

                    //*******************************************************************************************************
                    //  Obtiene los datos de la compania actual
                    //*******************************************************************************************************
                    List<Company> companies = addManager.GetCompanies();

                    //*******************************************************************************************************
                    //  Valida si la colección no es nula
                    //*******************************************************************************************************
                    if (companies != null)
                    {
                        //*******************************************************************************************************
                        //  Obtiene el nombre de la compania
                        //*******************************************************************************************************
                        string companyName = companies.Where(p => p.Id == GuidCompany).FirstOrDefault().Name;

                        //*******************************************************************************************************
                        //  Asigna el nombre de la compañia a la interfaz
                        //*******************************************************************************************************
                        lblCompany.InnerHtml = " - " + companyName.Replace("&amp;", "&");
                        // The title attribute gets the same name, with "&amp;" turned back into
                        // "&", so it shows as a hover tooltip.
                        lblCompany.Attributes.Add("title", companyName.Replace("&amp;", "&"));
                        // SN is set only when the GUID is non-empty and not all zeros and the
                        // company list is not null; otherwise it stays null.
                        SN = addManager.GetSerialNumber();
                    }
                }

            //*******************************************************************************************************
            //  Valida que la cadena no contenga datos, si contiene datos
            //  es que tiene que validar algunos permisos
            //*******************************************************************************************************
            if (String.IsNullOrEmpty(canLoadReceipt)) return;

            //*******************************************************************************************************
            //  Guarda los permisos si puede cargar uuids
            //*******************************************************************************************************
            CanLoadDocuments = Boolean.Parse(canLoadReceipt);
        }
        catch (Exception)
        {
        }
    }

    #endregion



    #region Methods

    /// <summary>
    /// Turns each receipt into a row of 13 strings for a client-side table. Each row holds a row
    /// number, a checkbox cell, date, series, folio, issuer block, receiver block, total, process,
    /// responsible, reference, observations and UUID. Text fields are HTML-encoded before being
    /// wrapped in markup. A null list throws in ForEach.
    /// </summary>
    private static List<string[]> convertSATReceiptToList(List<SATReceipt> satReceiptList)
    {
        List<string[]> list = new List<string[]>();
        // Shared by the lambda across all items; it numbers the rows and gives each checkbox a
        // matching id, so the third receipt gets row "3" and id "add_3".
        int x = 1;
        satReceiptList.ForEach(
            (i) =>
                {
                    // Only an empty string becomes "- - -" in the four optional columns. The total
                    // uses N2 with the server's current culture, so 1234.5 shows as "$1,234.50"
                    // under en-US, and the UUID loses its dashes.
                    string[] line = 
                        { 
                            x.ToString(), 
                            "<div style='width:100%; text-align:center; font-size:0.85em;'><input id='add_"+x.ToString()+"' type='checkbox' name='add-checkbox' data-size='small' /></div>",
                            HttpUtility.HtmlEncode(i.Date), HttpUtility.HtmlEncode(i.Serie), HttpUtility.HtmlEncode(i.Folio),
                            "<span class='RFC'>"+ HttpUtility.HtmlEncode(i.RFC) + "</span><br>" +
                                "<span class='SocialReason'>"+ HttpUtility.HtmlEncode(i.SocialReason) +"</span>",
                            "<span class='RFCReceptor'>"+ HttpUtility.HtmlEncode(i.RFCReceptor) + "</span><br>" +
                                "<span class='SocialReasonReceptor'>"+ HttpUtility.HtmlEncode(i.SocialReasonReceptor) +"</span>",
                            "$"+i.Total.ToString("N2"), 
                            (i.Process == "" ? "- - -" : HttpUtility.HtmlEncode(i.Process)),
                            (i.Responsable == "" ? "- - -" : HttpUtility.HtmlEncode(i.Responsable)), 
                            (i.Reference == "" ? "- - -" : HttpUtility.HtmlEncode(i.Reference)),
                            (i.Observations == "" ? "- - -" : HttpUtility.HtmlEncode(i.Observations)),
                            i.UUID.ToString().Replace("-","")
                        };
                    // Incremented after the row is built, so numbering starts at 1 rather than 0.
                    x++;
                    // Rows keep the input order, so row numbers follow the order the manager
                    // returned.
                    list.Add(line);
                }
        );
        return list;
    }

    #endregion

    #region Web Methods

    
    /// <summary>
    /// Returns the company's downloaded receipts as table rows together with the manager's message,
    /// and returns an empty row list when loading is not allowed or nothing came back.
    /// </summary>
    [WebMethod(EnableSession=true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static SATReceiptResponse GetDownloadedSATReceipt2()
    {
        //*******************************************************************************************************
        //  Valida que el usuario tenga permisos para ver los comprobantes de este módulo
        //*******************************************************************************************************
        if( !CanLoadDocuments )
        {
            // A denied caller gets no rows and a null Message, with no call to the manager.
            return new SATReceiptResponse 
                        { 
                            SATReceipts = new List<string[]>() 
                        };
        }

        // GuidCompany is whatever this session stored, and it is null if Page_Load never saw a
        // valid company.
        SATReceiptResult result = addManager.GetSATReceipts(GuidCompany);

        //*******************************************************************************************************
        //  Valida si la lista de los comprobantes descargados tiene información
        //*******************************************************************************************************
        if (result != null && result.SATReceipts != null && result.SATReceipts.Count > 0)
            return new SATReceiptResponse { SATReceipts = convertSATReceiptToList(result.SATReceipts), Message = result.Message.ToString() };
        else
            return new SATReceiptResponse { SATReceipts = new List<string[]>(), Message = result == null ? null : result.Message.ToString() };
    }

    
    /// <summary>
    /// Lists the receipts of the latest upload for the session's company as table rows. Unlike
    /// GetDownloadedSATReceipt2, it does not check CanLoadDocuments.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static List<string[]> GetLatestLoadADD()
    {
        //*******************************************************************************************************
        //  Obtiene la última carga de comprobantes al ADD
        //*******************************************************************************************************
        return convertSATReceiptToList(addManager.GetLatestUpload(GuidCompany));
    }

    
    /// <summary>
    /// Returns false for an empty array without asking the manager, because &amp;&amp; stops at the
    /// count check; only a non-empty list reaches ValidateRFCOwnership.
    /// </summary>
    [WebMethod(EnableSession = true)]
    [ScriptMethod(ResponseFormat = ResponseFormat.Json)]
    public static bool ValidateRFCOwnership(SATReceipt[] list)
    {
        //*******************************************************************************************************
        //  Convierte el Array recibido en una Lista de comprobantes
        //*******************************************************************************************************
        List<SATReceipt> satReceiptList = list.ToList();

        //*******************************************************************************************************
        //  Valida que la lista de los comprobantes descargados tenga información
        //*******************************************************************************************************
        return ( satReceiptList != null && satReceiptList.Count() > 0 && addManager.ValidateRFCOwnership(satReceiptList, GuidCompany));
    }


    /// <summary>
    /// Uploads the selected receipts: documents first, then metadata, then a record of the latest
    /// upload, all for the session's company. An empty selection throws a message asking the user
    /// to select at least one record.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static void SendToADD(SATReceipt[] list)
    {
        //*******************************************************************************************************
        //  Convierte el Array recibido en una Lista de comprobantes
        //*******************************************************************************************************
        List<SATReceipt> satReceiptList = list.ToList();

        //*******************************************************************************************************
        //  Valida que la lista de los comprobantes descargados tenga información
        //*******************************************************************************************************
        if (satReceiptList != null &&  satReceiptList.Count() > 0)
        {
            // A failure in any step is logged and turned into one generic error. Steps that
            // already finished are not undone here, so documents may already be saved when the
            // metadata step fails.
            try
            {
                //*******************************************************************************************************
                //  Guarda los Documentos cargandolos al servicio de ADD
                //*******************************************************************************************************
                addManager.SaveDocumentADD(ref satReceiptList, GuidCompany);

                //*******************************************************************************************************
                //  Guarda los Documentos cargandolos al servicio de ADD
                //*******************************************************************************************************
                addManager.SaveMetadataADD(satReceiptList, GuidCompany);

                //*******************************************************************************************************
                //  Guarda en sesión los comprobantes cargados
                //*******************************************************************************************************
                addManager.SaveLatestUpload(satReceiptList, GuidCompany);
            }
            catch (Exception)
            {
                //*******************************************************************************************************
                //  Registra el error y lo informa a la página
                //*******************************************************************************************************
                string message = "A ocurrido un error al cargar al ADD, por favor intente de nuevo mas tarde o contacte a soporte técnico.";
                // Only the fixed message and the current method are logged; the caught exception
                // itself is not passed to the logger.
                Logger.WriteLog(LoggerType.Error, message, MethodBase.GetCurrentMethod());
                // The new exception carries only the fixed message, so the caller never sees the
                // underlying cause.
                throw new Exception(message);
            }
        }
        else
            throw new Exception("Es necesario seleccionar al menos un registro para cargar al ADD.");
    }

    /// <summary>
    /// Obtiene los procesos
    /// </summary>
    protected static List<ListItem> GetProcesses()
    {
        // Any exception from the manager yields an empty list instead of an error.
        try
        {
            return addManager.GetProcesses();
        }
        catch { /* Nothing here! */ }
        return new List<ListItem>();
    }

    /// <summary>
    /// Obtiene los responsables
    /// </summary>
    protected static List<ListItem> GetResponsables()
    {
        try
        {
            // Without a company in the session, the manager is not called and the placeholder
            // below is returned.
            if (!String.IsNullOrEmpty(GuidCompany))
                return addManager.GetResponsables(GuidCompany, false);
        }
        catch { /* Nothing here! */ }
        // Fallback is a single "- - -" item with value "0", used both when no company is set and
        // when the manager throws.
        return new List<ListItem> { new ListItem { Text = "- - -", Value = "0" } };
    }

    /// <summary>
    /// Obtiene las compañias 
    /// </summary>
    protected static List<Company> GetCompanies()
    {
        try
        {
            // Page_Load calls addManager.GetCompanies directly, so that path does not get this
            // wrapper's empty-list fallback.
            return addManager.GetCompanies();
        }
        catch { /* Nothing here! */ }
        return new List<Company>();
    }

    
    /// <summary>
    /// Writes the given receipts into a new Excel workbook through COM interop on the server, saves
    /// a copy to disk and returns its full path.
    /// </summary>
    [WebMethod(EnableSession=true)]
    public static string ExportToExcel(SATReceipt[] list)
    {
        // This value is passed to getPathExcel, which ignores its argument and always returns its
        // own fixed folder.
        string path = addManager.GetTempDirectory();
        Excel.Application xlexcel = new Excel.Application();

        try
        {
            // The added workbook becomes the active one, so the Cells writes below land on its
            // active sheet.
            xlexcel.Application.Workbooks.Add(Type.Missing);

            int row = 1;
            xlexcel.Cells[ row, 1] = "FECHA";
            xlexcel.Cells[ row, 2] = "RFC EMISOR";
            xlexcel.Cells[ row, 3] = "RAZÓN SOCIAL EMISOR";
            xlexcel.Cells[ row, 4] = "RFC RECEPTOR";
            xlexcel.Cells[ row, 5] = "RAZÓN SOCIAL RECEPTOR";
            xlexcel.Cells[ row, 6] = "TOTAL";            
            xlexcel.Cells[ row, 7] = "PROCESO";
            xlexcel.Cells[ row, 8] = "RESPONSABLE";
            xlexcel.Cells[row, 9] = "REFERENCIA";
            xlexcel.Cells[ row,10] = "OBSERVACIONES";
            xlexcel.Cells[ row,11] = "UUID";
            
            // Data starts on row 3, which leaves row 2 blank between the headers and the first
            // receipt.
            int dataRow = 3;
            foreach (SATReceipt receipt in list)
            {
                // ToString is called on each field, so a null field throws and aborts the export;
                // the finally block still closes Excel.
                xlexcel.Cells[dataRow, 1] = receipt.Date.ToString();
                xlexcel.Cells[dataRow, 2] = receipt.RFC.ToString();
                xlexcel.Cells[dataRow, 3] = receipt.SocialReason.ToString();
                xlexcel.Cells[dataRow, 4] = receipt.RFCReceptor.ToString();
                xlexcel.Cells[dataRow, 5] = receipt.SocialReasonReceptor.ToString();
                xlexcel.Cells[dataRow, 6] = receipt.Total.ToString();
                xlexcel.Cells[dataRow, 7] = receipt.Process.ToString();
                xlexcel.Cells[dataRow, 8] = receipt.Responsable.ToString();
                xlexcel.Cells[dataRow, 9] = receipt.Reference.ToString();
                xlexcel.Cells[dataRow, 10] = receipt.Observations.ToString();
                xlexcel.Cells[dataRow, 11] = receipt.UUID.ToString();
                dataRow++;
            }    

            // Names use minutes and a 12-hour clock with no AM/PM marker, so exports at 2:05 and
            // 14:05 on the same day both end in "_02_05.xlsx". Doubled backslashes are then
            // collapsed to single ones.
            string fileName = (getPathExcel(path) + "\\Comprobantes_" + DateTime.Now.ToString("dd_MM_yyyy_hh_mm") + ".xlsx").Replace("\\\\", "\\");

            // SaveCopyAs writes the file without changing the workbook's own saved state.
            xlexcel.ActiveWorkbook.SaveCopyAs(fileName);
            
            // Marking the workbook as saved lets Quit close Excel without a save prompt.
            xlexcel.ActiveWorkbook.Saved = true;

            return fileName;
        }
        catch (Exception)
        {
            // A bare throw rethrows with the original stack trace intact.
            throw;
        }
        finally
        {
            // In finally, so Excel is told to quit on success and on failure alike.
            xlexcel.Quit();
        }
    }

    /// <summary>
    /// Returns a fixed folder and creates it if it is missing; the path argument is overwritten and
    /// never used.
    /// </summary>
    private static string getPathExcel(string path)
    {
        path = "C:\\XMLEnLineaExcel";
        //Validar que exista el directorio
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

        return path;
    }

    #endregion
}
