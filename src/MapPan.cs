using System;
using System.Text;

namespace MapTestApp
{
	/// <summary>
	/// Summary description for MapPan.
	/// </summary>
	[Serializable]
	public class MapPan : System.ICloneable
	{
		#region Private Variables
		/// <summary>
		/// Whole percentages of the view. Process divides by 100, and the sign picks the direction:
		/// north or south, east or west.
		/// </summary>
		private int northPercent;
		private int eastPercent;
		#endregion

		#region Public Properties
		/// <summary>
		/// pan north percentage
		/// </summary>
		public int NorthPercent
		{
			get { return this.northPercent; }
			set { this.northPercent = value; }
		}
		/// <summary>
		/// pan east percentage
		/// </summary>
		public int EastPercent
		{
			get { return this.eastPercent; }
			set { this.eastPercent = value; }
		}
		#endregion

		#region Constructors
		///<summary>
		///Constructor.
		///</summary>
		public MapPan()
		{
			// Zero on both axes means a Pan action leaves the view unchanged.
			this.northPercent = 0;
			this.eastPercent = 0;
		}
		///<summary>
		///Constructor.
		///</summary>
		///<param name="north">north percentage</param>
		///<param name="east">east percentage</param>
		public MapPan(int north, int east)
		{
			this.northPercent = north;
			this.eastPercent = east;
		}
		#endregion

		#region Public Methods

		///<summary>
		///convert to xml
		///</summary>
		public string ToXml()
		{
			// Returns an inner fragment with no enclosing element and no escaping. Map.ToXml wraps
			// and encodes it.
			StringBuilder sb = new StringBuilder();
			sb.Append("<north>" + this.northPercent + "</north>");
			sb.Append("<east>" + this.eastPercent + "</east>");
			return sb.ToString();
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
		public virtual MapPan Clone() 
		{
			// Both fields are ints, so the memberwise copy is already independent.
			return this.MemberwiseClone() as MapPan;
		}

		#endregion
	}
}
