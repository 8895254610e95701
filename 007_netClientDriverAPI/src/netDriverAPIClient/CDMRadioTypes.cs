/*
 * Enums for remote-control connections, status and type, and radio links; apart from RCStat, whose
 * values run 0, 1, 2, each value is a distinct bit that can be combined.
 */
namespace netDriverAPIClient
{
    public enum RC2Connect
    {
       RC2_NONE=1,  RC2_Y_CABLE=2, RC2_BLUETOOTH=4, RC2_CABLE =8
    }

    public enum RCStat
    {
        RC_GOOD_CONNECTION,  RC_NO_RESPONSE,  RC_WAITING
    }

    public enum RCType
    {
       OPTICAL_NONE=1, OPTICAL_RC2=2,  OPTICAL_RC3 = 4,  OPTICAL_RC4 = 8 // auto implied RC3 + RC4
    }

    public enum RemoteCommunication
    {
       SATEL_2AS=0x00000001, SATEL_3AS=0x00000002, CABLE_COMM=0x00000004, RC_UNIT=0x00000008,
       REMOTE_PDL=0x00000010, SS900=0x00000020, FC200_SS=0x00000040, BT_COMM=0x00000080
    }
}
