/*
 * Holds the state of one rendered map view: image size in pixels, current center, zoom and detail
 * levels, the next action, a target center and zoom count, and a pan offset. Utility.Process reads
 * a filled-in request copy. It returns a fresh Map that carries only the resulting center, zoom
 * and detail values. ToXml writes every field as flat elements, and Clone gives a copy whose
 * MapPan is separate from the original's.
 */
using System;
using System.Text;

namespace MapTestApp
{
	/// <summary>
	/// Map class.
	/// </summary>
	[Serializable]
	public class Map : System.ICloneable
	{
		#region Private Variables
		private int height;
		private int width;
		private int xCenterCoordinate;
		private int yCenterCoordinate;
		private int newXCenterCoordinate;
		private int newYCenterCoordinate;
		private int xZoomLevel;
		private int yZoomLevel;
		/// <summary>
		/// Signed zoom step count read only for the Zoom action: positive zooms in, negative zooms
		/// out, and zero leaves the zoom unchanged.
		/// </summary>
		private int zoomTo;
		private MapAction action;
		private MapPan pan;
		private int detailLevel;
		#endregion

		#region Public Properties
		/// <summary>
		/// height
		/// </summary>
		public int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
		/// <summary>
		/// width
		/// </summary>
		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}
		/// <summary>
		/// xCenterCoordinate
		/// </summary>
		public int XCenterCoordinate
		{
			get { return this.xCenterCoordinate; }
			set { this.xCenterCoordinate = value; }
		}
		/// <summary>
		/// yCenterCoordinate
		/// </summary>
		public int YCenterCoordinate
		{
			get { return this.yCenterCoordinate; }
			set { this.yCenterCoordinate = value; }
		}
		/// <summary>
		/// newXCenterCoordinate
		/// </summary>
		public int NewXCenterCoordinate
		{
			get { return this.newXCenterCoordinate; }
			set { this.newXCenterCoordinate = value; }
		}
		/// <summary>
		/// newYCenterCoordinate
		/// </summary>
		public int NewYCenterCoordinate
		{
			get { return this.newYCenterCoordinate; }
			set { this.newYCenterCoordinate = value; }
		}
		/// <summary>
		/// xZoomLevel
		/// </summary>
		public int XZoomLevel
		{
			get { return this.xZoomLevel; }
			set { this.xZoomLevel = value; }
		}
		/// <summary>
		/// yZoomLevel
		/// </summary>
		public int YZoomLevel
		{
			get { return this.yZoomLevel; }
			set { this.yZoomLevel = value; }
		}
		/// <summary>
		/// zoomTo
		/// </summary>
		public int ZoomTo
		{
			get { return this.zoomTo; }
			set { this.zoomTo = value; }
		}
		/// <summary>
		/// action
		/// </summary>
		public MapAction Action
		{
			get { return this.action; }
			set { this.action = value; }
		}
		/// <summary>
		/// pan
		/// </summary>
		public MapPan Pan
		{
			get { return this.pan; }
			set { this.pan = value; }
		}
		/// <summary>
		/// detaillevel
		/// </summary>
		public int DetailLevel
		{
			get { return this.detailLevel; }
			set { this.detailLevel = value; }
		}
		#endregion

		#region Constructors
		///<summary>
		///Constructor.
		///</summary>
		public Map()
		{
			// These defaults give a 500 by 300 image and the Generate action, so a new map is
			// framed around its pins instead of restoring earlier center and zoom values.
			this.height = 300;
			this.width = 500;
			this.action = MapAction.Generate;
			this.pan = new MapPan(0, 0);
			this.detailLevel = 0;
		}
		#endregion

		#region Public Methods

		///<summary>
		///convert to xml
		///</summary>
		public string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<map>");
			sb.Append("<height>" + this.height + "</height>");
			sb.Append("<width>" + this.width + "</width>");
			sb.Append("<action>" + this.action + "</action>");
			// MapPan.ToXml returns only its north and east elements, so they are nested inside the
			// pan element here. A null Pan throws NullReferenceException.
			sb.Append("<pan>" + this.pan.ToXml() + "</pan>");
			sb.Append("<x>" + this.xCenterCoordinate + "</x>");
			sb.Append("<y>" + this.yCenterCoordinate + "</y>");
			sb.Append("<xZoomLevel>" + this.xZoomLevel + "</xZoomLevel>");
			sb.Append("<yZoomLevel>" + this.yZoomLevel + "</yZoomLevel>");
			sb.Append("<zoomTo>" + this.zoomTo + "</zoomTo>");
			sb.Append("<newXCenterCoordinate>" + this.newXCenterCoordinate + "</newXCenterCoordinate>");
			sb.Append("<newYCenterCoordinate>" + this.newYCenterCoordinate + "</newYCenterCoordinate>");
			sb.Append("<detailLevel>" + this.detailLevel + "</detailLevel>");
			sb.Append("</map>");
			// The whole string, tags included, goes through the encoder, which strips control
			// characters and escapes ampersands and quotes but leaves angle brackets alone. The
			// values here are numbers and an enum name, so the markup comes through as written.
			return XmlEncoder.EncodeString(sb.ToString());
		}

		///<summary>
		///Clone method, shallow copy.
		///</summary>
		object System.ICloneable.Clone()
		{
			return this.Clone();
		}
		///<summary>
		///strong typed version of Clone.
		///</summary>
		public virtual Map Clone() 
		{
			Map clone = this.MemberwiseClone() as Map;
			// MemberwiseClone shares the MapPan reference, so it is replaced with its own copy.
			// Otherwise panning the clone would also move the original. A null Pan makes this line
			// throw.
			clone.Pan = this.pan.Clone();
			return clone;
		}

		#endregion
	}
}
