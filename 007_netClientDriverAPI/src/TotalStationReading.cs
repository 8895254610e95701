/*
 * Packed record of one instrument reading: four doubles, a tracking state, a one-byte level flag
 * and two incline doubles, with no padding between them.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TotalStationReading
{
    public double ha;
    public double za;
    public double sd;
    public double sim_pc_mm;
    public TrackStat track_stat;
    [MarshalAs(UnmanagedType.I1)] public bool is_level;
    public double cross_incline;
    public double length_incline;
};
