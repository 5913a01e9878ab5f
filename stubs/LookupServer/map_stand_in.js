// Stand-in for the Google Maps and Google loader scripts that SquawkBox's live map page loads:
// just the members the page and showFlights.js use. The map is a plain background; markers,
// overlays and lines are placed on it by a simple equirectangular projection. A marker shows its
// title only as a tooltip. The Earth plug-in is never available.
var google = window.google || {};
google.load = function(module, version) {};
google.setOnLoadCallback = function(callback) { window.addEventListener('load', callback); };
google.earth = { createInstance: function(div, success, failure) { setTimeout(function() { failure('no plug-in'); }, 0); } };
google.maps = {
  MapTypeId: { ROADMAP: 'roadmap', SATELLITE: 'satellite', HYBRID: 'hybrid', TERRAIN: 'terrain' },
  MapTypeControlStyle: { DEFAULT: 0, HORIZONTAL_BAR: 1, DROPDOWN_MENU: 2 },
  ControlPosition: { TOP_LEFT: 1, TOP: 2, TOP_RIGHT: 3, LEFT: 4, RIGHT: 5, BOTTOM_LEFT: 6, BOTTOM: 7, BOTTOM_RIGHT: 8 },
  NavigationControlStyle: { DEFAULT: 0, SMALL: 1, ANDROID: 2, ZOOM_PAN: 3 },
  ScaleControlStyle: { DEFAULT: 0 },
  LatLng: function(lat, lng) { this.lat = function() { return lat; }; this.lng = function() { return lng; }; },
  Map: function(div, options) {
    var self = this, center = options.center, zoom = options.zoom, overlays = [];
    div.style.position = 'relative';
    div.style.overflow = 'hidden';
    div.style.background = '#dfe8d8';
    this.div = div;
    this.getCenter = function() { return center; };
    this.getZoom = function() { return zoom; };
    this.setCenter = function(c) { center = c; self.redraw(); };
    this.setZoom = function(z) { zoom = z; self.redraw(); };
    this.add = function(o) { overlays.push(o); };
    this.remove = function(o) { overlays.splice(overlays.indexOf(o), 1); };
    this.redraw = function() { for (var i = 0; i < overlays.length; i++) overlays[i].draw(); };
    this.toPixels = function(p) {
      var scale = 256 * Math.pow(2, zoom) / 360;
      return { x: div.clientWidth / 2 + (p.lng() - center.lng()) * scale, y: div.clientHeight / 2 - (p.lat() - center.lat()) * scale };
    };
  },
  event: { addListener: function(marker, name, handler) { marker.element.addEventListener(name, handler); } },
  OverlayView: function() {},
  Marker: function(options) {
    var self = this, map = null, position = options.position;
    var img = this.element = document.createElement('img');
    img.style.position = 'absolute';
    img.className = 'aircrafticon';
    this.draw = function() {
      var p = map.toPixels(position);
      img.style.left = (p.x - 10) + 'px'; img.style.top = (p.y - 10) + 'px';
    };
    this.setPosition = function(p) { position = p; if (map) self.draw(); };
    this.getPosition = function() { return position; };
    this.setIcon = function(icon) { img.src = icon; };
    this.setTitle = function(title) { img.title = title; };
    this.setMap = function(m) {
      if (map) { map.remove(self); map.div.removeChild(img); }
      map = m;
      if (map) { map.add(self); map.div.appendChild(img); self.draw(); }
    };
    this.setIcon(options.icon);
    this.setTitle(options.title || '');
    this.setMap(options.map || null);
  },
  Polyline: function(options) {
    var self = this, map = null, svgNs = 'http://www.w3.org/2000/svg';
    var svg = document.createElementNS(svgNs, 'svg'), line = document.createElementNS(svgNs, 'polyline');
    svg.setAttribute('style', 'position:absolute;left:0;top:0;width:100%;height:100%;pointer-events:none');
    line.setAttribute('fill', 'none');
    line.setAttribute('stroke', options.strokeColor || '#000');
    line.setAttribute('stroke-width', options.strokeWeight || 2);
    line.setAttribute('stroke-opacity', options.strokeOpacity == undefined ? 1 : options.strokeOpacity);
    svg.appendChild(line);
    this.draw = function() {
      line.setAttribute('points', options.path.map(function(p) { var q = map.toPixels(p); return q.x + ',' + q.y; }).join(' '));
    };
    this.setMap = function(m) {
      if (map) { map.remove(self); map.div.removeChild(svg); }
      map = m;
      if (map) { map.add(self); map.div.appendChild(svg); self.draw(); }
    };
    this.setMap(options.map || null);
  }
};
// An overlay is drawn into the map's own element, in pixels from its top left corner
google.maps.OverlayView.prototype.setMap = function(m) {
  if (this.map) { this.map.remove(this); this.onRemove(); }
  this.map = m;
  if (m) { m.add(this); this.onAdd(); this.draw(); }
};
google.maps.OverlayView.prototype.getPanes = function() { return { floatPane: this.map.div }; };
google.maps.OverlayView.prototype.getProjection = function() {
  var map = this.map;
  return map && { fromLatLngToDivPixel: function(p) { return map.toPixels(p); } };
};
