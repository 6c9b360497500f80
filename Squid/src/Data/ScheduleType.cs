using SolvoZo.Squid.Data.ImportExport;

namespace SolvoZo.Squid.Data
{
	/// <summary>
	/// Contains the different schedule options for sending reports
	/// </summary>
	internal enum ScheduleTimeType
	{
		/// <summary>
		/// Values are implicit, counting from 0, so inserting or reordering members shifts the
		/// numbers of later ones.
		/// </summary>
		Daily,
		Monthly,
		OnceOnly,
	}

	/// <summary>
	/// The schedule type
	/// </summary>
	internal enum ScheduleType
	{
		/// <summary>
		/// Numbered implicitly from 0 (NTPSync is 5), so adding members only at the end keeps
		/// existing values.
		/// </summary>
		Download,
		Import,
		Export,
		FlightCorr,
		StatusRep,
		NTPSync,
	} // end enum ScheduleType
} // end namespace SolvoZo.Squid.Data
