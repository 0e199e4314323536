/*
 * Receipts listed by GetSATReceipts, with their count message.
 */
using System.Collections.Generic;

namespace XMLOnline.ADD.Entities
{
    public class SATReceiptResult
    {
        public List<SATReceipt> SATReceipts { get; set; }

        public string Message { get; set; }
    }
}
