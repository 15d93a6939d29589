/*
 * Renders route maps through the PCMGOLELib map manager COM object that each Utility creates and
 * owns. Process builds a map for the request's origin and destination and, unless the action is
 * Generate, applies the action on top of the earlier center and zoom. It then plots both pins and
 * the trip, renders GIF bytes and returns a new MapPackage. Per-call COM objects are released in a
 * finally block, but the manager is released only by Dispose().
 */
using System;
using System.Text.RegularExpressions;

namespace MapTestApp
{
	using System.Runtime.InteropServices;
	using System;
	using System.Diagnostics;
	using System.Runtime.Remoting;

	/// <summary>
	/// Summary description for Utility.
	/// </summary>
	public class Utility : IDisposable
	{
		private PCMGOLELib.PCMMapMgrClass mmanager;
		private bool disposed = false;

		public Utility()
		{
			this.mmanager = new PCMGOLELib.PCMMapMgrClass();
		}

		/// <summary>
		/// The finalizer passes false, which only marks the object disposed. The COM manager is
		/// released only when Dispose() is called explicitly.
		/// </summary>
		~Utility()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposeManagedResources)
		{
			// process only if mananged and unmanaged resources have
			// not been disposed of.
			if (!this.disposed)
			{
				if (disposeManagedResources)
				{
					// Release COM objects specific to package
					if (this.mmanager != null)
					{
						while (System.Runtime.InteropServices.Marshal.IsComObject(this.mmanager) && System.Runtime.InteropServices.Marshal.ReleaseComObject(this.mmanager) > 0);
						// The loop above calls ReleaseComObject until the returned reference count
						// reaches zero, so the wrapper drops every reference before the field is
						// cleared.
						this.mmanager = null;
					}
					// explicitly tell GC to reclaim memory occupied by COM objects
					GC.Collect(0);

				}
				// dispose unamanaged resources
				disposed = true;
			}
		}
		
		public MapPackage Process(MapPackage request)
		{
			int gifHeight, gifWidth;
			double panshiftY;
			double panshiftX;
			MapAction maAction;
			MapOptions mO;

			// The response starts from MapPackage defaults, so its size, action, pan, origin and
			// destination are not copied from the request.
			MapPackage mpResponse = new MapPackage();
			PCMGOLELib.PCMMap map = null;
			PCMGOLELib.IPCMMapsettings mapsettings = null;

			// Options is null when Origin or Destination is the empty string, and the next use of
			// mO then throws NullReferenceException inside the try. A null Origin or Destination
			// is passed on as a null name.
			mO = request.Options;
			maAction = request.Map.Action;

			gifHeight = request.Map.Height;
			gifWidth = request.Map.Width;

			try
			{
				map = this.mmanager.CreateMap();
				map.SwitchRegion(mO.MapRegionName);

				// if not generating from scratch then use the old coordinates and zoom levels...
				if (maAction.Equals(MapAction.Generate) == false)
				{
					// Set the center point and zoom level!
					map.SetMapSettings(request.Map.XCenterCoordinate, request.Map.YCenterCoordinate, request.Map.XZoomLevel, request.Map.YZoomLevel, request.Map.DetailLevel);

					// Only non-Generate actions reach this switch. Regenerate has no case, so it
					// redraws at the restored center and zoom.
					switch (maAction)
					{
						case MapAction.ZoomIn:
							map.ZoomIn();
							break;
						case MapAction.ZoomOut:
							map.ZoomOut();
							break;
						case MapAction.Zoom:
							MapZoom(map, request.Map.ZoomTo);
							break;
						case MapAction.Center:
							// The clicked y is turned around against the image height, so y 50 on
							// a 300-pixel-high image is passed as 250.
							string newCenterLatLong = map.GetGifPointLatlong(gifWidth, gifHeight, request.Map.NewXCenterCoordinate, gifHeight - request.Map.NewYCenterCoordinate);
							MapMoveToNewCenter(newCenterLatLong, map, request);
							break;
						case MapAction.Pan:
							int northPercent = request.Map.Pan.NorthPercent;
							if (northPercent != 0)
							{
								// The percent becomes a fraction and its sign picks the pan code:
								// 25 pans with code 0 by 0.25, while -30 uses code 4 with a
								// positive 0.3. East works the same way with codes 2 and 6.
								panshiftY = Convert.ToDouble(northPercent) / 100;
								if (panshiftY >= 0)
								{
									map.Pan(0, panshiftY);
								}
								else
								{
									map.Pan(4, panshiftY * -1);
								}
							}
							int eastPercent = request.Map.Pan.EastPercent;
							if (eastPercent != 0)
							{
								panshiftX = Convert.ToDouble(request.Map.Pan.EastPercent) / 100;
								if (panshiftX >= 0)
								{
									map.Pan(2, panshiftX);
								}
								else
								{
									map.Pan(6, panshiftX * -1);
								}
							}
							break;
					}
				}

				//insure that we are working in miles
				map.SetScaleUnits(mO.MapScaleOption);

				//map parameters
				map.PlotPin(MapOptions.layerName, MapOptions.oPinName, MapOptions.importance, MapOptions.pinStyle, mO.Oname, "");
				map.PlotPin(MapOptions.layerName, MapOptions.dPinName, MapOptions.importance, MapOptions.pinStyle, mO.Dname, "");
				map.PlotTrip(MapOptions.layerName, MapOptions.tripName, MapOptions.importance, MapOptions.pathStyle, mO.MapLocationString, mO.MapOptionString);
				//frame out the map
				if (maAction.Equals(MapAction.Generate))
				{
					// Only Generate fits the view to the pins; every other action keeps the center
					// and zoom set above.
					map.FramePinMap(MapOptions.layerName);
				}

				// create gif
				object o = new object();
				map.CreateGifBytes(gifWidth, gifHeight, MapOptions.gifScalePlacement, ref o);
				mpResponse.MapBytes = (byte[])o;

				// set return map settings...
				mapsettings = map.MapSettings();
				// Only center, zoom and detail come back. The caller must copy them into the next
				// request's Map so that non-Generate actions continue from this view.
				mpResponse.Map.XCenterCoordinate = mapsettings.x;
				mpResponse.Map.YCenterCoordinate = mapsettings.y;
				mpResponse.Map.XZoomLevel = mapsettings.xzoom;
				mpResponse.Map.YZoomLevel = mapsettings.yzoom;
				mpResponse.Map.DetailLevel = mapsettings.detail;

			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw;
			}
			finally
			{
				KillComObject(ref mapsettings);
				KillComObject(ref map);
			}

			return mpResponse;
		}

