<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProductDownload.aspx.cs" Inherits="ObsaRen.ProductDownload.ProductDownload" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Product Download</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        Product type <select id="producttype"></select>
        <input type="button" value="Manufacturers" onclick="loadMFR()" />
        <input type="button" value="Products" onclick="loadProducts()" />
        <input type="button" value="Save to database" onclick="saveProducts()" />
        <div id="status"></div>
        <div id="list"></div>
    </form>
    <script type="text/javascript">
        function status(text) { document.getElementById('status').innerText = text; }
        callService('ProductDownload.aspx/VProductType', {}, function (json) {
            var types = answer(json) || [];
            types = types.XList || types;
            document.getElementById('producttype').innerHTML = (types.map ? types : []).map(function (t) { return '<option value="' + (t.Id || t.id) + '">' + (t.Name || t.name) + '</option>'; }).join('');
        });
        // the import's filter (objVerticalProductAllInfo: product type, manufacturer, name)
        function request() { return JSON.stringify({ vpt_id: parseFloat(value('producttype') || '0'), vpmm_code: 0, ProductLikeString: '' }); }
        // a list kept as the cache files hold it: its rows, comma-separated
        function rows(list) { return JSON.stringify(list || []).slice(1, -1); }
        function keep(type, text, done) {
            var file = { type: type, filename: value('producttype') };
            callService('ProductDownload.aspx/EmptySaveJsonFile', { headerdata: '', type: headerdata(file) }, function () {
                callService('ProductDownload.aspx/SaveJsonFile', { headerdata: text, type: headerdata(file) }, done);
            });
        }
        function read(type, done) { callService('ProductDownload.aspx/ReadJsonFile', { headerdata: headerdata({ type: type, filename: value('producttype') }) }, done); }
        function answer(json) { var r = json ? JSON.parse(json) : {}; if (r.Error) { status(r.Message); return null; } return r; }
        function loadMFR() {
            callService('ProductDownload.aspx/VProductMFRMaster', { objdata: request() }, function (json) {
                var r = answer(json); if (r) keep('mfr', rows(r), function () { status('Manufacturers kept.'); });
            });
        }
        function loadProducts() {
            callService('ProductDownload.aspx/VProductAndCategoryMasterList', { objdata: request() }, function (json) {
                var r = answer(json); if (!r) return;
                keep('product', rows(r.VerticalProductMasterList), function () {
                    keep('drug', rows(r.VerticalProductDrugList), function () {
                        keep('hsn', rows(r.VerticalProductHSNList), function () { status('Products kept.'); showTable('list', (r.VerticalProductMasterList || []).slice(0, 100)); });
                    });
                });
            });
        }
        function saveProducts() {
            read('product', function (p) { read('drug', function (d) { read('hsn', function (h) {
                callService('ProductDownload.aspx/ProductSave', { productjsondata: p || '[]', drugjsondata: d || '[]', hsnjsondata: h || '[]' }, function (r) { status(r || 'Saved.'); });
            }); }); });
        }
    </script>
</body>
</html>
