using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace Lanbetia 
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.Menu = this.mainMenu1;
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "Form1";
			this.AutoScroll = true;
		}
		#endregion

		private System.ComponentModel.IContainer components = null;
		
		public Form1()
		{
			InitializeComponent();
			String[] data = new String[100];
			String CurrentEasting = "";
			String CurrentNorthing = "";
			String CurrentHeight = "";
			String currentpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			/**
			 * HOME should be where the program is run so it takes that information and puts the file in that directory
			 * **/
			string HOME = currentpath;
			String strPathFile = HOME + "\\Calculations.dat";
			try
			{
				//only do anything if the file is there
				if(File.Exists(strPathFile))
				{
					String test = "";
					int datalines = 0;
					// File layout: a line count N, then N data lines, then easting, northing and height
					// lines. Any other layout throws, and the outer catch leaves the file as it
					// was.
					StreamReader datafilein = new StreamReader(strPathFile);
					try
					{
						//get how many lines are in the file
						test = datafilein.ReadLine();
						test = test.Trim();
						datalines = Convert.ToInt32(test);
						//put all the data in the file into an array to be used later on
						for(int linecount = 1; linecount <= datalines; linecount++)
						{
							// Data lines go in slots 1..N and slot 0 stays unused. An N above 99
							// overflows the array, so nothing is rewritten.
							data[linecount] = datafilein.ReadLine();
						}
						//take the last three values from the file for later use
						CurrentEasting = datafilein.ReadLine();
						CurrentNorthing = datafilein.ReadLine();
						CurrentHeight = datafilein.ReadLine();
						//close the stream
						datafilein.Close();
					}
					finally
					{
						//make sure we do whats supposed to be done, ok?
						if(datafilein != null) datafilein.Dispose();
					}
					CurrentEasting = CurrentEasting.Trim();
					double theEasting = Convert.ToDouble(CurrentEasting);
					//just in case we change it, ok?
					theEasting = Math.Round(theEasting);
					// Keeps the last four digits of the rounded value. For example, 123456 becomes
					// 12.3456, minus 12 gives 0.3456, times 10000 gives 3456.
					theEasting /= 10000.0;
					int temporary = (int)(theEasting);
					theEasting -= Convert.ToDouble(temporary);
					theEasting *= 10000.00;
					temporary = (int)(Math.Round(theEasting));
					theEasting = Convert.ToDouble(temporary);
					// The sign is stripped below, so a negative value keeps its magnitude digits.
					String rfEasting = Convert.ToString(theEasting);
					CurrentNorthing = CurrentNorthing.Trim();
					if(CurrentNorthing.Contains("-"))
						CurrentNorthing.Remove(CurrentNorthing.IndexOf("-"), 1);
					//again, just in case, ok?
					double theNorthing = Convert.ToDouble(CurrentNorthing);
					theNorthing = Math.Round(theNorthing);
					theNorthing /= 10000.0;
					temporary = (int)(theNorthing);
					theNorthing -= Convert.ToDouble(temporary);
					theNorthing *= 10000.0;
					temporary = (int)(Math.Round(theNorthing));
					theNorthing = Convert.ToDouble(temporary);
					String rfNorthing = Convert.ToString(theNorthing);
					if(rfEasting.Contains("-"))
						rfEasting = rfEasting.Remove(rfEasting.IndexOf("-"), 1);
					// Three steps are enough to pad up to three missing digits. For example, "45"
					// becomes "0045".
					if(rfEasting.Length < 4)
						rfEasting = "0" + rfEasting;
					if(rfEasting.Length < 4)
						rfEasting = "0" + rfEasting;
					if(rfEasting.Length < 4)
						rfEasting = "0" + rfEasting;
					if(rfNorthing.Contains("-"))
						rfNorthing = rfNorthing.Remove(rfNorthing.IndexOf("-"), 1);
					if(rfNorthing.Length < 4)
						rfNorthing = "0" + rfNorthing;
					if(rfNorthing.Length < 4)
						rfNorthing = "0" + rfNorthing;
					if(rfNorthing.Length < 4)
						rfNorthing = "0" + rfNorthing;
					// A first data line shorter than two characters is replaced with the code in
					// the form "EEEE.NNNN".
					if(data[1].Length < 2)
					{
						//we need a new guy in this
						String reference = rfEasting + "." + rfNorthing;
						reference = reference.Replace("-", "");
						data[1] = reference;
					}
					if(data[3].Contains("."))
					{
						try
						{
							// Convert.ToInt32 rounds half to even, so "2.5" becomes "2" and "3.7"
							// becomes "4". Text that cannot be parsed is left unchanged.
							double parsedvalue = Convert.ToDouble(data[3]);
							int roundedvalue = Convert.ToInt32(parsedvalue);
							data[3] = Convert.ToString(roundedvalue);
						}
						catch
						{
							//just ignore and move on
						}
					}
					//reset the file values or the new ones weren't going to be saved!!!
					StreamWriter outStream = File.CreateText(strPathFile);
					// The whole file is rewritten in the same layout it was read in, so the count
					// and the three trailing lines must stay in this order.
					outStream.WriteLine(datalines);
					for(int lineCounter = 1; lineCounter <= datalines; lineCounter++)
					{
						outStream.WriteLine(data[lineCounter]);
					}
					outStream.WriteLine(CurrentEasting);
					outStream.WriteLine(CurrentNorthing);
					outStream.WriteLine(CurrentHeight);
					//close it so it saves ok, hopefully?
					outStream.Close();
				}
			}
			catch
			{
				//Don't bother anyone
			}
			try
			{
				// Errors from Close are ignored so the constructor always returns.
				this.Close();
			}
			catch
			{
				//Don't really bother either
			}
		}
	}
}
