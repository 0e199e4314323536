/*
 * One downloaded receipt with its ADD metadata. GetSATReceipts fills every property from a
 * receipts row left-joined to documents, and the save methods write the UUID and the four metadata
 * strings back.
 */
using System;

namespace XMLOnline.ADD.Entities
{
    public class SATReceipt
    {
        public string Date { get; set; }

        public string Serie { get; set; }

        public string Folio { get; set; }

        public string RFC { get; set; }

        public string SocialReason { get; set; }

        public string RFCReceptor { get; set; }

        public string SocialReasonReceptor { get; set; }

        public decimal Total { get; set; }

        public string Process { get; set; }

        public string Responsable { get; set; }

        public string Reference { get; set; }

        public string Observations { get; set; }

        public Guid UUID { get; set; }
    }
}
