/*
 * Drives a sound-level data logger over a USB bridge: ReadConfiguration fetches a 256-byte
 * configuration block into memory, the properties decode and edit fields at fixed offsets in that
 * block, and WriteConfiguration sends it back. Open must come before any transfer, and
 * ReadConfiguration must come before any property use. Getters throw InvalidOperationException
 * while the block is missing, wrong-sized or of another type, and setters write straight into it.
 * ReadData pulls the stored samples and turns each raw 16-bit value into a rounded level, using
 * factors taken from the block. Edits to the type byte or the notes also mark a second, protected
 * block for writing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace BrivoNia{
    /// <summary>
    /// Communications Class For CR:DLA
    /// </summary>
    internal class CR203{

        #region "General Private Variables"
        /// <summary>
        /// Bridge to the USB chip; every request here is a write of a three-byte header followed by
        /// reads of the reply.
        /// </summary>
        private SiUSBXp comms;
		/// <summary>
		/// Cached device configuration; it is null until a complete read succeeds and is set back
		/// to null at the start of each read.
		/// </summary>
		private byte[] configBlock;
        /// <summary>
        /// Set by the Type and Notes setters; it makes the next WriteConfiguration also send the
        /// protected block, and is then cleared.
        /// </summary>
        private bool advancedConfigChanged;
        #endregion

        public const float DEFAULT_TRIGGER_LEVEL = 70f;

        #region "Constructor"
        public CR203(){
	        comms = new SiUSBXp();
	        configBlock = null;
            advancedConfigChanged = false;
        }
        #endregion

        #region "Private Properties"
	        /// <summary>
	        /// CR:DLA Type
	        /// </summary>
	        private const byte DEFAULT_TYPE = 0x4D;
	        /// <summary>
	        /// Accepts either the logger type byte or 4 through 7 in byte 0, while CheckConfigBlock
	        /// accepts only the logger type; ReadConfiguration uses this getter to reject other
	        /// models after reading.
	        /// </summary>
	        private byte Type{
		        get{
                    if (configBlock == null)
                        throw new InvalidOperationException("NC");
                    if (configBlock.Length != 256)
                        throw new InvalidOperationException("WBS");

                    if (configBlock[0] != DEFAULT_TYPE && (configBlock[0] < 4 || configBlock[0] > 7))
                        throw new InvalidOperationException("NCL");

			        return configBlock[0];
		        }set{
                    // Has no null check, so a configuration must have been read first.
                    configBlock[0] = value;
                    advancedConfigChanged = true;
                }
	        }
        #endregion

        #region "Public Properties"
	        /// <summary>
	        ///  CR:DLA Name
	        /// </summary>
	        private const string DEFAULT_NAME = "CR:203";
	        /// <summary>
	        /// Stored as 16 ASCII bytes at 0x02; the setter pads with NUL, so "ABC" becomes ABC
	        /// plus 13 zero bytes, and the getter trims them off again. Longer strings keep only
	        /// their first 16 characters.
	        /// </summary>
	        public string Name{
		        get{
                    CheckConfigBlock();
			        return Encoding.ASCII.GetString(configBlock, 0x02, 0x10).Trim('\0');
		        }private set{
			        byte[] data = Encoding.ASCII.GetBytes( value.PadRight(0x10, '\0'));
                    Array.Copy(data, 0, configBlock, 0x02, 0x10);
		        }
	        }

	        /// <summary>
	        /// Datetime Logger Is Armed To Start Logging
	        /// </summary>
	        public DateTime StartTime{
		        get{
                    CheckConfigBlock();
			        try{
				        // Each field is one byte, and the year is stored as an offset from 2000,
				        // so 24 reads as 2024. A block holding an impossible date, such as month
				        // 0, makes the constructor throw, and the getter returns
				        // DateTime.MinValue.
				        return new DateTime( configBlock[0x17] + 2000, configBlock[0x16], configBlock[0x15], configBlock[0x12], configBlock[0x13], configBlock[0x14]);
			        }catch(ArgumentException){
				        return DateTime.MinValue;
			        }

		        }set{
			        // The byte cast wraps any year outside 2000 to 2255; hour, minute and second
			        // go to 0x12 to 0x14 in the order the getter reads them.
			        configBlock[0x17] = (byte)(value.Year - 2000);
			        configBlock[0x16] = (byte)value.Month;
			        configBlock[0x15] = (byte)value.Day;
			        configBlock[0x12] = (byte)value.Hour;
			        configBlock[0x13] = (byte)value.Minute;
			        configBlock[0x14] = (byte)value.Second;
		        }
	        }

	        /// <summary>
	        /// Delayed Start Offset
	        /// </summary>
	        public uint StartTimeOffset{
		        get{
                    CheckConfigBlock();
			        // Read with BitConverter, so in host byte order; State treats any non-zero
			        // value as a delayed start.
			        return BitConverter.ToUInt32(configBlock, 0x18);
		        }set{
			        byte[] data = BitConverter.GetBytes(value);
                    Array.Copy(data, 0, configBlock, 0x18, 0x4);
		        }
	        }

	        /// <summary>
	        /// CR:DLA Sample Rate
	        /// </summary>
	        public int SampleRate{
		        get{
                    CheckConfigBlock();
			        return BitConverter.ToUInt16(configBlock, 0x1C);
		        }set{
			        // Truncated to 16 bits without a check, so 70000 is stored as 4464.
			        byte[] data = BitConverter.GetBytes((ushort)value);
                    Array.Copy(data, 0, configBlock, 0x1C, 0x2);
		        }
	        }

	        /// <summary>
	        /// CR:DLA Sample Count
	        /// </summary>
	        public int SampleCount{
		        get{
                    CheckConfigBlock();
			        // Number of 16-bit samples held; ReadData doubles it to get the byte count it
			        // requests.
			        return BitConverter.ToUInt16(configBlock, 0x1E);
		        }
	        }

	        /// <summary>
	        /// Microphone Multiplication Factor
	        /// </summary>
	        private float M{
		        // M, C and ScalingFactor are read here in host byte order, while
		        // WriteConfigurationProtected copies the bytes of M and C reversed; ReadData reads
		        // all three before it sends any request.
		        get{
                    CheckConfigBlock();
			        return BitConverter.ToSingle(configBlock, 0x24);
		        }
	        }

	        /// <summary>
	        /// Microphone Constant Factor
	        /// </summary>
	        private float C{
		        get{
                    CheckConfigBlock();
			        return BitConverter.ToSingle(configBlock, 0x28);
		        }
	        }

	        /// <summary>
	        /// Sound Level Temporal Scaling Factor
	        /// </summary>
	        private float ScalingFactor{
		        get{
                    CheckConfigBlock();
			        return BitConverter.ToSingle(configBlock, 0x6C);
		        }
	        }

            public enum BatteryState { Good = 0, Low, Empty };
	        /// <summary>
	        /// Logger Battery Level
	        /// </summary>
	        public BatteryState Battery{
		        get{
                    CheckConfigBlock();
			        // Empty is tested before Low, so a status of 0x0C, with both bits set, reports
			        // Empty.
			        byte status = configBlock[0x20];
			        byte batteryLowMask = 0x4;
			        byte batteryEmptyMask = 0x8;

			        if((status & batteryEmptyMask) == batteryEmptyMask)
				        return BatteryState.Empty;
			        if((status & batteryLowMask) == batteryLowMask)
				        return BatteryState.Low;
			        return BatteryState.Good;
		        }
	        }
	        /// <summary>
	        /// CR:DLA Serial Number
	        /// </summary>
	        public long SerialNumber{
		        get{
                    CheckConfigBlock();
			        // Unsigned 32-bit value widened to long, so it is never negative.
			        return BitConverter.ToUInt32(configBlock, 0x34);
		        }
	        }

	        /// <summary>
	        /// CR:DLA ASCII Firmware Version
	        /// </summary>
	        public string Version{
		        get{
                    CheckConfigBlock();
			        // Four raw ASCII bytes at 0x30, returned without trimming.
			        return Encoding.ASCII.GetString(configBlock, 0x30,0x4);
		        }
	        }

            /// <summary>
	        /// CR:DLA Location
	        /// </summary>
	        public string Location{
		        get{
                    CheckConfigBlock();
			        // 40 ASCII bytes at 0x44, padded and trimmed with NUL the same way as Name;
			        // the setter does not mark the protected block.
			        return Encoding.ASCII.GetString(configBlock, 0x44, 0x28).Trim('\0');
		        }set{
			        byte[] data = Encoding.ASCII.GetBytes(value.PadRight(0x28, '\0'));
                    Array.Copy(data, 0, configBlock, 0x44, 0x28);
		        }
	        }

            /// <summary>
	        /// CR:DLA Note 
	        /// </summary>
	        public string Notes{
		        get{
                    CheckConfigBlock();
                    // Notes is split across two regions, 100 bytes at 0x72 and 40 more at 0xD8,
                    // and is read back as one string of up to 140 characters.
                    string tmp = Encoding.ASCII.GetString(configBlock, 0x72, 0x64);
                    tmp += Encoding.ASCII.GetString(configBlock, 0xD8, 0x28);
			        return tmp.Trim('\0');
		        }set{
			        // Padding to 140 sends the first 100 characters to 0x72 and the rest to 0xD8,
			        // and anything past 140 is dropped. Part of the first region, 0x80 to 0xD5,
			        // lies in the range WriteConfigurationProtected copies, and the flag makes the
			        // next WriteConfiguration send it.
			        byte[] data = Encoding.ASCII.GetBytes(value.PadRight(0x8C, '\0'));
                    Array.Copy(data, 0, configBlock, 0x72, 0x64);
                    Array.Copy(data, 0x64, configBlock, 0xD8, 0x28);
                    advancedConfigChanged = true;
		        }
	        }

	        /// <summary>
	        /// Trigger Level In dB
	        /// </summary>
	        public float TriggerLevel{
		        get{
                    CheckConfigBlock();
			        // Float at offset 0x3A, read in host byte order.
			        return BitConverter.ToSingle(configBlock, 0x3A);
		        }set{
			        byte[] data = BitConverter.GetBytes(value);
                    Array.Copy(data, 0, configBlock, 0x3A, 0x4);
		        }
	        }

	        /// <summary>
	        /// Logger Logging State
	        /// </summary>
            public enum LoggerState { Running = 0, DelayStart, Stopped };
	        public LoggerState State{
		        get{
                    CheckConfigBlock();
			        byte status = configBlock[0x20];
			        byte runMask = 0x01;

			        // Bit 0 of the status byte means logging is enabled; with it set, a non-zero
			        // StartTimeOffset reports DelayStart instead of Running.
			        if((status & runMask) == runMask){
				        if(StartTimeOffset > 0)
					        return LoggerState.DelayStart;
				        return LoggerState.Running;
			        }
			        return LoggerState.Stopped;
		        }set{
			        // Running and DelayStart both only set bit 0, so the delay itself comes from
			        // StartTimeOffset, which must be set separately. Masking with 0xFE clears bit
			        // 0 and keeps every other status bit.
			        if(value == LoggerState.Running || value == LoggerState.DelayStart){
				        configBlock[0x20] |= 0x01;
			        }else{
				        configBlock[0x20] &= 0xFE;
			        }
		        }
	        }

	        /// <summary>
	        /// Unread Data On Logger
	        /// </summary>
	        public bool UnreadData{
		        get{
                    CheckConfigBlock();
			        byte status = configBlock[0x20];
			        byte dataMask = 0x02;

			        // Bit 1 of the status byte.
			        if((status & dataMask) == dataMask)
				        return true;
			        return false;
		        }
	        }
        #endregion

        #region "Private Methods"
        /// <summary>
        /// Guard called by every getter except Type: it rejects a missing block, any size other
        /// than 256, and any type byte other than the logger type, using short code strings as
        /// messages.
        /// </summary>
        private void CheckConfigBlock(){
            if (configBlock == null)
                throw new InvalidOperationException("NC");
            if (configBlock.Length != 256)
                throw new InvalidOperationException("WBS");
            if (configBlock[0] != DEFAULT_TYPE)
                throw new InvalidOperationException("NCL");
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Opens the device at this driver index; the bridge keeps the handle for all later
        /// transfers.
        /// </summary>
        public void Open(uint devId){
	        comms.Open(devId);
        }
        public void Close(){
	        comms.Close();
        }

        /// <summary>
        /// Sends request 0x00 followed by 0xFF 0xFF, then expects a three-byte reply that starts
        /// with 0x02; the next two bytes give the block size, low byte first.
        /// </summary>
        public void ReadConfiguration(){
	        //Compatibility With Solar SPL Logger
	        configBlock = null;

	        //Header
	        byte[] header = {0x00,0xFF,0xFF};
	        comms.DeviceWrite(header, (uint)header.Length);
	        byte[] headerResponse = new byte[3];
	        uint bytesRead = comms.DeviceRead(headerResponse, (uint)headerResponse.Length); 

	        //Response
	        if(bytesRead == 3 && headerResponse[0] == 0x2){
		        // Little-endian length, so bytes 0x00, 0x01 give 256.
		        int size = (headerResponse[1] & 0xFF) | ((headerResponse[2] << 8) & 0xFF00);
		        byte[] data = new byte[size];
		        bytesRead = comms.DeviceRead(data, (uint)size);

		        // A short read leaves the block null, so the Type check below throws
		        // InvalidOperationException rather than IOException; a block of another size also
		        // throws from Type.
		        if(bytesRead == size)
			        configBlock = data;
	        }else
		        throw new IOException("CRC");

	        // Rejects types 4 to 7, which Type itself allows.
	        if(Type != DEFAULT_TYPE)
		                throw new IOException("NCL");
        }

        /// <summary>
        /// Byte 1 is set to 0 for the normal block, while the protected write puts 4 there. The
        /// whole cached block is sent first, then the protected block only if Type or Notes changed
        /// since the last write.
        /// </summary>
        public void WriteConfiguration(){
            configBlock[0x01] = 0x00;
	        WriteConfiguration(configBlock);

            if (advancedConfigChanged){
                WriteConfigurationProtected();
                advancedConfigChanged = false;
            }
        }

        private void WriteConfigurationProtected(){
	        // Builds a separate block of the same size, zero except for chosen fields. It takes
	        // the type byte, bytes 0xD7 and 0xD6 swapped into 0x04 and 0x05, and M and C with
	        // their four bytes reversed into 0x08 to 0x0F. ScalingFactor and the serial number
	        // keep their byte order.
	        byte[] block = new byte[configBlock.Length];
	        block[0x00] = configBlock[0x00];
	        block[0x01] = 0x04;
	        block[0x04] = configBlock[0xD7];
	        block[0x05] = configBlock[0xD6];
	        block[0x08] = configBlock[0x27];
	        block[0x09] = configBlock[0x26];
	        block[0x0A] = configBlock[0x25];
	        block[0x0B] = configBlock[0x24];
	        block[0x0C] = configBlock[0x2B];
	        block[0x0D] = configBlock[0x2A];
	        block[0x0E] = configBlock[0x29];
	        block[0x0F] = configBlock[0x28];
	        block[0x10] = configBlock[0x6C];
	        block[0x11] = configBlock[0x6D];
	        block[0x12] = configBlock[0x6E];
	        block[0x13] = configBlock[0x6F];
	        block[0x34] = configBlock[0x34];
	        block[0x35] = configBlock[0x35];
	        block[0x36] = configBlock[0x36];
	        block[0x37] = configBlock[0x37];

	        // 0x56 is 86 bytes, so the copy runs from 0x80 through 0xD5 at the same positions.
	        Array.Copy(configBlock, 0x80, block, 0x80, 0x56);
	        WriteConfiguration(block);
        }

        /// <summary>
        /// Shared by both writes: it sends command 0x01 with the block length low byte first, then
        /// the block, and expects a single 0xFF acknowledgement; any other reply throws
        /// IOException.
        /// </summary>
        private void WriteConfiguration(byte[] block){
	        //Header
	        byte[] header = new byte[3];
	        header[0] = 0x1;
	        header[1] = (byte)(block.Length & 0xFF);
	        header[2] = (byte)((block.Length & 0xFF00) >> 8);

	        comms.DeviceWrite(header, (uint)header.Length);
	        comms.DeviceWrite(block, (uint)block.Length);

	        //Header Response
	        byte[] headerResponse = new byte[1];
	        uint bytesRead = comms.DeviceRead(headerResponse, (uint)headerResponse.Length);
	        if( bytesRead != 1 || headerResponse[0] != 0xFF)
		        throw new IOException();
        }



        /// <summary>
        /// Reads And Returns Data From Logger
        /// </summary>
        public float[] ReadData(){
	        List<float> rawData = new List<float>();
	        // The factors are read before the request, so a missing configuration throws before
	        // any I/O.
	        float m = M;
	        float c = C;
	        float scale = ScalingFactor;

	        //Header
	        byte[] header = {0x03,0xFF,0xFF};
	        // Request 0x03; a reply that does not start with 0x02 is not an error here and leads
	        // to an empty array.
	        comms.DeviceWrite(header, (uint)header.Length);
	        byte[] headerResponse = new byte[3];
	        uint bytesRead = comms.DeviceRead(headerResponse, (uint)headerResponse.Length);

	        //Response
	        if(bytesRead == 3 && headerResponse[0] == 0x2){
		        int count = SampleCount * 0x2;
		        int MAX_PACKET_SIZE_READ = 0x200;
		        // Ceiling division: 300 samples are 600 bytes, giving two reads of 512 and 88
		        // bytes.
		        int loopCount = count / MAX_PACKET_SIZE_READ + ( (count % MAX_PACKET_SIZE_READ) > 0 ? 1 : 0 );
		        int countRead = 0;

		        for(int i = 0; i < loopCount; i++){
			        int readSize = 0;
			        if((count - countRead) < MAX_PACKET_SIZE_READ)
				        readSize = (count - countRead);
			        else
				        readSize = MAX_PACKET_SIZE_READ;

			        byte[] data = new byte[readSize];
			        // The number of reads is fixed in advance, so a short read is not retried; the
			        // next read asks only for what is still missing.
			        bytesRead = comms.DeviceRead(data, (uint)readSize);
			        for(int j = 0; j < bytesRead; j += 2){
				        // Samples arrive high byte first, and swapping them for BitConverter on a
				        // little-endian host turns 0x01, 0x02 into 258.
				        byte[] sampleBytes = {data[j+1], data[j]};
				        ushort dataShort = BitConverter.ToUInt16(sampleBytes, 0);
				        // Linear calibration from the block, followed by the temporal scaling
				        // factor.
				        float dataEnergy = (m * dataShort + c);
                	        rawData.Add(dataEnergy * scale);
			        }
			        countRead += (int)bytesRead;
		        }
	        }

            // Only marks the device for a USB restart when it is next closed.
            comms.Reset();

            float multiplier;
            float constant;

            if (TriggerLevel >= 80)
            {
                multiplier = 4.69f;
                constant = 1.6f;
            }
            else
            {
                multiplier = 4.69f;
                constant = 1.6f;
            }

            for (int i = 0; i < rawData.Count; i++)
            {
                // Second conversion step, rounded to one decimal: a scaled value of 2 becomes
                // 11.0, since 2 × 4.69 + 1.6 = 10.98. Any result under 10 is forced to 0.
                rawData[i] = (float)Math.Round((rawData[i] * multiplier) + constant, 1);
                if (rawData[i] < 10)
                    rawData[i] = 0;
            }

	        return rawData.ToArray();
        }
        #endregion


    }
}