		private static void MapZoom(PCMGOLELib.PCMMap map, int times)
		{
			if (times < 0)
			{
				MapZoom(map, times * -1, false);
			}
			else
			{
				MapZoom(map, times, true);
			}
		}
		private static void MapZoom(PCMGOLELib.PCMMap map, int times, bool ZoomingIn)
		{
			if (ZoomingIn)
			{
				for (int i = 0; i < times; i++)
				{
					map.ZoomIn();
				}
			}
			else
			{
				for (int i = 0; i < times; i++)
				{
					map.ZoomOut();
				}
			}
		}
		/// <summary>
		/// Reads a string such as "41.5 N, 89.25 W": groups 2 and 3 hold the latitude digits and
		/// fraction and 6 its N or S, while 11, 12 and 15 do the same for longitude. S and W add a
		/// minus sign, so this yields 41500000 and -89250000, passed longitude first. A string that
		/// does not match leaves the groups empty, and float.Parse throws FormatException.
		/// </summary>
		private static void MapMoveToNewCenter(string newCenterLatLong, PCMGOLELib.PCMMap map, MapPackage request)
		{
			string latMillionths;
			string lonMillionths;
			const string latLongPattern = @"^\s*(([0-9]+)(\.([0-9]+))?(\s)*(n|s)?)(\s)*(,)(\s)*(([0-9]+)(\.([0-9]+))?(\s)*(e|w)?)(\s*,\s*\w{2})?\s*$";
			RegexOptions latLongOptions = RegexOptions.None;
			latLongOptions |= RegexOptions.IgnoreCase;
			Regex latLong = new Regex(latLongPattern, latLongOptions);
			Match latlongMatch = latLong.Match(newCenterLatLong);

			if (latlongMatch.Groups[6].Value.ToLower() == "s")
			{
				latMillionths = "-";
			}
			else
			{
				latMillionths = "";
			}
			if (latlongMatch.Groups[15].Value.ToLower() == "w")
			{
				lonMillionths = "-";
			}
			else
			{
				lonMillionths = "";
			}
			latMillionths += MapIntStringFromDecimal(latlongMatch.Groups[2].Value + latlongMatch.Groups[3].Value);
			lonMillionths += MapIntStringFromDecimal(latlongMatch.Groups[11].Value + latlongMatch.Groups[12].Value);
			map.SetMapSettings(int.Parse(lonMillionths), int.Parse(latMillionths), request.Map.XZoomLevel, request.Map.YZoomLevel, request.Map.DetailLevel);
		}
		private static string MapIntStringFromDecimal(string input)
		{
			float tempFloat = float.Parse(input, System.Globalization.CultureInfo.InvariantCulture);
			tempFloat = tempFloat * 1000000;
			int intPart = Convert.ToInt32(tempFloat);
			return intPart.ToString();
		}
		private static void KillComObject(ref PCMGOLELib.PCMMap anObject)
		{
			if (anObject != null)
			{
				while (System.Runtime.InteropServices.Marshal.IsComObject(anObject) && System.Runtime.InteropServices.Marshal.ReleaseComObject(anObject) > 0);
				anObject = null;
			}
		}
		private static void KillComObject(ref PCMGOLELib.IPCMMapsettings anObject)
		{
			if (anObject != null)
			{
				while (System.Runtime.InteropServices.Marshal.IsComObject(anObject) && System.Runtime.InteropServices.Marshal.ReleaseComObject(anObject) > 0);
				anObject = null;
			}
		}
	}
}
