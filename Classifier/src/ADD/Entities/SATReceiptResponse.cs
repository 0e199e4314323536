/*
 * Receipts as string arrays, one per row, with a message.
 */
using System.Collections.Generic;

namespace XMLOnline.ADD.Entities
{
    public class SATReceiptResponse
    {
        public List<string[]> SATReceipts { get; set; }

        public string Message { get; set; }
    }
}
