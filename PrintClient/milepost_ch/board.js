// The label board of both pages: shows what the program hands to the page and prints or saves what is
// shown. Each page sets `texts` in its language before it loads this.
var board = document.getElementById('board');
var shown = { name: '', content: null };

function show(what, name, content, imagePath) {
  shown = { name: name || '', content: content };
  document.getElementById('received').textContent = what + '\n' + JSON.stringify(content, null, 2);
  var g = board.getContext('2d');
  g.fillStyle = '#fff';
  g.fillRect(0, 0, board.width, board.height);
  g.fillStyle = '#000';
  g.font = '20px sans-serif';
  g.fillText(shown.name, 12, 32);
  if (imagePath) {
    var image = new Image();
    image.onload = function () { g.drawImage(image, 12, 48); };
    image.src = '../' + imagePath;
  }
}

var base = {
  drawBoardRender: function (path, name, width, height, rotate, cableDirection, cableLength, labelType, machineName) {
    show('base.drawBoardRender', name, { path: path, width: width, height: height, rotate: rotate, cableDirection: cableDirection,
      cableLength: cableLength, labelType: labelType, machineName: machineName }, path);
  },
  initLocalTemplate: function (name, json) { show('base.initLocalTemplate', name, json); },
  initExcel: function (json) { show('base.initExcel', 'Excel', JSON.parse(json)); }
};
var qrcodeElement = {
  drawBoardRender: function (value, msg) { show('qrcodeElement.drawBoardRender', msg, value); }
};

var socket = null;
function send(method, data) {
  var message = JSON.stringify({ key: 'form', method: method, data: data });
  if (socket && socket.readyState === WebSocket.OPEN) { socket.send(message); return; }
  socket = new WebSocket('ws://127.0.0.1:7766');
  socket.onopen = function () { socket.send(message); };
}

function printShown() {
  var info = Cef.QueryPrinterInfo();
  if (info === 'null') { alert(texts.noPrinter); return; }
  var model = info.split(',')[0].split(' ')[0];
  Cef.CommitPrintJob(model, board.toDataURL('image/png'), 1, '3', '1');
}

function saveShown() {
  var name = Cef.ShowSaveFileDialog(JSON.stringify(shown), shown.name);
  if (name) { shown.name = name; document.getElementById('received').textContent = texts.saved + name; }
}
