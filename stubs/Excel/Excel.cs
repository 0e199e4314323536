//*******************************************************************************************************
//  STAND-IN FOR EXCEL: Microsoft.Office.Interop.Excel with only the members that the Classifier page
//  calls. Excel is a host program with no COM here; this keeps the cells it is given and writes them as
//  a real .xlsx through ClosedXML.
//*******************************************************************************************************
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application : _Application
    {
    }

    public class _Application
    {
        public Application Application => (Application)this;

        public Workbooks Workbooks { get; } = new Workbooks();

        public Workbook ActiveWorkbook => Workbooks.LastOrDefault();

        public Range Cells => ActiveWorkbook.Cells;

        public void Quit()
        {
            Workbooks.Clear();
        }
    }

    public class Workbooks : List<Workbook>
    {
        public Workbook Add(object template)
        {
            Workbook workbook = new Workbook();
            base.Add(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        public Range Cells { get; } = new Range();

        public bool Saved { get; set; }

        //*******************************************************************************************************
        //  Escribe las celdas en un libro .xlsx
        //*******************************************************************************************************
        public void SaveCopyAs(string filename)
        {
            using (XLWorkbook workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.AddWorksheet("Hoja1");
                foreach (KeyValuePair<(int, int), object> cell in Cells)
                {
                    sheet.Cell(cell.Key.Item1, cell.Key.Item2).Value = XLCellValue.FromObject(cell.Value);
                }
                workbook.SaveAs(filename);
            }
        }
    }

    public class Range : Dictionary<(int, int), object>
    {
        public object this[int row, int column]
        {
            set { this[(row, column)] = value; }
        }
    }
}
