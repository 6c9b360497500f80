using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;

using SolvoZo.Squid.Database;
using SolvoZo.Squid.Data.Measurement;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.Languages;


namespace SolvoZo.Squid.Data.ImportExport
{
	using Measurement = SolvoZo.Squid.Data.Measurement.Measurement;
	/// <summary>
	/// Description of LeqFile.
	/// </summary>
	public class LeqFile : IDataImport
	{
		private int instrument;
		private string fileName;
		protected DBConnection connection;
		private string status;
		
		
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct GlobalHeader
		{
			public UInt16 fileId;
			public UInt16 channelCount;
			public int    headerLength;             // - in bytes;
			public int    channelLength;            // - in bytes;
			public double leqDuration;              // Leqs per second

			// codes stored with each Leq:
			// 0 - no measurements;
			// 1 - clock is set back;
			// 2 - microphone is overloaded;
			// 3-14 - user codes;
			// 15 - background
			public int leqCount;                    // number of leqs;
			public double time;                     // start time in seconds since 1308/12/30

			public UInt16 codesCount;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public UInt16[] codeNumbers;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public UInt16[] codeTypes;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public CodeNameStruct[] codeNames;
			public UInt16 groupCodesCount;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public UInt16[] groupCodes1;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public UInt16[] groupCodes2;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public UInt16[] groupCodes3;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20 * 3)]
			public string groupCodesNames;

