// Stand-in for the SriClocks digital clock control (a published sample control, not served): a
// label-like control that counts down from CountDownTime milliseconds, as MessageBoxCustom uses it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SriClocks
{
    public enum ClockType { DigitalClock, CountDown }

    public class DigitalClockCtrl : Control
    {
        private readonly Timer timer = new Timer();
        private DateTime end;
        private ClockType type = ClockType.DigitalClock;

        public int CountDownTime { get; set; }

        public ClockType SetClockType
        {
            get { return type; }
            set { type = value; end = DateTime.Now.AddMilliseconds(CountDownTime); }
        }

        public DigitalClockCtrl()
        {
            timer.Interval = 200;
            timer.Tick += delegate { Invalidate(); };
            timer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TimeSpan left = type == ClockType.CountDown ? end - DateTime.Now : DateTime.Now.TimeOfDay;
            if (left < TimeSpan.Zero) left = TimeSpan.Zero;
            using (Font f = new Font(FontFamily.GenericMonospace, Height / 2f))
                e.Graphics.DrawString(left.ToString(@"hh\:mm\:ss"), f, Brushes.Black, 0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
