using System.Web;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Runtime;

namespace SolvoZo.Squid.Extra
{
	/// <summary>
	/// Mode values
	/// </summary>
	internal enum _Mode
	{
		SymmetricActive,
		SymmetricPassive,
		Client,
		Server,
		Broadcast,
		Unknown
	} // end enum _Mode

	/// <summary>
	/// Stratum values
	/// </summary>
	internal enum _Stratum
	{
		Unspecified = 0,
		/// <summary>
		/// PrimaryReference takes 1 and SecondaryReference 2, matching NTP stratum numbers.
		/// </summary>
		PrimaryReference,
		SecondaryReference,
		Reserved,
	} // end enum _Stratum


	/// <summary>
	/// Warning status values
	/// </summary>
	internal enum _LeapIndicator
	{
		/// <summary>
		/// The values 0 to 3 match the two-bit leap indicator field of an NTP header, so the order
		/// must stay fixed.
		/// </summary>
		NoWarning = 0,
		LastMinute61,
		LastMinute59,
		Alarm,
	} // end enum _LeapIndicator
} // end namespace SolvoZo.Squid.Extra
