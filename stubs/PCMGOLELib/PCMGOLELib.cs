// Stand-in for the COM mapping component PCMGOLELib, which is not on these machines. It holds
// only the members that MapTestApp.Utility calls. Places are read as "longitude, latitude" in
// decimal degrees only: there are no place names, roads or routing, a trip is drawn as straight
// legs between its stops, and the GIF shows the pins and the trip on a white ground.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace PCMGOLELib
{
	/// <summary>
	/// A view: center (x = longitude, y = latitude) and spans (xzoom, yzoom) in millionths of a degree.
	/// </summary>
	public interface IPCMMapsettings
	{
		int x { get; }
		int y { get; }
		int xzoom { get; }
		int yzoom { get; }
		int detail { get; }
	}

	public class PCMMapsettings : IPCMMapsettings
	{
		public int x { get; set; }
		public int y { get; set; }
		public int xzoom { get; set; }
		public int yzoom { get; set; }
		public int detail { get; set; }
	}

	public class PCMMapMgrClass
	{
		public PCMMap CreateMap()
		{
			return new PCMMap();
		}
	}

	public class PCMMap
	{
		private class Plot
		{
			public string Layer;
			public string Style;
			public (double X, double Y)[] Points;
		}

		// The whole world until a view is set or framed.
		private PCMMapsettings view = new PCMMapsettings { xzoom = 360000000, yzoom = 180000000 };
		private readonly List<Plot> pins = new List<Plot>();
		private readonly List<Plot> trips = new List<Plot>();

		// The stand-in has no region data and draws no scale bar, so these change nothing.
		public void SwitchRegion(string region)
		{
		}

		public void SetScaleUnits(int units)
		{
		}

		public void SetMapSettings(int x, int y, int xzoom, int yzoom, int detail)
		{
			this.view = new PCMMapsettings { x = x, y = y, xzoom = xzoom, yzoom = yzoom, detail = detail };
		}

		public IPCMMapsettings MapSettings()
		{
			return new PCMMapsettings { x = view.x, y = view.y, xzoom = view.xzoom, yzoom = view.yzoom, detail = view.detail };
		}

		public void ZoomIn()
		{
			view.xzoom /= 2;
			view.yzoom /= 2;
		}

		public void ZoomOut()
		{
			view.xzoom *= 2;
			view.yzoom *= 2;
		}

		/// <summary>
		/// Moves the center by fraction of the span: 0 north, 2 east, 4 south, 6 west.
		/// </summary>
		public void Pan(int direction, double fraction)
		{
			switch (direction)
			{
				case 0: view.y += (int)Math.Round(fraction * view.yzoom); break;
				case 2: view.x += (int)Math.Round(fraction * view.xzoom); break;
				case 4: view.y -= (int)Math.Round(fraction * view.yzoom); break;
				case 6: view.x -= (int)Math.Round(fraction * view.xzoom); break;
			}
		}

		public void PlotPin(string layer, string pin, string importance, string style, string location, string label)
		{
			pins.Add(new Plot { Layer = layer, Style = style, Points = new[] { Locate(location) } });
		}

		public void PlotTrip(string layer, string trip, string importance, string style, string stops, string options)
		{
			trips.Add(new Plot { Layer = layer, Style = style, Points = stops.Split('|').Select(Locate).ToArray() });
		}

		/// <summary>
		/// Centers the view between the layer's pins and spans them with a tenth more on each side.
		/// </summary>
		public void FramePinMap(string layer)
		{
			(double X, double Y)[] points = pins.Where(p => p.Layer == layer).Select(p => p.Points[0]).ToArray();
			double left = points.Min(p => p.X), right = points.Max(p => p.X);
			double bottom = points.Min(p => p.Y), top = points.Max(p => p.Y);
			view.x = (int)Math.Round((left + right) / 2);
			view.y = (int)Math.Round((bottom + top) / 2);
			view.xzoom = (int)Math.Max((right - left) * 1.2, 10000);
			view.yzoom = (int)Math.Max((top - bottom) * 1.2, 10000);
		}

		/// <summary>
		/// The point under pixel (x, y) of a width x height image of the view, y from the bottom.
		/// </summary>
		public string GetGifPointLatlong(int width, int height, int x, int y)
		{
			double lon = (view.x - view.xzoom / 2.0 + (double)x * view.xzoom / width) / 1000000;
			double lat = (view.y - view.yzoom / 2.0 + (double)y * view.yzoom / height) / 1000000;
			return string.Format(CultureInfo.InvariantCulture, "{0:F6}{1},{2:F6}{3}",
				Math.Abs(lat), lat < 0 ? "S" : "N", Math.Abs(lon), lon < 0 ? "W" : "E");
		}

		public void CreateGifBytes(int width, int height, int scalePlacement, ref object gif)
		{
			using (Image<Rgba32> image = new Image<Rgba32>(width, height, Color.White))
			{
				foreach (Plot trip in trips)
				{
					// "Green|4": colour and line width in pixels.
					string[] style = trip.Style.Split('|');
					Color colour = Color.Parse(style[0]);
					double halfWidth = int.Parse(style[1]) / 2.0;
					(double X, double Y)[] stops = trip.Points.Select(p => ToPixel(p, width, height)).ToArray();
					for (int i = 1; i < stops.Length; i++)
					{
						(double X, double Y) a = stops[i - 1], b = stops[i];
						Fill(image, colour, (px, py) => Distance(px, py, a, b) <= halfWidth);
					}
				}
				foreach (Plot pin in pins)
				{
					// "Red box 4": colour, shape and half the box's side in pixels.
					string[] style = pin.Style.Split(' ');
					int size = int.Parse(style[2]);
					(double X, double Y) c = ToPixel(pin.Points[0], width, height);
					Fill(image, Color.Parse(style[0]), (px, py) => Math.Abs(px - c.X) <= size && Math.Abs(py - c.Y) <= size);
				}
				using (MemoryStream stream = new MemoryStream())
				{
					image.SaveAsGif(stream);
					gif = stream.ToArray();
				}
			}
		}

		/// <summary>
		/// Reads "longitude, latitude" in decimal degrees into millionths; anything else is unknown.
		/// </summary>
		private static (double X, double Y) Locate(string location)
		{
			string[] parts = (location ?? "").Split(',');
			double lon = 0, lat = 0;
			if (parts.Length != 2
				|| !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lon)
				|| !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat))
			{
				throw new COMException("Unknown location: " + location);
			}
			return (lon * 1000000, lat * 1000000);
		}

		private (double X, double Y) ToPixel((double X, double Y) point, int width, int height)
		{
			return ((point.X - (view.x - view.xzoom / 2.0)) * width / view.xzoom,
				(view.y + view.yzoom / 2.0 - point.Y) * height / view.yzoom);
		}

		private static double Distance(int px, int py, (double X, double Y) a, (double X, double Y) b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y, length = dx * dx + dy * dy;
			double t = length == 0 ? 0 : Math.Clamp(((px - a.X) * dx + (py - a.Y) * dy) / length, 0, 1);
			double ex = px - (a.X + t * dx), ey = py - (a.Y + t * dy);
			return Math.Sqrt(ex * ex + ey * ey);
		}

		private static void Fill(Image<Rgba32> image, Color colour, Func<int, int, bool> covers)
		{
			Rgba32 pixel = colour.ToPixel<Rgba32>();
			for (int py = 0; py < image.Height; py++)
			{
				for (int px = 0; px < image.Width; px++)
				{
					if (covers(px, py))
					{
						image[px, py] = pixel;
					}
				}
			}
		}
	}
}
