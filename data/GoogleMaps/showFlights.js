// Shows SquawkBox's live flights on the map page: reads the flight data file every
// updateFrequencyInSecs seconds and keeps one marker with a label per aircraft, and the trails.
// The page's options: Lbls (0 click to view, 1 mouse over, 2 permanent), TxtSize (per cent),
// lblTrns (label transparency, per cent) and ConTrans (trail transparency, per cent).

var aircraftMarkers = {};
var trailLines = [];

// The aircraft's label, drawn by the page beside its marker in LiveMaps.css's aircraftlabel style
function AircraftLabel(marker)
{
  var div = this.div = document.createElement('div');
  this.marker = marker;
  div.className = 'aircraftlabel';
  div.style.position = 'absolute';
  div.style.fontSize = TxtSize + '%';
  div.style.opacity = (100 - lblTrns) / 100;
  div.style.visibility = Lbls == 2 ? 'visible' : 'hidden';
  if (Lbls == 1)
  {
    google.maps.event.addListener(marker, 'mouseover', function() { div.style.visibility = 'visible'; });
    google.maps.event.addListener(marker, 'mouseout', function() { div.style.visibility = 'hidden'; });
  }
  if (Lbls == 0)
    google.maps.event.addListener(marker, 'click', function() { div.style.visibility = div.style.visibility == 'visible' ? 'hidden' : 'visible'; });
  this.setMap(map);
}
AircraftLabel.prototype = new google.maps.OverlayView();
AircraftLabel.prototype.onAdd = function() { this.getPanes().floatPane.appendChild(this.div); };
AircraftLabel.prototype.onRemove = function() { this.div.parentNode.removeChild(this.div); };
AircraftLabel.prototype.draw = function()
{
  var projection = this.getProjection();
  if (!projection) return;
  var p = projection.fromLatLngToDivPixel(this.marker.getPosition());
  this.div.style.left = (p.x + 12) + 'px';
  this.div.style.top = (p.y - 8) + 'px';
};

// Applies the saved map view, "latitude,longitude,zoom" in the cookie called name, if there is one
function getCookie(name)
{
  var cookies = document.cookie.split(';');
  for (var i = 0; i < cookies.length; i++)
  {
    var cookie = cookies[i].replace(/^\s+/, '');
    if (cookie.indexOf(name + '=') == 0)
    {
      var view = unescape(cookie.substring(name.length + 1)).split(',');
      if (view.length == 3 && map)
      {
        map.setCenter(new google.maps.LatLng(parseFloat(view[0]), parseFloat(view[1])));
        map.setZoom(parseInt(view[2], 10));
      }
      return unescape(cookie.substring(name.length + 1));
    }
  }
  return null;
}

// The label's text: the layout string's letters, lines separated by ';'. The altitude is a
// flight level at or above the transition altitude, in feet below it.
function labelText(layout, fields, transitionAltitude)
{
  var names = { M: 2, L: 3, R: 6, F: 7, P: 8, T: 9, S: 10, H: 11, V: 12 };
  var lines = layout.split(';');
  var text = [];
  for (var i = 0; i < lines.length; i++)
  {
    var parts = [];
    for (var j = 0; j < lines[i].length; j++)
    {
      var index = names[lines[i].charAt(j)];
      if (index == undefined) continue;
      var value = fields[index];
      if (lines[i].charAt(j) == 'L')
      {
        var feet = parseInt(value, 10);
        value = feet >= transitionAltitude ? 'FL' + Math.round(feet / 100) : feet + 'ft';
      }
      if (value && value != '-') parts.push(value);
    }
    if (parts.length > 0) text.push(parts.join(' '));
  }
  return text.join('\n');
}

function showFlightData(xml)
{
  var options = xml.getElementsByTagName('o');
  var o = options.length > 0 ? options[0].getAttribute('O').split('/') : ['0'];
  var layout = o.length > 13 ? o[13] : 'F;L';
  var contrails = o.length > 3 && o[3] == '1';
  var seen = {};
  var aircraft = xml.getElementsByTagName('a');
  for (var i = 0; o[0] == '1' && i < aircraft.length; i++)
  {
    var fields = aircraft[i].getAttribute('p').split('/');
    var modeS = fields[2];
    var position = new google.maps.LatLng(parseFloat(fields[0]), parseFloat(fields[1]));
    var icon = 'MapImages/' + fields[4] + '.png';
    var label = labelText(layout, fields, parseInt(o[11], 10));
    seen[modeS] = true;
    var marker = aircraftMarkers[modeS];
    if (marker)
    {
      marker.setPosition(position);
      marker.setIcon(icon);
      marker.setTitle(label);
    }
    else
    {
      marker = aircraftMarkers[modeS] = new google.maps.Marker({ position: position, map: map, icon: icon, title: label });
      marker.aircraftLabel = new AircraftLabel(marker);
    }
    marker.aircraftLabel.div.innerText = label;
    marker.aircraftLabel.draw();
  }
  for (var key in aircraftMarkers)
  {
    if (!seen[key])
    {
      aircraftMarkers[key].aircraftLabel.setMap(null);
      aircraftMarkers[key].setMap(null);
      delete aircraftMarkers[key];
    }
  }
  for (var i = 0; i < trailLines.length; i++) trailLines[i].setMap(null);
  trailLines = [];
  var trails = xml.getElementsByTagName('l');
  for (var i = 0; contrails && o[0] == '1' && i < trails.length; i++)
  {
    // The first point is absolute, each later one is an offset in 1/10000 degree from the first
    var style = trails[i].getAttribute('c').split('/');
    var points = trails[i].getAttribute('p').split('/');
    var first = points[0].split(';');
    var lat = parseFloat(first[0]), lon = parseFloat(first[1]);
    var path = [new google.maps.LatLng(lat, lon)];
    for (var j = 1; j < points.length; j++)
    {
      var offset = points[j].split(';');
      path.push(new google.maps.LatLng(lat + parseInt(offset[0], 10) / 10000, lon + parseInt(offset[1], 10) / 10000));
    }
    trailLines.push(new google.maps.Polyline({ path: path, map: map, strokeColor: style[0], strokeWeight: parseInt(style[1], 10), strokeOpacity: (100 - ConTrans) / 100 }));
  }
}

function showFlights()
{
  var request = new XMLHttpRequest();
  request.onreadystatechange = function()
  {
    if (request.readyState == 4 && request.responseText)
    {
      var xml = new DOMParser().parseFromString(request.responseText, 'text/xml');
      showFlightData(xml);
    }
  };
  request.open('GET', flightDataLocation + '?' + new Date().getTime(), true);
  request.send(null);
  setTimeout(showFlights, updateFrequencyInSecs * 1000);
}