			public DateTime Time {
				get {
					// Time is stored as seconds counted from this base day, so 86400 gives one day
					// later.
					DateTime day = new DateTime(1308, 12, 30);
					return day.AddSeconds(time);
				}
			}
		}
		
		
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct ChannelHeader
		{
			public UInt16 channelId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
			public string instrumentName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
			public string weighting;
			public Int16 offset;                   // value to be added
			public Int16 minLeq;                       // in 0.1 dB
			public Int16 maxLeq;                       // in 0.1 dB
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			int[] not_used;
		}
		
		
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct CodeNameStruct
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
			public string name;
		}
		
		
		public LeqFile()
		{
		}
		
		
		#region IDataImport implementation
		
		public string Name {
			get {
				return "LEQ";
			}
		}
		
		
		public string FileExtension {
			get {
				return "leq";
			}
		}
		
		
		public int Progress {
			get {
				throw new NotSupportedException();
			}
		}
		
		
		/// <summary>
		/// Null, or why the last import with a callback failed.
		/// </summary>
		public string Status {
			get {
				return status;
			}
		}
		
		
		public string[] ImportProperties {
			get {
				// Instrument (int)
				// FileName (string)
				// Database (DBConnection)
				return new string[] {"Instrument", "FileName", "Database"};
			}
		}
		
		
		public virtual void SetupImport(IDictionary properties)
		{
			try {
				if(properties["Instrument"] is int)
					instrument = (int)properties["Instrument"];
				else if(properties["Instrument"] is string)
					instrument = int.Parse((string)properties["Instrument"]);
				
				if(properties["FileName"] is string)
					fileName = (string) properties["FileName"];
				
				if(properties["Database"] is DBConnection) {
					connection = (DBConnection) properties["Database"];
				}
				
				if(instrument != 0 &&
				   fileName != null &&
				   connection != null)
				{
					// no exception, so setup is good
					return;
				}
			} catch(FormatException) {
			} catch(OverflowException) {
			}
			
			// Reached when a property is missing, has the wrong type, is an unparsable instrument
			// string or is instrument 0.
			throw new ArgumentNullException("required parameter not set");
		}
		
		
		public virtual void DoImport(ImportExportCallback callback)
		{
			if(callback != null) {
				// With a callback the import runs on a thread-pool thread, and the callback runs
				// after DoImport returns; an exception there is kept as the status.
				ThreadPool.QueueUserWorkItem(delegate {
				                             	try {
				                             		DoImport();
				                             	} catch(Exception ex) {
				                             		status = ex.Message;
				                             	}
				                             	callback();
				                             });
			}
			else
				DoImport();
		}
		
		
		public virtual void DoImport()
		{
			BinaryReader br = new BinaryReader(File.OpenRead(fileName));

			GlobalHeader header = new GlobalHeader();
			ChannelHeader channelHeader = new ChannelHeader();
			try {
				byte[] headerBytes = br.ReadBytes(Marshal.SizeOf(header));
				header = (GlobalHeader) ReadStruct(
				                                   headerBytes,
				                                   header.GetType());
				
				byte[] channelHeaderBytes = br.ReadBytes(Marshal.SizeOf(channelHeader));
				channelHeader = (ChannelHeader) ReadStruct(
				                                           channelHeaderBytes,
				                                           channelHeader.GetType());
			} catch(ArgumentException) {
				// a file too short for its headers is closed before the error goes on
				br.Close();
				throw;
			}

			// the file cannot hold more Leqs than the bytes left after the headers
			long available = (br.BaseStream.Length - br.BaseStream.Position) / 2;
			// Clamped to both the header count and the number of 2-byte Leqs left in the stream,
			// so a truncated file or a negative count never oversizes the array; 0 leaves both the
			// loop and the array empty.
			int leqCount = (int)Math.Max(0L, Math.Min(header.leqCount, available));
			UInt16[] timeHistory = new UInt16[leqCount];
			
			byte lastCode = 0;
			List<Measurement> markers = new List<Measurement>();
			Measurement marker = new Measurement();
			for(int i = 0; i < leqCount; i++) {
				// read a Leq
				UInt16 complete = 0;
				try {
					complete = br.ReadUInt16();
				} catch(EndOfStreamException) {
					break;
				}

				// discard upper most 5 bits
				UInt16 value = (UInt16)(complete & 0x07ff);

				// mask bits 11-14 and shift them eleven places to the right
				byte code = (byte)((complete & 0x7800) >> 11);
				
				
				// add offset
				UInt16 d = 0;
				try {
					// The cast is unchecked unless the project turns on overflow checking, so a
					// negative sum normally wraps rather than throwing.
					d = (UInt16)(value + channelHeader.offset);
				} catch(OverflowException) {
				}

				// These two values take the previous Leq instead; on the first Leq there is none,
				// so the index fails and 0 is stored.
				if(d == 0x79b || d == 0x79a) {
					try { d = timeHistory[i-1]; } catch(IndexOutOfRangeException) { d = 0; }
				}
				timeHistory[i] = d;
				
				// Markers open only on a change from code 0 or 15 to a user code 1-14, and close
				// only on a change back to 0 or 15. A switch straight from one user code to
				// another leaves lastCode unchanged, so that marker keeps running under its first
				// label.
				if(code != lastCode) {
					if(lastCode == 0 ||
					   lastCode == 15)
					{
						if(code > 0 &&
						   code < 15)
						{
							// store marker details
							marker.TableName = "TimeHistoryMarker";
							marker.InstrumentID = instrument;
							// StartTime advances by one Leq, 1 / leqDuration seconds, per index, as
							// the time history's end does.
							marker.AddMeasurementValue("StartTime", header.Time.AddSeconds(i / header.leqDuration));
							marker.AddMeasurementValue("Type", "LeqFile");
							lastCode = code;
						}
					}
					else if(lastCode > 0 &&
					        lastCode < 15)
					{
						if(code == 0 ||
						   code == 15)
						{
							// store marker details
							marker.AddMeasurementValue("EndTime", header.Time.AddSeconds(i / header.leqDuration));
							marker.AddMeasurementValue("Label", LeqFile.GetLabel(header, lastCode));
							markers.Add(marker);
							marker = new Measurement();
							
							lastCode = code;
						}
					}
				}
			}
			
			// check for a label which hasn't been ended
			if(lastCode > 0 &&
			   lastCode < 15)
			{
				// An open marker ends with the time history, header.leqCount Leqs after the start,
				// which may lie past the last Leq actually read when the file was short.
				marker.AddMeasurementValue("EndTime", header.Time.AddSeconds(header.leqCount * (1.0/header.leqDuration)));
				marker.AddMeasurementValue("Label", LeqFile.GetLabel(header, lastCode));
				markers.Add(marker);
			}
			
			br.Close();

			SaveToDatabase(
			               header.Time,
			               header.Time.AddSeconds(header.leqCount * (1.0/header.leqDuration)),
			               channelHeader.weighting,
			               markers, timeHistory
			              );
		}
		
		#endregion
		
		
		protected virtual void SaveToDatabase(DateTime time, DateTime end, string channelWeighting, List<Measurement> markers, UInt16[] timeHistory)
		{
			// Each Leq becomes two bytes in BitConverter order, which follows the machine's
			// endianness, so 3600 Leqs give 7200 bytes.
			byte[] bh = new byte[timeHistory.Length * 2];
			for(int i = 0; i < timeHistory.Length; i++) {
				byte[] b = BitConverter.GetBytes(timeHistory[i]);
				
				bh[i * 2] = b[0];
				bh[i * 2 + 1] = b[1];
			}
			
			// A DBException is logged and thrown on, so the caller is told the import failed; the
			// connection is closed whether or not the store worked.
			try {
				connection.Open();
				
				//store Leqs
				Measurement timeHistoryEntry = new Measurement();
				timeHistoryEntry.TableName = "TimeHistory";
				timeHistoryEntry.InstrumentID = this.instrument;
				timeHistoryEntry.AddMeasurementValue("StartTime", time);
				timeHistoryEntry.AddMeasurementValue("EndTime", end);
				timeHistoryEntry.AddMeasurementValue("Data", bh);
				timeHistoryEntry.AddMeasurementValue("Name", "Leq");
				timeHistoryEntry.AddMeasurementValue("Units", "dB" + channelWeighting);
				timeHistoryEntry.ParameterData = "ushort*10";
				timeHistoryEntry.QuickStore(connection, true);
				
				// store markers
				foreach(Measurement marker in markers)
					marker.QuickStore(connection);
			} catch(DBException ex) {
				ErrorLogger.Log(ex, "error in leq import");
				throw;
			} finally {
				connection.Close();
			}
		}
		
		
		private static string GetLabel(GlobalHeader header, byte currentCode)
		{
			// currentCode is a 4-bit code (0-15), so it always indexes inside the 16 stored names.
			string label = header.codeNames[currentCode].name;
			
			if(label == null || label.Length == 0) {
				switch(currentCode) {
					case 0:
						label = "No Measurement";
						break;
					case 1:
						label = Language.ClockBack;
						break;
					case 2:
						label = Language.Overload;
						break;
					case 15:
						label = "Background";
						break;
					default:
						label = "Code " + currentCode.ToString();
						break;
				}
			}
			
			return label;
		}
		
		
		private static string GetInstrumentName(string fileName)
		{
			BinaryReader br = new BinaryReader(File.OpenRead(fileName));

			GlobalHeader header = new GlobalHeader();
			byte[] headerBytes = br.ReadBytes(Marshal.SizeOf(header));
			header = (GlobalHeader) ReadStruct(
			                                   headerBytes,
			                                   header.GetType());
			
			ChannelHeader channelHeader = new ChannelHeader();
			byte[] channelHeaderBytes = br.ReadBytes(Marshal.SizeOf(channelHeader));
			channelHeader = (ChannelHeader) ReadStruct(
			                                           channelHeaderBytes,
			                                           channelHeader.GetType());

			br.Close();

			return channelHeader.instrumentName;
		}
		
		
		private static object ReadStruct(byte[] data, Type structType)
		{
			int size = Marshal.SizeOf(structType);
			IntPtr buff = Marshal.AllocHGlobal(size);
			try {
				// The data must be at least the struct size; a short read from a truncated file
				// makes Copy throw, and the buffer is still freed.
				Marshal.Copy(data, 0, buff, size);
				return Marshal.PtrToStructure(buff, structType);
			} finally {
				Marshal.FreeHGlobal(buff);
			}
		}
	}
}
