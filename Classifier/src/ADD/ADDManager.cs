/*
 * Keeps one Session per visitor in ASP.NET session state and reads or writes the companies,
 * processes, responsables, receipts and documents tables in PostgreSQL. The session holds the
 * document type set by SetType and, for each company, the receipts of its latest upload. That type
 * drives GetSATReceipts, which lists only receipts of that type, and ValidateRFCOwnership, which
 * compares either the issuer or the receiver RFC. An upload is SaveDocumentADD, which creates
 * documents rows, followed by SaveMetadataADD, which updates them, so the order matters. All SQL
 * goes through Query and Execute, which open their own connection on each call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using Npgsql;
using SaciEntities.Sessions;
using XMLOnline.ADD.Entities;

namespace XMLOnline.ADD
{
    /// <summary>
    /// Administra los comprobantes de la compañia y su carga al ADD, sobre PostgreSQL
    /// </summary>
    public class ADDManager : IADDManager
    {
        private const string SessionName = "ADDSession";
        private const string TypeValue = "TypeDocument";
        /// <summary>
        /// Prefix of a per-company key: company GUID abc is stored under LatestUpload_abc, so each
        /// company keeps its own latest upload inside one visitor session.
        /// </summary>
        private const string LatestUploadValue = "LatestUpload_";

        /// <summary>
        /// Read when the manager is constructed; Query and Execute open a new connection with it on
        /// every call.
        /// </summary>
        private readonly string connectionString = ConfigurationManager.ConnectionStrings["ADD"].ConnectionString;

        #region Session

        /// <summary>
        /// Crea la sesión del visitante cuando no existe
        /// </summary>
        public void InitSession()
        {
            // A Session is created only when none exists, so repeated calls keep the stored type
            // and uploads.
            if (HttpContext.Current.Session[SessionName] == null)
            {
                HttpContext.Current.Session[SessionName] = new Session
                {
                    guid = Guid.NewGuid().ToString(),
                    timeStamp = DateTime.Now,
                    aplication = new Aplication { type = SaciEntities.Sessions.Type.DIGITALSTORAGE }
                };
            }
        }

        /// <summary>
        /// Calls InitSession first, so the cast never sees a missing entry; this needs a current
        /// HTTP context with session state.
        /// </summary>
        private Session CurrentSession
        {
            get
            {
                InitSession();
                return (Session)HttpContext.Current.Session[SessionName];
            }
        }

        public void SetType(int type)
        {
            CurrentSession.SetValue(TypeValue, type);
        }

        private int GetTypeDocument()
        {
            int type;
            // When no type was set, GetValue answers a non-numeric default text, so TryParse fails
            // and 0 is returned; GetSATReceipts then filters on type 0, and ValidateRFCOwnership
            // treats 0 as received.
            int.TryParse(CurrentSession.GetValue(TypeValue).ToString(), out type);
            return type;
        }

        public List<SATReceipt> GetLatestUpload(string guidCompany)
        {
            // The as-cast with ?? gives an empty list when nothing was saved for this company,
            // because the session then answers a default string instead of a list.
            return CurrentSession.GetValue(LatestUploadValue + guidCompany) as List<SATReceipt> ?? new List<SATReceipt>();
        }

        public void SaveLatestUpload(List<SATReceipt> satReceiptList, string guidCompany)
        {
            CurrentSession.SetValue(LatestUploadValue + guidCompany, satReceiptList);
        }

        #endregion

        #region Catalogs

        public List<Company> GetCompanies()
        {
            return Query("SELECT id, name FROM companies ORDER BY name",
                r => new Company { Id = r.GetString(0), Name = r.GetString(1) });
        }

        public List<ListItem> GetProcesses()
        {
            // ListItem takes the text first and the value second, so the name is shown and the id
            // is the value.
            return Query("SELECT name, id FROM processes ORDER BY name",
                r => new ListItem(r.GetString(0), r.GetInt32(1).ToString()));
        }

        public List<ListItem> GetResponsables(string guidCompany, bool includeEmpty)
        {
            List<ListItem> responsables = Query("SELECT name, id FROM responsables WHERE company_id = $1 ORDER BY name",
                r => new ListItem(r.GetString(0), r.GetInt32(1).ToString()), guidCompany);

            // The placeholder goes at index 0, ahead of the name-sorted rows, and its value is 0.
            if (includeEmpty)
                responsables.Insert(0, new ListItem("- - -", "0"));

            return responsables;
        }

        public string GetSerialNumber()
        {
            return ConfigurationManager.AppSettings["SerialNumber"];
        }

        public string GetTempDirectory()
        {
            return Path.GetTempPath();
        }

        #endregion

        #region Receipts

        /// <summary>
        /// Obtiene los comprobantes de la compañia del tipo de la sesión, con sus datos del ADD
        /// </summary>
        public SATReceiptResult GetSATReceipts(string guidCompany)
        {
            // The LEFT JOIN keeps receipts that have no documents row yet; their metadata columns
            // are NULL, and Convert.ToString turns DBNull into an empty string. Sorting by UUID
            // after date gives rows with the same date a stable order.
            List<SATReceipt> receipts = Query(
                "SELECT r.date, r.serie, r.folio, r.rfc, r.social_reason, r.rfc_receptor, r.social_reason_receptor, r.total, r.uuid, " +
                "d.process, d.responsable, d.reference, d.observations FROM receipts r " +
                "LEFT JOIN documents d ON d.company_id = r.company_id AND d.uuid = r.uuid " +
                "WHERE r.company_id = $1 AND r.type = $2 ORDER BY r.date, r.uuid",
                r => new SATReceipt
                {
                    Date = Convert.ToString(r[0]),
                    Serie = Convert.ToString(r[1]),
                    Folio = Convert.ToString(r[2]),
                    RFC = Convert.ToString(r[3]),
                    SocialReason = Convert.ToString(r[4]),
                    RFCReceptor = Convert.ToString(r[5]),
                    SocialReasonReceptor = Convert.ToString(r[6]),
                    Total = r.GetDecimal(7),
                    UUID = r.GetGuid(8),
                    Process = Convert.ToString(r[9]),
                    Responsable = Convert.ToString(r[10]),
                    Reference = Convert.ToString(r[11]),
                    Observations = Convert.ToString(r[12])
                },
                guidCompany, GetTypeDocument());

            return new SATReceiptResult { SATReceipts = receipts, Message = receipts.Count + " comprobante(s) encontrado(s)." };
        }

        /// <summary>
        /// Valida que los comprobantes sean de la compañia: el RFC emisor en los emitidos (1, 3)
        /// y el RFC receptor en los recibidos (2, 4)
        /// </summary>
        public bool ValidateRFCOwnership(List<SATReceipt> satReceiptList, string guidCompany)
        {
            // An unknown company returns no row, so rfc is null and the check fails.
            string rfc = Query("SELECT rfc FROM companies WHERE id = $1", r => r.GetString(0), guidCompany).FirstOrDefault();
            int type = GetTypeDocument();
            // Types 1 and 3 compare the issuer RFC; any other value, including 0, compares the
            // receiver RFC.
            bool issued = type == 1 || type == 3;

            // All is true for an empty list, so an empty list passes whenever the company exists.
            // Example: type 2 with the company as receptor on every receipt gives true; one issued
            // receipt in the list gives false.
            return rfc != null && satReceiptList.All(i => (issued ? i.RFC : i.RFCReceptor) == rfc);
        }

        /// <summary>
        /// Guarda los comprobantes como documentos de la compañia en el ADD
        /// </summary>
        public void SaveDocumentADD(ref List<SATReceipt> satReceiptList, string guidCompany)
        {
            // ON CONFLICT DO NOTHING skips a row that would break a unique constraint instead of
            // failing the batch. Only the company and the UUID are written here.
            Execute("INSERT INTO documents (company_id, uuid) VALUES ($1, $2) ON CONFLICT DO NOTHING",
                satReceiptList.Select(i => new object[] { guidCompany, i.UUID }));
        }

        /// <summary>
        /// Guarda el proceso, responsable, referencia y observaciones de cada documento
        /// </summary>
        public void SaveMetadataADD(List<SATReceipt> satReceiptList, string guidCompany)
        {
            // $1 is the company, $2 the UUID, then the four metadata values. A receipt without a
            // documents row updates nothing and raises no error, which is why SaveDocumentADD must
            // run first.
            Execute("UPDATE documents SET process = $3, responsable = $4, reference = $5, observations = $6 WHERE company_id = $1 AND uuid = $2",
                satReceiptList.Select(i => new object[] { guidCompany, i.UUID, i.Process, i.Responsable, i.Reference, i.Observations }));
        }

        #endregion

        #region Database

        /// <summary>
        /// Rows are mapped by read in reader order; the values are bound by position, so the first
        /// extra argument is $1.
        /// </summary>
        private List<T> Query<T>(string sql, Func<NpgsqlDataReader, T> read, params object[] values)
        {
            List<T> result = new List<T>();
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            using (NpgsqlCommand command = Command(sql, connection, values))
            {
                connection.Open();
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(read(reader));
                }
            }
            return result;
        }

        /// <summary>
        /// Runs sql once per parameter array on one connection inside one transaction, and commits
        /// only after every row has run.
        /// </summary>
        private void Execute(string sql, IEnumerable<object[]> rows)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using (NpgsqlTransaction transaction = connection.BeginTransaction())
                {
                    // If any command throws, Commit is never reached, and disposing the
                    // transaction rolls back the rows already run.
                    foreach (object[] values in rows)
                    {
                        using (NpgsqlCommand command = Command(sql, connection, values))
                            command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The parameters have no names, so they match $1, $2 and so on by position; null is sent
        /// as DBNull.Value.
        /// </summary>
        private static NpgsqlCommand Command(string sql, NpgsqlConnection connection, object[] values)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            foreach (object value in values)
                command.Parameters.Add(new NpgsqlParameter { Value = value ?? DBNull.Value });
            return command;
        }

        #endregion
    }
}
