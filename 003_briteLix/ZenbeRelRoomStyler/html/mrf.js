// Shows the room of mrfdata/layers.json: each enabled layer's default permutation stacked by z-index;
// clicking a permutation's thumbnail shows that permutation on its layer.
(function () {
  var data = 'mrfdata/';
  var request = new XMLHttpRequest();
  request.open('GET', data + 'layers.json');
  request.onload = function () {
    var layers = JSON.parse(request.responseText).layers;
    var room = document.getElementById('room');
    var choices = document.getElementById('choices');
    layers.forEach(function (layer) {
      if (!layer.enabled || layer.permutations.length === 0) return;
      room.style.width = layer.imagewidth + 'px';
      room.style.height = layer.imageheight + 'px';
      var image = document.createElement('img');
      image.style.zIndex = layer.zindex;
      room.appendChild(image);
      var heading = document.createElement('h3');
      heading.textContent = layer.layername;
      choices.appendChild(heading);
      layer.permutations.forEach(function (permutation) {
        var thumbnail = document.createElement('img');
        thumbnail.src = data + permutation.thumbnail;
        thumbnail.title = permutation.name;
        thumbnail.onclick = function () {
          image.src = data + permutation.image;
          Array.prototype.forEach.call(choices.querySelectorAll('img[data-layer="' + layer.layername + '"]'), function (other) {
            other.className = '';
          });
          thumbnail.className = 'chosen';
        };
        thumbnail.setAttribute('data-layer', layer.layername);
        if (permutation.hide !== 'True') choices.appendChild(thumbnail);
        if (permutation.defaultperm === 'True' || !image.src) thumbnail.onclick();
      });
    });
  };
  request.send();
})();
