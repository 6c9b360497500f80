/*
 * Wraps the vendor USB-to-UART bridge driver and the Windows SetupAPI behind a small blocking
 * interface. Open stores the driver handle that every later read, write and close uses. A read
 * first polls the receive queue until data is ready and then copies into a pinned managed buffer;
 * a write passes a pinned buffer straight through. Any driver status other than success becomes an
 * IOException naming the status. Reset only sets a flag, and Close then asks Windows to restart
 * the matching USB device after the handle has been released.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Threading;

namespace BrivoNia{
    /// <summary>
    /// C# Wrapper for Silicon Laboratories CP2102
    /// chips uses Silicon Laboratories "SiUSBXp.dll"
    /// </summary>
    internal class SiUSBXp{
        private const uint SI_RETURN_SERIAL_NUMBER = 0x00;
        private const uint SI_RETURN_DESCRIPTION = 0x01;

	    private const uint SI_RX_NO_OVERRUN = 0x00; 	    // USB receive queue for the device has no overrun. 
	    private const uint SI_RX_OVERRUN = 0x01;		    // USB receive queue for the device has an overrun. 
	    private const uint SI_RX_READY = 0x02;		        // USB receive queue for the device is ready to read. 

        private const uint SI_MAX_DEVICE_STRLEN     = 256;	// Max length for SI_GetProductString. 
        private const uint SI_MAX_READ_SIZE = 4 * 1024;     // Max bytes to read in a transaction. 
        private const uint SI_MAX_WRITE_SIZE = 4 * 1024;    // Max bytes to write in a transaction. 

        private const uint DIF_PROPERTYCHANGE                   = 0x00000012;
        private const uint DICS_PROPCHANGE                      = 0x00000003;
        private const uint DICS_FLAG_CONFIGSPECIFIC             = 0x00000002;
        private const uint DIGCF_ALLCLASSES                     = 0x00000004;

        // Status/error values returned from driver 
        private enum Status : uint{
	        /// <summary>
	        /// Mirrors the driver's numeric return codes; the names appear in IOException messages
	        /// through ToString.
	        /// </summary>
	        SI_SUCCESS = 0x00,
	        SI_DEVICE_NOT_FOUND = 0xFF,
	        SI_INVALID_HANDLE = 0x01,
	        SI_READ_ERROR = 0x02,
	        SI_RX_QUEUE_NOT_READY = 0x03,
	        SI_WRITE_ERROR = 0x04,
	        SI_RESET_ERROR = 0x05,
	        SI_INVALID_PARAMETER = 0x06,
	        SI_INVALID_REQUEST_LENGTH = 0x07,
	        SI_DEVICE_IO_FAILED = 0x08,
	        SI_INVALID_BAUDRATE = 0x09,
	        SI_FUNCTION_NOT_SUPPORTED = 0x0A,
	        SI_GLOBAL_DATA_ERROR = 0x0B,
	        SI_SYSTEM_ERROR_CODE = 0x0C,
	        SI_READ_TIMED_OUT = 0x0D,
	        SI_WRITE_TIMED_OUT = 0x0E,
	        SI_IO_PENDING = 0x0F
        };

        // the driver's HANDLE is pointer-sized
        private IntPtr handle;
        /// <summary>
        /// Set by Reset and consumed by Close after a successful SI_Close; if closing throws, the
        /// flag stays set.
        /// </summary>
        private bool resetOnClose;

        #region "SiLab.dll DllImports"
        [DllImport("SiUSBXp.dll", EntryPoint = "SI_GetNumDevices")]
        static extern Status SI_GetNumDevices(out UInt32 numDevices);

        /// <summary>
        /// Imports that take void* need the project to allow unsafe code.
        /// </summary>
        [DllImport("SiUSBXp.dll", EntryPoint = "SI_GetProductString")]
        static unsafe extern Status SI_GetProductString(UInt32 devId, void* devString, UInt32 dwFlags);

        [DllImport("SiUSBXp.dll", EntryPoint = "SI_Open")]
        static extern Status SI_Open(UInt32 devId, ref IntPtr handle);

        [DllImport("SiUSBXp.dll", EntryPoint = "SI_Close")]
        static extern Status SI_Close(IntPtr handle);

        [DllImport("SiUSBXp.dll", EntryPoint = "SI_Read")]
        static unsafe extern Status SI_Read(IntPtr handle, void* buffer, UInt32 bytesToRead, ref UInt32 bytesRead, Int32 o);

        [DllImport("SiUSBXp.dll", EntryPoint = "SI_Write")]
        static unsafe extern Status SI_Write(IntPtr handle, void* buffer, UInt32 bytesToWrite, ref UInt32 bytesWritten, Int32 o);

        [DllImport("SiUSBXp.dll", EntryPoint = "SI_CheckRXQueue")]
        static extern Status SI_CheckRXQueue(IntPtr handle, ref uint bytesInQueue, ref uint queueStatus);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs([In] IntPtr classguid,
            [MarshalAs(UnmanagedType.LPTStr)] string Enumerator,
            IntPtr hwndParent, uint Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex,
        ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool SetupDiGetDeviceInstanceId(
            IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData,
            StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, out int RequiredSize);


        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr hDevInfo);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static private extern bool SetupDiSetClassInstallParams(
           IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData, IntPtr ClassInstallParams, int ClassInstallParamsSize);

        [DllImport("setupapi.dll", SetLastError = false, CharSet = CharSet.Auto)]
        static private extern bool SetupDiCallClassInstaller(uint InstallFunction, IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData);

        public struct SP_CLASSINSTALL_HEADER
        {
            public uint cbSize;
            public uint InstallFunction;
        }

        /// <summary>
        /// Byte-packed layout; ResetDevice fills cbSize from Marshal.SizeOf before the first
        /// enumeration call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SP_DEVINFO_DATA
        {
            public Int32 cbSize;
            public Guid ClassGuid;
            public UInt32 DevInst;
            public IntPtr Reserved;
        }

        /// <summary>
        /// Copied with Marshal.StructureToPtr into unmanaged memory before it is handed to
        /// SetupDiSetClassInstallParams.
        /// </summary>
        public struct SP_PROPCHANGE_PARAMS
        {
            public SP_CLASSINSTALL_HEADER ClassInstallHeader;
            public uint StateChange;
            public uint Scope;
            public uint HwProfile;
        }

        #endregion

        #region "SiLab.cs Methods"

        /// <summary>
        /// On failure, the status name is put in the exception message and the handle is not
        /// usable.
        /// </summary>
        public void Open(UInt32 device){
	        Status status = SI_Open(device, ref handle);
			if(status != Status.SI_SUCCESS)
				throw new IOException("Failed To Open: " + status.ToString());
        }
        /// <summary>
        /// The handle is released before any device restart, so the restart never runs on an open
        /// handle.
        /// </summary>
        public void Close(){
	        Status status = SI_Close(handle);
			if(status != Status.SI_SUCCESS)
				throw new IOException("Failed To Close: " + status.ToString());

            if (resetOnClose){
                ResetDevice();
                resetOnClose = false;
            }
        }

        public uint DeviceRead(byte[] buffer,uint count){
	        uint bytesRead = 0;
	        Status status = Status.SI_SUCCESS;

	        uint queueStatus = 0, queue = 0;
            int timeOutCount = 0;

	        // queueStatus starts at 0, so the queue is checked at least once. The loop polls about
	        // once a millisecond and, after 2000 checks taking at least two seconds, gives up with
	        // IOException. A failing check ends the loop and is reported below.
	        while(status == Status.SI_SUCCESS && (queueStatus & SI_RX_READY) != SI_RX_READY){
                if (timeOutCount >= 2000)
                    throw new IOException("Failed To Read: Queue Timeout");
                timeOutCount++;
                status = SI_CheckRXQueue(handle, ref queue, ref queueStatus);

                Thread.Sleep(1);
	        }

	        if (status == Status.SI_SUCCESS)
		        unsafe{
			        // Pinning stops the managed array from moving while the driver writes into it.
			        // count must not exceed buffer.Length, because the driver sees only a raw
			        // pointer.
			        fixed(byte* pBuf = buffer){
				        // May return fewer bytes than requested; the caller gets the actual count.
				        status = SI_Read(handle, pBuf, count, ref bytesRead, 0);
			        }
		        }

			if(status != Status.SI_SUCCESS)
				throw new IOException("Failed To Read: " + status.ToString());
			else
				return bytesRead;
        }
        public uint DeviceWrite(byte[] buffer, uint count){
	        uint bytesWritten = 0;
	        Status status = Status.SI_SUCCESS;

	        unsafe{
		        // Pinned the same way as in DeviceRead; the number of bytes actually written is
		        // returned.
		        fixed(byte* pBuf = buffer){
			        status = SI_Write(handle, pBuf, count, ref bytesWritten, 0);
		        }
	        }

			if(status != Status.SI_SUCCESS)
				throw new IOException("Failed To Write: " + status.ToString());
			else
				return bytesWritten;
        }

        public void Reset(){
            // The restart itself happens in Close, after the handle is released.
            resetOnClose = true;
        }

        private static void ResetDevice(){
            try{
                // Lists devices under the USB enumerator across all setup classes.
                IntPtr hDevInfo = SetupDiGetClassDevs(IntPtr.Zero, "USB", IntPtr.Zero, DIGCF_ALLCLASSES);

                SP_DEVINFO_DATA deviceInfoData = new SP_DEVINFO_DATA();
                uint i = 0;
                // SetupAPI requires cbSize to match the structure size before enumeration.
                deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);
                bool found = false;

                // Indexes upward until enumeration fails, which marks the end of the list.
                while (SetupDiEnumDeviceInfo(hDevInfo, i++, ref deviceInfoData))
                {
                    int size = 0;
                    StringBuilder sb = new StringBuilder(500);
                    SetupDiGetDeviceInstanceId(hDevInfo, ref deviceInfoData, sb, 500, out size);
                    // Stops at the first device whose instance ID exactly equals this fixed
                    // string; the required size is not used.
                    if (sb.ToString() == @"USB\VID_10C4&PID_0002\1")
                    {
                        found = true;
                        break;
                    }
                }

                if (found)
                {
                    SP_PROPCHANGE_PARAMS param = new SP_PROPCHANGE_PARAMS();
                    param.ClassInstallHeader.cbSize = (uint)Marshal.SizeOf(typeof(SP_CLASSINSTALL_HEADER));
                    // Property-change request with DICS_PROPCHANGE, which Windows handles by
                    // stopping and restarting the device, with the scope limited to the current
                    // hardware profile.
                    param.ClassInstallHeader.InstallFunction = DIF_PROPERTYCHANGE;
                    param.StateChange = DICS_PROPCHANGE;
                    param.Scope = DICS_FLAG_CONFIGSPECIFIC;
                    param.HwProfile = 0;

                    int size = Marshal.SizeOf(param);
                    IntPtr buffer = Marshal.AllocHGlobal(size);
                    // SetupAPI reads the parameters from unmanaged memory; the buffer is freed
                    // after the calls whether or not they succeed.
                    Marshal.StructureToPtr(param, buffer, true);
                    if (SetupDiSetClassInstallParams(
                            hDevInfo, ref deviceInfoData, buffer,
                            Marshal.SizeOf(typeof(SP_PROPCHANGE_PARAMS)))){
                        // The class installer is called only when the parameters were accepted,
                        // and its result is not checked.
                        SetupDiCallClassInstaller(DIF_PROPERTYCHANGE, hDevInfo, ref deviceInfoData);
                    }

                    Marshal.FreeHGlobal(buffer);
                }
                // Any exception, including one from a missing library, is swallowed, so Close does
                // not learn whether the restart happened.
                SetupDiDestroyDeviceInfoList(hDevInfo);
            }catch (Exception){ }
        }

        #endregion

    }
}
