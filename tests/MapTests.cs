/*
 * Tests drive Utility.Process end to end with the same Chicago-to-Dallas request and check the
 * view it returns, then check the XML, cloning and option helpers on their own. Helpers chain
 * together: Generated maps a fresh view, and Replay sends a clone of it back with one action set,
 * so each test can compare the returned view against the untouched original.
 */
using System;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace MapTestApp.Tests
{
	public class MapTests
	{
		private const string Chicago = "-87.65, 41.85";
		private const string Dallas = "-96.80, 32.78";

		/// <summary>
		/// Each call builds and disposes its own Utility, so no map state carries over between
		/// requests; the destination is always Dallas.
		/// </summary>
		private static MapPackage Process(string origin, Map map)
		{
			MapPackage request = new MapPackage();
			request.Origin = origin;
			request.Destination = Dallas;
			request.Map = map;
			using (Utility utility = new Utility())
			{
				return utility.Process(request);
			}
		}

		private static Map Generated()
		{
			return Process(Chicago, new Map()).Map;
		}

		/// <summary>
		/// Cloning keeps the caller's view unchanged so assertions can compare before and after;
		/// set runs after Action so it can fill that action's fields.
		/// </summary>
		private static Map Replay(Map view, MapAction action, Action<Map> set = null)
		{
			Map map = view.Clone();
			map.Action = action;
			set?.Invoke(map);
			return Process(Chicago, map).Map;
		}

		[Fact]
		public void GenerateFramesBothEndsInAGifOfTheRequestedSize()
		{
			Map map = new Map();
			map.Width = 400;
			map.Height = 200;
			MapPackage response = Process(Chicago, map);

			byte[] gif = response.MapBytes;
			// A GIF starts with "GIF8", and its logical screen width and height are little-endian
			// 16-bit values at bytes 6 and 8.
			Assert.Equal("GIF8", Encoding.ASCII.GetString(gif, 0, 4));
			Assert.Equal(400, BitConverter.ToUInt16(gif, 6));
			Assert.Equal(200, BitConverter.ToUInt16(gif, 8));
			Map view = response.Map;
			// The midpoint of the two ends is (-87.65 + -96.80) / 2 = -92.225 and (41.85 + 32.78)
			// / 2 = 37.315 degrees, in millionths, with one unit of rounding allowed.
			Assert.InRange(view.XCenterCoordinate, -92225001, -92224999);
			Assert.InRange(view.YCenterCoordinate, 37314999, 37315001);
			// Each pin lies 4.575 degrees east or west and 4.535 north or south of the center.
			Assert.True(view.XZoomLevel / 2 >= 4575000 && view.YZoomLevel / 2 >= 4535000);
		}

		[Theory]
		[InlineData(MapAction.ZoomIn, 0, 0.5)]
		[InlineData(MapAction.ZoomOut, 0, 2.0)]
		[InlineData(MapAction.Zoom, 2, 0.25)]
		[InlineData(MapAction.Zoom, -1, 2.0)]
		[InlineData(MapAction.Zoom, 0, 1.0)]
		public void ZoomScalesTheReplayedViewAboutItsCenter(MapAction action, int zoomTo, double factor)
		{
			Map view = Generated();
			Map zoomed = Replay(view, action, m => m.ZoomTo = zoomTo);

			Assert.Equal(view.XCenterCoordinate, zoomed.XCenterCoordinate);
			Assert.Equal(view.YCenterCoordinate, zoomed.YCenterCoordinate);
			// The range is one unit below the exact product to allow integer truncation; the data
			// show Zoom:2 giving a quarter, Zoom:-1 double and Zoom:0 no change.
			Assert.InRange(zoomed.XZoomLevel, view.XZoomLevel * factor - 1, view.XZoomLevel * factor);
			Assert.InRange(zoomed.YZoomLevel, view.YZoomLevel * factor - 1, view.YZoomLevel * factor);
		}

		[Fact]
		public void CenterMovesToThePointUnderTheClickedPixelCountedFromTheTop()
		{
			Map view = Generated();
			Map centered = Replay(view, MapAction.Center, m => { m.NewXCenterCoordinate = 100; m.NewYCenterCoordinate = 50; });

			// Pixels count from the left and the top of the default 500 by 300 image, so the
			// expected x is left + 100/500 of the span and the expected y is top - 50/300 of it.
			double left = view.XCenterCoordinate - view.XZoomLevel / 2.0;
			double top = view.YCenterCoordinate + view.YZoomLevel / 2.0;
			Assert.InRange(centered.XCenterCoordinate, left + 100.0 * view.XZoomLevel / 500 - 10, left + 100.0 * view.XZoomLevel / 500 + 10);
			Assert.InRange(centered.YCenterCoordinate, top - 50.0 * view.YZoomLevel / 300 - 10, top - 50.0 * view.YZoomLevel / 300 + 10);
			Assert.Equal(view.XZoomLevel, centered.XZoomLevel);
		}

		[Theory]
		[InlineData(25, -10)]
		[InlineData(-20, 15)]
		public void PanShiftsTheCenterByAPercentOfTheView(int north, int east)
		{
			Map view = Generated();
			Map panned = Replay(view, MapAction.Pan, m => m.Pan = new MapPan(north, east));

			// A percent moves the center by that fraction of the span; for north 25 with a span of
			// 1,000,000 the y center must rise by 250,000 ± 1.
			Assert.InRange(panned.YCenterCoordinate - view.YCenterCoordinate, north / 100.0 * view.YZoomLevel - 1, north / 100.0 * view.YZoomLevel + 1);
			Assert.InRange(panned.XCenterCoordinate - view.XCenterCoordinate, east / 100.0 * view.XZoomLevel - 1, east / 100.0 * view.XZoomLevel + 1);
			Assert.Equal(view.XZoomLevel, panned.XZoomLevel);
		}

		[Fact]
		public void RegenerateReturnsTheSameView()
		{
			Map view = Generated();
			// A nonzero detail level is set first so the XML comparison also shows it surviving
			// the round trip.
			view.DetailLevel = 3;
			Map again = Replay(view, MapAction.Regenerate);

			Assert.Equal(view.ToXml(), again.ToXml());
		}

		[Fact]
		public void AnEmptyOriginMakesProcessFail()
		{
			// The test pins the exception type, so a change in how an empty origin fails will
			// break it.
			Assert.Throws<NullReferenceException>(() => Process("", new Map()));
		}

		[Fact]
		public void MapToXmlWritesTheWholeDocument()
		{
			Map map = new Map();
			map.Action = MapAction.Pan;
			map.Pan = new MapPan(5, -3);
			map.XCenterCoordinate = -87650000;
			map.YCenterCoordinate = 41850000;
			map.XZoomLevel = 2000;
			map.YZoomLevel = 1000;
			map.ZoomTo = -2;
			map.NewXCenterCoordinate = 10;
			map.NewYCenterCoordinate = 20;
			map.DetailLevel = 1;

			string xml = map.ToXml();
			Assert.Equal("<map><height>300</height><width>500</width><action>Pan</action><pan><north>5</north><east>-3</east></pan>"
				+ "<x>-87650000</x><y>41850000</y><xZoomLevel>2000</xZoomLevel><yZoomLevel>1000</yZoomLevel><zoomTo>-2</zoomTo>"
				+ "<newXCenterCoordinate>10</newXCenterCoordinate><newYCenterCoordinate>20</newYCenterCoordinate><detailLevel>1</detailLevel></map>", xml);
			Assert.Equal("map", XDocument.Parse(xml).Root.Name.LocalName);
		}

		[Fact]
		public void XmlEncoderEscapesAndDecodes()
		{
			// The expected string shows control characters dropped, tab and CRLF kept, angle
			// brackets left alone and an existing &amp; not escaped twice, while the next round
			// trip must give back the literal entity text.
			Assert.Equal("ab\t &amp;\r\n c&apos;s &quot;<d>&quot; &amp;", XmlEncoder.EncodeString("a\u0001b\t &\r\n c's \"<d>\"\u007F &amp;"));
			Assert.Equal("", XmlEncoder.EncodeString(""));
			Assert.Equal("& ' \"", XmlEncoder.DecodeString("&amp; &apos; &quot;"));
			Assert.Equal("&apos; &quot;", XmlEncoder.DecodeString(XmlEncoder.EncodeString("&apos; &quot;")));

			StringBuilder sb = new StringBuilder("x & 'y'");
			XmlEncoder.EncodeString(sb);
			Assert.Equal("x &amp; &apos;y&apos;", sb.ToString());
			XmlEncoder.DecodeString(sb);
			Assert.Equal("x & 'y'", sb.ToString());
		}

		[Fact]
		public void MapPackageCloneHasItsOwnMapAndPanAndNoBytes()
		{
			MapPackage package = new MapPackage();
			package.Origin = Chicago;
			package.MapBytes = new byte[] { 1 };
			package.Map.Pan.NorthPercent = 5;

			MapPackage clone = package.Clone();
			clone.Map.Pan.NorthPercent = 7;
			clone.Map.XZoomLevel = 9;

			// The clone must not share the image bytes, and changes to its Map or Pan must leave
			// the original's unchanged.
			Assert.Null(clone.MapBytes);
			Assert.Equal(Chicago, clone.Origin);
			Assert.Equal(5, package.Map.Pan.NorthPercent);
			Assert.Equal(0, package.Map.XZoomLevel);
		}

		[Fact]
		public void MapOptionsJoinsTheStopsAndTheOptions()
		{
			MapOptions options = new MapOptions("A", "B");
			Assert.Equal("A|B", options.MapLocationString);
			Assert.Equal("pov|open|", options.MapOptionString);
		}
	}
}
