using System;

namespace MapTestApp
{
	///	<summary>
	///	Maps one or more locations with options.
	///	</summary>
	///	<remarks>
	///	Used to set origin and destination, and map type options.
	///	</remarks>
	public class MapOptions
	{
		//PC*Miler map info
		internal const string layerName = "layer1";
		internal const string oPinName = "pin1";
		internal const string dPinName = "pin2";
		internal const string tripName = "trip1";
		internal const string importance = "1";
		/// <summary>
		/// Path and pin styles are passed to PlotTrip and PlotPin exactly as written.
		/// </summary>
		internal const string pathStyle = "Green|4";
		internal const string pinStyle = "Red box 4";
		/// <summary>
		/// Passed to CreateGifBytes with the GIF width and height.
		/// </summary>
		internal const int gifScalePlacement = 4;

		/// <summary>
		/// PCM Route Value: Practical
		/// </summary>
		internal const string PCMGRouteTypes_Practical = "prac";
		/// <summary>
		/// PCM Route Value: Shortest
		/// </summary>
		internal const string PCMGRouteTypes_Shortest = "short";
		/// <summary>
		/// PCM Route Value: Practical solo with overnights
		/// </summary>
		internal const string PCMGRouteTypes_Pov = "pov";

		/// <summary>
		/// PCM Border Value: Closed
		/// </summary>
		internal const string PCMGBorders_Closed = "closed";
		/// <summary>
		/// PCM Border Value: Open
		/// </summary>
		internal const string PCMGBorders_Open = "open";

		/// <summary>
		/// PCM HazOption Value
		/// </summary>
		internal const string PCMGHazOption = "explosive";

		/// <summary>
		/// PCM Region Value: North America
		/// </summary>
		internal const string PCMGRegion_NA = "NA";
		/// <summary>
		/// PCM Region Value: South America
		/// </summary>
		internal const string PCMGRegion_SA = "SA";
		/// <summary>
		/// PCM Region Value: Europe
		/// </summary>
		internal const string PCMGRegion_EU = "EU";
		/// <summary>
		/// PCM Region Value: Africa
		/// </summary>
		internal const string PCMGRegion_AF = "AF";
		/// <summary>
		/// PCM Region Value: Asia
		/// </summary>
		internal const string PCMGRegion_AS = "AS";
		/// <summary>
		/// PCM Region Value: Oceania
		/// </summary>
		internal const string PCMGRegion_OC = "OC"; 
   
		/// <summary>
		/// Fields are set once in the constructor and have no setters, so every instance uses the
		/// defaults below.
		/// </summary>
		private string mapRegionName;
		private string mapRouteType;
		private string mapBordersOpen;
		private string mapHazType;
		private string oName;
		private string dName;
		private int mapScaleOption;

		/// <summary>
		/// Gets MapScaleOption
		/// </summary>
		/// <value>Int. 0 (means miles or statute) or 1 (means kilomters)</value>
		public int MapScaleOption
		{
			get { return this.mapScaleOption; }
		}

		/// <summary>
		/// Origin name.
		/// </summary>
		public string Oname
		{
			get { return this.oName; }
		}

		/// <summary>
		/// Destination name.
		/// </summary>
		public string Dname
		{
			get { return this.dName; }
		}

		/// <summary>
		/// Location string for creating a map.
		/// </summary>
		public string MapLocationString
		{
			// The trip stops, origin then destination, joined by a pipe. For example, "Chicago,
			// IL|Dallas, TX".
			get
			{
				return this.oName + "|" + this.dName;
			}
		}

		/// <summary>
		/// Option string for creating maps.
		/// </summary>
		public string MapOptionString
		{
			get
			{
				// With the constructor defaults this yields "pov|open|". A haz option adds another
				// pipe-terminated segment.
				string sMapOptString;
				sMapOptString = this.mapRouteType + "|" + this.mapBordersOpen + "|";

				// An empty haz type adds nothing. A null one throws inside the try and is ignored,
				// which gives the same result.
				try
				{
					if (this.mapHazType.Length>0)
					{
						sMapOptString = sMapOptString + this.mapHazType + "|";
					}
				}
				catch(System.Exception){}

				return sMapOptString;
			}
		}

		internal string MapRegionName
		{
			get { return mapRegionName; }
		}

		/// <summary>
		/// MapOptions constructor. Origin and destinations are provided in different formats.
		/// </summary>
		/// <param name="origin">Origin location: "Chicago, IL" or "-89.0 (longitude), 41.0 (latitude)" or "chicago".</param>
		/// <param name="destination">Destination location: "Dallas, TX" or "-98.0 (longitude), 31.0 (latitude)" or "dallas".</param>
		public MapOptions(string origin, string destination)
		{
			// 0 selects miles. Process passes this to SetScaleUnits.
			this.mapScaleOption = 0;
			this.oName = origin;
			this.dName = destination;
			this.mapRegionName = PCMGRegion_NA;
			this.mapBordersOpen = PCMGBorders_Open;
			this.mapRouteType = PCMGRouteTypes_Pov;
			this.mapHazType = "";
		}
	}
}
