/*
 * Acts as one visitor of the running site over HTTP and seeds the test database directly. Open
 * loads the page with a company, a load flag and a document type. Call posts JSON to a page method
 * and unwraps the answer. Company inserts a company row and its receipts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;
using Npgsql;

namespace Tests
{
    //*******************************************************************************************************
    //  Un visitante del sitio arrancado (con su cookie de sesión) y los datos que las pruebas ponen en la base
    //*******************************************************************************************************
    public class Site
    {
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer();

        /// <summary>
        /// Each Site has its own cookie container, so its ASP.NET session is kept apart from every
        /// other Site's.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/")
        };

        public string Open(string guidCompany, int type, bool canLoad = true)
        {
            // A bool concatenates as True or False; the page is HTML-decoded so that tests can
            // search for accented text such as Compañía.
            return WebUtility.HtmlDecode(client.GetStringAsync("Classifier.aspx?GuidCompany=" + guidCompany + "&CanLoadDocuments=" + canLoad + "&TypeDocument=" + type).Result);
        }

        public dynamic Call(string method, object[] list = null)
        {
            // A list goes in the list property of the JSON body; without one the body is an empty
            // object.
            string body = list == null ? "{}" : json.Serialize(new { list });
            HttpResponseMessage response = client.PostAsync("Classifier.aspx/" + method, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            Dictionary<string, object> answer = json.Deserialize<Dictionary<string, object>>(response.Content.ReadAsStringAsync().Result);
            // On a failed status the answer's Message is thrown as InvalidOperationException,
            // which the tests assert on; a success carries its result in d.
            if (!response.IsSuccessStatusCode)
                throw new InvalidOperationException((string)answer["Message"]);
            return answer["d"];
        }

        public static void Sql(string sql, params object[] values)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection("Host=127.0.0.1;Port=5433;Username=postgres;Database=classifier"))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                foreach (object value in values)
                    command.Parameters.Add(new NpgsqlParameter { Value = value });
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }

    public class Company
    {
        public readonly string Guid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// T plus 11 uppercase hex digits gives a random 12-character RFC, which can never equal
        /// Supplier.
        /// </summary>
        public readonly string RFC = "T" + System.Guid.NewGuid().ToString("N").Substring(0, 11).ToUpper();

        public Company()
        {
            // The values are positional, so the argument order must follow the column order of the
            // companies table.
            Site.Sql("INSERT INTO companies VALUES ($1, $2, $3)", Guid, "Compañía " + RFC, RFC);
        }

        //  Inserta un comprobante descargado y lo devuelve como lo envía la página
        public Dictionary<string, object> Receipt(int type, string rfc, string rfcReceptor)
        {
            Guid uuid = System.Guid.NewGuid();
            // Every receipt gets the same fixed fields and a total of 1500.25; only the type, the
            // UUID and the two RFCs vary.
            Site.Sql("INSERT INTO receipts VALUES ($1, $2, $3, '2026-12-01', 'A', '7', $4, 'Emisor SA', $5, 'Receptor SA', 1500.25)",
                Guid, type, uuid, rfc, rfcReceptor);
            // Returned with empty metadata and the UUID in N format, with no hyphens, as the page
            // sends it.
            return new Dictionary<string, object>
            {
                { "Date", "2026-12-01" }, { "Serie", "A" }, { "Folio", "7" }, { "RFC", rfc }, { "SocialReason", "Emisor SA" },
                { "RFCReceptor", rfcReceptor }, { "SocialReasonReceptor", "Receptor SA" }, { "Total", 1500.25m },
                { "Process", "" }, { "Responsable", "" }, { "Reference", "" }, { "Observations", "" }, { "UUID", uuid.ToString("N") }
            };
        }
    }
}
