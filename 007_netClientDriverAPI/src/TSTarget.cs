/*
 * Packed record for one measurement target, embedded by value twice in TSSettings, whose 64-byte
 * name buffer is copied inline, so m_name needs exactly 64 elements.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using netDriverAPIClient;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TSTarget
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] m_name;
    public TargetType m_type;
    public PrismOffset m_id;
    public double m_offset;
    public double m_aperture;
    public int m_channel;
    public int m_min_channel;
    public int m_max_channel;
};
