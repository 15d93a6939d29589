using System;
using System.IO;
using MapTestApp;

namespace MapTestApp.Example
{
	/// <summary>
	/// dotnet run --project example -- ORIGIN DESTINATION [STEP ...]
	/// Maps the two ends, then replays the returned view once for each step: ZoomIn, ZoomOut,
	/// Regenerate, Generate, Zoom:N, Pan:NORTH,EAST or Center:X,Y. Writes mapN.gif and prints
	/// the returned map as XML for each response.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			MapPackage request = new MapPackage();
			request.Origin = args[0];
			request.Destination = args[1];
			using (Utility utility = new Utility())
			{
				MapPackage response = utility.Process(request);
				Write(response, 0);
				for (int i = 2; i < args.Length; i++)
				{
					string[] step = args[i].Split(':');
					Map map = response.Map;
					switch (step[0])
					{
						case "Zoom":
							map.Action = MapAction.Zoom;
							map.ZoomTo = int.Parse(step[1]);
							break;
						case "Pan":
							string[] pan = step[1].Split(',');
							map.Action = MapAction.Pan;
							map.Pan = new MapPan(int.Parse(pan[0]), int.Parse(pan[1]));
							break;
						case "Center":
							string[] pixel = step[1].Split(',');
							map.Action = MapAction.Center;
							map.NewXCenterCoordinate = int.Parse(pixel[0]);
							map.NewYCenterCoordinate = int.Parse(pixel[1]);
							break;
						default:
							map.Action = (MapAction)Enum.Parse(typeof(MapAction), step[0]);
							break;
					}
					request.Map = map;
					response = utility.Process(request);
					Write(response, i - 1);
				}
			}
		}

		private static void Write(MapPackage response, int n)
		{
			File.WriteAllBytes("map" + n + ".gif", response.MapBytes);
			Console.WriteLine(response.Map.ToXml());
		}
	}
}
