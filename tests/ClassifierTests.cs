/*
 * End-to-end tests of the Classifier page, run against a running site and database. Each test
 * instance gets its own Site visitor with its own session cookie, and a new Company with a random
 * GUID and RFC, so receipts from other tests never match its company. Tests seed rows, open the
 * page with a company and a document type, and then check page method results, the saved workbook
 * or the log.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace Tests
{
    public class ClassifierTests
    {
        private readonly Site site = new Site();
        /// <summary>
        /// xUnit creates a new instance for each test, so every test has its own company.
        /// </summary>
        private readonly Company company = new Company();
        private const string Supplier = "PRO010101AAA";

        [Fact]
        public void PageShowsTypeCompanySerialAndLists()
        {
            // The RFC makes the process name unique, so the check finds this test's own row.
            string process = "Proceso " + company.RFC;
            Site.Sql("INSERT INTO processes (name) VALUES ($1)", process);

            string page = site.Open(company.Guid, 2);
            Assert.Contains("Comprobantes recibidos descargados del SAT", page);
            Assert.Contains(" - Compañía " + company.RFC, page);
            Assert.Contains("SN: 00000-00000-00000", page);
            Assert.Contains(process, page);
            // With type 5 the page asks for a load option.
            Assert.Contains("Seleccione una opción de carga de comprobantes", site.Open(company.Guid, 5));
        }

        [Fact]
        public void ListsTheReceiptsOfTheCompanyAndType()
        {
            company.Receipt(2, Supplier, company.RFC);
            company.Receipt(2, Supplier, company.RFC);
            company.Receipt(1, company.RFC, Supplier);
            Company other = new Company();
            // Same type and receiver RFC but a different company, so this receipt must not appear
            // in this company's list.
            other.Receipt(2, Supplier, company.RFC);

            site.Open(company.Guid, 2);
            // A separate Site has its own cookie, so opening the other company there must not
            // change this visitor's session.
            new Site().Open(other.Guid, 2, false);
            dynamic result = site.Call("GetDownloadedSATReceipt2");
            Assert.Equal(2, result["SATReceipts"].Count);
            // Column 7 is the total formatted as currency: 1500.25 shows as $1,500.25.
            Assert.Equal("$1,500.25", result["SATReceipts"][0][7]);

            // Reopening with CanLoadDocuments false leaves the page with no receipts to list.
            site.Open(company.Guid, 2, false);
            Assert.Empty(site.Call("GetDownloadedSATReceipt2")["SATReceipts"]);
        }

        [Fact]
        public void OwnershipIsTheIssuerForEmitidosAndTheReceiverForRecibidos()
        {
            var received = company.Receipt(2, Supplier, company.RFC);
            var issued = company.Receipt(1, company.RFC, Supplier);

            site.Open(company.Guid, 2);
            Assert.True(site.Call("ValidateRFCOwnership", new[] { received }));
            // A single receipt whose RFC is on the wrong side fails the whole list.
            Assert.False(site.Call("ValidateRFCOwnership", new[] { received, issued }));

            site.Open(company.Guid, 1);
            Assert.True(site.Call("ValidateRFCOwnership", new[] { issued }));
            Assert.False(site.Call("ValidateRFCOwnership", new[] { issued, received }));
        }

        [Fact]
        public void SendToADDStoresMetadataAndKeepsTheLatestUpload()
        {
            var receipt = company.Receipt(2, Supplier, company.RFC);
            receipt["Process"] = "Compras";
            receipt["Responsable"] = "Ana";
            receipt["Reference"] = "OC-1";
            // Markup in the observations comes back HTML-encoded, as the expected values below
            // show.
            receipt["Observations"] = "<b>Revisado</b>";

            site.Open(company.Guid, 2);
            site.Call("SendToADD", new[] { receipt });

            // Columns 8 to 12 of a row hold the process, responsable, reference, observations and
            // the hyphen-less UUID the receipt was sent with.
            var expected = new object[] { "Compras", "Ana", "OC-1", "&lt;b&gt;Revisado&lt;/b&gt;", receipt["UUID"] };
            Assert.Equal(expected, ((ArrayList)site.Call("GetDownloadedSATReceipt2")["SATReceipts"][0]).GetRange(8, 5).ToArray());
            Assert.Equal(expected, ((ArrayList)site.Call("GetLatestLoadADD")[0]).GetRange(8, 5).ToArray());
        }

        [Fact]
        public void SendToADDRefusesAnEmptyList()
        {
            site.Open(company.Guid, 2);
            var error = Assert.Throws<InvalidOperationException>(() => site.Call("SendToADD", new object[0]));
            Assert.StartsWith("Es necesario seleccionar al menos un registro", error.Message);
        }

        [Fact]
        public void SendToADDLogsAndReportsAFailedUpload()
        {
            var receipt = company.Receipt(2, Supplier, company.RFC);
            string log = Path.Combine(Environment.GetEnvironmentVariable("RUN_DIR"), "../Classifier/src/App_Data/XMLOnline.log");
            // Counting the existing lines first lets the test require exactly one new line, even
            // after earlier runs.
            int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

            // A random company GUID with no companies row makes the upload fail.
            site.Open(Guid.NewGuid().ToString(), 2);
            var error = Assert.Throws<InvalidOperationException>(() => site.Call("SendToADD", new[] { receipt }));
            Assert.StartsWith("A ocurrido un error al cargar al ADD", error.Message);

            Assert.Contains("Error\tClassifier.SendToADD\tA ocurrido un error al cargar al ADD", File.ReadAllLines(log).Skip(before).Single());
        }

        [Fact]
        public void ExportToExcelWritesTheHeaderAndOneRowPerReceipt()
        {
            var first = company.Receipt(2, Supplier, company.RFC);
            var second = company.Receipt(2, Supplier, company.RFC);

            site.Open(company.Guid, 2);
            string fileName = site.Call("ExportToExcel", new[] { first, second });

            // Any backslashes in the returned name become slashes, so the path resolves under
            // RUN_DIR/site.
            string path = Path.Combine(Environment.GetEnvironmentVariable("RUN_DIR"), "site", fileName.Replace('\\', '/'));
            using (XLWorkbook workbook = new XLWorkbook(path))
            {
                IXLWorksheet sheet = workbook.Worksheet(1);
                // Row 1 holds the headers and the receipts start at row 3, one per row, with the
                // UUID in hyphenated form in column 11.
                Assert.Equal("FECHA", sheet.Cell(1, 1).GetString());
                Assert.Equal("UUID", sheet.Cell(1, 11).GetString());
                Assert.Equal(new Guid((string)first["UUID"]).ToString(), sheet.Cell(3, 11).GetString());
                Assert.Equal(new Guid((string)second["UUID"]).ToString(), sheet.Cell(4, 11).GetString());
            }
        }
    }
}
