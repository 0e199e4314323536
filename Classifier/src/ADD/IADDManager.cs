/*
 * Contract that ADDManager implements: the visitor session and its document type, the company,
 * process and responsable catalogs, the listing and ownership check of receipts, and their storage
 * with metadata. SaveDocumentADD must run before SaveMetadataADD, whose update only reaches
 * existing document rows.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using XMLOnline.ADD.Entities;

namespace XMLOnline.ADD
{
    public interface IADDManager
    {
        void InitSession();

        void SetType(int type);

        List<Company> GetCompanies();

        string GetSerialNumber();

        SATReceiptResult GetSATReceipts(string guidCompany);

        List<SATReceipt> GetLatestUpload(string guidCompany);

        void SaveLatestUpload(List<SATReceipt> satReceiptList, string guidCompany);

        bool ValidateRFCOwnership(List<SATReceipt> satReceiptList, string guidCompany);

        void SaveDocumentADD(ref List<SATReceipt> satReceiptList, string guidCompany);

        void SaveMetadataADD(List<SATReceipt> satReceiptList, string guidCompany);

        List<ListItem> GetProcesses();

        List<ListItem> GetResponsables(string guidCompany, bool includeEmpty);

        string GetTempDirectory();
    }
}
