/*
 * Turns lines from a depth sensor into map placemarks. The base class collects serial text into
 * multilines and calls Decypheritem, which runs DecypherData to pull fixed-column fields and a
 * depth reading from the first usable line. A usable depth then goes to send_sensor_depth, which
 * adds a KML placemark at the current position, refreshes the map and raises depthsensorEvent. The
 * parsed fields are kept in instance strings so the placemark can list them as extended data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using KML;
using GISRecorderMobile;


namespace GISRecorder2
{
    /// <summary>
    /// Carries the parsed depth value to depthsensorEvent subscribers.
    /// </summary>
    public class depthsensorArgs : System.EventArgs
    {
        public double depth = 0.0;

        public depthsensorArgs(double depth)
        {
            this.depth = depth;
        }
    }


    public class sensor_depth :
        sensor_basic
    {
        public delegate void depthsensorHandler(Object sender, depthsensorArgs fe);
        public event depthsensorHandler depthsensorEvent;

        #region Depth Sensor Specific 

        double current_depth = 0.0;
        char separator = ',';
        public char Separator
        {
            set
            {
                separator = value;
            }
            get
            {
                return separator;
            }
        }

        /// <summary>
        /// Returns false without side effects when there are no lines or no usable reading;
        /// otherwise it records current_depth and reports it.
        /// </summary>
        public override bool Decypheritem()
        {
            if (multilines == null || multilines.Length == 0) return false;

            if (!DecypherData()) return false; 

            
            send_sensor_depth(current_depth);

            return true;
        }

        // ##########  DTM-42 for sewer etc
        // ~"$AOSDM,AM,1.35,F*6F\r\n$GPCHC,,,,,,,,,,,0*79\r\n"
        // The useful data is $AOSDM,AM,1.35,F*6F  
        // Get the 1.35 out and send it      which is runnign about 0.5 m or 2 inches too high. That is corrected by measuring the pole, and by sigining the sensor. All with the if() clause

        string DV = "";
        string SN = "";
        string SV = "";
        string TM = "";
        string DT = "";
        string CM = "";
        string ST = "";
        string BT = "";
        string MD = "";
        string SS = "";
        string UM = "";

        /// <summary>
        /// Reads the fields at fixed character offsets, so it depends on the sensor padding every
        /// field to the widths in the sample line above. The reading is the three characters at
        /// offsets 58 to 60. If they are "1.4", the result is a depth of 1.4, a beep and true. If
        /// they contain "--", the call returns false; "abc" moves on to the next line; "0.0" also
        /// moves on.
        /// </summary>
        public bool DecypherData()
        {
            if (multilines.Length == 0) return false;

            string ln;
            string items;
            foreach (string thisone in multilines)
            {
                ln = thisone;
                // Any line shorter than 61 characters is skipped, including the empty
                // trailing element from the split.
                if (ln.Length < 61) continue;
                // $AOSDM,~500,~500001,  14,  20:14, 04/02/15, OK, High,  OK, AM,   1,M*0B
		
                //01234567890123456789012345678901234567890123456789012345678901234567890

                DV = thisone.Substring(2, 3);
                DV = DV.Trim();
                SN = thisone.Substring(7, 6);
                SN = SN.Trim();
                SV = thisone.Substring(15, 4);
                SV = SV.Trim();
                TM = thisone.Substring(21, 5);
                TM = TM.Trim();
                DT = thisone.Substring(28, 8);
                DT = DT.Trim();
                CM = thisone.Substring(38, 2);
                CM = CM.Trim();
                ST = thisone.Substring(42, 1);
                ST = ST.Trim();
                BT = thisone.Substring(45, 1);
                BT = BT.Trim();
                MD = thisone.Substring(48, 1);
                MD = MD.Trim();
                SS = thisone.Substring(51, 2);
                SS = SS.Trim();
                UM = thisone.Substring(55, 1); 
                UM = UM.Trim();
                items = thisone.Substring(58, 3);
                items = items.Trim();

                //need to deal with bad messages

                if (items.Contains("--"))
                {
                    // A reading containing "--" ends the whole parse with a click, so later lines
                    // in the same batch are not examined.
                    Sounds.PlayBeep(oursounds.click);
                    return false;
                }

                @global.diagnostic("GOT ONE = " + ln + " Length =" + ln.Length + " Ans = " + items);


                if (!@global.isvaliddouble(items))
                {
                    // A reading that is not a number is skipped, and parsing moves on to the
                    // next line.
                    continue;
                }


                if (@global.isvaliddouble(items))
                {
                    current_depth = @global.getdouble(items);
                    // A reading of exactly zero is not reported and the loop goes on, so a later
                    // nonzero line in the same batch can still be used. The first nonzero reading
                    // returns at once.
                    if (Math.Abs(current_depth) > 0.0)
                    {
                        Sounds.PlayBeep(oursounds.beep);
                        return true;
                    }

                }

            }
            return false;
        }

        /// <summary>
        /// Creates the KML document on first use, then adds one placemark named placename at the
        /// last known position. The depth and the fields from the last parse are attached as
        /// extended data.
        /// </summary>
        public void create_depth_placemark(string placename,double depth)
        {
            if (@global.kml == null)
            {
                @global.kml = new KML.KML();
                @global.kml.New_kmlfile();
            }

            // The stored coordinate is the default position; a live GPS fix replaces it when
            // gps_active is set.
            EarthCoordinate ec = new EarthCoordinate(@global.lastearthcoord);

            // overwrite with gps coords if active
            if (@global.gps_active)
            {
                ec = @global.last_gps_coord;
            }
            else
            {
            }

            // When ENL gives grid coordinates, the data lists easting, northing and level to three
            // decimals. When it is null, the first three fields of the DMS CSV text are used as
            // longitude, latitude and altitude, in that order.
            coord c = ec.ENL;

            List<KMLdata> dat = new List<KMLdata>();
            try
            {
                string measdate = @global.sensor_item_counter.ToString();
                KMLdata d = new KMLdata("ID", measdate);
                dat.Add(d);

                if (c != null)
                {
                    d = new KMLdata("Easting", c.x.ToString("F3", @global.format));
                    dat.Add(d);

                    d = new KMLdata("Northing", c.y.ToString("F3", @global.format));
                    dat.Add(d);

                    d = new KMLdata("Level", c.z.ToString("F3", @global.format));
                    dat.Add(d);

                    d = new KMLdata("Depth", depth.ToString("F3", @global.format));
                    dat.Add(d);

                }
                else
                {
                    string[] parts = ec.CSVoutputDMS.Split(',');

                    d = new KMLdata("Latitude", parts[1]);
                    dat.Add(d);

                    d = new KMLdata("Longitude", parts[0]);
                    dat.Add(d);

                    d = new KMLdata("Altitude", parts[2]);
                    dat.Add(d);

                    d = new KMLdata("Depth", depth.ToString("F3", @global.format));
                    dat.Add(d);
                }

                // These are the values from the most recent DecypherData call. An exception
                // anywhere in this block is swallowed, keeping the entries added before it.
                d = new KMLdata("Model Id", DV );
                dat.Add(d);


                d = new KMLdata("Serial Number", SN );
                dat.Add(d);


                d = new KMLdata("Software Version", SV );
                dat.Add(d);


                d = new KMLdata("Time", TM );
                dat.Add(d);


                d = new KMLdata("Date", DT );
                dat.Add(d);


                d = new KMLdata("Mo til calib", CM );
                dat.Add(d);


                d = new KMLdata("Self Test", ST );
                dat.Add(d);


                d = new KMLdata("Bat Level", BT );
                dat.Add(d);


                d = new KMLdata("Mode", MD );
                dat.Add(d);


                d = new KMLdata("Signal Str", SS );
                dat.Add(d);


                d = new KMLdata("Units", UM );
                dat.Add(d);
            }
            catch { }

            KMLplacemark kmlm = @global.kml.Create_new_placemark();


            if (!kmlm.populate_with_point(ec)) { }

            @global.last_gis_selection = placename;

            kmlm.populate_with_name(placename);

            kmlm.populate_with_extendeddata(dat);


            // When reached through ReadSerialChars, the base read timer stays off until this box
            // is dismissed, so no more sensor text is processed meanwhile.
            MessageBox.Show(" Added new Placemark");
        }
        public void send_sensor_depth(double depth)
        {
            @global.sensor_item_counter++;

            string placename = depth.ToString("F3", @global.format);

            create_depth_placemark(placename, depth);
            @global.mainform.update_map_without_generation();
            depthsensorArgs eargs;
            eargs = new depthsensorArgs(depth);
            if (depthsensorEvent != null)
                depthsensorEvent(this, eargs);
        }

        #endregion
    }
}
