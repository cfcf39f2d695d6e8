<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Imageupload.aspx.cs" Inherits="ObsaRen.PrescriptionUpload.Imageupload" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Prescription Upload</title>
    <script type="text/javascript" src="../Scripts/service.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        Bill number <input type="text" id="search" /> <input type="button" value="Find" onclick="findBills()" />
        <select id="bill" onchange="loadImages()"></select>
        <input type="file" id="files" accept="image/*" multiple="multiple" />
        <input type="button" value="Upload" onclick="upload()" />
        <div id="images"></div>
    </form>
    <script type="text/javascript">
        var ipUrl = '../ItemPicking/itempicking.asmx/';
        function findBills() {
            callService(ipUrl + 'GetPrescriptionBillList', { searchterm: value('search') }, function (json) {
                document.getElementById('bill').innerHTML = JSON.parse(json || '[]').map(function (b) { return '<option value="' + b.value + '">' + b.label + '</option>'; }).join('');
                loadImages();
            });
        }
        function loadImages() {
            if (!value('bill')) return;
            callService(ipUrl + 'LoadImage', { headerdata: headerdata({ Foldername: value('bill') }) }, function (list) {
                document.getElementById('images').innerHTML = (list || []).map(function (i) { return '<img height="200" src="' + i.Base64String + '" />'; }).join('');
            });
        }
        function upload() {
            var files = document.getElementById('files').files, images = [], left = files.length;
            Array.prototype.forEach.call(files, function (f, n) {
                var r = new FileReader();
                r.onload = function () { images[n] = { Base64String: r.result, Foldername: value('bill') }; if (--left == 0) save(images); };
                r.readAsDataURL(f);
            });
        }
        function save(images) {
            callService(ipUrl + 'SavePrescriptionImage', { headerdata: JSON.stringify(images) }, function (r) { alert((r[0] || {}).successmessage || (r[0] || {}).errormessage); loadImages(); });
        }
    </script>
</body>
</html>
