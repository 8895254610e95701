using System;
using System.Runtime.InteropServices;

namespace netDriverAPIClient
{
    public enum PortCategory
    {
       /// <summary>
       /// Starts at 1, so a zeroed PortSettings holds no named category.
       /// </summary>
       PC_COM_PERIPHERAL=1, PC_INTERNAL=2, PC_USB=3, PC_BLUETOOTH=4, PC_CLIPON=5, PC_CAN=6, PC_OTHER=7
    }
    public enum PortNames
    {
       /// <summary>
       /// Each name is its own bit, so several ports can be combined into one mask.
       /// </summary>
       PN_COM1=0x00000001, PN_COM2=0x00000002, PN_COM3=0x00000004, PN_COM4=0x00000008,
       PN_COM5=0x00000010, PN_COM6=0x00000020, PN_COM7=0x00000040, PN_COM8=0x00000080,
       PN_COM9=0x00000100, PN_A=0x00000200, PN_B=0x00000400, PN_C=0x00000800,
       PN_D=0x00001000, PN_E=0x00002000, PN_F=0x00004000, PN_INTERNAL=0x00008000,
       PN_BLUETOOTH=0x00010000, PN_USB=0x00020000, PN_CLIPON=0x00040000, PN_1_SERIAL=0x00080000,
       PN_2_HANDLE=0x00100000, PN_3_BT=0x00200000, PN_DIO=0x00400000, PN_CAN_232=0x00800000,
       PN_CAN_INT=0x01000000, PN_CAN_PEAK=0x02000000, PN_CAN_VCI=0x04000000, PN_DATA=0x08000000,
       /// <summary>
       /// The top bit is the sign bit of int, so unchecked is needed to declare it and the value
       /// reads as negative.
       /// </summary>
       PN_XCOM2=0x10000000, PN_XCOM3=0x20000000, PN_OS_PORTS=0x40000000, PN_COM_NUM=unchecked((int)0x80000000)
    }
    public enum BaudRate
    {
       /// <summary>
       /// These are ordinal codes, not rates: BAUD_9600 is 7, not 9600.
       /// </summary>
       BAUD_110=1, BAUD_300=2, BAUD_600=3,    BAUD_1200=4,
       BAUD_2400=5, BAUD_4800=6, BAUD_9600=7,   BAUD_14400=8,
       BAUD_19200=9, BAUD_28800=10, BAUD_38400=11, BAUD_56000=12,
       /// <summary>
       /// BAUD_CUSTOM uses the sign bit so it stays apart from the ordinal codes 1 to 14.
       /// </summary>
       BAUD_57600=13, BAUD_115200=14, BAUD_CUSTOM=unchecked((int)0x80000000)
    }
    public enum Parities
    {
       PARITY_NONE=0, PARITY_ODD=1, PARITY_EVEN=2, PARITY_MARK=3, PARITY_SPACE=4
    }
    public enum DataBits
    {
       /// <summary>
       /// Values are the literal bit counts, so casting to int gives the data width directly.
       /// </summary>
       DATABIT_7=7,   DATABIT_8=8
    }
    public enum StopBits
    {
       /// <summary>
       /// STOP_1_5 is 4, not 3, so 1, 2 and 4 also work as distinct bits.
       /// </summary>
       STOP_1=1, STOP_2=2, STOP_1_5=4
    }
    public enum FlowControl
    {
       FLOW_NONE=0,  FLOW_RTSCTS=1,  FLOW_ETX_ACK=2
    }

    public enum BluetoothDevice
    {
       /// <summary>
       /// The values are not sequential, so a cast from an integer outside this set gives an
       /// unnamed value.
       /// </summary>
       THESIS=255, SMARTROVER=2, FIELDGENIUS=3, RIEGLLASER=5, TRIMTALKX=9, NONE=8
    }

    //////////////////////  Port Options Structure - one passed to DLL  //////////////////////
    public struct PortOptions
    {
       /// <summary>
       /// This struct has no StructLayout attribute, so it gets default sequential layout; six
       /// uints come to 24 bytes.
       /// </summary>
       public uint  m_port_categories;  /// serial; internal; usb; clipon; bluetooth  addition bit masks
       public uint  m_bauds;
       public uint  m_parities;
       /// <summary>
       /// Holds a mask of supported bit widths, not a single value.
       /// </summary>
       public uint  m_data_bits;  // only 7,8 supported
       public uint  m_stop_bits;
       public uint  m_flow_controls;  // none; rtscts; etxack
    }   // = 24 bytes

    public struct PortSettings  // can be updated with whatever has been set in any port so we can maintain setting for each one
    {
       public PortCategory m_port_category;
       public PortNames    m_port;
       public BaudRate     m_baud;
       public Parities     m_parity;
       public DataBits     m_data_bits;  // future expansion
       public StopBits     m_stop_bits;
       public FlowControl  m_flow_ctrl;
       /// <summary>
       /// Marshals as a fixed 128-byte buffer; the array must hold exactly 128 bytes when
       /// marshalled to native.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
       public Byte[]       m_ip_address;  // This is a string
       public uint         m_ip_port;  // port number of if TCP (GSPortAPI)

       public BluetoothDevice m_bluetooth;
       /// <summary>
       /// Fixed 1024-byte buffer, which makes this struct large when copied by value.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
       public Byte[]       m_port_info;  // for future expansion
       /// <summary>
       /// Fixed 32-byte buffer, sized the same way as the other inline arrays.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[]       m_class;  // for future expansion
    }
}
