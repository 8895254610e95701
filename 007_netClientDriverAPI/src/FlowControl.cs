/// <summary>
/// Values are single bits (1, 2, 4, 8), so they can be combined with bitwise OR, for example 0x05
/// for NONE plus RTSCTS. The enum carries no [Flags] attribute, so ToString shows combined values
/// as numbers.
/// </summary>
public enum FlowControl
{
    /** Not set **/
    FLOW_NOT_SET = 0x00,
    /** Flow control NONE **/
    FLOW_NONE    = 0x01,
    /** Flow control XONXOFF **/
    FLOW_XONXOFF = 0x02,
    /** Flow control RTSCTS */
    FLOW_RTSCTS  = 0x04,
    /** Flow control DSRDTR */
    FLOW_DSRDTR  = 0x08
};
