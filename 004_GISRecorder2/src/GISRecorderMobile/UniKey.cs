/*
 * An on-screen keyboard dialog for a Windows CE device that builds a string in AnswertextBox from
 * UK, Hindi, Lao or Khmer key layouts. A layout method fills two static string tables, one for the
 * unshifted state and one for the shifted state. LoadChars copies fixed slots of the table picked
 * by the static shift flag onto the key buttons, and ResizeKBD scales and positions those buttons
 * in the shared font. A key click appends the button's current label, minus one leading space,
 * while Button220 deletes from the end by UTF-8 bytes. The tables, the shift flag and the layout
 * name are static, so a new instance opens in the state the last one left.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using GISRecorder2;
namespace GISRecorderMobile
{
    public class UniKey : System.Windows.Forms.Form
    {
	private System.Windows.Forms.MainMenu mainMenu1;
        /// <summary>
        /// Multiplier that ScaleX and ScaleY apply to designer coordinates; ResizeKBD sets it to
        /// 0.8 or 1.65 before its first ScaleX or ScaleY call.
        /// </summary>
        private float Scale = 0.6f;
        /// <summary>
        /// The number in a key button's name does not choose the table slot it shows; LoadChars
        /// does, for example Button81 shows slot 113 and Button189 shows slot 45.
        /// </summary>
        private System.Windows.Forms.Button Button96;
        private System.Windows.Forms.Button Button49;
        private System.Windows.Forms.Button Button50;
        private System.Windows.Forms.Button Button51;
        private System.Windows.Forms.Button Button52;
        private System.Windows.Forms.Button Button53;
        private System.Windows.Forms.Button Button54;
        private System.Windows.Forms.Button Button55;
        private System.Windows.Forms.Button Button56;
        private System.Windows.Forms.Button Button57;
        private System.Windows.Forms.Button Button48;
        private System.Windows.Forms.Button Button189;
        private System.Windows.Forms.Button Button187;
        private System.Windows.Forms.Button Button220;
        private System.Windows.Forms.Button Button81;
        private System.Windows.Forms.Button Button87;
        private System.Windows.Forms.Button Button69;
        private System.Windows.Forms.Button Button82;
        private System.Windows.Forms.Button Button84;
        private System.Windows.Forms.Button Button89;
        private System.Windows.Forms.Button Button85;
        private System.Windows.Forms.Button Button73;
        private System.Windows.Forms.Button Button79;
        private System.Windows.Forms.Button Button80;
        private System.Windows.Forms.Button Button219;
        private System.Windows.Forms.Button Button221;
        private System.Windows.Forms.Button Button65;
        private System.Windows.Forms.Button Button83;
        private System.Windows.Forms.Button Button68;
        private System.Windows.Forms.Button Button70;
        private System.Windows.Forms.Button Button71;
        private System.Windows.Forms.Button Button72;
        private System.Windows.Forms.Button Button74;
        private System.Windows.Forms.Button Button75;
        private System.Windows.Forms.Button Button76;
        private System.Windows.Forms.Button Button186;
        private System.Windows.Forms.Button Button222;
        private System.Windows.Forms.Button Button90;
        private System.Windows.Forms.Button Button88;
        private System.Windows.Forms.Button Button67;
        private System.Windows.Forms.Button Button86;
        private System.Windows.Forms.Button Button66;
        private System.Windows.Forms.Button Button78;
        private System.Windows.Forms.Button Button77;
        private System.Windows.Forms.Button Button188;
        private System.Windows.Forms.Button Button190;
        private System.Windows.Forms.Button Button191;
        /// <summary>
        /// Both shift buttons toggle the same static flag, so either one undoes the other.
        /// </summary>
        private System.Windows.Forms.Button Shift1;
        private System.Windows.Forms.Button Shift2;
        /// <summary>
        /// The space key appends a literal space directly and does not go through CheckForSpacer.
        /// </summary>
        private System.Windows.Forms.Button Space;
        /// <summary>
        /// Public, so whoever shows the form can read the composed text after it closes.
        /// </summary>
        public System.Windows.Forms.TextBox AnswertextBox;
        /// <summary>
        /// Its text becomes Country, and only the exact strings "UK", "Hindi", "Lao" and "Khmer"
        /// match a case in ConfigureCountry.
        /// </summary>
        private System.Windows.Forms.ComboBox CountrycomboBox;
        /// <summary>
        /// The two picture boxes act as the dialog's OK and Cancel buttons through their click
        /// handlers.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxOK;
        private System.Windows.Forms.PictureBox pictureBoxCancel;

        /// <summary>
        /// AddFontResource returns how many fonts it added from the file, which loadFont compares
        /// with the count it expects.
        /// </summary>
        [DllImport("Coredll.dll", SetLastError = true)]
        static extern int AddFontResource(string fontpath);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int SendMessage(IntPtr hWnd, uint uMsg, int wParam, int lParam);

        /// <summary>
        /// Builds a font path from the directory global.RefDir returns and loads it as the "Khmer
        /// OS" face.
        /// </summary>
        void RegisterKeyboardFont()
        {
            
            string EXEDir = @global.RefDir();
            string FontName = "saysettha_ot.ttf";
            string FontFileName = EXEDir + @"\" + FontName;
            // These two assignments replace the first path before any use, so only the KhmerOS.ttf
            // path reaches loadFont.
            FontName = "KhmerOS.ttf";
            FontFileName = EXEDir + @"\" + FontName;
            loadFont(FontFileName, "Khmer OS", 1);

        }
        /// <summary>
        /// Registers one font file and treats success as "exactly fontCount fonts were added"; a
        /// different count, including 0 on failure, takes the error branch.
        /// </summary>
        void loadFont(string fontFileName, string fontName, int fontCount)
        {
            // GC.GetTotalMemory(true) forces a full collection before it returns the heap size,
            // here and again on success.
            long totalMemory = GC.GetTotalMemory(true);
            int res = AddFontResource(fontFileName);
            if (res != fontCount)
            {
                // GetLastWin32Error works because the import sets SetLastError = true; it must be
                // read right after the call, before other interop can overwrite it.
                int errCode = Marshal.GetLastWin32Error();
                string result = string.Format("Failed to load {0} font from file{1} - Error:{2}|{3}", fontName, fontFileName, errCode, new System.ComponentModel.Win32Exception(errCode).Message);    
            }
            else
            {
                long newTotalMem = GC.GetTotalMemory(true);
                // On success the shared face becomes this fixed name whatever the fontName
                // argument was; ResizeKBD reads it next time it lays out the keys.
                global.FontName = "Saysettha Unicode";
                
            }
        }
	/// <summary>
	/// Stays null in the shown code, so Dispose skips it.
	/// </summary>
	private System.ComponentModel.IContainer components = null;

	#region Windows Form Designer generated code
	/// <summary>
	/// Order matters: the controls must exist before anything sets their text, the combo box shows
	/// the static Country left by the previous instance, and the layout, labels and repaint follow.
	/// </summary>
	public 
        UniKey()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

        CountrycomboBox.Text = Country;

        // This first layout uses whatever global.FontName holds now; ConfigureCountry runs
        // ResizeKBD again after its layout method may have changed the font.
        ResizeKBD();
        ConfigureCountry();
        LoadChars();
        this.Refresh();
        

	}
	/// <summary>
	/// The checks are independent ifs on Country; a name that matches none leaves both tables as
	/// they were but still relays and relabels the keys.
	/// </summary>
	public void 
        ConfigureCountry()
	{
        if (Country == "UK")
            SetupUKKeys();
        if (Country == "Hindi")
            SetupHindiKeys();
        if (Country == "Lao")
            SetupLaoKeys();
        if (Country == "Khmer")
            SetupKhmerKeys();
        // ResizeKBD has to follow the layout method because the Lao and Khmer methods set
        // global.FontName, which ResizeKBD reads; UK and Hindi keep the previous font name.
        ResizeKBD();
        LoadChars();
        this.Refresh();

    }
	/// <summary>
	/// Fills both tables for Hindi; the arrays are never cleared, so any slot a layout does not
	/// assign keeps the value of an earlier layout.
	/// </summary>
	public static void
        SetupHindiKeys()
	{
		LowerCaseKeys[113]="ौ";//q
		LowerCaseKeys[119]="ै";//w
		LowerCaseKeys[101]="ा";//e
		LowerCaseKeys[114]="ी";//r
		LowerCaseKeys[116]="ू";//t
		LowerCaseKeys[121]="ब";//y
		LowerCaseKeys[117]="ह";//u
		LowerCaseKeys[105]="ग";//i
		LowerCaseKeys[111]="द";//o
		LowerCaseKeys[112]="ज";//p
		LowerCaseKeys[97]="ो";			//a
		LowerCaseKeys[115]="े";			//s
		LowerCaseKeys[100]="्";			//d
		LowerCaseKeys[102]="ि";			//f
		LowerCaseKeys[103]="ु";			//g
		LowerCaseKeys[104]="प";			//h
		LowerCaseKeys[106]="र";			//j
		LowerCaseKeys[107]="क";			//k
		LowerCaseKeys[108]="त";			//l
		LowerCaseKeys[122]="ँ";			//z
		LowerCaseKeys[120]="ं";			//x
		LowerCaseKeys[99]="म";			//c
		LowerCaseKeys[118]="न";			//v
		LowerCaseKeys[98]="व";			//b
		LowerCaseKeys[110]="ल";	    //n
		LowerCaseKeys[109]="स";		//m

		LowerCaseKeys[81]="औ";
		LowerCaseKeys[87]="ऐ";
		LowerCaseKeys[69]="आ";
		LowerCaseKeys[82]="ई";
		LowerCaseKeys[84]="ऊ";
		LowerCaseKeys[89]="भ";
		LowerCaseKeys[85]="ङ";
		LowerCaseKeys[73]="घ";
		LowerCaseKeys[79]="ध";
		LowerCaseKeys[80]="झ";
		LowerCaseKeys[65]="ओ";
		LowerCaseKeys[83]="ए";
		LowerCaseKeys[68]="अ";
		LowerCaseKeys[70]="इ";
		LowerCaseKeys[71]="उ";
		LowerCaseKeys[72]="फ";
		LowerCaseKeys[74]="ऱ";
		LowerCaseKeys[75]="ख";
		LowerCaseKeys[76]="थ";
		LowerCaseKeys[90]="ँ";
		LowerCaseKeys[88]="ँ";
		LowerCaseKeys[67]="ण";
		LowerCaseKeys[86]="ँ";
		LowerCaseKeys[66]="ँ";
		LowerCaseKeys[78]="ळ";
		LowerCaseKeys[77]="श";

		// The lower table holds digits and punctuation in slots 48 to 57 and symbols in slots 33
		// to 64, and the upper table swaps the two groups.
		LowerCaseKeys[96]="`";
		LowerCaseKeys[49]="1";
		LowerCaseKeys[50]="2";
		LowerCaseKeys[51]="3";
		LowerCaseKeys[52]="4";
		LowerCaseKeys[53]="5";
		LowerCaseKeys[54]="6";
		LowerCaseKeys[55]="7";
		LowerCaseKeys[56]="8";
		LowerCaseKeys[57]="9";
		LowerCaseKeys[48]="0";
		LowerCaseKeys[45]="-";
		LowerCaseKeys[61]="ृ";
		LowerCaseKeys[92]="ॉ";
		LowerCaseKeys[91]="ड";
		LowerCaseKeys[93]="़";
		LowerCaseKeys[59]="च";
		LowerCaseKeys[39]="ट";
		LowerCaseKeys[44]=",";
		LowerCaseKeys[46]=".";
		LowerCaseKeys[47]="य";
		LowerCaseKeys[126]="ँ";//~

		LowerCaseKeys[33]="ऍ";
		LowerCaseKeys[64]="ॅ";
		LowerCaseKeys[35]="्";
		LowerCaseKeys[36]="र्";
		LowerCaseKeys[37]="ज्ञ";
		LowerCaseKeys[94]="त्र";
		LowerCaseKeys[38]="क्ष";
		LowerCaseKeys[42]="श्र";
		LowerCaseKeys[40]="(";
		LowerCaseKeys[41]=")";
		LowerCaseKeys[95]="ः";
		LowerCaseKeys[43]="ॠ";
		LowerCaseKeys[124]="ऑ";
		LowerCaseKeys[123]="ढ";
		LowerCaseKeys[125]="ञ";
		LowerCaseKeys[58]="छ";
		LowerCaseKeys[34]="ठ";
		LowerCaseKeys[60]="ष";
		LowerCaseKeys[62]="।";
		LowerCaseKeys[63]="य़";

		// In this layout the upper table repeats the lower table's letters in the lowercase-letter
		// slots, so shift changes only the digit and punctuation keys.
		UpperCaseKeys[113]="ौ";
		UpperCaseKeys[119]="ै";
		UpperCaseKeys[101]="ा";
		UpperCaseKeys[114]="ी";
		UpperCaseKeys[116]="ू";
		UpperCaseKeys[121]="ब";
		UpperCaseKeys[117]="ह";
		UpperCaseKeys[105]="ग";
		UpperCaseKeys[111]="द";
		UpperCaseKeys[112]="ज";
		UpperCaseKeys[97]="ो";
		UpperCaseKeys[115]="े";
		UpperCaseKeys[100]="्";
		UpperCaseKeys[102]="ि";
		UpperCaseKeys[103]="ु";
		UpperCaseKeys[104]="प";
		UpperCaseKeys[106]="र";
		UpperCaseKeys[107]="क";
		UpperCaseKeys[108]="त";
		UpperCaseKeys[122]="ँ";
		UpperCaseKeys[120]="ं";
		UpperCaseKeys[99]="म";
		UpperCaseKeys[118]="न";
		UpperCaseKeys[98]="व";
		UpperCaseKeys[110]="ल";
		UpperCaseKeys[109]="स";

		UpperCaseKeys[81]="औ";
		UpperCaseKeys[87]="ऐ";
		UpperCaseKeys[69]="आ";
		UpperCaseKeys[82]="ई";
		UpperCaseKeys[84]="ऊ";
		UpperCaseKeys[89]="भ";
		UpperCaseKeys[85]="ङ";
		UpperCaseKeys[73]="घ";
		UpperCaseKeys[79]="ध";
		UpperCaseKeys[80]="झ";
		UpperCaseKeys[65]="ओ";
		UpperCaseKeys[83]="ए";
		UpperCaseKeys[68]="अ";
		UpperCaseKeys[70]="इ";
		UpperCaseKeys[71]="उ";
		UpperCaseKeys[72]="फ";
		UpperCaseKeys[74]="ऱ";
		UpperCaseKeys[75]="ख";
		UpperCaseKeys[76]="थ";
		UpperCaseKeys[90]="ँ";
		UpperCaseKeys[88]="ँ";
		UpperCaseKeys[67]="ण";
		UpperCaseKeys[86]="ँ";
		UpperCaseKeys[66]="ँ";
		UpperCaseKeys[78]="ळ";
		UpperCaseKeys[77]="श";

		// Several entries here, such as slot 52 or 53, are more than one character; pressing the
		// key appends them all, and backspace then removes one three-byte character per press.
		UpperCaseKeys[49]="ऍ";//!
		UpperCaseKeys[50]="ॅ";//@
		UpperCaseKeys[51]="्";//#
		UpperCaseKeys[52]="र्";//$
		UpperCaseKeys[53]="ज्ञ";//%
		UpperCaseKeys[54]="त्र";//^
		UpperCaseKeys[55]="क्ष";//&
		UpperCaseKeys[56]="श्र";//*
		UpperCaseKeys[57]="(";//(
		UpperCaseKeys[48]=")";//)
		UpperCaseKeys[45]="ः";//_
		UpperCaseKeys[61]="ॠ";//+
		UpperCaseKeys[92]="ऑ";
		UpperCaseKeys[91]="ढ";
		UpperCaseKeys[93]="ञ";
		UpperCaseKeys[59]="छ";//:
		UpperCaseKeys[39]="ठ";//"
		UpperCaseKeys[44]="ष";//<
		UpperCaseKeys[46]="।";//>
		UpperCaseKeys[47]="य़";///
		UpperCaseKeys[126]="ँ";//~
		UpperCaseKeys[96]="ँ";//`

		UpperCaseKeys[33]="1";
		UpperCaseKeys[64]="2";
		UpperCaseKeys[35]="3";
		UpperCaseKeys[36]="4";
		UpperCaseKeys[37]="5";
		UpperCaseKeys[94]="6";
		UpperCaseKeys[38]="7";
		UpperCaseKeys[42]="8";
		UpperCaseKeys[40]="9";
		UpperCaseKeys[41]="0";
		UpperCaseKeys[95]="-";
		UpperCaseKeys[43]="ृ";
		UpperCaseKeys[124]="ॉ";
		UpperCaseKeys[123]="ड";
		UpperCaseKeys[125]="़";
		UpperCaseKeys[58]="च";
		UpperCaseKeys[34]="ट";
		UpperCaseKeys[60]=",";
		UpperCaseKeys[62]=".";
		UpperCaseKeys[63]="य";
		LowerCaseKeys[32]=" ";
		UpperCaseKeys[32]=" ";
	}
	/// <summary>
	/// The UK table is indexed by key position, not by character: in the bottom row slot 120 holds
	/// "z", slot 99 holds "x" and slot 44 holds "m", because those are the slots LoadChars reads
	/// for those buttons.
	/// </summary>
	public static void
        SetupUKKeys()
	{
		LowerCaseKeys[96]="`";
		LowerCaseKeys[49]="1";
		LowerCaseKeys[50]="2";
		LowerCaseKeys[51]="3";
		LowerCaseKeys[52]="4";
		LowerCaseKeys[53]="5";
		LowerCaseKeys[54]="6";
		LowerCaseKeys[55]="7";
		LowerCaseKeys[56]="8";
		LowerCaseKeys[57]="9";
		LowerCaseKeys[48]="0";
		LowerCaseKeys[45]="-";
		LowerCaseKeys[61]="=";
		// Slot 92 is the label of Button220, whose click deletes rather than inserting, so this
		// label is never appended.
		LowerCaseKeys[92]="BS";
		LowerCaseKeys[113]="q";
		LowerCaseKeys[119]="w";
		LowerCaseKeys[101]="e";
		LowerCaseKeys[114]="r";
		LowerCaseKeys[116]="t";
		LowerCaseKeys[121]="y";
		LowerCaseKeys[117]="u";
		LowerCaseKeys[105]="i";
		LowerCaseKeys[111]="o";
		LowerCaseKeys[112]="p";
		LowerCaseKeys[91]="[";
		LowerCaseKeys[93]="]";
		LowerCaseKeys[97]="a";
		LowerCaseKeys[115]="s";
		LowerCaseKeys[100]="d";
		LowerCaseKeys[102]="f";
		LowerCaseKeys[103]="g";
		LowerCaseKeys[104]="h";
		LowerCaseKeys[106]="j";
		LowerCaseKeys[107]="k";
		LowerCaseKeys[108]="l";
		LowerCaseKeys[59]=";";
		LowerCaseKeys[39]="'";
		LowerCaseKeys[120]="z";			//z
		LowerCaseKeys[99]="x";			//x
		LowerCaseKeys[118]="c";			//c
		LowerCaseKeys[98]="v";			//v
		LowerCaseKeys[110]="b";			//b
		LowerCaseKeys[109]="n";	    //n
		LowerCaseKeys[44]="m";		//m
		LowerCaseKeys[46]=",";
		LowerCaseKeys[47]=".";
		LowerCaseKeys[126]="/";
		// This second assignment replaces the "`" set above; Button96 shows a fixed "`" in any
		// case.
		LowerCaseKeys[96]="~";

		UpperCaseKeys[49]="!";
		UpperCaseKeys[50]="@";
		UpperCaseKeys[51]="#";
		UpperCaseKeys[52]="$";
		UpperCaseKeys[53]="%";
		UpperCaseKeys[54]="^";
		UpperCaseKeys[55]="&";
		UpperCaseKeys[56]="*";
		UpperCaseKeys[57]="(";
		UpperCaseKeys[48]=")";
		UpperCaseKeys[45]="_";
		UpperCaseKeys[61]="+";
		UpperCaseKeys[92]="BS";
		UpperCaseKeys[113]="Q";
		UpperCaseKeys[119]="W";
		UpperCaseKeys[101]="E";
		UpperCaseKeys[114]="R";
		UpperCaseKeys[116]="T";
		UpperCaseKeys[121]="Y";
		UpperCaseKeys[117]="U";
		UpperCaseKeys[105]="I";
		UpperCaseKeys[111]="O";
		UpperCaseKeys[112]="P";
		UpperCaseKeys[91]="{";
		UpperCaseKeys[93]="}";
		UpperCaseKeys[97]="A";
		UpperCaseKeys[115]="S";
		UpperCaseKeys[100]="D";
		UpperCaseKeys[102]="F";
		UpperCaseKeys[103]="G";
		UpperCaseKeys[104]="H";
		UpperCaseKeys[106]="J";
		UpperCaseKeys[107]="K";
		UpperCaseKeys[108]="L";
		UpperCaseKeys[59]=":";
		// An empty entry gives a blank key, and CheckForSpacer returns an empty string for it, so
		// pressing it appends nothing.
		UpperCaseKeys[39]="";
		UpperCaseKeys[120]="Z";			//z
		UpperCaseKeys[99]="X";			//x
		UpperCaseKeys[118]="C";			//c
		UpperCaseKeys[98]="V";			//v
		UpperCaseKeys[110]="B";			//b
		UpperCaseKeys[109]="N";	    //n
		UpperCaseKeys[44]="M";		//m
		UpperCaseKeys[46]="<";
		UpperCaseKeys[47]=">";
		UpperCaseKeys[126]="?";
	}
	/// <summary>
	/// Sets the Khmer face as the shared font, then fills both tables; ConfigureCountry's ResizeKBD
	/// call applies the font to the keys.
	/// </summary>
	public static void
        SetupKhmerKeys()
	{
        global.FontName = "Khmer OS";
		LowerCaseKeys[96]="១";//1
		LowerCaseKeys[49]="២";//2
		LowerCaseKeys[50]="៣";//3
		LowerCaseKeys[51]="3";
		LowerCaseKeys[52]="៤";
		LowerCaseKeys[53]="៥";
		LowerCaseKeys[54]="៦";
		LowerCaseKeys[55]="៧";
		LowerCaseKeys[56]="៨";
		LowerCaseKeys[57]="(";
		LowerCaseKeys[48]=")";
		LowerCaseKeys[45]="ឥ";
		LowerCaseKeys[61]="ឲ";
		LowerCaseKeys[92]="BS";
		LowerCaseKeys[113]="ផ";
		LowerCaseKeys[119]="ឹ";
		// SpacerChar plus a mark gives a label that starts with a space; CheckForSpacer drops that
		// space on a click, so only the mark reaches the text.
		LowerCaseKeys[101]=SpacerChar+"េ";//e
		LowerCaseKeys[114]="រ";//r
		LowerCaseKeys[116]="ត";//t
		LowerCaseKeys[121]="ឈ";//y
		LowerCaseKeys[117]=SpacerChar+"ុ";//u
		LowerCaseKeys[105]=SpacerChar+"ិ";//i
		LowerCaseKeys[111]=SpacerChar+"ោ";//o
		LowerCaseKeys[112]="ជ";//p
		LowerCaseKeys[91]=SpacerChar+"ៀ";
		LowerCaseKeys[93]="ឪ";
		LowerCaseKeys[97]=SpacerChar+"ា";			//a
		LowerCaseKeys[115]="ស";			//s
		LowerCaseKeys[100]="ដ";			//d
		LowerCaseKeys[102]="ថ";			//f
		LowerCaseKeys[103]="ង";			//g
		LowerCaseKeys[104]="ហ";			//h
		LowerCaseKeys[106]=SpacerChar+"្";			//j
		LowerCaseKeys[107]="ក";			//k
		LowerCaseKeys[108]="ល";			//l
		LowerCaseKeys[59]=SpacerChar+"ឞ";			//;
		LowerCaseKeys[39]=SpacerChar+"់";			//'
		LowerCaseKeys[120]="ឋ";			//z
		LowerCaseKeys[99]="ខ";			//x
		LowerCaseKeys[118]="ច";			//c
		LowerCaseKeys[98]="វ";			//v
		LowerCaseKeys[110]="ប";			//b
		LowerCaseKeys[109]="ន";	    //n
		LowerCaseKeys[44]="ម";		//m
		LowerCaseKeys[46]=SpacerChar+"ំ";//,
		LowerCaseKeys[47]="។";//.
		LowerCaseKeys[126]=SpacerChar+"៊";///
        // The upper table's digit row holds plain ASCII symbols, while the lower table's digit row
        // holds Khmer digits.
        UpperCaseKeys[96]="!";
        UpperCaseKeys[49]="@";
		UpperCaseKeys[50]="@";
		UpperCaseKeys[51]="#";
		UpperCaseKeys[52]="$";
		UpperCaseKeys[53]="%";
		UpperCaseKeys[54]="^";
		UpperCaseKeys[55]="&";
		UpperCaseKeys[56]="*";
		UpperCaseKeys[57]="(";
		UpperCaseKeys[48]=")";
		UpperCaseKeys[45]="_";
		UpperCaseKeys[61]="ឱ";
		UpperCaseKeys[92]="BS";
		UpperCaseKeys[113]="ឆ";
		UpperCaseKeys[119]="ឺ";
		UpperCaseKeys[101]=SpacerChar+"ែ";//e
		UpperCaseKeys[114]="ឫ";//r
		UpperCaseKeys[116]="ទ";//t
		UpperCaseKeys[121]=SpacerChar+"ួ";//y
		UpperCaseKeys[117]=SpacerChar+"ូ";//u
		UpperCaseKeys[105]=SpacerChar+"ី";//i
		UpperCaseKeys[111]=SpacerChar+"ៅ";//o
		UpperCaseKeys[112]="ភ";//p
		UpperCaseKeys[91]=SpacerChar+"ឿ";
		UpperCaseKeys[93]="ឧ";
		UpperCaseKeys[97]="A";			//a
		UpperCaseKeys[115]=SpacerChar+"ៃ";			//s
		UpperCaseKeys[100]="ឨ";			//d
		UpperCaseKeys[102]="ធ";			//f
		UpperCaseKeys[103]="ឣ";			//g
		UpperCaseKeys[104]=SpacerChar+"ះ";			//h
		UpperCaseKeys[106]="ញ";			//j
		UpperCaseKeys[107]="គ";			//k
		UpperCaseKeys[108]="ឡ";			//l
		UpperCaseKeys[59]=":";			//;
		UpperCaseKeys[39]=SpacerChar+"៉";			//'
		UpperCaseKeys[120]="ឍ";			//z
		UpperCaseKeys[99]="ឃ";			//x
		UpperCaseKeys[118]="C";			//c
		UpperCaseKeys[98]="V";			//v
		UpperCaseKeys[110]="ព";			//b
		UpperCaseKeys[109]="ណ";	    //n
		UpperCaseKeys[44]="ឃ";		//m
		UpperCaseKeys[46]=SpacerChar+"ំ";//<
		UpperCaseKeys[47]="ᜅ";//>
		UpperCaseKeys[126]="?";///
    }
	/// <summary>
	/// Sets the Lao face as the shared font and fills both tables; the key labels and fonts change
	/// only when the caller then runs ResizeKBD and LoadChars, as ConfigureCountry does.
	/// </summary>
	public static void
        SetupLaoKeys()
	{
        global.FontName = "Saysettha Unicode";
		LowerCaseKeys[49]="ຍ";//1
		LowerCaseKeys[50]="ຟ";//2
		LowerCaseKeys[51]="ໂ";//3
		LowerCaseKeys[52]="ຖ";//4
		LowerCaseKeys[53]=SpacerChar+"ຸ";//5
		LowerCaseKeys[54]=SpacerChar+"ູ";//6
		LowerCaseKeys[55]="ຄ";//7
		LowerCaseKeys[56]="ຕ";//8
		LowerCaseKeys[57]="ຈ";//9
		LowerCaseKeys[48]="ຂ";//0
		LowerCaseKeys[45]="ຊ";//-
		LowerCaseKeys[61]="ໍ";//=
		LowerCaseKeys[92]="BS";
		LowerCaseKeys[113]=SpacerChar+"ົ";//q
		LowerCaseKeys[119]="ໄ";//w
		LowerCaseKeys[101]="ຳ";//e
		LowerCaseKeys[114]="ພ";//r
		LowerCaseKeys[116]="ະ";//t
		LowerCaseKeys[121]=SpacerChar+"ິ";//y
		LowerCaseKeys[117]=SpacerChar+"ີ";//u
		LowerCaseKeys[105]="ຮ";//i
		LowerCaseKeys[111]="ນ";//o
		LowerCaseKeys[112]="ຍ";//p
		LowerCaseKeys[91]="ບ";
		LowerCaseKeys[93]="ລ";
		LowerCaseKeys[97]=SpacerChar+"ັ";//a
		LowerCaseKeys[115]="ຫ";			//s
		LowerCaseKeys[100]="ກ";			//d
		LowerCaseKeys[102]="ດ";			//f
		LowerCaseKeys[103]="ເ";			//g
		LowerCaseKeys[104]=SpacerChar+"້";			//h
		LowerCaseKeys[106]=SpacerChar+"່";			//j
		LowerCaseKeys[107]="າ";			//k
		LowerCaseKeys[108]="ສ";			//l
		LowerCaseKeys[59]="ວ";			//;
		LowerCaseKeys[39]="ງ";			//	'
		LowerCaseKeys[120]="ຜ";			//x
		LowerCaseKeys[99]="ປ";			//c
		LowerCaseKeys[118]="ແ";			//v
		LowerCaseKeys[98]="ອ";			//b
		LowerCaseKeys[110]=SpacerChar+"ຶ";			//n
		LowerCaseKeys[109]=SpacerChar+"ື";//m
		LowerCaseKeys[44]="ທ";
		LowerCaseKeys[46]="ມ";
		LowerCaseKeys[47]="ໃ";
		LowerCaseKeys[126]="ຟ";
 
		UpperCaseKeys[49]="1";//!
		UpperCaseKeys[50]="2";//@
		UpperCaseKeys[51]="3";//#
		UpperCaseKeys[52]="ຖ";//$
		UpperCaseKeys[53]=SpacerChar+"໌";//%
		UpperCaseKeys[54]=SpacerChar+"ຼ";//^
		UpperCaseKeys[55]="5";//&
		UpperCaseKeys[56]="6";//*
		UpperCaseKeys[57]="7";//(
		UpperCaseKeys[48]="8";//)
		UpperCaseKeys[45]="9";//_
		UpperCaseKeys[61]=SpacerChar+"່";//+
		UpperCaseKeys[92]="BS";
		// A spacer followed by two characters inserts both characters on one press; the pair is 6
		// UTF-8 bytes, and the first backspace removes bytes 4 to 6 while the second removes bytes
		// 1 to 3.
		UpperCaseKeys[113]=SpacerChar+"ົ້";//Q
		UpperCaseKeys[119]="0";
		UpperCaseKeys[101]="ຳ້";
		UpperCaseKeys[114]="_";				//r
		UpperCaseKeys[116]="+";					//t
		UpperCaseKeys[121]=SpacerChar+"ິ້";			//y
		UpperCaseKeys[117]=SpacerChar+"ີ້";
		UpperCaseKeys[105]="ຣ";			//i
		UpperCaseKeys[111]="ໜ";			//o
		UpperCaseKeys[112]="ຽ";			//p
		// This two-character entry has no spacer, so CheckForSpacer passes it through unchanged.
		UpperCaseKeys[91]="ຨຼ";
		UpperCaseKeys[93]="\\";
		UpperCaseKeys[97]=SpacerChar+"ັ້";//a
		UpperCaseKeys[115]=";";			//s
		UpperCaseKeys[100]=".";			//d
		UpperCaseKeys[102]=",";			//f
		UpperCaseKeys[103]=":";			//g
		UpperCaseKeys[104]=SpacerChar+"໊";			//h
		UpperCaseKeys[106]=SpacerChar+"໋";			//j
		UpperCaseKeys[107]="!";			//k
		UpperCaseKeys[108]="?";			//l
		UpperCaseKeys[59]="%";			//;
		UpperCaseKeys[39]="=";			//'
		// Empty label: pressing shifted x appends nothing.
		UpperCaseKeys[120]="";			//x
		UpperCaseKeys[99]="(";			//c
		UpperCaseKeys[118]="ແ";			//v
		UpperCaseKeys[98]="x";			//b
		UpperCaseKeys[110]=SpacerChar+"ຶ້";			//n
		UpperCaseKeys[109]=SpacerChar+"ື້";	    //m
		UpperCaseKeys[44]="ຯ";		//,
		UpperCaseKeys[46]="ໝ";
		UpperCaseKeys[47]="$";
		UpperCaseKeys[126]=")";
	}

	/// <summary>
	/// Tables indexed by slot number; 140 entries cover the highest slot assigned, 126, and slots
	/// no layout sets stay null.
	/// </summary>
	public static string[] 
        LowerCaseKeys = new string[140];

	public static string[] 
        UpperCaseKeys = new string[140];

	/// <summary>
	/// Static, so the shift state persists across instances and both shift buttons share it.
	/// </summary>
	static bool
        shift = false;
	
	/// <summary>
	/// Layout used when no instance has changed it yet; the constructor loads it into the combo box
	/// and ConfigureCountry.
	/// </summary>
	static string 
        Country = "Lao";
    /// <summary>
    /// One-character prefix that CheckForSpacer compares against the first UTF-8 byte of a label;
    /// since it is a space, which is one byte, dropping one byte removes it exactly.
    /// </summary>
    static string SpacerChar = " ";
	/// <summary>
	/// Relabels every key from LowerCaseKeys or UpperCaseKeys according to shift; the two branches
	/// read the same slot for each button, so a layout must assign all those slots in both tables.
	/// </summary>
	private void 
        LoadChars()
	{
		if (shift == false)
		{
			// Button96 shows a fixed "`" in both states; slot 96 of the tables never reaches it.
			Button96.Text = "`";
			Button49.Text = LowerCaseKeys[49];
			Button50.Text = LowerCaseKeys[50];
			Button51.Text = LowerCaseKeys[51];
			Button52.Text = LowerCaseKeys[52];
			Button53.Text = LowerCaseKeys[53];
			Button54.Text = LowerCaseKeys[54];
			Button55.Text = LowerCaseKeys[55];
			Button56.Text = LowerCaseKeys[56];
			Button57.Text = LowerCaseKeys[57];                
			Button48.Text = LowerCaseKeys[48];
			Button189.Text = LowerCaseKeys[45];
			Button187.Text = LowerCaseKeys[61];
			Button220.Text = LowerCaseKeys[92];
			Button81.Text = LowerCaseKeys[113];
			Button87.Text = LowerCaseKeys[119];
			Button69.Text = LowerCaseKeys[101];
			Button82.Text = LowerCaseKeys[114];
			Button84.Text = LowerCaseKeys[116];
			Button89.Text = LowerCaseKeys[121];
			Button85.Text = LowerCaseKeys[117];
			Button73.Text = LowerCaseKeys[105];
			Button79.Text = LowerCaseKeys[111];
			Button80.Text = LowerCaseKeys[112];
			Button219.Text = LowerCaseKeys[91];
			Button221.Text = LowerCaseKeys[93];
			Button65.Text = LowerCaseKeys[97];
			Button83.Text = LowerCaseKeys[115];
			Button68.Text = LowerCaseKeys[100];
			Button70.Text = LowerCaseKeys[102];
			Button71.Text = LowerCaseKeys[103];
			Button72.Text = LowerCaseKeys[104];
			Button74.Text = LowerCaseKeys[106];
			Button75.Text = LowerCaseKeys[107];
			Button76.Text = LowerCaseKeys[108];
			Button186.Text = LowerCaseKeys[59];
			Button222.Text = LowerCaseKeys[39];
			Button90.Text = LowerCaseKeys[120];
			Button88.Text = LowerCaseKeys[99];
			Button67.Text = LowerCaseKeys[118];
			Button86.Text = LowerCaseKeys[98];
			Button66.Text = LowerCaseKeys[110];
			Button78.Text = LowerCaseKeys[109];
			Button77.Text = LowerCaseKeys[44];
			Button188.Text = LowerCaseKeys[46];
			Button190.Text = LowerCaseKeys[47];
			Button191.Text = LowerCaseKeys[126];
		}
		else
		{
			Button96.Text = "`";
			Button49.Text = UpperCaseKeys[49];
			Button50.Text = UpperCaseKeys[50];
			Button51.Text = UpperCaseKeys[51];
			Button52.Text = UpperCaseKeys[52];
			Button53.Text = UpperCaseKeys[53];
			Button54.Text = UpperCaseKeys[54];
			Button55.Text = UpperCaseKeys[55];
			Button56.Text = UpperCaseKeys[56];
			Button57.Text = UpperCaseKeys[57];
			Button48.Text = UpperCaseKeys[48];
			Button189.Text = UpperCaseKeys[45];
			Button187.Text = UpperCaseKeys[61];
			Button220.Text = UpperCaseKeys[92];
			Button81.Text = UpperCaseKeys[113];
			Button87.Text = UpperCaseKeys[119];
			Button69.Text = UpperCaseKeys[101];
			Button82.Text = UpperCaseKeys[114];
			Button84.Text = UpperCaseKeys[116];
			Button89.Text = UpperCaseKeys[121];
			Button85.Text = UpperCaseKeys[117];
			Button73.Text = UpperCaseKeys[105];
			Button79.Text = UpperCaseKeys[111];
			Button80.Text = UpperCaseKeys[112];
			Button219.Text = UpperCaseKeys[91];
			Button221.Text = UpperCaseKeys[93];
			Button65.Text = UpperCaseKeys[97];
			Button83.Text = UpperCaseKeys[115];
			Button68.Text = UpperCaseKeys[100];
			Button70.Text = UpperCaseKeys[102];
			Button71.Text = UpperCaseKeys[103];
			Button72.Text = UpperCaseKeys[104];
			Button74.Text = UpperCaseKeys[106];
			Button75.Text = UpperCaseKeys[107];
			Button76.Text = UpperCaseKeys[108];
			Button186.Text = UpperCaseKeys[59];
			Button222.Text = UpperCaseKeys[39];
			Button90.Text = UpperCaseKeys[120];
			Button88.Text = UpperCaseKeys[99];
			Button67.Text = UpperCaseKeys[118];
			Button86.Text = UpperCaseKeys[98];
			Button66.Text = UpperCaseKeys[110];
			Button78.Text = UpperCaseKeys[109];
			Button77.Text = UpperCaseKeys[44];
			Button188.Text = UpperCaseKeys[46];
			Button190.Text = UpperCaseKeys[47];
			Button191.Text = UpperCaseKeys[126];
		}
	}
	/// <summary>
	/// Scales a designer x or width and truncates toward zero, e.g. X 31 at Scale 0.8 gives 24.8
	/// and returns 24.
	/// </summary>
	int ScaleX(int X)
	{
		int W=(int)(X*Scale);
		return W;
	}
	/// <summary>
	/// Scales a designer y and adds a fixed 14-pixel offset, e.g. Y 54 at Scale 0.8 gives 43 plus
	/// 14, so 57.
	/// </summary>
	int ScaleY(int Y)
	{
		int H;
		H=(int)((Y*Scale*1.0))+14;
		return H;
	}
	/// <summary>
	/// Lays out the keys and the text box from designer coordinates: the primary screen width picks
	/// the scale, form size and font size, and every key gets a new font in global.FontName.
	/// </summary>
	public void ResizeKBD()
	{
		float FontSize=8;
		Size = new Size(240,320);
		Scale=0.8f;
		// Only a screen wider than 240 pixels gets the large layout; exactly 240 keeps Scale 0.8
		// and the 240 by 320 form.
		if (Screen.PrimaryScreen.Bounds.Size.Width > 240)
		{
			Scale=1.65f;
			Size = new Size(480,380);
			FontSize=10;
		}
		
		// Subtracting 14 cancels the offset that ScaleY adds, so at Scale 0.8 a key is ScaleX(21)
		// = 16 wide and (int)(16.0) = 16 high.
		Size btnSize = new Size(ScaleX(21),ScaleY(20)-14);
        // Read once here, so keys laid out before a layout method changes the face keep the old
        // font until ResizeKBD runs again.
        string FName = global.FontName;
		this.Button96.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button96.Location = new System.Drawing.Point(ScaleX(0),ScaleY(54));
		this.Button96.Size = btnSize;
		this.Button49.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button49.Location = new System.Drawing.Point(ScaleX(20),ScaleY(54));
		this.Button49.Size = btnSize;
		this.Button50.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button50.Location = new System.Drawing.Point(ScaleX(40),ScaleY(54));
		this.Button50.Size = btnSize;
		this.Button51.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button51.Location = new System.Drawing.Point(ScaleX(60),ScaleY(54));
		this.Button51.Size = btnSize;
		this.Button52.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button52.Location = new System.Drawing.Point(ScaleX(80),ScaleY(54));
		this.Button52.Size = btnSize;
		this.Button53.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button53.Location = new System.Drawing.Point(ScaleX(100),ScaleY(54));
		this.Button53.Size = btnSize;
		this.Button54.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button54.Location = new System.Drawing.Point(ScaleX(120),ScaleY(54));
		this.Button54.Size = btnSize;
		this.Button55.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button55.Location = new System.Drawing.Point(ScaleX(140),ScaleY(54));
		this.Button55.Size = btnSize;
		this.Button56.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button56.Location = new System.Drawing.Point(ScaleX(160),ScaleY(54));
		this.Button56.Size = btnSize;
		this.Button57.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button57.Location = new System.Drawing.Point(ScaleX(180),ScaleY(54));
		this.Button57.Size = btnSize;
		this.Button48.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button48.Location = new System.Drawing.Point(ScaleX(200),ScaleY(54));
		this.Button48.Size = btnSize;
		this.Button189.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button189.Location = new System.Drawing.Point(ScaleX(220),ScaleY(54));
		this.Button189.Size = btnSize;
		this.Button187.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button187.Location = new System.Drawing.Point(ScaleX(240),ScaleY(54));
		this.Button187.Size = btnSize;
		this.Button220.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button220.Location = new System.Drawing.Point(ScaleX(260),ScaleY(54));
		this.Button220.Size = btnSize;

		this.Button81.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button81.Location = new System.Drawing.Point(ScaleX(31),ScaleY(74));
		this.Button81.Size = btnSize;
		this.Button87.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button87.Location = new System.Drawing.Point(ScaleX(51),ScaleY(74));
		this.Button87.Size = btnSize;
		this.Button69.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button69.Location = new System.Drawing.Point(ScaleX(71),ScaleY(74));
		this.Button69.Size = btnSize;
		this.Button82.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button82.Location = new System.Drawing.Point(ScaleX(91),ScaleY(74));
		this.Button82.Size = btnSize;
		this.Button84.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button84.Location = new System.Drawing.Point(ScaleX(111),ScaleY(74));
		this.Button84.Size = btnSize;
		this.Button89.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button89.Location = new System.Drawing.Point(ScaleX(131),ScaleY(74));
		this.Button89.Size = btnSize;
		this.Button85.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button85.Location = new System.Drawing.Point(ScaleX(151),ScaleY(74));
		this.Button85.Size = btnSize;
		this.Button73.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button73.Location = new System.Drawing.Point(ScaleX(171),ScaleY(74));
		this.Button73.Size = btnSize;
		this.Button79.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button79.Location = new System.Drawing.Point(ScaleX(191),ScaleY(74));
		this.Button79.Size = btnSize;
		this.Button80.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button80.Location = new System.Drawing.Point(ScaleX(211),ScaleY(74));
		this.Button80.Size = btnSize;
		this.Button219.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button219.Location = new System.Drawing.Point(ScaleX(231),ScaleY(74));
		this.Button219.Size = btnSize;
		this.Button221.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button221.Location = new System.Drawing.Point(ScaleX(251),ScaleY(74));
		this.Button221.Size = btnSize;

		this.Button65.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button65.Location = new System.Drawing.Point(ScaleX(37),ScaleY(94));
		this.Button65.Size = btnSize;
		this.Button83.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button83.Location = new System.Drawing.Point(ScaleX(57),ScaleY(94));
		this.Button83.Size = btnSize;
		this.Button68.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button68.Location = new System.Drawing.Point(ScaleX(77),ScaleY(94));
		this.Button68.Size = btnSize;
		this.Button70.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button70.Location = new System.Drawing.Point(ScaleX(97),ScaleY(94));
		this.Button70.Size = btnSize;
		this.Button71.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button71.Location = new System.Drawing.Point(ScaleX(117),ScaleY(94));
		this.Button71.Size = btnSize;
		this.Button72.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button72.Location = new System.Drawing.Point(ScaleX(137),ScaleY(94));
		this.Button72.Size = btnSize;
		this.Button74.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button74.Location = new System.Drawing.Point(ScaleX(157),ScaleY(94));
		this.Button74.Size = btnSize;
		this.Button75.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button75.Location = new System.Drawing.Point(ScaleX(177),ScaleY(94));
		this.Button75.Size = btnSize;
		this.Button76.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button76.Location = new System.Drawing.Point(ScaleX(197),ScaleY(94));
		this.Button76.Size = btnSize;
		this.Button186.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button186.Location = new System.Drawing.Point(ScaleX(217),ScaleY(94));
		this.Button186.Size = btnSize;
		this.Button222.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button222.Location = new System.Drawing.Point(ScaleX(237),ScaleY(94));
		this.Button222.Size = btnSize;

		this.Button90.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button90.Location = new System.Drawing.Point(ScaleX(47),ScaleY(115));
		this.Button90.Size = btnSize;
		this.Button88.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button88.Location = new System.Drawing.Point(ScaleX(67),ScaleY(115));
		this.Button88.Size = btnSize;
		this.Button67.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button67.Location = new System.Drawing.Point(ScaleX(87),ScaleY(115));
		this.Button67.Size = btnSize;
		this.Button86.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button86.Location = new System.Drawing.Point(ScaleX(107),ScaleY(115));
		this.Button86.Size = btnSize;
		this.Button66.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button66.Location = new System.Drawing.Point(ScaleX(127),ScaleY(115));
		this.Button66.Size = btnSize;
		this.Button78.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button78.Location = new System.Drawing.Point(ScaleX(147),ScaleY(115));
		this.Button78.Size = btnSize;
		this.Button77.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button77.Location = new System.Drawing.Point(ScaleX(167),ScaleY(115));
		this.Button77.Size = btnSize;
		this.Button188.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button188.Location = new System.Drawing.Point(ScaleX(187),ScaleY(115));
		this.Button188.Size = btnSize;
		this.Button190.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button190.Location = new System.Drawing.Point(ScaleX(207),ScaleY(115));
		this.Button190.Size = btnSize;
		this.Button191.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Button191.Location = new System.Drawing.Point(ScaleX(227),ScaleY(115));
		this.Button191.Size = btnSize;

		this.Shift1.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Shift1.Location = new System.Drawing.Point(ScaleX(0),ScaleY(115));
		// The shift, space and text box sizes multiply directly by Scale without ScaleY's offset,
		// e.g. Shift1 at 0.8 is 36 by 16.
		this.Shift1.Size = new System.Drawing.Size((int)(46*Scale),(int)(20*Scale));

		this.Shift2.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Shift2.Location = new System.Drawing.Point(ScaleX(248),ScaleY(115));
		this.Shift2.Size = new System.Drawing.Size((int)(32*Scale),(int)(20*Scale));

		this.Space.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);
		this.Space.Location = new System.Drawing.Point(ScaleX(75),ScaleY(135));
		this.Space.Size = new System.Drawing.Size((int)(140*Scale),(int)(20*Scale));
		// The text box gets the same scaled position and font as the keys so that typed script
		// characters render in the layout's face.
		this.AnswertextBox.Location = new System.Drawing.Point(ScaleX(20),ScaleY(18));
		this.AnswertextBox.Size = new System.Drawing.Size((int)(241*Scale),(int)(21*Scale));
		this.AnswertextBox.TabIndex = 50;		
		this.AnswertextBox.Font = new System.Drawing.Font(FName, FontSize, System.Drawing.FontStyle.Regular);


    }
    /// <summary>
    /// Encodes the string as UTF-8; CheckForSpacer and Button220 depend on that byte view.
    /// </summary>
    public static byte[] StrToByteArray(string str)
    {
        System.Text.UTF8Encoding encding = new System.Text.UTF8Encoding();
        return encding.GetBytes(str);
    }
    /// <summary>
    /// Returns the label with its first UTF-8 byte removed when that byte equals SpacerChar,
    /// otherwise the label unchanged; an empty label returns an empty string.
    /// </summary>
    private string CheckForSpacer(string st)
    {
        string label;
        UTF8Encoding utf8 = new UTF8Encoding();
        byte[] labelbytes = StrToByteArray(st);
        // The length test keeps an empty label out of the byte index; only the first byte is
        // checked, so a label with two leading spaces keeps one.
        if (labelbytes.Length > 0 && labelbytes[0] == SpacerChar[0])
        {
            // A space followed by one three-byte character is 4 bytes; the copy keeps bytes 2 to
            // 4, which decode back to just that character.
            byte[] strippedbytes = new byte[labelbytes.Length - 1];
            for (int k = 0; k < labelbytes.Length - 1; k++)
                strippedbytes[k] = labelbytes[k + 1];
            label = utf8.GetString(strippedbytes, 0, strippedbytes.Length);
            return label;
        }
        else
        {
            // Decoding the unmodified bytes returns the same text that came in.
            label = utf8.GetString(labelbytes, 0, labelbytes.Length);
            return label;
        }
                
        
    }

	/// <summary>
	/// Toggles the shared shift flag, relabels the keys from the other table and invalidates the
	/// form to repaint.
	/// </summary>
	private void Shift1_Click(object sender, System.EventArgs e)
	{
		if (shift == true)
		{
			shift = false;
			LoadChars();
			this.Invalidate();
		}
		else
		{
			shift = true;
			LoadChars();
			this.Invalidate();
		}
	}

	/// <summary>
	/// Same toggle as Shift1, so the two shift keys are interchangeable.
	/// </summary>
	private void Shift2_Click(object sender, System.EventArgs e)
	{
		if (shift == true)
		{
			shift = false;
			LoadChars();
			this.Invalidate();
		}
		else
		{
			shift = true;
			LoadChars();
			this.Invalidate();
		}
	}

	/// <summary>
	/// Takes the layout name from the combo box text and rebuilds tables, layout and labels through
	/// ConfigureCountry.
	/// </summary>
	private void CountrycomboBox_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		Country=this.CountrycomboBox.Text;
		ConfigureCountry ();
	}

	/// <summary>
	/// Each key handler appends its button's current label, which LoadChars set from the active
	/// table, after CheckForSpacer drops a leading spacer.
	/// </summary>
	private void Button96_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button96.Text);
	}

	private void Button49_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button49.Text);
	}

	private void Button50_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button50.Text);
	}

	private void Button51_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button51.Text);
	}

	private void Button52_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button52.Text);
	}

	private void Button53_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button53.Text);
	}

	private void Button54_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button54.Text);
	}

	private void Button55_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button55.Text);
	}

	private void Button56_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button56.Text);
	}

	private void Button57_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button57.Text);
	}

	private void Button48_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button48.Text);
	}

	private void Button189_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button189.Text);
	}

	private void Button187_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button187.Text);
	}

	/// <summary>
	/// Backspace works on UTF-8 bytes, not on chars. If the third-to-last byte is 0xE0 to 0xEF, the
	/// last character is taken as a three-byte sequence in U+0800 to U+FFFF, a range that includes
	/// Devanagari, Lao and Khmer, and 3 bytes are removed. For example, U+0915 is E0 A4 95, and those 3
	/// bytes go together. In every other case exactly one byte is removed.
	/// </summary>
	private void Button220_Click(object sender, System.EventArgs e)
	{
        // An empty box is left alone, so the slicing below always has at least one byte to remove.
        if (this.AnswertextBox.Text.Length > 0)
        {

            string S = this.AnswertextBox.Text;
            UTF8Encoding encding = new System.Text.UTF8Encoding();
            byte[] B = encding.GetBytes(S);

            // With 1 or 2 bytes there is no third-to-last byte to test, so one byte is dropped,
            // e.g. "ab" becomes "a".
            if (B.Count() < 3)
            {
                this.AnswertextBox.Text = encding.GetString(B, 0, B.Count() - 1);
            }
            else  if ((B[B.Count() - 3] & 0xF0) == 0xE0)
            {
                // For bytes 78 E0 A4 95, B[1] is E0, so the last 3 bytes go and "x" remains.
                this.AnswertextBox.Text = encding.GetString(B, 0, B.Count() - 3);
            }
            else
            {
                // When the test byte is not a three-byte lead, e.g. "abc" with B[0] = 0x61, only
                // the last byte goes, leaving "ab".
                this.AnswertextBox.Text = encding.GetString(B, 0, B.Count() - 1);
            }
            // Repaints the box at once so the shorter text shows before the handler returns.
            this.AnswertextBox.Refresh();
        }
	}

	private void Button81_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button81.Text);
	}

	private void Button87_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button87.Text);
	}

	private void Button69_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button69.Text);
	}

	private void Button82_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button82.Text);
	}

	private void Button84_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button84.Text);
	}

	private void Button89_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button89.Text);
	}

	private void Button85_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button85.Text);
	}

	private void Button73_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button73.Text);
	}

	private void Button79_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button79.Text);
	}

	private void Button80_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button80.Text);
	}

	private void Button219_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button219.Text);
	}

	private void Button221_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button221.Text);
	}

	private void Button65_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button65.Text);
	}

	private void Button83_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button83.Text);
	}

	private void Button68_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button68.Text);
	}

	private void Button70_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button70.Text);
	}

	private void Button71_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button71.Text);
	}

	private void Button72_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button72.Text);
	}

	private void Button74_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button74.Text);
	}

	private void Button75_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button75.Text);
	}

	private void Button76_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button76.Text);
	}

	private void Button186_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button186.Text);
	}

	private void Button222_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button222.Text);
	}

	private void Button90_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button90.Text);
	}

	private void Button88_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button88.Text);
	}

	private void Button67_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button67.Text);
	}

	private void Button86_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button86.Text);
	}

	private void Button66_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button66.Text);
	}

	private void Button78_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button78.Text);
	}

	private void Button77_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button77.Text);
	}

	private void Button188_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button188.Text);
	}

	private void Button190_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button190.Text);
	}

	private void Button191_Click(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += CheckForSpacer(this.Button191.Text);
	}
	
	/// <summary>
	/// Sets the OK result before closing so a caller of ShowDialog sees OK and can read
	/// AnswertextBox.
	/// </summary>
	private void pictureBoxOK_Click_1(object sender, System.EventArgs e)
	{
		this.DialogResult = DialogResult.OK;
		this.Close();
	}
	
	/// <summary>
	/// Closes with Cancel; AnswertextBox keeps its text, so the caller decides whether to use it.
	/// </summary>
	private void pictureBoxCancel_Click(object sender, System.EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	/// <summary>
	/// Appends a space directly; unlike the key buttons it has no label to strip.
	/// </summary>
	private void Space_Click_1(object sender, System.EventArgs e)
	{
		this.AnswertextBox.Text += " " ;
	}

	#endregion

	#region Windows Form Designer generated code

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// Disposes the container only on an explicit dispose, then lets the base class release the
		// form's own resources.
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
    #endregion

	/// <summary>
	/// Creates every control, gives the keys designer positions and bold Tahoma fonts, wires each
	/// Click to its handler and fills the combo box with the four names ConfigureCountry tests for.
	/// The constructor then replaces key and text box positions, sizes and fonts through ResizeKBD,
	/// and the placeholder labels through LoadChars. ResizeKBD does not move the combo box or the
	/// picture boxes, so they keep these coordinates with a bottom-left anchor. With ControlBox
	/// off, the form's own close paths are the two picture box handlers.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UniKey));
		this.mainMenu1 = new System.Windows.Forms.MainMenu();
		this.Button96 = new System.Windows.Forms.Button();
		this.Button49 = new System.Windows.Forms.Button();
		this.Button50 = new System.Windows.Forms.Button();
		this.Button51 = new System.Windows.Forms.Button();
		this.Button52 = new System.Windows.Forms.Button();
		this.Button53 = new System.Windows.Forms.Button();
		this.Button54 = new System.Windows.Forms.Button();
		this.Button55 = new System.Windows.Forms.Button();
		this.Button56 = new System.Windows.Forms.Button();
		this.Button57 = new System.Windows.Forms.Button();
		this.Button48 = new System.Windows.Forms.Button();
		this.Button189 = new System.Windows.Forms.Button();
		this.Button187 = new System.Windows.Forms.Button();
		this.Button220 = new System.Windows.Forms.Button();
		this.Button81 = new System.Windows.Forms.Button();
		this.Button87 = new System.Windows.Forms.Button();
		this.Button69 = new System.Windows.Forms.Button();
		this.Button82 = new System.Windows.Forms.Button();
		this.Button84 = new System.Windows.Forms.Button();
		this.Button89 = new System.Windows.Forms.Button();
		this.Button85 = new System.Windows.Forms.Button();
		this.Button73 = new System.Windows.Forms.Button();
		this.Button79 = new System.Windows.Forms.Button();
		this.Button80 = new System.Windows.Forms.Button();
		this.Button219 = new System.Windows.Forms.Button();
		this.Button221 = new System.Windows.Forms.Button();
		this.Button65 = new System.Windows.Forms.Button();
		this.Button83 = new System.Windows.Forms.Button();
		this.Button68 = new System.Windows.Forms.Button();
		this.Button70 = new System.Windows.Forms.Button();
		this.Button71 = new System.Windows.Forms.Button();
		this.Button72 = new System.Windows.Forms.Button();
		this.Button74 = new System.Windows.Forms.Button();
		this.Button75 = new System.Windows.Forms.Button();
		this.Button76 = new System.Windows.Forms.Button();
		this.Button186 = new System.Windows.Forms.Button();
		this.Button222 = new System.Windows.Forms.Button();
		this.Button90 = new System.Windows.Forms.Button();
		this.Button88 = new System.Windows.Forms.Button();
		this.Button67 = new System.Windows.Forms.Button();
		this.Button86 = new System.Windows.Forms.Button();
		this.Button66 = new System.Windows.Forms.Button();
		this.Button78 = new System.Windows.Forms.Button();
		this.Button77 = new System.Windows.Forms.Button();
		this.Button188 = new System.Windows.Forms.Button();
		this.Button190 = new System.Windows.Forms.Button();
		this.Button191 = new System.Windows.Forms.Button();
		this.Shift1 = new System.Windows.Forms.Button();
		this.Shift2 = new System.Windows.Forms.Button();
		this.Space = new System.Windows.Forms.Button();
		this.AnswertextBox = new System.Windows.Forms.TextBox();
		this.CountrycomboBox = new System.Windows.Forms.ComboBox();
		this.pictureBoxOK = new System.Windows.Forms.PictureBox();
		this.pictureBoxCancel = new System.Windows.Forms.PictureBox();
		this.SuspendLayout();
		// 
		// Button96
		// 
		this.Button96.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button96.Location = new System.Drawing.Point(0, 72);
		this.Button96.Name = "Button96";
		this.Button96.Size = new System.Drawing.Size(21, 20);
		this.Button96.TabIndex = 0;
		this.Button96.Text = "1";
		this.Button96.Click += new System.EventHandler(this.Button96_Click);
		// 
		// Button49
		// 
		this.Button49.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button49.Location = new System.Drawing.Point(20, 72);
		this.Button49.Name = "Button49";
		this.Button49.Size = new System.Drawing.Size(21, 20);
		this.Button49.TabIndex = 1;
		this.Button49.Text = "2";
		this.Button49.Click += new System.EventHandler(this.Button49_Click);
		// 
		// Button50
		// 
		this.Button50.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button50.Location = new System.Drawing.Point(40, 72);
		this.Button50.Name = "Button50";
		this.Button50.Size = new System.Drawing.Size(21, 20);
		this.Button50.TabIndex = 2;
		this.Button50.Click += new System.EventHandler(this.Button50_Click);
		// 
		// Button51
		// 
		this.Button51.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button51.Location = new System.Drawing.Point(60, 72);
		this.Button51.Name = "Button51";
		this.Button51.Size = new System.Drawing.Size(21, 20);
		this.Button51.TabIndex = 3;
		this.Button51.Click += new System.EventHandler(this.Button51_Click);
		// 
		// Button52
		// 
		this.Button52.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button52.Location = new System.Drawing.Point(80, 72);
		this.Button52.Name = "Button52";
		this.Button52.Size = new System.Drawing.Size(21, 20);
		this.Button52.TabIndex = 4;
		this.Button52.Click += new System.EventHandler(this.Button52_Click);
		// 
		// Button53
		// 
		this.Button53.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button53.Location = new System.Drawing.Point(100, 72);
		this.Button53.Name = "Button53";
		this.Button53.Size = new System.Drawing.Size(21, 20);
		this.Button53.TabIndex = 5;
		this.Button53.Click += new System.EventHandler(this.Button53_Click);
		// 
		// Button54
		// 
		this.Button54.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button54.Location = new System.Drawing.Point(120, 72);
		this.Button54.Name = "Button54";
		this.Button54.Size = new System.Drawing.Size(21, 20);
		this.Button54.TabIndex = 6;
		this.Button54.Click += new System.EventHandler(this.Button54_Click);
		// 
		// Button55
		// 
		this.Button55.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button55.Location = new System.Drawing.Point(140, 72);
		this.Button55.Name = "Button55";
		this.Button55.Size = new System.Drawing.Size(21, 20);
		this.Button55.TabIndex = 7;
		this.Button55.Click += new System.EventHandler(this.Button55_Click);
		// 
		// Button56
		// 
		this.Button56.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button56.Location = new System.Drawing.Point(160, 72);
		this.Button56.Name = "Button56";
		this.Button56.Size = new System.Drawing.Size(21, 20);
		this.Button56.TabIndex = 8;
		this.Button56.Click += new System.EventHandler(this.Button56_Click);
		// 
		// Button57
		// 
		this.Button57.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button57.Location = new System.Drawing.Point(180, 72);
		this.Button57.Name = "Button57";
		this.Button57.Size = new System.Drawing.Size(21, 20);
		this.Button57.TabIndex = 9;
		this.Button57.Click += new System.EventHandler(this.Button57_Click);
		// 
		// Button48
		// 
		this.Button48.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button48.Location = new System.Drawing.Point(200, 72);
		this.Button48.Name = "Button48";
		this.Button48.Size = new System.Drawing.Size(21, 20);
		this.Button48.TabIndex = 10;
		this.Button48.Click += new System.EventHandler(this.Button48_Click);
		// 
		// Button189
		// 
		this.Button189.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button189.Location = new System.Drawing.Point(220, 72);
		this.Button189.Name = "Button189";
		this.Button189.Size = new System.Drawing.Size(21, 20);
		this.Button189.TabIndex = 11;
		this.Button189.Click += new System.EventHandler(this.Button189_Click);
		// 
		// Button187
		// 
		this.Button187.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button187.Location = new System.Drawing.Point(240, 72);
		this.Button187.Name = "Button187";
		this.Button187.Size = new System.Drawing.Size(21, 20);
		this.Button187.TabIndex = 12;
		this.Button187.Click += new System.EventHandler(this.Button187_Click);
		// 
		// Button220
		// 
		this.Button220.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button220.Location = new System.Drawing.Point(260, 72);
		this.Button220.Name = "Button220";
		this.Button220.Size = new System.Drawing.Size(21, 20);
		this.Button220.TabIndex = 13;
		this.Button220.Click += new System.EventHandler(this.Button220_Click);
		// 
		// Button81
		// 
		this.Button81.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button81.Location = new System.Drawing.Point(31, 92);
		this.Button81.Name = "Button81";
		this.Button81.Size = new System.Drawing.Size(21, 20);
		this.Button81.TabIndex = 14;
		this.Button81.Click += new System.EventHandler(this.Button81_Click);
		// 
		// Button87
		// 
		this.Button87.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button87.Location = new System.Drawing.Point(51, 92);
		this.Button87.Name = "Button87";
		this.Button87.Size = new System.Drawing.Size(21, 20);
		this.Button87.TabIndex = 15;
		this.Button87.Click += new System.EventHandler(this.Button87_Click);
		// 
		// Button69
		// 
		this.Button69.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button69.Location = new System.Drawing.Point(71, 92);
		this.Button69.Name = "Button69";
		this.Button69.Size = new System.Drawing.Size(21, 20);
		this.Button69.TabIndex = 16;
		this.Button69.Click += new System.EventHandler(this.Button69_Click);
		// 
		// Button82
		// 
		this.Button82.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button82.Location = new System.Drawing.Point(91, 92);
		this.Button82.Name = "Button82";
		this.Button82.Size = new System.Drawing.Size(21, 20);
		this.Button82.TabIndex = 17;
		this.Button82.Click += new System.EventHandler(this.Button82_Click);
		// 
		// Button84
		// 
		this.Button84.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button84.Location = new System.Drawing.Point(111, 92);
		this.Button84.Name = "Button84";
		this.Button84.Size = new System.Drawing.Size(21, 20);
		this.Button84.TabIndex = 18;
		this.Button84.Click += new System.EventHandler(this.Button84_Click);
		// 
		// Button89
		// 
		this.Button89.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button89.Location = new System.Drawing.Point(131, 92);
		this.Button89.Name = "Button89";
		this.Button89.Size = new System.Drawing.Size(21, 20);
		this.Button89.TabIndex = 19;
		this.Button89.Click += new System.EventHandler(this.Button89_Click);
		// 
		// Button85
		// 
		this.Button85.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button85.Location = new System.Drawing.Point(151, 92);
		this.Button85.Name = "Button85";
		this.Button85.Size = new System.Drawing.Size(21, 20);
		this.Button85.TabIndex = 20;
		this.Button85.Click += new System.EventHandler(this.Button85_Click);
		// 
		// Button73
		// 
		this.Button73.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button73.Location = new System.Drawing.Point(171, 92);
		this.Button73.Name = "Button73";
		this.Button73.Size = new System.Drawing.Size(21, 20);
		this.Button73.TabIndex = 21;
		this.Button73.Click += new System.EventHandler(this.Button73_Click);
		// 
		// Button79
		// 
		this.Button79.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button79.Location = new System.Drawing.Point(191, 92);
		this.Button79.Name = "Button79";
		this.Button79.Size = new System.Drawing.Size(21, 20);
		this.Button79.TabIndex = 22;
		this.Button79.Click += new System.EventHandler(this.Button79_Click);
		// 
		// Button80
		// 
		this.Button80.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button80.Location = new System.Drawing.Point(211, 92);
		this.Button80.Name = "Button80";
		this.Button80.Size = new System.Drawing.Size(21, 20);
		this.Button80.TabIndex = 23;
		this.Button80.Click += new System.EventHandler(this.Button80_Click);
		// 
		// Button219
		// 
		this.Button219.Location = new System.Drawing.Point(231, 92);
		this.Button219.Name = "Button219";
		this.Button219.Size = new System.Drawing.Size(21, 20);
		this.Button219.TabIndex = 24;
		this.Button219.Click += new System.EventHandler(this.Button219_Click);
		// 
		// Button221
		// 
		this.Button221.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button221.Location = new System.Drawing.Point(251, 92);
		this.Button221.Name = "Button221";
		this.Button221.Size = new System.Drawing.Size(21, 20);
		this.Button221.TabIndex = 25;
		this.Button221.Click += new System.EventHandler(this.Button221_Click);
		// 
		// Button65
		// 
		this.Button65.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button65.Location = new System.Drawing.Point(37, 112);
		this.Button65.Name = "Button65";
		this.Button65.Size = new System.Drawing.Size(21, 20);
		this.Button65.TabIndex = 26;
		this.Button65.Click += new System.EventHandler(this.Button65_Click);
		// 
		// Button83
		// 
		this.Button83.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button83.Location = new System.Drawing.Point(57, 112);
		this.Button83.Name = "Button83";
		this.Button83.Size = new System.Drawing.Size(21, 20);
		this.Button83.TabIndex = 27;
		this.Button83.Click += new System.EventHandler(this.Button83_Click);
		// 
		// Button68
		// 
		this.Button68.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button68.Location = new System.Drawing.Point(77, 112);
		this.Button68.Name = "Button68";
		this.Button68.Size = new System.Drawing.Size(21, 20);
		this.Button68.TabIndex = 28;
		this.Button68.Click += new System.EventHandler(this.Button68_Click);
		// 
		// Button70
		// 
		this.Button70.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button70.Location = new System.Drawing.Point(97, 112);
		this.Button70.Name = "Button70";
		this.Button70.Size = new System.Drawing.Size(21, 20);
		this.Button70.TabIndex = 29;
		this.Button70.Click += new System.EventHandler(this.Button70_Click);
		// 
		// Button71
		// 
		this.Button71.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button71.Location = new System.Drawing.Point(117, 112);
		this.Button71.Name = "Button71";
		this.Button71.Size = new System.Drawing.Size(21, 20);
		this.Button71.TabIndex = 30;
		this.Button71.Click += new System.EventHandler(this.Button71_Click);
		// 
		// Button72
		// 
		this.Button72.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button72.Location = new System.Drawing.Point(137, 112);
		this.Button72.Name = "Button72";
		this.Button72.Size = new System.Drawing.Size(21, 20);
		this.Button72.TabIndex = 31;
		this.Button72.Click += new System.EventHandler(this.Button72_Click);
		// 
		// Button74
		// 
		this.Button74.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button74.Location = new System.Drawing.Point(157, 112);
		this.Button74.Name = "Button74";
		this.Button74.Size = new System.Drawing.Size(21, 20);
		this.Button74.TabIndex = 32;
		this.Button74.Click += new System.EventHandler(this.Button74_Click);
		// 
		// Button75
		// 
		this.Button75.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button75.Location = new System.Drawing.Point(177, 112);
		this.Button75.Name = "Button75";
		this.Button75.Size = new System.Drawing.Size(21, 20);
		this.Button75.TabIndex = 33;
		this.Button75.Click += new System.EventHandler(this.Button75_Click);
		// 
		// Button76
		// 
		this.Button76.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button76.Location = new System.Drawing.Point(197, 112);
		this.Button76.Name = "Button76";
		this.Button76.Size = new System.Drawing.Size(21, 20);
		this.Button76.TabIndex = 34;
		this.Button76.Click += new System.EventHandler(this.Button76_Click);
		// 
		// Button186
		// 
		this.Button186.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button186.Location = new System.Drawing.Point(217, 112);
		this.Button186.Name = "Button186";
		this.Button186.Size = new System.Drawing.Size(21, 20);
		this.Button186.TabIndex = 35;
		this.Button186.Click += new System.EventHandler(this.Button186_Click);
		// 
		// Button222
		// 
		this.Button222.Location = new System.Drawing.Point(237, 112);
		this.Button222.Name = "Button222";
		this.Button222.Size = new System.Drawing.Size(21, 20);
		this.Button222.TabIndex = 36;
		this.Button222.Click += new System.EventHandler(this.Button222_Click);
		// 
		// Button90
		// 
		this.Button90.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button90.Location = new System.Drawing.Point(47, 133);
		this.Button90.Name = "Button90";
		this.Button90.Size = new System.Drawing.Size(21, 20);
		this.Button90.TabIndex = 37;
		this.Button90.Click += new System.EventHandler(this.Button90_Click);
		// 
		// Button88
		// 
		this.Button88.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button88.Location = new System.Drawing.Point(67, 133);
		this.Button88.Name = "Button88";
		this.Button88.Size = new System.Drawing.Size(21, 20);
		this.Button88.TabIndex = 38;
		this.Button88.Click += new System.EventHandler(this.Button88_Click);
		// 
		// Button67
		// 
		this.Button67.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button67.Location = new System.Drawing.Point(87, 133);
		this.Button67.Name = "Button67";
		this.Button67.Size = new System.Drawing.Size(21, 20);
		this.Button67.TabIndex = 39;
		this.Button67.Click += new System.EventHandler(this.Button67_Click);
		// 
		// Button86
		// 
		this.Button86.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button86.Location = new System.Drawing.Point(107, 133);
		this.Button86.Name = "Button86";
		this.Button86.Size = new System.Drawing.Size(21, 20);
		this.Button86.TabIndex = 40;
		this.Button86.Click += new System.EventHandler(this.Button86_Click);
		// 
		// Button66
		// 
		this.Button66.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button66.Location = new System.Drawing.Point(127, 133);
		this.Button66.Name = "Button66";
		this.Button66.Size = new System.Drawing.Size(21, 20);
		this.Button66.TabIndex = 41;
		this.Button66.Click += new System.EventHandler(this.Button66_Click);
		// 
		// Button78
		// 
		this.Button78.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button78.Location = new System.Drawing.Point(147, 133);
		this.Button78.Name = "Button78";
		this.Button78.Size = new System.Drawing.Size(21, 20);
		this.Button78.TabIndex = 42;
		this.Button78.Click += new System.EventHandler(this.Button78_Click);
		// 
		// Button77
		// 
		this.Button77.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button77.Location = new System.Drawing.Point(167, 133);
		this.Button77.Name = "Button77";
		this.Button77.Size = new System.Drawing.Size(21, 20);
		this.Button77.TabIndex = 43;
		this.Button77.Click += new System.EventHandler(this.Button77_Click);
		// 
		// Button188
		// 
		this.Button188.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button188.Location = new System.Drawing.Point(187, 133);
		this.Button188.Name = "Button188";
		this.Button188.Size = new System.Drawing.Size(21, 20);
		this.Button188.TabIndex = 44;
		this.Button188.Click += new System.EventHandler(this.Button188_Click);
		// 
		// Button190
		// 
		this.Button190.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button190.Location = new System.Drawing.Point(207, 133);
		this.Button190.Name = "Button190";
		this.Button190.Size = new System.Drawing.Size(21, 20);
		this.Button190.TabIndex = 45;
		this.Button190.Click += new System.EventHandler(this.Button190_Click);
		// 
		// Button191
		// 
		this.Button191.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Button191.Location = new System.Drawing.Point(227, 133);
		this.Button191.Name = "Button191";
		this.Button191.Size = new System.Drawing.Size(21, 20);
		this.Button191.TabIndex = 46;
		this.Button191.Click += new System.EventHandler(this.Button191_Click);
		// 
		// Shift1
		// 
		this.Shift1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Shift1.Location = new System.Drawing.Point(0, 133);
		this.Shift1.Name = "Shift1";
		this.Shift1.Size = new System.Drawing.Size(46, 20);
		this.Shift1.TabIndex = 47;
		this.Shift1.Click += new System.EventHandler(this.Shift1_Click);
		// 
		// Shift2
		// 
		this.Shift2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Shift2.Location = new System.Drawing.Point(248, 133);
		this.Shift2.Name = "Shift2";
		this.Shift2.Size = new System.Drawing.Size(32, 20);
		this.Shift2.TabIndex = 48;
		this.Shift2.Click += new System.EventHandler(this.Shift2_Click);

		this.Space.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		this.Space.Location = new System.Drawing.Point(75, 153);
		this.Space.Name = "Space";
		this.Space.Size = new System.Drawing.Size(140, 20);
		this.Space.TabIndex = 49;
		this.Space.Click += new System.EventHandler(this.Space_Click_1);
		// 
		// AnswertextBox
		// 
		this.AnswertextBox.Location = new System.Drawing.Point(15, 26);
		this.AnswertextBox.Name = "AnswertextBox";
		this.AnswertextBox.Size = new System.Drawing.Size(241, 23);
		this.AnswertextBox.TabIndex = 50;
		// 
		// CountrycomboBox
		// 
		this.CountrycomboBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.CountrycomboBox.Items.Add("UK");
        this.CountrycomboBox.Items.Add("Hindi");
		this.CountrycomboBox.Items.Add("Lao");
        this.CountrycomboBox.Items.Add("Khmer");
        this.CountrycomboBox.Location = new System.Drawing.Point(3, 187);
		this.CountrycomboBox.Name = "CountrycomboBox";
		this.CountrycomboBox.Size = new System.Drawing.Size(100, 23);
		this.CountrycomboBox.TabIndex = 51;
		this.CountrycomboBox.SelectedIndexChanged += new System.EventHandler(this.CountrycomboBox_SelectedIndexChanged);
        // 
        // pictureBoxOK
        // 
        this.pictureBoxOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.pictureBoxOK.BackColor = System.Drawing.Color.Gray;
		this.pictureBoxOK.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxOK.Image")));
        this.pictureBoxOK.Location = new System.Drawing.Point(56, 215);
        this.pictureBoxOK.Name = "pictureBoxOK";
        this.pictureBoxOK.Size = new System.Drawing.Size(37, 34);
        this.pictureBoxOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBoxOK.Click += new System.EventHandler(this.pictureBoxOK_Click_1);
        // 
        // pictureBoxCancel
        // 
        this.pictureBoxCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.pictureBoxCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.pictureBoxCancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxCancel.Image")));
        this.pictureBoxCancel.Location = new System.Drawing.Point(13, 215);
        this.pictureBoxCancel.Name = "pictureBoxCancel";
        this.pictureBoxCancel.Size = new System.Drawing.Size(37, 34);
        this.pictureBoxCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.pictureBoxCancel.Click += new System.EventHandler(this.pictureBoxCancel_Click);
        // 
        // UniKey
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.AutoScroll = true;
        this.BackColor = System.Drawing.Color.LightGray;
        this.ClientSize = new System.Drawing.Size(238, 285);
        this.ControlBox = false;
		this.Controls.Add(this.pictureBoxOK);
		this.Controls.Add(this.pictureBoxCancel);
		this.Controls.Add(this.CountrycomboBox);
		this.Controls.Add(this.AnswertextBox);
		this.Controls.Add(this.Space);
		this.Controls.Add(this.Shift2);
        this.Controls.Add(this.Shift1);
        this.Controls.Add(this.Button191);
        this.Controls.Add(this.Button190);
        this.Controls.Add(this.Button188);
        this.Controls.Add(this.Button77);
        this.Controls.Add(this.Button78);
        this.Controls.Add(this.Button66);
        this.Controls.Add(this.Button86);
        this.Controls.Add(this.Button67);
        this.Controls.Add(this.Button88);
        this.Controls.Add(this.Button90);
        this.Controls.Add(this.Button222);
        this.Controls.Add(this.Button186);
        this.Controls.Add(this.Button76);
        this.Controls.Add(this.Button75);
        this.Controls.Add(this.Button74);
        this.Controls.Add(this.Button72);
        this.Controls.Add(this.Button71);
        this.Controls.Add(this.Button70);
        this.Controls.Add(this.Button68);
        this.Controls.Add(this.Button83);
        this.Controls.Add(this.Button65);
        this.Controls.Add(this.Button221);
        this.Controls.Add(this.Button219);
        this.Controls.Add(this.Button80);
        this.Controls.Add(this.Button79);
        this.Controls.Add(this.Button73);
        this.Controls.Add(this.Button85);
        this.Controls.Add(this.Button89);
        this.Controls.Add(this.Button84);
        this.Controls.Add(this.Button82);
        this.Controls.Add(this.Button69);
        this.Controls.Add(this.Button87);
        this.Controls.Add(this.Button81);
        this.Controls.Add(this.Button220);
        this.Controls.Add(this.Button187);
        this.Controls.Add(this.Button189);
        this.Controls.Add(this.Button48);
        this.Controls.Add(this.Button57);
        this.Controls.Add(this.Button56);
        this.Controls.Add(this.Button55);
        this.Controls.Add(this.Button54);
        this.Controls.Add(this.Button53);
        this.Controls.Add(this.Button52);
        this.Controls.Add(this.Button51);
        this.Controls.Add(this.Button50);
        this.Controls.Add(this.Button49);
        this.Controls.Add(this.Button96);
        
		this.Menu = this.mainMenu1;
		this.Name = "UniKey";
		this.Text = "UniKey";
        this.TopMost = true;
		this.ResumeLayout(false);
		}


    } 
}
