// Shows the room of mrfdata/layers.json: every layer's default permutation stacked by z-index (a layer with
// "enabled" 0 offers no choice but is still drawn); clicking an enabled layer's thumbnail shows that permutation.
(function () {
  var data = 'mrfdata/';
  var request = new XMLHttpRequest();
  request.open('GET', data + 'layers.json');
  request.onload = function () {
    var layers = JSON.parse(request.responseText).layers;
    var room = document.getElementById('room');
    var choices = document.getElementById('choices');
    layers.forEach(function (layer) {
      if (layer.permutations.length === 0) return;
      room.style.width = layer.imagewidth + 'px';
      room.style.height = layer.imageheight + 'px';
      var image = document.createElement('img');
      image.style.zIndex = layer.zindex;
      room.appendChild(image);
      if (layer.enabled) {
        var heading = document.createElement('h3');
        heading.textContent = layer.layername;
        choices.appendChild(heading);
      }
      layer.permutations.forEach(function (permutation) {
        // "layer/permutation/" with no file name: no thumbnail, the name is shown instead
        var hasThumbnail = permutation.thumbnail.slice(-1) !== '/';
        var thumbnail = document.createElement(hasThumbnail ? 'img' : 'button');
        if (hasThumbnail) thumbnail.src = data + permutation.thumbnail;
        else thumbnail.textContent = permutation.name;
        thumbnail.title = permutation.name;
        thumbnail.onclick = function () {
          image.src = data + permutation.image;
          Array.prototype.forEach.call(choices.querySelectorAll('[data-layer="' + layer.layername + '"]'), function (other) {
            other.className = '';
          });
          thumbnail.className = 'chosen';
        };
        thumbnail.setAttribute('data-layer', layer.layername);
        if (layer.enabled && permutation.hide !== 'True') choices.appendChild(thumbnail);
        if (permutation.defaultperm === 'True' || !image.src) thumbnail.onclick();
      });
    });
  };
  request.send();
})();
