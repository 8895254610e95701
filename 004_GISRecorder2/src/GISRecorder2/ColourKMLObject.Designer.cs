namespace GISRecorder2
{
    public class ColourKMLObject
    {
        public string IconName;
        public string Name="";
        public System.Drawing.Color CenterColor = System.Drawing.Color.Red;
        public System.Drawing.Color ColorFill = System.Drawing.Color.Green;
        public int Transparency = 80;
    }
}
