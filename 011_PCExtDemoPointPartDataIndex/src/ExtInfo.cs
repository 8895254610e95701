using System;
using System.Collections.Generic;

namespace PC_ExtDemoPointPartDataIndex
{
	public class ExtInfo
	{
		public DateTime CALLED = new DateTime();
		public DateTime LastInfoFile = new DateTime();
		public DateTime LastTimeBack = new DateTime();

		public double LonDegrees = 0.0;
        public double LatDegrees = 0.0;
        public double Alt = 0.0;
        public double PDOP = 99.0;

		/// <summary>
		/// Line layout: 0–5 CALLED (y,m,d,h,m,s), 6–9 lon, lat, alt, PDOP, 10–15 LastInfoFile,
		/// 16–21 LastTimeBack. Fewer than 10 lines keeps the defaults, including PDOP 99.
		/// </summary>
		public ExtInfo(List<string> filedata)
		{
			if(filedata.Count>9)
			{
				LonDegrees = getDouble(filedata[6]);
				LatDegrees = getDouble(filedata[7]);
				Alt = getDouble(filedata[8]);
				PDOP = getDouble(filedata[9]);

				try
				{
					CALLED = new DateTime(getInt(filedata[0]), getInt(filedata[1]), getInt(filedata[2]),
						getInt(filedata[3]), getInt(filedata[4]), getInt(filedata[5]));
				}
				catch
				{
				}
			}

			try
			{
				// With fewer than 16 lines the index throws and is caught, so this keeps its
				// default; the same goes for LastTimeBack below 22.
				LastInfoFile = new DateTime(getInt(filedata[10]), getInt(filedata[11]), getInt(filedata[12]),
					getInt(filedata[13]), getInt(filedata[14]), getInt(filedata[15]));
			}
			catch
			{
			}
			try
			{
				LastTimeBack = new DateTime(getInt(filedata[16]), getInt(filedata[17]), getInt(filedata[18]),
					getInt(filedata[19]), getInt(filedata[20]), getInt(filedata[21]));
			}
			catch
			{
			}
		} //end of constructor

		/// <summary>
		/// null, "", " " and "X" all give 0; so does any text int.Parse rejects.
		/// </summary>
		public int getInt(string instr)
		{
			//return 0 if not valid string, for databse we don't want errors
			if (instr == null)
				return 0;
			if (instr == "")
				return 0;
			if (instr == " ")
				return 0;
			if (instr == "X")
				return 0;
			try
			{
				return int.Parse(instr);
			}
			catch
			{
				return 0;
			}
		} //end of getInt

		public double getDouble(string instr)
		{
			//return 0 if not valid string, for databse we don't want errors
			if (instr == null)
				return 0.0;
			if (instr == "")
				return 0.0;
			if (instr == " ")
				return 0.0;
			if (instr == "X")
				return 0.0;
			try
			{
				// Parsing uses the current culture, so a value such as "1.5" can be read
				// differently where the decimal separator is a comma.
				return double.Parse(instr);
			}
			catch
			{
				return 0.0;
			}
		} //end of getDouble



	} //end of class
} //end of namespace
