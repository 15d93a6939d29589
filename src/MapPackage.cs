using System;

namespace MapTestApp
{
	/// <summary>
	/// Summary description for MapPackage.
	/// </summary>
	[Serializable]
	public class MapPackage : System.ICloneable
	{
		#region Private Variables
		private Map map;
		private byte[] mapBytes;
		private string origin;
		private string destination;
		#endregion

		#region Public Properties
		/// <summary>
		/// map
		/// </summary>
		public Map Map
		{
			get { return this.map; }
			set { this.map = value; }
		}
		/// <summary>
		/// mapBytes
		/// </summary>
		public byte[] MapBytes
		{
			get { return this.mapBytes; }
			set { this.mapBytes = value; }
		}

		/// <summary>
		/// Returns null when either end is the empty string, and Process then fails on the null.
		/// Origin and Destination start as null, not "", so a null end still produces options.
		/// </summary>
		public MapOptions Options
		{
			get
			{
				if (this.origin == "" || this.destination == "")
					return null;
				return new MapOptions(this.origin, this.destination);
			}
		}

		public string Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		public string Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}
		#endregion

		#region Constructors
		///<summary>
		///default constructor
		///</summary>
		public MapPackage()
		{
			this.map = new Map();
		}
		#endregion

		

		#region ICloneable Members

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
		public virtual MapPackage Clone() 
		{
			// The clone gets its own Map and no image bytes, so it is a request that has not yet
			// been rendered.
			MapPackage clone = this.MemberwiseClone() as MapPackage;
			clone.Map = this.Map.Clone();
			clone.MapBytes = null;
			return clone;
		}

		#endregion
	}
}
