// Calls a JSON web method (.asmx ScriptService method or static page method) and hands its result to done.
function callService(url, args, done) {
    var x = new XMLHttpRequest();
    x.open('POST', url, true);
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.onload = function () {
        var r = x.responseText ? JSON.parse(x.responseText) : {};
        if (x.status == 200) { if (done) done(r.d); } else { alert(r.Message || x.statusText); }
    };
    x.send(JSON.stringify(args || {}));
}
// The web methods take their arguments as one JSON array text in "headerdata".
function headerdata(obj) { return JSON.stringify([obj]); }
// Writes a list of objects as an HTML table into the element id.
function showTable(id, rows) {
    var html = '<table border="1">';
    (rows || []).forEach(function (row, i) {
        if (i == 0) { html += '<tr>' + Object.keys(row).filter(function (k) { return k != '__type'; }).map(function (k) { return '<th>' + k + '</th>'; }).join('') + '</tr>'; }
        html += '<tr>' + Object.keys(row).filter(function (k) { return k != '__type'; }).map(function (k) { return '<td>' + (row[k] == null ? '' : row[k]) + '</td>'; }).join('') + '</tr>';
    });
    document.getElementById(id).innerHTML = html + '</table>';
}
function value(id) { return document.getElementById(id).value; }
