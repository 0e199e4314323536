<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Classifier.aspx.cs" Inherits="Classifier" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Clasificador de comprobantes</title>
    <style>
        table { border-collapse: collapse; font-size: 0.85em; }
        th, td { border: 1px solid #ccc; padding: 3px; }
    </style>
</head>
<body>
    <form id="mainForm" runat="server">
        <asp:ScriptManager ID="scriptManager" runat="server" EnablePageMethods="true" />
        <h2><span id="page_title" runat="server"></span><span id="lblCompany" runat="server"></span></h2>
        <p>SN: <%: SN %></p>
        <p>
            Compañía:
            <select id="company" onchange="changeCompany(this.value)">
                <option value="">- - -</option>
                <% foreach (var company in GetCompanies()) { %>
                <option value="<%: company.Id %>" <%= company.Id == GuidCompany ? "selected" : "" %>><%: company.Name %></option>
                <% } %>
            </select>
        </p>
        <p>
            Proceso:
            <select id="process">
                <% foreach (var item in GetProcesses()) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %>
            </select>
            Responsable:
            <select id="responsable">
                <% foreach (var item in GetResponsables()) { %><option value="<%: item.Value %>"><%: item.Text %></option><% } %>
            </select>
            Referencia: <input id="reference" />
            Observaciones: <input id="observations" />
        </p>
        <p>
            <input type="button" value="Cargar al ADD" onclick="sendToADD()" />
            <input type="button" value="Última carga al ADD" onclick="PageMethods.GetLatestLoadADD(fillTable, showError)" />
            <input type="button" value="Exportar a Excel" onclick="exportToExcel()" />
        </p>
        <p id="message"></p>
        <table>
            <thead>
                <tr><th>No.</th><th></th><th>Fecha</th><th>Serie</th><th>Folio</th><th>Emisor</th><th>Receptor</th><th>Total</th>
                    <th>Proceso</th><th>Responsable</th><th>Referencia</th><th>Observaciones</th><th>UUID</th></tr>
            </thead>
            <tbody id="receipts"></tbody>
        </table>
    </form>
    <script>
        function $(id) { return document.getElementById(id); }
        function showMessage(text) { $('message').textContent = text; }
        function showError(error) { showMessage(error.get_message()); }

        function fillTable(rows) {
            $('receipts').innerHTML = rows.map(function (row) { return '<tr><td>' + row.join('</td><td>') + '</td></tr>'; }).join('');
        }

        function loadReceipts() {
            PageMethods.GetDownloadedSATReceipt2(function (result) { fillTable(result.SATReceipts); showMessage(result.Message || ''); }, showError);
        }

        function changeCompany(guid) {
            var query = new URLSearchParams(location.search);
            query.set('GuidCompany', guid);
            location.search = query.toString();
        }

        //  Comprobantes de los renglones marcados, leídos del renglón
        function checkedReceipts() {
            var receipts = [];
            Array.prototype.forEach.call($('receipts').rows, function (row) {
                var c = row.cells;
                function text(i, css) { return (css ? c[i].querySelector(css) : c[i]).textContent; }
                function meta(i) { return text(i) == '- - -' ? '' : text(i); }
                if (!c[1].querySelector('input').checked) return;
                receipts.push({
                    Date: text(2), Serie: text(3), Folio: text(4),
                    RFC: text(5, '.RFC'), SocialReason: text(5, '.SocialReason'),
                    RFCReceptor: text(6, '.RFCReceptor'), SocialReasonReceptor: text(6, '.SocialReasonReceptor'),
                    Total: parseFloat(text(7).replace(/[$,]/g, '')),
                    Process: meta(8), Responsable: meta(9), Reference: meta(10), Observations: meta(11), UUID: text(12)
                });
            });
            return receipts;
        }

        function selectedText(id) { var list = $(id); return list.selectedIndex < 0 ? '' : list.options[list.selectedIndex].text; }

        function sendToADD() {
            var list = checkedReceipts();
            list.forEach(function (receipt) {
                receipt.Process = selectedText('process');
                receipt.Responsable = selectedText('responsable');
                receipt.Reference = $('reference').value;
                receipt.Observations = $('observations').value;
            });
            PageMethods.ValidateRFCOwnership(list, function (valid) {
                if (!valid && list.length) { showMessage('Los comprobantes seleccionados no pertenecen a la compañía.'); return; }
                PageMethods.SendToADD(list, loadReceipts, showError);
            }, showError);
        }

        function exportToExcel() {
            PageMethods.ExportToExcel(checkedReceipts(), function (fileName) { showMessage('Archivo generado: ' + fileName); }, showError);
        }

        loadReceipts();
    </script>
</body>
</html>
