/*
 * Two packed records for marshaling. One is a user datum made of a 64-byte name buffer followed by
 * seventeen doubles covering ellipsoid, reference year, translations, rotations, scale and their
 * rates. The other is one visible-satellite entry with per-band status, signal and lock-time
 * fields.
 */
using System.Runtime.InteropServices;
using netDriverAPIClient;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
public struct UserDefinedDatum
{
    /// <summary>
    /// The name is raw bytes, so CharSet.Ansi does no conversion on it; callers encode the text
    /// themselves and must supply exactly 64 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] m_datum_name;
    public double m_semi_major_axis;
    public double m_inv_flat;
    public double m_source_datum_ref_year;
    public double m_trans_x;
    public double m_trans_y;
    public double m_trans_z;
    public double m_rot_x;
    public double m_rot_y;
    public double m_rot_z;
    public double m_trans_scale;
    public double m_trans_rate_x;
    public double m_trans_rate_y;
    public double m_trans_rate_z;
    public double m_rotation_rate_x;
    public double m_rotation_rate_y;
    public double m_rotation_rate_z;
    public double m_rotation_rate_scale;
};

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct VisibleSatStruct
{
    /// int
    public int prn;

    /// double
    public double azi;

    public RisingStatus rising;

    /// double
    public double elv;

    public ChanStatus l1;

    public ChanStatus l2;

    public ChanStatus l5;

    /// int
    public int l1_sn;

    /// int
    public int l2_sn;

    /// int
    public int l5_sn;

    public SatStatus use;

    public SatType type;

    /// unsigned short
    public ushort l1_locktime;

    /// unsigned short
    public ushort l2_locktime;
};
