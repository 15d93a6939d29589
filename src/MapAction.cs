using System;

namespace MapTestApp
{
	#region Map related enumerations
	/// <summary>
	/// Enumeration for map actions.
	/// </summary>
	[Serializable]
	public enum MapAction
	{
		/// <summary>
		/// Center
		/// </summary>
		Center,
		/// <summary>
		/// Generate
		/// </summary>
		Generate,
		/// <summary>
		/// Pan
		/// </summary>
		Pan,
		/// <summary>
		/// Regenerate
		/// </summary>
		Regenerate,
		/// <summary>
		/// Zoom
		/// </summary>
		Zoom,
		/// <summary>
		/// ZoomIn
		/// </summary>
		ZoomIn,
		/// <summary>
		/// ZoomOut
		/// </summary>
		ZoomOut
	}
	#endregion
}
