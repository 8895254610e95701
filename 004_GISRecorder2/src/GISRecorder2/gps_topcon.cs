/*
 * Controls Topcon GPS receivers over a serial link and, on some models, through native power and
 * sensor libraries. Raw bytes from the serial layer build up in a shared buffer. The buffer is
 * either copied out as command-reply text or handed to a TopconMessage decoder. Text commands such
 * as set, print, em and dm are turned into CRLF-terminated byte arrays, and many are followed by
 * fixed pauses so the receiver can apply them. A session starts with start_sequence, which powers
 * the hardware, resets it, chooses the antenna and turns on NMEA output. The post-processing start
 * methods then switch output to binary JPS messages, and the stop and reset paths switch it back
 * to NMEA.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using GISRecorderMobile;

namespace GISRecorder2
{
    // class gps_topcon is a serial port device listener connected to topcon GPS device
    public class gps_topcon : gps_nmea
    {
        // wrapper
        public class GMS2_DLL
        {
            /// <summary>
            /// Binds the power, reset, memory-clear and battery entry points of TGMS2.dll. These
            /// imports are public, so callers can reach the native functions directly as well as
            /// through the instance methods below.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("TGMS2.dll"/*Dll name*/, EntryPoint ="TGMS2_SetGpsPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean SetGpsPowerState(Boolean bGpsPowerState);

            [System.Runtime.InteropServices.DllImport("TGMS2.dll"/*Dll name*/, EntryPoint = "TGMS2_GetGpsPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern  Boolean GetGpsPowerState();

            [System.Runtime.InteropServices.DllImport("TGMS2.dll"/*Dll name*/, EntryPoint = "TGMS2_GPSReset", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern  Boolean GPSReset();

            [System.Runtime.InteropServices.DllImport("TGMS2.dll"/*Dll name*/, EntryPoint = "TGMS2_GPSNvClear", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern  Boolean GPSNvClear();

            [System.Runtime.InteropServices.DllImport("TGMS2.dll"/*Dll name*/, EntryPoint = "TGMS2_GetBatteryPowerValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean GetBatteryPowerValue(UInt32 dwBattery, out UInt32 pdwVoltage);

            public GMS2_DLL()
            {

            }
            
            public bool SetGPSPowerState(bool bGpsPowerState)
            {
                return SetGpsPowerState(bGpsPowerState);
            }
            public bool GetGPSPowerState()
            {
                return GetGpsPowerState();
            }
            public bool GPSreset()
            {
                return GPSReset();
            }
            public bool GPSNVclear()
            {
                return GPSNvClear();
            }
            /// <summary>
            /// Reads one battery's value and returns the native success flag. The reading itself is
            /// written to batPower.
            /// </summary>
            public bool GetBatteryPower(GMS2_Battery batType, ref int batPower)
            {
                // 0xFFFFFFFF : failure. Voltage (mV) : succeed
                uint batPwr = 0xFFFFFFFF;
                Boolean bRet = false;
                // Each named battery is passed as its enum number. Main, and any value that is not
                // a declared member, falls to the default branch and reads the Main battery.
                switch(batType)
                {
                    case GMS2_Battery.Backup:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.Backup,out batPwr);
                        break;
                    case GMS2_Battery.RTC:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.RTC, out batPwr);
                        break;
                    case GMS2_Battery.AC:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.AC, out batPwr);
                        break;
                    default:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.Main, out batPwr);
                        break;
                }
                batPower = -1;
                // In C#'s default unchecked context, the failure marker 0xFFFFFFFF becomes -1 when
                // cast to int. Smaller readings, such as a voltage in millivolts, keep their
                // value.
                batPower = (int)batPwr;
                return bRet;
            }
        }
        /// <summary>
        /// Numbers the batteries in the form the native battery call expects: Main 0, Backup 1, RTC
        /// 2, AC 3.
        /// </summary>
        public enum GMS2_Battery
        {
            Main = 0,
            Backup,
            RTC,
            AC
        }

        /// <summary>
        /// Wraps TGMS2Pro.dll, which uses the same TGMS2_ entry-point names as the basic model and
        /// adds clock, compass, tilt, declination, laser distance, crosshair and camera functions.
        /// All imports are private, so every call goes through this wrapper.
        /// </summary>
        public class GMS2Pro_DLL
        {
            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetGpsPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean SetGpsPowerState(Boolean bGpsPowerState);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetGpsPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetGpsPowerState();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GPSReset", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GPSReset();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GPSNvClear", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GPSNvClear();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetBatteryPowerValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetBatteryPowerValue(UInt32 dwBattery, out UInt32 pdwVoltage);

            /// <summary>
            /// The clock is passed by reference, so the native side fills the caller's SYSTEMTIME
            /// in place.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetExternalRtc", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetExternalRtc(ref SYSTEMTIME st);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetCompassPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean SetCompassPowerState(Boolean bCompassPowerState);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetCompassPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetCompassPowerState();

            /// <summary>
            /// The count argument is an unsigned 16-bit value, so callers' int counts are cast to
            /// ushort before this call.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetCompassValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetCompassValue(ref float pfangle, UInt16 count);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetTiltValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetTiltValue(ref float pfXangle, ref float pfYangle, UInt16 count);

            /// <summary>
            /// The date is passed by value. Declination, dip and total intensity come back through
            /// the three ref floats, and the int result is mapped onto declination_status.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_ComputeDeclination", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern int ComputeDeclination(float ALat, float Alon, float AHgt, SYSTEMTIME ADate, ref float ADec, ref float ADip, ref float ATI);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetLdmBeamState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern void SetLdmBeamState(Boolean bLdmBeam);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetLdmBeepSound", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern void SetLdmBeepSound(Boolean bLdmBeep);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetLdmPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean SetLdmPowerState(Boolean bLdmOn);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_InitLdm", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean InitLdm();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_FinishLdm", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean FinishLdm();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetLdmValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetLdmValue(ref float pfDistance);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_StartAutomaticCrosshair", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean StartAutomaticCrosshair();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_EndAutomaticCrosshair", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean EndAutomaticCrosshair();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetCameraPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean SetCameraPowerState(Boolean bCameraPowerState);

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_GetCameraPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean GetCameraPowerState();

            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_SetCameraFinder", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean SetCameraFinder(Boolean bState, UInt32 dwXPoint, UInt32 dwYPoint);

            /// <summary>
            /// Passes the file name, size, quality and raw data pointer through unchanged; this
            /// wrapper does no checking or marshalling of the image buffer.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("TGMS2Pro.dll"/*Dll name*/, EntryPoint = "TGMS2_CaptureStill", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            private static extern Boolean CaptureStill(String Filename, UInt32 dwImageSize, int Quality, IntPtr pbData);

            public GMS2Pro_DLL()
            {

            }
            public bool SetGPSPowerState(bool bGpsPowerState)
            {
                return SetGpsPowerState(bGpsPowerState);
            }
            public bool GetGPSPowerState()
            {
               return GetGpsPowerState();
            }
            public bool GPSreset()
            {
                return GPSReset();
            }
            public bool GPSNVclear()
            {
                return GPSNvClear();
            }
            public bool GetBatteryPower(GMS2_Battery batType, ref int batPower)
            {
                // 0xFFFFFFFF : failure. Voltage (mV) : succeed
                uint batPwr = 0xFFFFFFFF;
                Boolean bRet = false;
                switch(batType)
                {
                    case GMS2_Battery.Backup:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.Backup,out batPwr);
                        break;
                    case GMS2_Battery.RTC:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.RTC, out batPwr);
                        break;
                    case GMS2_Battery.AC:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.AC, out batPwr);
                        break;
                    default:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.Main, out batPwr);
                        break;
                }
                batPower = -1;
                batPower = (int)batPwr;
                return bRet;
            }
            public bool GetExternalRealTimeClock(ref SYSTEMTIME st)
            {
                return GetExternalRtc(ref st);
            }
            public bool SetCOMPASSPowerState(bool bCompassPowerState)
            {
                return SetCompassPowerState(bCompassPowerState);
            }
            public bool GetCOMPASSPowerState()
            {
                return GetCompassPowerState();
            }
            /// <summary>
            /// Averages avecount compass readings in the native library and converts the result
            /// with RadiansToDegrees, so the native angle is treated as radians. A count above
            /// 65535 wraps in the ushort cast, and degangle is written even when the call fails.
            /// </summary>
            public bool GetCOMPASSValue(ref double degangle, int avecount)
            {
                float pfangle = 0;
                bool bRet = GetCompassValue(ref pfangle,(ushort)avecount);
                degangle = @global.RadiansToDegrees(pfangle);
                return bRet;
            }
            /// <summary>
            /// Unlike the compass method, this returns the native X and Y tilt values without unit
            /// conversion. Both outputs are zeroed first, so a failed call still leaves defined
            /// numbers.
            /// </summary>
            public bool GetTILTValue(ref double rollangle, ref double pitchangle, int avecount)
            {
                rollangle = pitchangle = 0;
                float pfXangle = 0;
                float pfYangle = 0;
                bool bRet = GetTiltValue(ref pfXangle, ref pfYangle, (ushort)avecount);
                // X goes to roll and Y goes to pitch; Get_Laser_polar converts only the Y value to
                // degrees afterwards.
                rollangle = pfXangle;
                pitchangle = pfYangle;
                return bRet;
            }

            /// <summary>
            /// Computes magnetic declination, dip and intensity at the given position for the
            /// current moment. Latitude, longitude and altitude are narrowed from the coordinate's
            /// fields to float.
            /// </summary>
            public declination_status GetDeclination(EarthCoordinate e, ref float Adec, ref float Adip, ref float Aint)
            {
                // DateTime.Now is local time, so the SYSTEMTIME handed to the library carries the
                // device's local clock, not UTC.
                DateTime dt = DateTime.Now;
                SYSTEMTIME lst = new SYSTEMTIME();
                lst.wDay = (ushort)dt.Day;
                lst.wDayOfWeek = (ushort)dt.DayOfWeek;
                lst.wHour = (ushort)dt.Hour;
                lst.wMilliseconds = (ushort)dt.Millisecond;
                lst.wMinute = (ushort)dt.Minute;
                lst.wMonth = (ushort)dt.Month;
                lst.wSecond = (ushort)dt.Second;
                lst.wYear = (ushort)dt.Year;
                // Altitude is taken from the coordinate's altdeg field; all three values lose
                // precision in the float cast.
                int i_status = ComputeDeclination((float)e.latdeg,(float) e.londeg, (float)e.altdeg,lst,ref Adec,ref Adip,ref Aint);
                // A native code outside the declared values still casts successfully and simply
                // has no enum name.
                return (declination_status) i_status;
            }

            public void SetLDMBeamState(bool bLDMBeam)
            {
                SetLdmBeamState(bLDMBeam);
            }
            public void SetLDMBeepSound(bool bLDMBeep)
            {
                SetLdmBeepSound(bLDMBeep);
            }
            public bool SetLDMPowerState(bool bLdmOn)
            {
                return SetLdmPowerState(bLdmOn);
            }
            public bool InitLDM()
            {
                return InitLdm();
            }
            public bool FinishLDM()
            {
                return FinishLdm();
            }
            public bool GetLDMValue(ref float pfDistance)
            {
                return GetLdmValue(ref pfDistance);
            }
            public bool StartCrosshair()
            {
                return StartAutomaticCrosshair();
            }
            public bool EndCrosshair()
            {
                return EndAutomaticCrosshair();
            }
            public bool TGMS2_SetCameraPowerState(bool bCameraPowerState)
            {
                return SetCameraPowerState(bCameraPowerState);
            }
            public bool TGMS2_GetCameraPowerState()
            {
                return GetCameraPowerState();
            }
            public bool TGMS2_SetCameraFinder(bool bState, UInt32 dwXPoint, UInt32 dwYPoint)
            {
                return SetCameraFinder(bState,dwXPoint, dwYPoint );
            }
            public bool TGMS2_CaptureStill(String Filename, UInt32 dwImageSize, int Quality, IntPtr pbData)
            {
                return CaptureStill(Filename, dwImageSize, Quality, pbData);
            }

            /// <summary>
            /// Powers up GPS, compass and laser rangefinder, then initialises the rangefinder,
            /// stopping at the first false result. Units switched on before a failure stay on.
            /// Initialisation only runs after the laser has power.
            /// </summary>
            public bool Reset_all()
            {
                if (!SetGPSPowerState(true))
                    return false;
                if (!SetCOMPASSPowerState(true))
                    return false;
                if (!SetLDMPowerState(true))
                    return false;
                if (!InitLDM())
                    return false;
                // Reapplies the stored beam flag so the hardware beam matches
                // @global.laser_beam_on after a restart.
                Set_laser_beam(@global.laser_beam_on);
                return true;
            }
            /// <summary>
            /// Powers down GPS and compass and finishes the rangefinder, returning false at the
            /// first failure. Only when all three succeed is the non-volatile memory cleared.
            /// </summary>
            public bool Close_all()
            {
                if (!SetGPSPowerState(false))
                    return false;
                if (!SetCOMPASSPowerState(false))
                    return false;
                if (!FinishLDM())
                    return false;
                // The result of the memory clear is not checked, so Close_all reports true even if
                // this step fails.
                GPSNVclear();
                return true;
            }
            /// <summary>
            /// Eight unsigned 16-bit fields in the order of the Windows SYSTEMTIME layout, 16 bytes
            /// in all. The field order must not change, because the native calls read the struct by
            /// position.
            /// </summary>
            public struct SYSTEMTIME
            {
                public ushort wYear;
                public ushort wMonth;
                public ushort wDayOfWeek;
                public ushort wDay;
                public ushort wHour;
                public ushort wMinute;
                public ushort wSecond;
                public ushort wMilliseconds;
            }
            /// <summary>
            /// Native declination result codes: 1 means success, 0 a general failure, and the
            /// negative values name specific error or warning conditions.
            /// </summary>
            public enum declination_status
            {
                ok = 1,
                failed = 0,
                noconfile = -1,
                atmagneticpole = -2,
                atgeographicpole = -3,
                invalidvalues = -4,
                mildwarning = -5,
                severewarning = -6,
                invalidtime = -7
            }
            // get laser distance and compass bearing
            public bool Get_Laser_polar(ref polarec p)
            {
                // Each compass and tilt reading below is averaged over this many native samples.
                const int avecount = 10;
                float val = 0;
                double compass_ang = 0;
                double y_tilt = 0;

                // Turns the beam on or off according to the stored global flag before aiming.
                Set_laser_beam(@global.laser_beam_on);
                SetCameraPowerState(true);
                // Shows the camera finder at a fixed point (20, 100) during the aiming pause.
                SetCameraFinder(true, 20, 100);
                // Busy-waits 5000 ms on Environment.TickCount with no message pumping, so the
                // calling thread is blocked for the whole aiming period.
                long mseconds = 5000;
                long dtk = System.Environment.TickCount;
                dtk += mseconds;
                while (System.Environment.TickCount < dtk) ;
                // The finder is closed and camera power removed before any measurement is taken.
                SetCameraFinder(false, 20, 100);
                SetCameraPowerState(false);

                // p is replaced with a new record first. An early false return therefore leaves p
                // holding only the values read before the failure.
                p = new polarec();
                SetLdmBeepSound(true);
                // The distance is read first and stored in p.d, then the averaged compass bearing
                // in degrees is stored in p.h.
                if (!GetLDMValue(ref val))
                    return false;
                p.d = val;
                if (!GetCOMPASSValue(ref compass_ang,avecount))
                    return false;
                p.h = compass_ang;
                // compass_ang is reused as scratch space for the roll value from the tilt call;
                // that roll value is then thrown away.
                compass_ang = 0;
                y_tilt = 0;
                if (!GetTILTValue(ref compass_ang,ref y_tilt,avecount))
                    return false;
                // Only the Y tilt, converted from radians, becomes the vertical angle p.v.
                p.v = @global.RadiansToDegrees(y_tilt);

                // The beam is first set on and then switched off through Set_laser_beam, which
                // also clears the global flag. After a successful measurement the beam is off and
                // the flag is false.
                SetLdmBeepSound(true);
                SetLDMBeamState(true);
                @global.laser_beam_on = false;
                Set_laser_beam(@global.laser_beam_on);
                return true;
            }
            public void Set_laser_beam(bool beam_on)
            {
                SetLDMBeamState(beam_on);
                @global.laser_beam_on = beam_on;
            }
            /// <summary>
            /// Returns the Main battery reading as an int, or -1 when the native call reports
            /// failure.
            /// </summary>
            public int Get_Battery_Status()
            {
                int batlevel = -1;
                if (!GetBatteryPower(GMS2_Battery.Main, ref batlevel))
                    return -1;
                return batlevel;
            }
        }

        // Assume GRS1 uses DLL same as GMS2Pro except for the DLL file name
        public class GRS1_DLL
        {
            /// <summary>
            /// Binds TGMSX.dll with the same TGMS2_ entry points but offers only the GPS, battery
            /// and compass functions; there is no tilt, laser or camera support.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_SetGpsPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean SetGpsPowerState(Boolean bGpsPowerState);

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_GetGpsPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean GetGpsPowerState();

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_GPSReset", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean GPSReset();

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_GPSNvClear", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean GPSNvClear();

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_GetBatteryPowerValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern Boolean GetBatteryPowerValue(UInt32 dwBattery, out UInt32 pdwVoltage);

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_SetCompassPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
             private static extern Boolean SetCompassPowerState(Boolean bCompassPowerState);

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_GetCompassPowerState", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
             private static extern Boolean GetCompassPowerState();

            [System.Runtime.InteropServices.DllImport("TGMSX.dll"/*Dll name*/, EntryPoint = "TGMS2_GetCompassValue", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
             private static extern Boolean GetCompassValue(ref float pfangle, UInt16 count);

            public GRS1_DLL()
            {

            }

            public bool SetGPSPowerState(bool bGpsPowerState)
            {
                return SetGpsPowerState(bGpsPowerState);
            }
            public bool GetGPSPowerState()
            {
                return GetGpsPowerState();
            }
            public bool GPSreset()
            {
                return GPSReset();
            }
            public bool GPSNVclear()
            {
                return GPSNvClear();
            }
            public bool GetBatteryPower(GMS2_Battery batType, ref int batPower)
            {
                // 0xFFFFFFFF : failure. Voltage (mV) : succeed
                uint batPwr = 0xFFFFFFFF;
                Boolean bRet = false;
                switch (batType)
                {
                    case GMS2_Battery.Backup:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.Backup, out batPwr);
                        break;
                    case GMS2_Battery.RTC:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.RTC, out batPwr);
                        break;
                    case GMS2_Battery.AC:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.AC, out batPwr);
                        break;
                    default:
                        bRet = GetBatteryPowerValue((uint)GMS2_Battery.Main, out batPwr);
                        break;
                }
                batPower = -1;
                batPower = (int)batPwr;
                return bRet;
            }
            public bool SetCOMPASSPowerState(bool bCompassPowerState)
            {
                return SetCompassPowerState(bCompassPowerState);
            }
            public bool GetCOMPASSPowerState()
            {
                return GetCompassPowerState();
            }
            /// <summary>
            /// Same averaging and radian-to-degree conversion as the GMS2Pro compass method.
            /// </summary>
            public bool GetCOMPASSValue(ref double degangle, int avecount)
            {
                float pfangle = 0;
                bool bRet = GetCompassValue(ref pfangle, (ushort)avecount);
                degangle = @global.RadiansToDegrees(pfangle);
                return bRet;
            }
        }

        // set the stuff that we need for the setup and processing
        private void setup()
        {
            // Shared setup for both constructors: it resets the tick counter copy, sets the serial
            // layer to non-ASCII (binary) reading, uses the global poll interval and marks this
            // device as supporting post-processing.
            timer_count = 0;
            serialIO.set_ascii = false;
            serialIO.timer_interval = @global.gps_serial_timer_interval;
            post_processor = true;
        }
        private List<byte> buf = new List<byte>(); // working input serial port data buffer - stays after function exit
        /// <summary>
        /// Most recent decoded message. SendData sets it to null and DecypherByteBuffer sets it
        /// again, and Has_Message_been_received polls for it becoming non-null.
        /// </summary>
        TopconMessage tcm = null; // decypher a Topcon message - stays after function exit
        /// <summary>
        /// Created anew each time post-processing logging starts.
        /// </summary>
        public Message_Quanta mess_quanta = null;
        public GPS_post_proc_base gps_post_proc_base = null;
        public GPS_post_proc_rover gps_post_proc_rover = null;
        GPS_type topcon_type = GPS_type.topcon_GMS2;
        /// <summary>
        /// Created fresh on each GMS2 power-up in SetToCommandMode.
        /// </summary>
        GMS2_DLL gms2_dll = null;
        /// <summary>
        /// Created only on a GRS1 power-up in SetToCommandMode; device_reset refuses to run while
        /// this is null.
        /// </summary>
        public  GRS1_DLL grs1_dll = null;
        /// <summary>
        /// Target position for post-processing. Base logging stores a copy, while rover logging
        /// stores the global reference position object itself.
        /// </summary>
        public EarthCoordinate etarget = new EarthCoordinate();
        /// <summary>
        /// Created on demand and reused by every GMS2Pro path: power-up, shutdown, battery and
        /// laser.
        /// </summary>
        public GMS2Pro_DLL gms2pro_dll = null;
        public bool firstrecord = true;

        /// <summary>
        /// While true, incoming bytes are copied into text_feedback_buffer instead of being
        /// decoded. Send_and_Receive_Text turns this on and off around each query.
        /// </summary>
        public bool text_feedback = false; // if true, save text in buffer
        public string text_feedback_buffer = "";
        public int timer_count = 0;
        /// <summary>
        /// Identifier placed between percent signs in verification commands; a reply containing it
        /// counts as an answer.
        /// </summary>
        private string callsign = "MivaZo";
        /// <summary>
        /// Without an argument the receiver is treated as a GMS2.
        /// </summary>
        public gps_topcon()
        {
            setup();
            topcon_type = GPS_type.topcon_GMS2;
        }
        /// <summary>
        /// The type chosen here decides which native library SetToCommandMode, end_sequence and the
        /// battery and laser methods use.
        /// </summary>
        public gps_topcon(GPS_type gps_type)
        {
            setup();
            topcon_type = gps_type;
        }
        ~gps_topcon()
        {
        }

        /// <summary>
        /// Removes leading LF (10) and CR (13) bytes one at a time. An empty buffer is left
        /// unchanged.
        /// </summary>
        private void skip_initial_crlf()
        {
            try
            {
                // Each RemoveAt(0) shifts the rest of the list, so this costs time in proportion
                // to the buffer length for every byte removed.
                while (buf.Count > 0 && (buf[0] == 10 || buf[0] == 13)) // 0x0A , 0x0D
                    buf.RemoveAt(0);
            }
            catch (Exception ex) { MessageBox.Show("Exception removing crlf: " + ex.Message); }
        }
        /// <summary>
        /// When the first byte is in the range 33–47, the bytes up to the next CR or LF are
        /// dropped, and then any leading CR/LF run is removed.
        /// </summary>
        private void skip_non_standard_message_and_crlf()
        {
            // The first byte is read before any length check, so the buffer must hold at least one
            // byte when this is called.
            if (buf[0] >= 33 && buf[0] <= 47) // is non-standard character
            {
                while (buf.Count > 0 && buf[0] != 10 && ((buf[0] != 13)))
                {
                    buf.RemoveAt(0);
                }
            }
            skip_initial_crlf();
        }

        #region input processing
         // Does the actual decyphering of a message from gps device to extract a position
        // Return true if successful - also responsible for setting the following
        // class variables:position, heading, solution_quality, new gps position,
        // then calling the serial_coord event for observers of this class.
        // check out the topcon reference manual for further info
        public override void Read_Serial_Bytes(Object o, ReadBytesEventArgs eargs)
        {
            // await until all the port message is available!!
            if (eargs.bytes.Length > 0)
            {
                // If the serial layer's tick counter has not moved since the last call, this batch
                // of bytes is not added to the buffer. The suspend flag is cleared before
                // returning.
                if(timer_count == serialIO.Timer_Count)
                {
                    suspend = false;
                    return;
                }
                // Remembers the current tick so the next call can tell whether a new tick has
                // passed.
                timer_count = serialIO.Timer_Count; // reinitialised
            
                byte cc;
                foreach(byte bb in eargs.bytes)
                {
                    cc = bb;
                    buf.Add(cc); // accumulate the bytes read each call into this input buffer
                }

                // suspend guards against a second decode running at the same time. If a decode is
                // already in progress, the new bytes stay in buf and wait for a later pass.
                if (suspend) return;
                suspend = true;

                int j = 0;
                // DecypherByteBuffer as shown always returns false, so this loop calls it exactly
                // once.
                while (DecypherByteBuffer())
                {
                    j++;
                }
                suspend = false;
            }
            suspend = false;
        }

        /* allow topcon to be tested by passing in a string of integers */
        public override void Read_Serial_Bytes(List<byte> read_buffer)
        {
            if (read_buffer.Count > 0)
            {
                // Takes the caller's list by reference, not as a copy, so decoding works directly
                // on that list.
                buf = read_buffer;
                int j = 0;
                while (DecypherByteBuffer())
                {
                    j++;
                }
            }
        }

        // buf contains message as received from receiver;
        // let tcm handle the processing and store the results in the class instance
        public bool DecypherByteBuffer()
        {
            // Stray CR/LF bytes are stripped first, so neither text replies nor decoding start
            // with line breaks.
            skip_initial_crlf();
            // In text mode the whole buffer becomes reply text and no binary decoding happens.
            if (text_feedback)
            {
                Output_text_feedback();
                return false;
            }
            else
            {
                // A non-null tcm after this line is the signal that Has_Message_been_received
                // waits for.
                tcm = new TopconMessage(buf,this);
                return false;
            }

        }
        /// <summary>
        /// Replaces text_feedback_buffer with the whole current buffer and then empties the buffer.
        /// Each call overwrites the previous text and does not add to it.
        /// </summary>
        public void Output_text_feedback()
        {
            text_feedback_buffer = "";
            char c;
            foreach (byte bb in buf)
            {
                // Each byte becomes the character with the same code (0–255). The string is built
                // by concatenating one character at a time.
                c = (char)bb;
                text_feedback_buffer = text_feedback_buffer + c;
            }
            buf.Clear();
        }
        # endregion

        #region Communications
        public string Get_receiver_id()
        {
            string id = "";
            // Uses the same percent-sign prefix form as send_and_receive_with_callsign, with
            // nothing between the two percent signs.
            string outstr = "%%print,/par/rcv/id";
            id = Send_and_Receive_Text(outstr);
            return (id);
        }
        /// <summary>
        /// Sends a percent-prefixed command and waits up to 1000 ms. For example, callsign MivaZo
        /// and print,/par/dev/ser/c/rate:on produce %MivaZo%print,/par/dev/ser/c/rate:on.
        /// </summary>
        public bool send_and_receive_with_callsign(string callsign, string outstring)
        {
            bool result = false;
            // testing the line    
            string fulloutstr = "%" + callsign + "%" + outstring;
            @global.diagnostic("Sending:- " + fulloutstr);

            string reply = Send_and_Receive_Text(fulloutstr,1000);
            @global.diagnostic("Reply:- " + reply);
            // A reply counts as success if it contains the callsign or the start of a $GPGGA
            // sentence. Any NMEA traffic at the current rate therefore also confirms the link.
            result |= reply.Contains(callsign);
            result |= reply.Contains("$GPGGA,");
            return result;
        }
        /// <summary>
        /// Sets the local port to baudrate and sets the receiver's port C to the same rate, then
        /// confirms the link with a callsign query.
        /// </summary>
        public bool correct_baudrate(int baudrate)
        {
            string baudstr = baudrate.ToString();
            serialIO.comport.BaudRate = baudrate;

            // dm is sent twice, with a 100 ms pause after each, to stop message output. Any input
            // that arrived in the meantime is then discarded so it cannot be mistaken for a reply.
            serialIO.Send(SendDataBytes("dm"));
            @global.shortpause(100);
            serialIO.Send(SendDataBytes("dm"));
            @global.shortpause(100);
            // Clearing here makes sure the reply check below only sees text that arrives after the
            // rate commands.
            serialIO.comport.DiscardInBuffer();

            // The set command is repeated three times, 100 ms apart. This gives it a better chance
            // of getting through on a link that may still be carrying data.
            string outstring = "set,/par/dev/ser/c/rate," + baudstr;
            @global.diagnostic("Outstring: " + outstring);
            serialIO.Send(SendDataBytes(outstring));
            @global.shortpause(100);
            serialIO.Send(SendDataBytes(outstring));
            @global.shortpause(100);
            serialIO.Send(SendDataBytes(outstring));
            @global.shortpause(100);
            // Reads the port rate back using the callsign form. Any reply holding the callsign or
            // a GGA sentence counts as working.
            string fulloutstring = "print,/par/dev/ser/c/rate:on";
            return send_and_receive_with_callsign(callsign, fulloutstring);
        }
        /// <summary>
        /// Tries the stored global rate first, then each listed rate except that one, in order. It
        /// returns the first rate that succeeds, or -1 if none does.
        /// </summary>
        public int find_operating_baudrate()
        {
            int baud = -1;
            int[] baudsettings = { 115200, 38400, 57600, 19200, 9600 };
            baud = @global.gpsbaudrate;
            if (correct_baudrate(baud))
                return (baud);
            // Skipping the stored rate avoids trying it a second time.
            foreach (int b in baudsettings)
                if (b != baud)
                    if (correct_baudrate(b))
                        return (b);

            return (-1);
        }
        /// <summary>
        /// Only listens at each rate and never sends a rate-change command. Each rate gets up to
        /// six attempts, each with a 200 ms pause plus up to 1000 ms of waiting, before the next
        /// rate is tried.
        /// </summary>
        public int find_operating_baudrate2()
        {
            int[] baudsettings = { 115200, 38400, 57600, 19200, 9600 };
            foreach (int baud in baudsettings)
            {
                bool success = false;
                // count runs from 5 down to 0 inclusive, so each rate gets six tries. Five rates
                // that all fail take roughly 36 seconds in the worst case.
                int count = 5;
                while (!success && count >= 0)
                {
                    serialIO.comport.BaudRate = baud;
                    serialIO.discardInBuffer();
                    @global.shortpause(200);
                    string fulloutstring = "print,/par/dev/ser/c/rate:on";
                    success = send_and_receive_with_callsign(callsign, fulloutstring);
                    @global.diagnostic("Checking baudrate change is successful: " + success.ToString() + " at " + baud.ToString());
                    count--;
                }
                if (success)
                {
                    return baud;
                }
            }
            return -1;
        }

        public bool set_to_operational_baudrate()
        {
            // get the current baudrate
            int baud = find_operating_baudrate2();
            if (baud < 0)
            {
                @global.diagnostic("Search failed!!! Unable to find baud rate!");
                return false;
            }
            else
            {
                @global.diagnostic("Found current baudrate to be: " + baud.ToString());
                serialIO.comport.BaudRate = baud;
                @global.gpsbaudrate = baud;
                string fulloutstring = "print,/par/dev/ser/c/rate:on";
                // This second check is only logged; the method returns true once a rate has been
                // found, whatever this check returns.
                bool result = send_and_receive_with_callsign(callsign, fulloutstring);
                @global.diagnostic("Checking baudrate change is successful: " + result.ToString());
            }
            return true;
        }

        /// <summary>
        /// Discards the result of the rate search and always returns true.
        /// </summary>
        public bool alter_baudrate_port_C()
        {
             set_to_operational_baudrate();
            return true;
        }

        // Send and receive only text
        public string Send_and_Receive_Text(string send_string)
        {
            return Send_and_Receive_Text(send_string, 1000);
        }
        /// <summary>
        /// Sends a text command and waits up to waittime_ms for reply text. On timeout it returns
        /// an empty string.
        /// </summary>
        public string Send_and_Receive_Text(string send_string, int waittime_ms)
        {
            string outstr = "";
            // Switching to text mode makes the next DecypherByteBuffer call copy incoming bytes
            // into text_feedback_buffer instead of decoding them.
            text_feedback = true;
            text_feedback_buffer = "";
            SendData(send_string);
            // allow to pass 1000 msec to acquire response
            int interval = waittime_ms;
            // Application.DoEvents keeps the message loop running while waiting. The loop ends as
            // soon as any text arrives or the deadline passes.
            int endtime = Environment.TickCount + interval;
            do
                Application.DoEvents();
            while (text_feedback_buffer.Length == 0 && Environment.TickCount < endtime);
            // Only the first batch of text that arrived is returned, because each
            // Output_text_feedback call replaces the buffer.
            if (text_feedback_buffer.Length == 0)
                outstr = "";
            else
                outstr = text_feedback_buffer;
            text_feedback = false;
            return outstr;
        }

        #region base commands
        // convert the string to bytes - adapt for C# because -
        // serial port assumes arrays are byte streams
        // serial port functions are found in serial_io class
        // command is one of - set, print, out, em, dm
        // data is either Par name {with comma at start}, or Msg name
        public bool SendData(string command, string data)
        {
            // Setting tcm to null makes Has_Message_been_received wait for a message that arrives
            // after this command.
            tcm = null;
            // This two-part form clears both port buffers before sending, so old input cannot be
            // read as the answer to this command.
            serialIO.discardInBuffer();
            serialIO.discardOutBuffer();
            string locdata = command + data;
            locdata += CRLF;
            char[] ch = locdata.ToCharArray(0, locdata.Length);
            Byte[] bytes = new Byte[ch.Length];
            for (int j = 0; j < ch.Length; j++)
            {
                // Convert.ToByte throws OverflowException for characters above 255, so only
                // characters with codes 0–255 can be sent.
                Byte b = Convert.ToByte(ch[j]);
                bytes[j] = b;
            }
            return serialIO.Send(bytes);
        }
        /// <summary>
        /// Single-string form: it resets tcm and adds CRLF but, unlike the two-part form, leaves
        /// the port buffers alone.
        /// </summary>
        public bool SendData(string data)
        {
            tcm = null;
            string locdata = data;
            locdata += CRLF;
            char[] ch = locdata.ToCharArray(0, locdata.Length);
            Byte[] bytes = new Byte[ch.Length];
            for (int j = 0; j < ch.Length; j++)
            {
                Byte b = Convert.ToByte(ch[j]);
                bytes[j] = b;
            }
            return serialIO.Send(bytes);
        }
        /// <summary>
        /// Builds the same CRLF-terminated byte array without sending it and without touching tcm.
        /// The caller passes the array to serialIO.Send.
        /// </summary>
        public Byte[] SendDataBytes( string data)
        {
            string locdata = data;
            locdata += CRLF;
            char[] ch = locdata.ToCharArray(0, locdata.Length);
            Byte[] bytes = new Byte[ch.Length];
            for (int j = 0; j < ch.Length; j++)
            {
                Byte b = Convert.ToByte(ch[j]);
                bytes[j] = b;
            }
            return bytes;
        }
        /// <summary>
        /// Builds set, + name + an optional comma + value. For example, name /par/pos/elm with
        /// value 10 and addcomma true becomes set,/par/pos/elm,10.
        /// </summary>
        public bool SetCommand(string name, string value, bool addcomma)
        {
            string outstr = name;
            if (addcomma)
                outstr += ",";
            outstr += value;
            return SendData("set,", outstr);
        }
        /// <summary>
        /// Sends print, followed by the given path, for example print,/par/rcv/model.
        /// </summary>
        public bool PrintCommand( string data)
        {
            return SendData("print,", data);
        }
        #endregion

        #region special commands
        public bool PrintModel()
        {
            return PrintCommand("/par/rcv/model");
        }
        public bool PrintId()
        {
            return PrintCommand("/par/rcv/id");
        }
        /// <summary>
        /// Puts /par/ in front of the name, so pos/minsnr becomes /par/pos/minsnr.
        /// </summary>
        public bool SetParCommand(string name, string value, bool addcomma)
        {
            string parname = "/par/" + name;
            return SetCommand(parname, value, addcomma);
        }
        // NOT recommended for general use: only use if the device must be reset and cold started
        // response from GPS device is: yes; followed by binary version number
        public bool SetResetCommand()
        {
            // Checks the baud rate before sending reset, so the reset command goes out at a rate
            // the receiver is using.
            alter_baudrate_port_C(); 
            return SetParCommand("reset", "yes",true);
        }
        /// <summary>
        /// Sets input mode to jps and output mode to std; only the second command's result is
        /// returned.
        /// </summary>
        public bool SetIO()
        {
            SetCommand("/cur/term/imode", "jps",true);
            return SetCommand("/cur/term/omode", "std",true);
        }
        /// <summary>
        /// Sends name,value with the integer written in decimal.
        /// </summary>
        bool SetCommandWithInt(string name, int value)
        {
            string strvalue = value.ToString();
            return SetCommand(name, strvalue, true);
        }
        /// <summary>
        /// Brings the receiver to a known state: power on for the chosen model, reset, stop all
        /// output, choose the antenna, then turn on NMEA output. Only an exception from the power
        /// step makes it return false.
        /// </summary>
        public bool SetToCommandMode()
        {
            // Clears the port before power-up so no leftover bytes are read as replies during
            // setup.
            serialIO.flushbuffers();
            bool success;
            // The power call's result is stored but not checked. For a type not listed here, no
            // native power call is made at all.
            switch (topcon_type)
            {
                case GPS_type.topcon_GMS2:
                    gms2_dll = new GMS2_DLL();
                    try
                    {
                        success = gms2_dll.SetGPSPowerState(true);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Unable to turn on the GMS_2 receiver. Exception: " + e.Message);
                        return false;
                    }
                    break;
                // The Pro wrapper is kept between calls. Reset_all powers and initialises every
                // Pro unit, and after a short pause the stored beam state is reapplied.
                case GPS_type.topcon_GMS2Pro:
                    if (gms2pro_dll == null)
                        gms2pro_dll = new GMS2Pro_DLL();
                    try
                    {
                        success = gms2pro_dll.Reset_all();
                        @global.shortpause(50);
                        gms2pro_dll.Set_laser_beam(@global.laser_beam_on);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Unable to turn on the GMS_2 receiver. Exception: " + e.Message);
                        return false;
                    }
                    
                    break;
                // A failure to load the native library or find an entry point shows up as an
                // exception here and ends setup early.
                case GPS_type.topcon_GRS1:
                    grs1_dll = new GRS1_DLL();
                    try
                    {
                        success = grs1_dll.SetGPSPowerState(true);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Unable to turn on the GRS1 receiver. Exception: " + e.Message);
                        return false;
                    }
                    break;
            }

            // The pauses give the receiver time after power-up, after reset and before antenna
            // setup.
            @global.shortpause(500);
            // The reset runs after power-up, and buf is cleared afterwards so reset replies are
            // not decoded as data.
            SetResetCommand();  // wipe it out!
            buf.Clear();
            @global.shortpause(100);
            DisableAllMessages();

            @global.shortpause(300); // to allow the GPS receiver to switch over

            buf.Clear();


            // Antenna setup runs with a progress dialog. The dialog is closed on both success and
            // exception, and the outcome is shown in a 5-second message.
            bool external_antenna_set = false;
            string dstr = " ";
            string antennamess = @global.gpsextantenna ? "EXTERNAL Antenna Setup please wait..." : "INTERNAL Antenna Setup please wait...";
            timed_message tm = new timed_message("Antenna Setup", antennamess);
            try
            {
                if (@global.gpsextantenna)
                {
                    external_antenna_set = Set_External_Antenna();
                    tm.closedialog();
                    if (!external_antenna_set)
                    {
                        timed_message tm2 = new timed_message("Antenna Setup", "EXTERNAL Antenna Setup" + dstr + "UNSUCCESSFUL!" + dstr + "(Use the Communications Setup Button to enable it)", 5000);
                    }
                    else
                    {
                        timed_message tm2 = new timed_message("Antenna Setup", "EXTERNAL Antenna Setup" + dstr + "SUCCESSFUL!", 5000);
                    }

                }
                else
                {
                    external_antenna_set = Set_Internal_Antenna();
                    tm.closedialog();
                    if (!external_antenna_set)
                    {
                        timed_message tm2 = new timed_message("Antenna Setup", "INTERNAL Antenna Setup" + dstr + "UNSUCCESSFUL!" + dstr + "(Use the Communications Setup Button to enable it)", 5000);
                    }
                    else
                    {
                        timed_message tm2 = new timed_message("Antenna Setup", "INTERNAL Antenna Setup" + dstr + "SUCCESSFUL!", 5000);
                    }
                }
            }
            catch(Exception ex)
            {
                tm.closedialog();
                if (@global.gpsextantenna)
                    @global.WriteDiag("Setting up external antenna resulted in an exception: " + ex.Message);
                else
                    @global.WriteDiag("Setting up internal antenna resulted in an exception: " + ex.Message);
            }
            // NMEA output is turned on last, after the message-disable and antenna steps have had
            // time to take effect.
            @global.shortpause(300);
            EnableNMEAmessages();
            return true;
        }
      
        // start logging positions for post processing - using reference positions
        // or logging positions for post processing - using ppp
        // start by clearing the GPS memory; return true if success
        // Turns off all messages, then sets:
        //    - mode to static-pos
        //    - minsnr to 10
        //    - Set elevation mask (elm) as required
        //    - switches on glonass, depending on glonass switch
        //    - turns on required messages
        // Note that glonass causes problems for svs and reception
        // Logging is done by switching on input timestamp with a 1Hz rate
        public override bool start_Post_proc_base_logging(gps_postproc_base ppform,string logging_filename, EarthCoordinate target)
        {
            // Clears checksum history and sets the epoch counters to 0 and -1, so the first
            // incoming epoch counts as new.
            @global.reference_position_validity = true; 
            @global.postproc_checksum_value.Clear();
            @global.postproc_checksum_strings.Clear();
            firstrecord = true;
            // A fresh message collector and base processor are created for each logging session,
            // tied to this receiver and the given form.
            mess_quanta = new Message_Quanta(this);
            etarget = new EarthCoordinate(target);
            // this.ppform is stored so send_gps_to_post_proc_base can forward positions to the
            // form.
            @global.gps_this_epoch = 0;
            @global.gps_last_epoch = -1;
            gps_post_proc_base = new GPS_post_proc_base(target,ppform);
            this.ppform = ppform;
            // Output is stopped, followed by a 1-second pause and buffer flushes, so no older
            // messages mix into the log.
            DisableAllMessages();
            @global.shortpause(1000);

            serialIO.flushbuffers();
            buf.Clear();
            @global.shortpause(100);

            // Static positioning mode, a minimum SNR of 10 and the configured elevation mask are
            // set before any messages are requested.
            SetParCommand("pos/mode/cur", "sp", true);
            SetParCommand("pos/minsnr", "10", true);
            string elevmask = @global.gps_elevation_mask.ToString();
            SetParCommand("pos/elm", elevmask, true);
            
            string output_state = @global.gps_include_glonass ? "on" : "off";
            SetParCommand("lock/glo/fcn",output_state , true); // switch off lock to glonass sats (fcn = frequency channel numbers)
            @global.shortpause(100);

            @global.shortpause(1000);

            // switch on what messages are to be delivered
            string onehertz = "1";
            // messages to be delivered are:
            // JPS:  RT: range and time,  ST: something else, GE: ephemeris,  SI: ionosphere,  PG: observation peak value, RC: Receiver clock, PC: Stuff about surrounding receivers

            if (@global.gps_include_glonass)
            {
                // The GLONASS list adds NT and NE to the set of JPS messages; all are requested at
                // a rate of 1.
                EnableMessage(",/msg/jps/{RT,NT,GE,NE,GT,PG,SI,RC,PC,SG,DP,ET}:"+onehertz); // with glonass
            }
            else
            { 
                EnableMessage(",/msg/jps/{RT,GE,GT,PG,SI,RC,PC,SG,DP,ET}:" + onehertz); // without glonass
            }
            @global.shortpause(100);
            // IO is turned on separately, after a short pause, at the same rate as the other
            // messages.
            EnableMessage(",/msg/jps/{IO}:"+onehertz);   // NB IO = Input Marker Offset = timestamp when input pulse was received: jps7

            return true;
        }

        // ajusted for mobile
        public override bool start_Post_proc_rover_logging()
        {
            // Same setup as base logging, except the message rate comes from settings, satellite
            // GSV messages are added and the point-record flag is cleared.
            @global.postproc_checksum_value.Clear();
            @global.postproc_checksum_strings.Clear();
            @global.gps_record_point = false;
            // Keeps a reference to the global reference position, not a copy.
            etarget = @global.reference_position;
            @global.gps_this_epoch = 0;
            @global.gps_last_epoch = -1;
            gps_post_proc_rover = new GPS_post_proc_rover();
            mess_quanta = new Message_Quanta(this);
            DisableAllMessages();
            @global.shortpause(1000);


            serialIO.flushbuffers();
            buf.Clear();
            @global.shortpause(100);

            SetParCommand("pos/mode/cur", "sp", true);
            SetParCommand("pos/minsnr", "10", true);
            string elevmask = @global.gps_elevation_mask.ToString();
            SetParCommand("pos/elm", elevmask, true);

            string output_state = @global.gps_include_glonass ? "on" : "off";
            SetParCommand("lock/glo/fcn", output_state, true); // switch off lock to glonass sats (fcn = frequency channel numbers)
            @global.shortpause(100);


            // The interval is written with one decimal place, so a setting of 1 is sent as 1.0.
            string onehertz = @global.gps_message_interval.ToString("F1");
           
            if (@global.gps_include_glonass)
            {
                EnableMessage(",/msg/jps/{RT,NT,GE,NE,GT,PG,SI,RC,PC,SG,DP,ET}:"+onehertz); // with glonass
            }
            else
            {
                EnableMessage(",/msg/jps/{RT,GE,GT,PG,SI,RC,PC,SG,DP,ET}:" + onehertz); // without glonass
            }
            @global.shortpause(100);
            EnableMessage(",/msg/jps/{IO}:" + onehertz);   // NB IO = Input Marker Offset = timestamp when input pulse was received: jps7

            // GSV sentences are sent at a rate of 5 so satellite information keeps arriving during
            // rover logging.
            string sat_info = ",/msg/nmea/{GSV}:5"; // pick up satellite stuff
            EnableMessage(sat_info);

            return true;
        }

        /// <summary>
        /// Logs the checksum statistics, reopens the port and returns the receiver to NMEA output.
        /// The returned coordinate is always null.
        /// </summary>
        public override EarthCoordinate stop_Post_proc_base_logging()
        {
            EarthCoordinate eret = null;
            process_checksum_stats();
            
            serialIO.reopen_commport();
            DisableAllMessages();
            @global.shortpause(1000);
            serialIO.flushbuffers();
            buf.Clear();
            EnableNMEAmessages();
            return (eret);
        }
        // checksum validation statistics
        public override void process_checksum_stats()
        {
            // Counts every recorded checksum result as good or bad.
            int fails = 0;
            int goods = 0;
            foreach (bool b in @global.postproc_checksum_value)
            {
                if (b)
                {
                    goods++;
                }
                else
                {
                    fails++;
                }
            }
            // For example, 3 good and 1 bad give 25.000. With no results the division is 0.0/0, so
            // the logged value is NaN.
            double percentage_fails = 100.0 * fails / (goods + fails);
            @global.diagnostic("------ Checksum success stats --------");
            @global.diagnostic("Good checksums: " + goods.ToString()+ " Bad checksums: " + fails.ToString() + " Percentage bad: " + percentage_fails.ToString("F3",@global.format));
            // thestrings holds each distinct message id once. goodstats and badstats are parallel
            // lists at the same positions, holding that id's counts.
            List<string> thestrings = new List<string>();
            List<int> goodstats = new List<int>();
            List<int> badstats = new List<int>();
            bool foundit, checksumval;
            int idx;
            double percent_bad;
            int t_goods, t_bads;
            int t_total;
            int t_count;
            // Each recorded id either raises the count of an existing entry or adds a new entry
            // starting from 0/0.
            foreach (string s in @global.postproc_checksum_strings)
            {
                // start by placing on list
                string tstr = s;
                // first check whether the string is already there!
                foundit = false;
                foreach (string s1 in thestrings)
                {
                    if (tstr.CompareTo(s1) == 0)
                    {
                        foundit = true;
                        idx = @global.postproc_checksum_strings.IndexOf(tstr); // get the value
                        checksumval = @global.postproc_checksum_value[idx];
                        t_count = thestrings.IndexOf(s1); // figure out what position id'tstr' is in the string list
                        if (checksumval)
                        {
                            t_goods = goodstats[t_count];
                            t_goods++;
                            goodstats[t_count] = t_goods; // update the string list
                        }
                        else
                        {
                            t_bads = badstats[t_count];
                            t_bads++;
                            badstats[t_count] = t_bads; // update the bad string list
                        }
                        break; // exit the foreach loop
                    }
                }
                // A new id gets a position at the end of all three lists, and its first result is
                // counted straight away.
                if (!foundit)
                {
                    thestrings.Add(tstr);
                    idx = @global.postproc_checksum_strings.IndexOf(tstr); // get the value
                    checksumval = @global.postproc_checksum_value[idx];
                    t_count = thestrings.Count - 1;
                    goodstats.Add(0);
                    badstats.Add(0);
                    if (checksumval)
                    {
                        t_goods = goodstats[t_count];
                        t_goods++;
                        goodstats[t_count] = t_goods; // update the string list
                    }
                    else
                    {
                        t_bads = badstats[t_count];
                        t_bads++;
                        badstats[t_count] = t_bads; // update the bad string list
                    }
                }

            }
            // Every listed id has at least one count, so t_total is never zero here.
            foreach (string ss in thestrings)
            {
                string tstr = ss;
                t_count = thestrings.IndexOf(tstr);
                t_total = goodstats[t_count] + badstats[t_count];
                percent_bad = 100.0*badstats[t_count] / t_total;
                @global.diagnostic("For id: " + tstr + " good checksums: " + goodstats[t_count].ToString() + " bad checksums: " + badstats[t_count].ToString() + " Percentage bad: " + percent_bad.ToString("F3", @global.format));
            }

        }

        // maintains a collection of positions per epoch until epoch complete - with a timeout
        // once completed - discard epoch
        public override void send_gps_to_post_proc_base(NewGPSposArgs eargs)
        {
            // Positions are passed to the post-processing form's handler with a null sender, and
            // only while a form is set.
            if (ppform != null)
            {
                ppform.GPSposHandler(null, eargs);
            }
        }

        /// <summary>
        /// For example, data ,/msg/jps/{IO}:1 becomes em,,/msg/jps/{IO}:1.
        /// </summary>
        public bool EnableMessage(string data)
        {
            return SendData("em,", data);
        }
        public bool DisableMessage(string data)
        {
            return SendData("dm,", data);
        }
        /// <summary>
        /// Two commands are sent. The first names GGA and GSV, and the second is a bare dm, whose
        /// result is returned.
        /// </summary>
        public bool DisableAllMessages()
        {
            SendData("dm,,nmea/GGA,nmea/GSV"); // don't send NMEA message - they can cause serial port flood
            return SendData("dm",""); // but cancel all existing messages first
 
        }
        public bool OutMessage(string data)
        {
            return SendData("out,", data);
        }
        /// <summary>
        /// Sends QUIT followed by CRLF.
        /// </summary>
        public bool QuitMessage()
        {
            return SendData("QUIT", "");
        }

        /// <summary>
        /// Sends an init command for the non-volatile memory device and then runs the full
        /// command-mode setup.
        /// </summary>
        public bool ReInitMessage()
        {
            SendData("init,/dev/nvm/a", "");  // quit return to NV memory
            return SetToCommandMode();
        }
        
        // enables nmea output
        public  bool EnableNMEAmessages()
        {
            // While rover logging over a connection held in @global.bw, NMEA is not turned on;
            // rover logging is restarted instead.
            if (@global.postproc_rover_logmode && (@global.bw!= null)) // if working with bluetooth, ensure nmea messages are sent
            {
                // Swith back to post processing rover
                start_Post_proc_rover_logging();

            }
            else
            {
                // Otherwise all output is stopped and positioning is set to static mode with SNR
                // and elevation limits of 0, so every visible satellite is used.
                DisableAllMessages();
                DisableMessage(",/msg/nmea/GGA,/msg/nmea/GSV");
                SetParCommand("pos/mode/cur", "sp", true);
                // These zero limits differ from the post-processing setup, which uses a minimum
                // SNR of 10 and the configured elevation mask.
                SetParCommand("pos/minsnr", "0", true);
                SetParCommand("pos/elm", "0", true); // use all visible satellites
                string nmeamessage = ",/msg/nmea/{GGA}:";
                string sat_info = ",/msg/nmea/{GSV}:5";
                nmeamessage += @global.gps_message_interval.ToString("F1");
                EnableMessage(nmeamessage);
                EnableMessage(sat_info);
            }
            return true;
        }
        // request antenna off or on
        public bool Set_Antenna(bool external)
        {
            // Sends set,/par/ant/inp,ext or ,int, then reads the setting back to confirm it.
            string antenna = external ? "ext" : "int";
            int count = 3;
            string outstr = "set,/par/ant/inp," + antenna;
            bool ant_result = false;

            // Up to three attempts, each with a 1-second pause plus up to 1 second waiting for the
            // reply, so about 6 seconds at worst.
            do
            {
                SendData(outstr);
                @global.shortpause(1000);
                string print_antenna = Send_and_Receive_Text("print,/par/ant/inp");
                // Success means the reply text contains ext or int. Any reply that contains that
                // substring counts as confirmation.
                ant_result =  print_antenna.IndexOf(antenna) >= 0;
                count--;

            } while (!ant_result && count > 0);
            return ant_result;
        }

        public bool Set_External_Antenna()
        {
            return Set_Antenna(true);
        }
        public bool Set_Internal_Antenna()
        {
            return Set_Antenna(false);
        }

        // return true if some message has been received within the given time-frame since the last call
        // Note: will read two message cycles i.e. epoch up to RT message then GE messages, but not complete epoch
        public bool Has_Message_been_received()
        {
            // The default wait is two serial poll intervals.
            int timeinterval = 2 * serialIO.timer_interval;
            return Has_Message_been_received(timeinterval);
        }
        // wait for ms milliseconds; return true if message received
        public bool Has_Message_been_received(int ms)
        {
            // Spins without pausing until tcm becomes non-null or ms milliseconds pass.
            int beforetime = Environment.TickCount;
            int timeinterval = ms;
            int endtime = beforetime + timeinterval;
            int curtime = endtime;
            do
            {
                curtime = Environment.TickCount; // will receive messages asynchronously, so call event must keep track of time
                // If TickCount has wrapped to below the start value, the deadline is recalculated
                // from the new count.
                if (curtime < beforetime) // wrap around
                {
                    endtime = curtime + timeinterval;
                }
            } while (tcm == null && (curtime < endtime));
            // Returns true as soon as any message has been decoded since the last SendData reset
            // tcm.
            return !(tcm == null);

        }

        #endregion
        #endregion

        #region implement virtual abstracts
        /// <summary>
        /// Runs the base class start-up first, then the full receiver setup in SetToCommandMode.
        /// </summary>
        public override void start_sequence()
        {
            base.start_sequence();
            SetToCommandMode();
           
        }
        /// <summary>
        /// After the base class shutdown, only GMS2Pro units are powered down here; the other types
        /// need no extra step.
        /// </summary>
        public override void end_sequence()
        {
            base.end_sequence();
            switch (topcon_type)
            {
                case GPS_type.topcon_GMS2:
                    break;
                // Shutdown failures are shown to the user and do not stop the rest of the
                // shutdown.
                case GPS_type.topcon_GMS2Pro:
                    if (gms2pro_dll == null)
                        gms2pro_dll = new GMS2Pro_DLL();
                    try
                    {

                        bool success = gms2pro_dll.Close_all();

                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Unable to turn off the GMS_2Pro receiver. Exception: " + e.Message);
                        
                    }
                    break;
                case GPS_type.topcon_GRS1:
                    break;
            }

        }
        /// <summary>
        /// Same recovery steps as stopping base logging: reopen the port, stop output, pause, clear
        /// the buffers and turn on NMEA.
        /// </summary>
        public override void normal_reset()
        {
            serialIO.reopen_commport();
            DisableAllMessages();
            @global.shortpause(1000);
            serialIO.flushbuffers();
            buf.Clear();
            EnableNMEAmessages();
        }
        /// <summary>
        /// Powers on, clears non-volatile memory and resets a GRS1 through its native library.
        /// </summary>
        public override bool device_reset()
        {
            // grs1_dll exists only after SetToCommandMode has run for a GRS1 receiver.
            if (grs1_dll == null)
            {
                MessageBox.Show("Not possible to reset device - GRS1 drivers not detected!");
                return false;
            }
            // All three steps run even if an earlier one fails, because each result is stored
            // separately before the check.
            bool powerstate = grs1_dll.SetGPSPowerState(true);
            bool gpsclear = grs1_dll.GPSNVclear();
            bool gpsreset = grs1_dll.GPSreset();
            if (powerstate && gpsclear && gpsreset)
            {
                MessageBox.Show("The device had been reset and the non-volatile RAM has been cleared","Success");
                return true;
            }
            // Only the first failed step is reported, in the order power, memory clear, reset.
            if (!powerstate)
            {
                MessageBox.Show("Unable to set the device power on", "Failure!");
            }
            else if (!gpsclear)
            {
                MessageBox.Show("Unable to clear the non-volatile RAM in the device","Failure!");
            }
            else if (!gpsreset)
            {
                MessageBox.Show("Unable to reset the device", "Failure!");
            }
            return false;
        }

        // Battery status only works for GMS2Pro devices
        public override double get_battery_status()
        {
            // Returns -1 for every model except GMS2Pro.
            if (topcon_type != GPS_type.topcon_GMS2Pro)
                return -1;
            if(gms2pro_dll == null)
                gms2pro_dll = new GMS2Pro_DLL();
            // The int reading, or -1 on failure, is widened to double.
            return gms2pro_dll.Get_Battery_Status();
        }
        public override bool  get_inbuilt_laser(ref polarec p)
        {
            // p and the method type are reset before the model check, so the caller gets a zeroed
            // record even when false is returned.
            p = new polarec(0,0,0);
            @global.methodtype = method_type.none;
            if (topcon_type != GPS_type.topcon_GMS2Pro)
                return false;
            if (gms2pro_dll == null)
                gms2pro_dll = new GMS2Pro_DLL();
            set_inbuilt_laser_beam(true);
            return gms2pro_dll.Get_Laser_polar(ref p);
        }
        /// <summary>
        /// Creates the Pro wrapper on demand whatever the configured model, and sets both the
        /// hardware beam and the global flag.
        /// </summary>
        public override void set_inbuilt_laser_beam(bool beam_on)
        {
            if (gms2pro_dll == null)
                gms2pro_dll = new GMS2Pro_DLL();
            gms2pro_dll.Set_laser_beam(beam_on);
        }
        #endregion

    }
}
