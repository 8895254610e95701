using PC_calvetraPLOTSTreeIndex;

namespace PC_ExtDemoPointPartDataIndex
{
    /// <summary>
    /// The number dialog FormMain opens for PointID and DataIndex: the host's integer keypad,
    /// started on the row's value, which hands back what was entered as text.
    /// </summary>
    public class FormEnterNumber : Form_keypad
    {
        public FormEnterNumber(string value) : base(keypadtype.integer)
        {
            ExternalStringInput(value, LastLaserValue_Hz, LastLaserValue_V, LastLaserValue_D);
        }

        public string outstring
        {
            get { return intval.ToString(); }
        }
    }
}
