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
            var types = json ? JSON.parse(json) : [];
            types = types.XList || types;
            document.getElementById('producttype').innerHTML = (types || []).map(function (t) { return '<option value="' + (t.Id || t.id) + '">' + (t.Name || t.name) + '</option>'; }).join('');
        });
        function request() { return JSON.stringify({ ProductTypeId: value('producttype') }); }
        function keep(type, json, done) {
            var file = { type: type, filename: value('producttype') };
            callService('ProductDownload.aspx/EmptySaveJsonFile', { headerdata: '', type: headerdata(file) }, function () {
                callService('ProductDownload.aspx/SaveJsonFile', { headerdata: json, type: headerdata(file) }, done);
            });
        }
        function loadMFR() {
            callService('ProductDownload.aspx/VProductMFRMaster', { objdata: request() }, function (json) { keep('mfr', json || '[]', function () { status('Manufacturers kept.'); }); });
        }
        function loadProducts() {
            callService('ProductDownload.aspx/VProductAndCategoryMasterList', { objdata: request() }, function (json) {
                keep('product', json || '[]', function () { status('Products kept.'); showTable('list', JSON.parse(json || '[]').slice ? JSON.parse(json || '[]').slice(0, 100) : []); });
            });
        }
        function saveProducts() {
            var file = headerdata({ type: 'product', filename: value('producttype') });
            callService('ProductDownload.aspx/ReadJsonFile', { headerdata: file }, function (products) {
                callService('ProductDownload.aspx/ProductSave', { productjsondata: products || '[]', drugjsondata: '[]', hsnjsondata: '[]' }, function (r) { status(r); });
            });
        }
    </script>
</body>
</html>
