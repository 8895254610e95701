/*
 * Static helpers for diagnostic output. All files go into one folder, either under the common
 * application data folder or under the user's documents if that lookup throws. Reporting is
 * switched on by a marker file, which is checked once, and the AllowReports property can override
 * it. RecurseControls walks a control tree and flattens each control's name and text, or its list
 * items, into lines of a string list. AAdiagReport appends lines to a log that is truncated the
 * first time it is used in the process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace CompLibX
{
	/// <summary>
	/// CompLibX offers this tool for applications to use when appropriate
	/// </summary>
	public static class SOL_Tools
	{
		#region "Variables etc"
		private static bool tested = false;
        private static bool allowreports = false;
		private static bool started = false;
		private static bool CLdiagstarted = false;

		private static string strAppDir = "";
		/// <summary>
		/// Nothing shown here reads or writes this list.
		/// </summary>
		private static SortedList<string, string> trlate = new SortedList<string, string>();
		#endregion

        #region "start of class"
        private static string Path_Docs()
        {
            return (Environment.GetFolderPath(Environment.SpecialFolder.Personal));
        }

        /// <summary>
        /// Recomputes strAppDir on every call. The methods that touch files call it first, because
        /// the field starts empty.
        /// </summary>
        private static void SetDir()
        {
            string p = "";
            try
            {
                p = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            catch
            {
                p = Path_Docs();
            }
            p += "\\DaldaRio";
            strAppDir = p;
        }

        /// <summary>
        /// The marker file is checked only on the first call. That check can only turn the flag on,
        /// so a false set earlier through AllowReports is overridden if the file exists.
        /// </summary>
        private static bool ReportingEnabled()
        {
            if (!tested)
            {
                SetDir();

                if (File.Exists(strAppDir + "\\reporton.txt"))
                    allowreports = true;
                tested = true;
            }
            return allowreports;
        }

        public static bool AllowReports
        {
            get
            {
                return allowreports;
            }
            set
            {
                allowreports = value;
            }
        }
        
        /// <summary>
        /// Truncates langlog.txt once per process. Later calls only set started again.
        /// </summary>
        private static void ReportStart()
        {
            if (!started)
            {
                SetDir();

                // this is how we start a fresh log
                StreamWriter sw = new StreamWriter(strAppDir + "\\langlog.txt", false, Encoding.UTF8);
                sw.Close();
            }
            started = true;
        }

        private static void RecurseControls(Control.ControlCollection list, List<string> repo, string root)
        {
			try
			{
				foreach (Control c in list)
				{
					try
					{
						string s = c.GetType().ToString();
						if (s == "System.Windows.Forms.ComboBox")
						{
							repo.Add("* --ComboBox List--");
							repo.Add("*$" + root + "." + c.Name);

							ComboBox cb = (ComboBox)c;
							foreach (string item in cb.Items)
							{
								repo.Add("*#" + item);
							}
							repo.Add("* --List End--");
						}
						else if (s == "System.Windows.Forms.ListBox")
						{
							repo.Add("* --ListBox List--");
							repo.Add("*$" + root + "." + c.Name);

							ListBox cb = (ListBox)c;
							foreach (string item in cb.Items)
							{
								repo.Add("*#" + item);
							}
							repo.Add("* --List End--");
						}
						else if (s == "System.Windows.Forms.ListView")
						{
							repo.Add("* --ListView List--");
							repo.Add("*$" + root + "." + c.Name);

							ListView v = (ListView)c;
							foreach (ListViewItem item in v.Items)
							{
								repo.Add("*#" + item.ToString());
							}
							repo.Add("* --List End--");
						}
						else if (c.Text != "")
						{
							repo.Add(root + "." + c.Name + "@@" + c.Text + "%%");
						}
						else
						{
							repo.Add(root + "." + c.Name + "@@" + "~~BLANK~~" + "%%");
						}
					}
					catch
					{
					}
					// Every control recurses into its children, list controls included, with the
					// path extended by its name.
					try
					{
						if (c.Controls != null)
						{
							RecurseControls(c.Controls, repo, root + "." + c.Name);
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
        }

        public static void Beep()
		{
			Sounds.BeepNoise();
		}

		#endregion

		#region "Comments Log To File"
		/// <summary>
		/// Starts a fresh diagnostic log file in the shared application data folder.
		/// </summary>
		static private void AAdiagStart()
		{
			if (!CLdiagstarted)
			{
				SetDir();

                // this is how we start a fresh log 
                StreamWriter sw = new StreamWriter(strAppDir + "\\SOLdiag.txt", false, Encoding.UTF8);
				sw.Close();
			}
			CLdiagstarted = true;
		}

		/// <summary>
		/// AAdiagStart sets strAppDir, which the append depends on. Each line ends with CRLF.
		/// </summary>
		public static void AAdiagReport(string comment)
		{
			if (!CLdiagstarted)
				AAdiagStart();
			StreamWriter sw = File.AppendText(strAppDir + "\\SOLdiag.txt");
			sw.Write(comment + '\r' + '\n');
			sw.Close();
		}

		#endregion

	}
}
