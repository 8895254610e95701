/*
 * Corrects satellite positioning fixes by pairing epochs recorded by a reference receiver and a
 * rover receiver, and gathers statistics, map points and report files for the parent dialog.
 * process() sets a home position, seeds the GPS and GLONASS ephemeris tables from the message
 * groups, cuts each group into epochs bounded by epoch_time and epoch_time_end messages, reports
 * counts to the dialog and then runs correct_epochs. That loop matches each rover epoch to the
 * reference epoch with the same time, refreshes ephemerides up to that epoch and hands both to a
 * solution object; results are stored in the rover epoch's cor_pos. Later passes consolidate
 * static points, build polar map lists and write the correction and report files.
 * process_standalone() runs the same setup for the reference group alone and solves each reference
 * epoch by itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GISRecorder2;

namespace WelbeLor
{
    /// <summary>
    /// Holds the state of one correction run: epoch lists, ephemeris tables, filter lists and
    /// public result lists. The dialog reads the result lists after process or process_standalone
    /// returns.
    /// </summary>
    public class correction
    {
        /// <summary>
        /// Parent dialog. It supplies the run settings (home position style, filter, method, solver
        /// selector, file names) and receives counts, labels and failure codes while the run
        /// proceeds.
        /// </summary>
        private mivazo_corrections dlg;
        /// <summary>
        /// Upper bound on the distVincenty distance between a rover epoch's approximate position
        /// and the home position. In correct_epochs, the first epoch beyond it stops the whole run.
        /// </summary>
        public double max_range_limit = 50000.0;
        /// <summary>
        /// Home position. It is set in process or process_standalone and passed by ref into every
        /// solution object, which may therefore replace it.
        /// </summary>
        private gpshome_position hp = null;
        private gpsgroup ref_group = null;
        private gpsgroup rov_group = null;
        /// <summary>
        /// GPS ephemeris table indexed by satellite number (gpsephemeris.sv).
        /// get_initial_ephemerides fills only empty slots; refresh_active_ephemerides and the
        /// standalone loop overwrite slots as newer ephemerides appear in time order.
        /// </summary>
        private SVN svn = null;
        /// <summary>
        /// GLONASS ephemeris table indexed by gloephemeris.index, filled the same way as svn.
        /// </summary>
        private SVN_glo svn_glo = null;
        /// <summary>
        /// Epochs cut from ref_group by build_epochs. Every time match is an index search into this
        /// list.
        /// </summary>
        private List<timeepoch> ref_epochs = null;
        /// <summary>
        /// Epochs cut from rov_group. It stays null in standalone runs because build_rov_epochs is
        /// only called by process.
        /// </summary>
        private List<timeepoch> rov_epochs = null;
        /// <summary>
        /// First reference epoch index that the next refresh_active_ephemerides call rescans. It is
        /// set to the last matched index, so that epoch is scanned again on the following call.
        /// </summary>
        int last_ephemeris_index = 0;
        /// <summary>
        /// When true, build_epochs writes every reference message to a diagnostic file as it is
        /// grouped.
        /// </summary>
        bool debug_refinput = true;
        /// <summary>
        /// When true, build_epochs writes every rover message to a diagnostic file as it is
        /// grouped.
        /// </summary>
        bool debug_rovinput = true;
        /// <summary>
        /// When true, show_timed_input writes the per-second schedule of which receivers have an
        /// epoch.
        /// </summary>
        bool debug_timeinput = true;
        private bool standalone_mode = false;
        //data to pass up to the parent dialog(these should be some kind of accessible list of properties!!)
        public stats mdifcal = new stats();
        /// <summary>
        /// The lat/lon/alt statistics below take degree values (latdeg, londeg, altdeg) from each
        /// solved epoch: "cal" from the corrected position, "rov" from the rover and "ref" from the
        /// reference. Both correction loops replace them with new instances when they start.
        /// </summary>
        public stats mdifrov = new stats();
        public stats mdifref = new stats();
        public stats mcallat = new stats();
        public stats mcallon = new stats();
        public stats mcalalt = new stats();
        public stats mrovlat = new stats();
        public stats mrovlon = new stats();
        public stats mrovalt = new stats();
        public stats mreflat = new stats();
        public stats mreflon = new stats();
        public stats mrefalt = new stats();
        /// <summary>
        /// Takes both rover and corrected coordinates in populate_lists_for_graphics. Its median is
        /// the centre from which the rover, corrected and fixed map points are measured.
        /// </summary>
        public stats_earthcoord mapstat = new stats_earthcoord();
        /// <summary>
        /// Rover and corrected coordinate statistics for paired runs. populate_lists_for_graphics
        /// rebuilds both, and the dialog's corrected-record label shows corstat.Count.
        /// </summary>
        public stats_earthcoord rovstat = new stats_earthcoord();
        public stats_earthcoord corstat = new stats_earthcoord();
        //list of polar points for mapping
        public List<polar> rover_map = new List<polar>();
        /// <summary>
        /// Polar offsets of the plotted points from a centre: the home position in
        /// forward_average_corrections, mapstat.median in paired runs and the all-points median in
        /// standalone runs.
        /// </summary>
        public List<polar> reference_map = new List<polar>();
        public List<polar> corrected_map = new List<polar>();
        /// <summary>
        /// Polar offsets of the dialog's fixed_points, measured from the same centre as the other
        /// maps.
        /// </summary>
        public List<polar> actual_map = new List<polar>();
        //a list linking each corrected position back to the original corresponding entry in the rover_epochs list
        public List<int> link_cors_to_rovs = new List<int>();
        /// <summary>
        /// Number of epochs with a corrected position that forward_average_corrections folds into
        /// each median, counting the epoch itself.
        /// </summary>
        public int halt_time = 11;
        //us a list for each corresponding 
        public List<range_plot> prangeplots_rov = new List<range_plot>();
        /// <summary>
        /// One range_plot per satellite slot that had data, rebuilt by process_pseudoranges
        /// (prangeplots) and process_carrierranges (crangeplots) for rover or reference.
        /// </summary>
        public List<range_plot> prangeplots_ref = new List<range_plot>();
        public List<range_plot> crangeplots_rov = new List<range_plot>();
        public List<range_plot> crangeplots_ref = new List<range_plot>();
        //list of hatch filters
        public hatch_list hatchlist = new hatch_list(global_cor.satdim);
        /// <summary>
        /// Per-satellite filter state sized by global_cor.satdim. Both correction loops recreate
        /// these lists before they start, and refresh_active_ephemerides clears a satellite's hatch
        /// entry at position sv-1 whenever its ephemeris is replaced.
        /// </summary>
        public ave_list avelist = new ave_list(global_cor.satdim);
        //record the number of corrections
        public int count_cor = 0;
        /// <summary>
        /// Counts the lines written to the correction text file; reported in its closing summary
        /// line.
        /// </summary>
        public int epoch_record_start = -1;
        public int epoch_record_end = -1;
        /// <summary>
        /// constructor
        /// </summary>
        public correction(mivazo_corrections dlg,gpsgroup ref_group, gpsgroup rov_group, bool standalone_mode,int halt_time)
        {
            // Only stores the arguments. Nothing is read or computed until process or
            // process_standalone is called, so the groups must already be fully loaded.
            this.halt_time = halt_time;
            this.ref_group = ref_group;
            this.rov_group = rov_group;
            this.dlg = dlg;
            this.standalone_mode = standalone_mode;
        }
        /// <summary>
        /// Looks for the first home_point message in ref_group and stores it in hp. A latitude and
        /// longitude both within 1e-10 degrees of zero count as "no position" and give false, even
        /// though hp has already been assigned. Otherwise a modal dialog lets the user confirm or
        /// edit the coordinate, and the result is true whether the user pressed OK or not.
        /// </summary>
        private bool get_home_position
        {
            get 
            {
                for (int i = 0; i < ref_group.Count; i++)
			    {
                    gpsmessage te = ref_group[i];
                    if (te.gtype == gpstype.home_point)
                    {
                        hp = (gpshome_position)te;
                        // Example: lat 0.0, lon 0.0 from an unset header returns false, so process
                        // falls back to its built-in coordinate.
                        if (Math.Abs(hp.ec.latdeg) < 1e-10 && Math.Abs(hp.ec.londeg) < 1e-10)
                            return false;
                        CheckBaseCoord cbc = new CheckBaseCoord(hp.ec);
                        cbc.ShowDialog();
                        if (cbc.DialogResult == DialogResult.OK)
                        {
                            // The edited coordinate replaces the one held in the home_point
                            // message itself, since hp refers to that message object.
                            hp.ec = cbc.EarthOut;
                        }
                        // Cancelling keeps the coordinate from the file and still reports success.
                        return true;
                    }
			    }
                return false;
            }
                
        }
        /// <summary>
        /// Paired run. The order matters: ephemerides are seeded before any epoch is matched, both
        /// epoch lists must exist before the show_* counts and correct_epochs, and the counts are
        /// pushed to the dialog before correction starts. The return value is always true.
        /// </summary>
        public bool process()
        {
            //set up the ephemerides
            svn = new SVN();
            svn_glo = new SVN_glo();
            //find the "home position" given by the diag-topcon (allocate to an ephemeris, done under get_initial_ephemerides)
            double lon = -1.5479913833333;
            double lat = 53.9617267305556;
            double alt = 174.690;
            switch (dlg.home_pos_style)
            {
                case home_position_style.drain:
                    lon = -1.5479913833333;
                    lat = 53.9617267305556;
                    alt = 174.690;
                    hp = new gpshome_position(new EarthCoordinate(lat, lon, alt));
                    break;
                case home_position_style.rooftop:
                      lon = -1.5481057493626;
                      lat = 53.9618196173649;
                      alt = 183.369;
                      hp = new gpshome_position(new EarthCoordinate(lat, lon, alt));
                    break;
                case home_position_style.from_file:
                    // from_file uses the home point from the reference file (possibly edited by
                    // the user) and falls back to a fixed coordinate only when none is usable.
                    if (!get_home_position)
                    {
                        lon = -1.5481053349474;
                        lat = 53.9618227208482;
                        alt = 183.859;
                        hp = new gpshome_position(new EarthCoordinate(lat, lon, alt));
                    }
                    break;
                default:
                    break;
            }
            //initial list these as CartogGoo might be using ephemerides before they are listed.
            get_initial_ephemerides();
            //associate epochs with common event TOW's with is the key for marrying base station to rover
            build_ref_epochs();
            // The false arguments select paired counting: matched rover/reference epochs rather
            // than reference epochs alone.
            build_rov_epochs();
            show_common_epochs();
            show_valid_epochs(false);
            show_active_ephemerides(false);
            show_timed_input(false);
            // Does all correction work. It may stop early with a message box if an epoch is out of
            // range.
            correct_epochs();
            return true;
        }
        /// <summary>
        /// Reference-only run. No rover epochs are built, so rov_epochs stays null and every step
        /// below takes the standalone branch.
        /// </summary>
        public bool process_standalone()
        {
            //set up the ephemerides
            svn = new SVN();
            // The home position is fixed here because standalone data carries none that is used.
            svn_glo = new SVN_glo();
            //we don't know the home position for the aparatus, so fudge it.
            double lon = -1.5481053349474;
            double lat = 53.9618227208482;
            double alt = 183.859;
            hp = new gpshome_position(new EarthCoordinate(lat, lon, alt));
            //initial list these as MivaZo might be using ephemerides before they are listed.
            get_initial_ephemerides();
            // Only the reference group is cut into epochs; get_initial_ephemerides returns early
            // because rov_group is null.
            build_ref_epochs();
            show_valid_epochs(true);
            show_active_ephemerides(true);
            show_timed_input(true);
            correct_epochs_for_standalone();
            return true;
        }
        /// <summary>
        /// Returns the first ionospheric message in ref_group. With none present it returns null,
        /// or, when use_default_if_necessary is set, a default-constructed model after warning the
        /// user. correct_epochs asks without the default, so io can be null there.
        /// </summary>
        private gpsionospheric find_ionosphere(bool use_default_if_necessary)
        {
            gpsionospheric io = null;
            foreach (gpsmessage gm in ref_group)
            {
                if (gm.gtype == gpstype.ionospheric)
                {
                    io = (gpsionospheric)gm;
                    return io;
                }
            }
            if (use_default_if_necessary)
            {
                io = new gpsionospheric();
                System.Windows.Forms.MessageBox.Show("Warning there is no valid Ionospheric data set in the file. We use an invented set instead just to get a standalone solution.");
            }
            return io;
        }
        /// <summary>
        /// Seeds both ephemeris tables so solvers have orbits before the first in-epoch ephemeris
        /// is reached. Only empty slots are filled, so the earliest ephemeris per satellite wins,
        /// and reference ephemerides take precedence over rover ones. Scanning starts at index 1,
        /// so the first message of each group is never used.
        /// </summary>
        public void get_initial_ephemerides()
        {
            for (int i = 1; i < ref_group.Count; i++)
            {
                gpsmessage gm = ref_group[i];
                if (gm.gtype == gpstype.ephemeris)
                {
                    gpsephemeris ephem = (gpsephemeris)gm;
                    if (ephem != null)
                    {
                        int index = ephem.sv;
                        if (svn[index] == null)
                            svn[index] = ephem;
                    }
                }
                else if (gm.gtype == gpstype.glonass_ephemeris)
                {
                    gloephemeris gloephem = (gloephemeris)gm;
                    if (gloephem != null)
                    {
                        int index = gloephem.index;
                        if (svn_glo[index] == null)
                            svn_glo[index] = gloephem;
                    }
                }
            }
            // In standalone runs there is no rover group, so only reference ephemerides are
            // loaded.
            if (rov_group == null)
                return; //standalone operation doesn't have a rover_group
            for (int i = 1; i < rov_group.Count; i++)
            {
                gpsmessage gm = rov_group[i];
                if (gm.gtype == gpstype.ephemeris)
                {
                    gpsephemeris ephem = (gpsephemeris)gm;
                    if (ephem != null)
                    {
                        int index = ephem.sv;
                        // Rover ephemeris numbers are bounds-checked before indexing, unlike the
                        // reference loop above.
                        if (index >= 0 && index <= svn.Count)
                        {
                            if (svn[index] == null)
                                svn[index] = ephem;
                        }
                    }
                }
                else if (gm.gtype == gpstype.glonass_ephemeris)
                {
                    gloephemeris gloephem = (gloephemeris)gm;
                    if (gloephem != null)
                    {
                        int index = gloephem.index;
                        if (index >= 0 && index < svn_glo.Count)
                        {
                            if (svn_glo[index] == null)
                                svn_glo[index] = gloephem;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Checks whether any epoch's receiver time equals the given whole second. rec_time.tow is
        /// compared in milliseconds, so isecs 345600 matches only tow 345600000, and an epoch at
        /// 345600500 never matches any second. Epochs without rec_time are ignored. This is a
        /// linear scan per call.
        /// </summary>
        public bool epoch_exists_at_time(uint isecs, List<timeepoch> epochs)
        {
            uint tow = 1000 * isecs;
            foreach (timeepoch te in epochs)
            {
                if (te != null)
                {
                    if (te.rec_time != null)
                    {
                        if (te.rec_time.tow == tow)
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the receiver time in whole seconds of the first epoch that has one; integer
        /// division drops milliseconds (345600750 gives 345600). Returns 0 when no epoch has a
        /// time.
        /// </summary>
        public uint get_first_timed_epoch(List<timeepoch> epochs)
        {
            foreach (timeepoch te in epochs)
            {
                if (te != null)
                {
                    if (te.rec_time != null)
                    {
                        return te.rec_time.tow / 1000;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Same as get_first_timed_epoch but scans backwards, giving the last timed epoch in list
        /// order.
        /// </summary>
        public uint get_last_timed_epoch(List<timeepoch> epochs)
        {
            for (int radii = epochs.Count - 1; radii >= 0; radii --)
            {
                timeepoch te = epochs[radii];
                if (te != null)
                {
                    if (te.rec_time != null)
                    {
                        return te.rec_time.tow / 1000;
                    }
                }
            }
            return 0;
        }
        private void build_ref_epochs()
        {
            ref_epochs = build_epochs(false, ref_group);
        }
        private void build_rov_epochs()
        {
            // Skipped in standalone runs, leaving rov_epochs null.
            if (rov_group == null) return;
            rov_epochs = build_epochs(true, rov_group);
        }
        /// <summary>
        /// Returns the index of the next epoch_time message at or after current_index, or -1 if
        /// there is none.
        /// </summary>
        private int find_next_epoch_start(gpsgroup group, int current_index)
        {
            for (int i = current_index; i < group.Count; i++)
            {
                gpsmessage gm = group[i];
                if (gm.gtype == gpstype.epoch_time)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the index of the next epoch_time_end message at or after current_index, or -1 if
        /// there is none.
        /// </summary>
        private int find_next_epoch_end(gpsgroup group, int current_index)
        {
            for (int i = current_index; i < group.Count; i++)
            {
                gpsmessage gm = group[i];
                if (gm.gtype == gpstype.epoch_time_end)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Accepts a start/end pair only if the types are right and both carry the same tod. Any
        /// exception, such as a bad index or cast, counts as a mismatch.
        /// </summary>
        private bool check_start_and_end_epoch_has_same_time(gpsgroup group, int start, int end)
        {
            //check the start point is an epoch start
            try
            {
                gpsmessage gm = group[start];
                if (gm.gtype != gpstype.epoch_time)
                    return false;

                gpsmessage gme = group[end];
                if (gme.gtype != gpstype.epoch_time_end)
                    return false;

                gpsepoch_time gte = (gpsepoch_time)gm;
                gpsepoch_time_end gtee = (gpsepoch_time_end)gme;

                if (gte.tod != gtee.tod) return false;
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Cuts a message group into epochs. From each search position it finds the next start and
        /// end markers; if the end follows the start and both carry the same time, every message
        /// from start to end inclusive becomes one timeepoch. The search then resumes just past
        /// that end marker. Example: start at 5 and end at 12 gives an epoch of messages 5..12, and
        /// the next search begins at 13. Scanning starts at index 1 and stops as soon as either
        /// marker is missing.
        /// </summary>
        private List<timeepoch> build_epochs(bool isrover,gpsgroup group)
        {
            List<timeepoch> epochs = new List<timeepoch>();
            string path;
            if (debug_rovinput && isrover)
            {
                path = global.RefDir() + "\\rover_epochs_input";
                global_cor.Opendiag(path);
                global_cor.WriteDiag("Rover data size: " + group.Count.ToString());
            }
            if (debug_refinput && !isrover)
            {
                path = global.RefDir() + "\\reference_epochs_input";
                global_cor.Opendiag(path);
                global_cor.WriteDiag("Reference data size: " + group.Count.ToString());
            }
            // The loop's i++ together with i = first_epoch_end below moves the search one past the
            // end marker used.
            for (int i = 1; i < group.Count; i++)
            {
                int first_epoch_start = find_next_epoch_start(group, i);
                int first_epoch_end = find_next_epoch_end(group, i);
                
                if (first_epoch_start < 0 || first_epoch_end < 0)
                {
                    break;
                }
                // An end marker before the next start is an orphan. Setting i to it below steps
                // over it without building an epoch: start at 9 and end at 4 gives no epoch, and
                // the next search begins at 5.
                if (first_epoch_end > first_epoch_start)
                {
                    //valid, check for unusual starts and ends to an epoch (bad epoch grouping)
                    if (check_start_and_end_epoch_has_same_time(group, first_epoch_start, first_epoch_end))
                    {
                        //create a timeepoch object between these indicies
                        timeepoch te = new timeepoch();
                        // Messages are added in file order, so the epoch starts with its
                        // epoch_time and ends with its epoch_time_end message.
                        for (int j = first_epoch_start; j <= first_epoch_end; j++)
                        {
                            gpsmessage item = group[i];
                            gpsmessage te_item = group[j];
                            te.add(te_item);
                            if (debug_rovinput && isrover)
                            {
                                global_cor.WriteDiag("RovItem: " + i.ToString());
                                global_cor.WriteDiag(te_item.sdiag());
                            }
                            if (debug_refinput && !isrover)
                            {
                                global_cor.WriteDiag("RefItem: " + i.ToString());
                                global_cor.WriteDiag(te_item.sdiag());
                            }
                        }
                        epochs.Add(te);
                    }
                }
                // Done for both accepted and rejected pairs, which guarantees the search always
                // moves forward.
                i = first_epoch_end;
            }
            // Each diagnostic channel is opened and closed within one build_epochs call, so the
            // reference and rover logs go to separate files.
            if (debug_rovinput && isrover)
            {
                global_cor.Closediag();
            }
            if (debug_refinput && !isrover)
            {
                global_cor.Closediag();
            }
            return epochs;
        }
        /// <summary>
        /// Counts rover epochs that have a reference epoch with the same time and reports the count
        /// to the dialog. It is called only in paired runs, since rov_epochs must not be null.
        /// </summary>
        private void show_common_epochs()
        {
            int count = 0;
            foreach (timeepoch te in rov_epochs)
            {
                int index = te.find_epoch_with_same_time(ref_epochs);
                if (index >= 0) count++;
            }
            dlg.update_common_epochs(count);
        }
        /// <summary>
        /// Marks each rover position as a KML point when its solution type is 100 or more, and
        /// counts those points. Example: soltype 103 is marked and counted, soltype 2 is not. The
        /// flag is written on the position itself, and consolidate_corrections and the KML
        /// comparison later rely on it.
        /// </summary>
        public int get_kmlpoints_in_data()
        {
            int c = 0;
            foreach (timeepoch te in rov_epochs)
            {
                if (te.pos != null)
                {
                    te.pos.ec.KMLpoint = te.pos.soltype >= 100;
                    if (te.pos.ec.KMLpoint) c++;
                }
            }
            return c;
        }
        /// <summary>
        /// Writes the "Input_schedule" CSV when debug_timeinput is set. Standalone runs list each
        /// reference calculation epoch that has a position, with its TOW in milliseconds and its
        /// satellite count. Paired runs list every whole second from the first to the last timed
        /// reference epoch, with 1 or 0 for whether each receiver has an epoch exactly on that
        /// second.
        /// </summary>
        private void show_timed_input(bool standalone)
        {
            if (!debug_timeinput) return;
            global_cor.Opendiag("Input_schedule");
            global_cor.diagnostic("Time of Weeks(s),Reference,Rover");

            if (standalone)
            {
                //only consider valid calculation_epochs() when we're running standalone user.
                foreach (timeepoch te in ref_epochs)
                {
                    // Only calculation epochs are listed, and only those with a position.
                    if (te.calculation_epoch)
                    {
                        if (te.pos!=null)
                        {
                            string TOW = te.rec_time.tow.ToString();
                            string refsatcount = te.sats != null ? te.sats.satno.Count.ToString() : "0";
                            global_cor.diagnostic(TOW + "," + refsatcount);
                        }
                    }
                }
            }
            else
            {
                uint st = get_first_timed_epoch(ref_epochs);
                uint en = get_last_timed_epoch(ref_epochs);
                // Cost grows with seconds times epochs, because epoch_exists_at_time scans the
                // whole list for every second.
                for (uint i = st; i <= en; i++)
                {
                    string isR = epoch_exists_at_time(i, ref_epochs) ? "1":"0";
                    string isM = epoch_exists_at_time(i, rov_epochs) ? "1":"0";
                    global_cor.diagnostic(i.ToString() + "," + isR+ "," +isM);
                }
            }
            global_cor.Closediag();
        }
        /// <summary>
        /// Reports to the dialog how many epochs can be solved. Standalone counts reference
        /// calculation epochs; paired counts rover epochs whose same-time reference epoch is also a
        /// calculation epoch.
        /// </summary>
        private void show_valid_epochs(bool standalone)
        {
            int count = 0;
            timeepoch re;
            if (standalone)
            {
                foreach (timeepoch rte in ref_epochs)
                {
                    re = rte;
                    if (re.calculation_epoch) count++;
                }
            }
            else
            {
                foreach (timeepoch rte in rov_epochs)
                {
                    re = rte;
                    int index = re.find_epoch_with_same_time(ref_epochs);
                    if (index >= 0)
                    {
                        timeepoch se = ref_epochs[index];
                        if (se.calculation_epoch && re.calculation_epoch)
                        {
                            count++;
                        }
                    }
                }
            }
            dlg.update_valid_epochs(count);
        }
        /// <summary>
        /// Counts the filled slots in both ephemeris tables and pushes the two counts to the
        /// dialog.
        /// </summary>
        private void show_active_ephemerides(bool standalone)
        {
            int count = 0;
            foreach (gpsephemeris ef in svn)
            {
                if (ef != null) count++;
            }
            dlg.update_ephemeris_count(count);
            count = 0;
            foreach (gloephemeris ef in svn_glo)
            {
                if (ef != null) count++;
            }
            dlg.update_glonass_ephemeris_count(count);
        }
        /// <summary>
        /// Brings svn up to date for a rover epoch's time. It scans reference epochs from
        /// last_ephemeris_index up to the matching reference epoch, inclusive, and lets each
        /// ephemeris found overwrite its satellite's slot, so the latest one before the current
        /// time wins. Example: last index 0 and match at 4 scans 0..4; a next match at 7 scans
        /// 4..7. A rover epoch with no reference match changes nothing.
        /// </summary>
        private void refresh_active_ephemerides(timeepoch current_rover_epoch,bool standalone)
        {
            int index = current_rover_epoch.find_epoch_with_same_time(ref_epochs);
            if (index >= 0)
            {
                for (int i = last_ephemeris_index; i <= index; i++)
                {
                    timeepoch te = ref_epochs[i];
                    try
                    {
                        gpsephemeris gme = te.ephemeris_epoch;
                        if (gme != null)
                        {
                            int index_of_gme = gme.sv;
                            // A new ephemeris also restarts that satellite's hatch filters for
                            // both receivers, at list position sv-1. Any failure there is ignored.
                            svn[index_of_gme] = gme;
                            try
                            {
                                hatchlist[index_of_gme - 1].clear_ref();
                                hatchlist[index_of_gme - 1].clear_rov();
                            }
                            catch { }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    
                }
                // Stored even when no ephemeris was found, so the next call starts from this
                // epoch.
                last_ephemeris_index = index;
                show_active_ephemerides(standalone);
            }
        }
        /// <summary>
        /// Paired correction run. It resets every output list, statistic and global accumulator,
        /// then solves each rover epoch that has a same-time reference epoch, with both marked as
        /// calculation epochs and the rover carrying an approximate position. After the loop it
        /// consolidates static points, builds map lists and writes the correction file and report
        /// lists. It returns false only when the range limit stops the run; that return skips every
        /// step after the loop.
        /// </summary>
        private bool correct_epochs()
        {
            int count = 0;
            //prepare for the MivaZo corrected values
            corrected_map.Clear();
            // rover_map, reference_map and corrected_map are cleared here;
            // populate_lists_for_graphics refills rover_map and corrected_map after the loop.
            rover_map.Clear();
            reference_map.Clear();
            //prepare for the reference_corrections
            GISRecorder2.global.Opendiag();
            mdifcal = new stats();
            mdifrov = new stats();
            mdifref = new stats();
            mcallat = new stats(); mcallon = new stats(); mcalalt = new stats();
            mrovlat = new stats(); mrovlon = new stats(); mrovalt = new stats();
            mreflat = new stats(); mreflon = new stats(); mrefalt = new stats();
            gpsionospheric io = null;
            local.Opendiag();

            if (dlg.filter == filter_method.meandiff)
            {
                // Mean-difference filtering needs per-satellite pseudorange and carrier-range
                // changes for the whole run before the first epoch is solved. They are built up
                // front and left in global_cor for the solution objects to read.
                global_cor.pr_refs = smooth_pseudoranges_past_future(ref_epochs);
                global_cor.pr_rovs = smooth_pseudoranges_past_future(rov_epochs);
                global_cor.pr_refs.calculate_smoothed_pseudoranges();
                global_cor.pr_rovs.calculate_smoothed_pseudoranges();
            }
            else
            {
                // With any other filter the globals are cleared, so no lists from an earlier run
                // reach the solvers.
                global_cor.pr_rovs = null;
                global_cor.pr_refs = null;            
            }


            // Filter lists are recreated so no per-satellite smoothing carries over from an
            // earlier run.
            hatchlist = new hatch_list(global_cor.satdim);
            avelist = new ave_list(global_cor.satdim);
            // Uses the first ionospheric message in the reference file without a default, so io
            // may be null and the solution objects receive it as such.
            io = find_ionosphere(false);
            // The text file starts with a header, and each successful correction in
            // calculate_correction adds one line of original position, corrected position and
            // distance.
            if (dlg.output_text)
            {
                count_cor = 0;
                global_cor.Opendiag(dlg.corfile);
                global_cor.diagnostic("Correction Text File:- " + dlg.corfile);
                global_cor.diagnostic("The list comprises of 3 entries per line:-");
                global_cor.diagnostic("Original position (LLA)                               Corrected Position (LLA)                   Distance Apart (m) ");
            }
            global_cor.diag_glonass.Clear();
            global_cor.diag_gps.Clear();
            global_cor.diaglist.Clear();
            // The first column header depends on whether the error graph runs against time or
            // against point number.
            if (dlg.graph_by_timeline)
                global_cor.diaglist.Add("Time (s),Topcon error (m),Double Diff error (m)");
            else
                global_cor.diaglist.Add("Point index,Topcon error (m),Double Diff error (m)");
            global_cor.diagdiffs.Clear();
            global_cor.diagdiffs.Add("Index,sat1,sat2,sat3,sat4,sat5,sat6");
            // Slip lists are only created in detailed debug mode and are printed at the end under
            // the same flag.
            if (global_cor.debug_detail)
            {
                global_cor.slips_ref = new constellation_list();
                global_cor.slips_rov = new constellation_list();
            }
            link_cors_to_rovs.Clear();
            //work out number of kml points in the base station - since these are the "fixed" ones and fundamental to the solution
            global_cor.kmltotal = get_kmlpoints_in_data();
            global_cor.kmlcount = 1;
            string header;
            if (dlg.fixedfilename.Length > 0)
            {
                dlg.comparison_list.Clear();
                header = "Index,Stand Alone Error,Double Diff Error,PKT Error";
                dlg.comparison_list.Add(header);
            }
            global_cor.sum_error = 0.0;
            global_cor.sum_square_error = 0.0;
            global_cor.sum_approx_error = 0.0;
            global_cor.kml_points = 0;
            global_cor.all_points = 0;
            global_cor.start_epoch = 0;
            global_cor.current_epoch = 0;
            // The population array is computed from both epoch lists here; nothing further in this
            // method reads it.
            bool[] pop = common_sats.get_population(rov_epochs,ref_epochs);
            global_cor.ref_prn = -1;
            //for every valid rover epoch corrected calculate a position estimate.
            //using the ionosphere model...
            foreach (timeepoch te in rov_epochs)
            {
                // Ephemerides must be refreshed before solving so that the tables hold the orbits
                // valid at this epoch's time.
                refresh_active_ephemerides(te,false);
                int ind_ref = te.find_epoch_with_same_time(ref_epochs);
                // IndexOf searches by reference, so this is the position of this exact epoch
                // object in rov_epochs.
                int index_rov = rov_epochs.IndexOf(te);
                // Reset for every epoch so that report_calculation_status logs only this epoch's
                // outcome.
                dlg.correction_fail = correction_failure.no_failure;
                if (ind_ref >= 0)
                {
                    timeepoch rte = ref_epochs[ind_ref];
                    if (rte.calculation_epoch && te.calculation_epoch && te.pos != null)
                    {
                        if (te.pos != null)
                        {
                            double isigma = 0;
                            double isequential = 0;
                            // isigma and isequential are out values from distVincenty and are not
                            // used here.
                            double gm = GISRecorder2.global_gps.distVincenty(te.pos.ec, hp.ec, false, ref isigma, ref isequential);
                            if (gm > max_range_limit)
                            {
                                MessageBox.Show("The maximum range limit of: " + max_range_limit.ToString("F0") + " has been exceeded (" + gm.ToString("F0") + "). Corrections can not proceed.","Correction Error");
                                return false;
                            }

                            // The first solved epoch fixes the time origin in whole seconds.
                            // Example: first tow 345600000 gives start_epoch 345600, and a later
                            // tow of 345612000 gives current_epoch 12.
                            if (global_cor.start_epoch == 0)
                                global_cor.start_epoch = (int)te.rec_time.tow / 1000;
                            int current_tow = (int)te.rec_time.tow / 1000;
                            global_cor.current_epoch = current_tow - global_cor.start_epoch;
                            global_cor.all_points++;
                            // Double differences use a sequential solver over a span of epochs.
                            // Every other method goes through calculate_correction, which picks
                            // the solver class from dlg.mod_selector.
                            if (dlg.method == correction_method.double_differences)
                            {
                                //calculate the double difference of the (refine using ionosphere)
                                if (calculate_correction_double_diff(rte, te, io, ind_ref, index_rov) && te.pos != null)
                                {
                                }
                            }
                            else
                            {
                                //calculation the correction
                                if (calculate_correction(ind_ref, index_rov, io, count + 1))
                                {
                                    // count only advances on success in this branch, so the next
                                    // solver receives the running number of successes plus one.
                                    count++;
                                }
                                else
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // Both checks run, and the null-position code is assigned last, so it is
                        // the one reported when both conditions hold.
                        if (!rte.calculation_epoch || !te.calculation_epoch)
                            dlg.correction_fail = correction_failure.reference_and_rover_not_both_of_calculation_type;
                        if (te.pos == null)
                            dlg.correction_fail = correction_failure.approximating_position_is_null;
                    }
                }
                else
                {
                    // Rover epochs with no reference epoch at the same time are logged and
                    // skipped.
                    dlg.correction_fail = correction_failure.no_matching_epoch_for_reference_and_rover;
                }
                report_calculation_status(te);
            }
            if (dlg.fixedfilename.Length > 0)
            {
                global_cor.Save_string_list("comparison_with_fixed_points", dlg.comparison_list);
            }
            if (dlg.output_text)
            {
                global_cor.diagnostic("");
                global_cor.diagnostic("There are: " + count_cor.ToString() + " corrections from " + rov_epochs.Count.ToString() + " records");
                global_cor.Closediag();
            }

            //consolidate to calculate the average of static points...
            consolidate_corrections();

            // consolidate_corrections may replace the cor_pos of static points, and this step must
            // come after it so the maps and statistics use the consolidated positions.
            populate_lists_for_graphics();
            //close diag channels - local
            local.Closediag();
            //close diag channel - global
            GISRecorder2.global.Closediag();
            //save out the correction file. 
            save_corrections_to_file();
            // These lists were filled during the loop by the solution objects through global_cor.
            global_cor.Save_string_list("ComparisonErrors.txt", global_cor.diaglist);
            global_cor.Save_string_list("Double_difference_Pseudorange_changes", global_cor.diagdiffs);
            List<string> kml_list = calculate_KMLpoint_list_comparison_with_fixed_point_list();
            global_cor.Save_string_list("ComparisonErrors_after_consolidation.txt", kml_list);
            //write out the number of records
            dlg.label_rover_corrected.Text = corstat.Count.ToString();
            // Gap reports are written for both receivers' epoch lists.
            missed_epochs(ref_epochs, "Missed Ref Epochs");
            missed_epochs(rov_epochs, "Missed Rov Epochs");
            if (global_cor.debug_detail)
            {
                List<string> ref_slips = global_cor.slips_ref.get_printout_list();
                global_cor.Save_string_list("Reference_Slip_values.txt", ref_slips);
                List<string> rov_slips = global_cor.slips_rov.get_printout_list();
                global_cor.Save_string_list("Rover_Slip_values.txt", rov_slips);
            }
            return true;
        }
        /// <summary>
        /// Writes one line per rover epoch with its time of day and the name of the failure code
        /// set during the loop.
        /// </summary>
        private void report_calculation_status(timeepoch te)
        {
            string tod = te.ET.tod.ToString();
            string result = dlg.correction_fail.ToString();
            global.diagnostic("Correction status at: " + tod + " " + result);
        }
        /// <summary>
        /// Replaces each corrected rover position with the median of the corrected positions of
        /// that epoch and the following epochs, up to halt_time of them, skipping epochs without a
        /// correction. The list is walked forwards and each epoch reads only itself and later
        /// entries, so no epoch reads a value already replaced. Example: halt_time 11 uses the
        /// epoch and the next ten corrected epochs; near the end of the list fewer are available.
        /// Each result is also added to corrected_map relative to the home position.
        /// </summary>
        private void forward_average_corrections()
        {
            corrected_map.Clear();
            foreach (timeepoch te in rov_epochs)
            {
                if (te.cor_pos != null)
                {
                    int i = rov_epochs.IndexOf(te);
                    stats lat = new stats();
                    stats lon = new stats();
                    stats alt = new stats();
                    //add for halt_time. Make sure the next samples are available first
                    int current_index = i;
                    int count = 0;
                    // Stops at halt_time corrected samples or at the end of the list, whichever
                    // comes first.
                    while (count < halt_time && current_index < rov_epochs.Count)
                    {
                        timeepoch te_local = rov_epochs[current_index];
                        if (te_local.cor_pos != null)
                        {
                            lat.add(te_local.cor_pos.ec_corrected.lat);
                            lon.add(te_local.cor_pos.ec_corrected.lon);
                            alt.add(te_local.cor_pos.ec_corrected.alt);
                            count++;
                        }
                        current_index++; 
                    }
                    if (count > 0)
                    {
                        EarthCoordinate ec = new EarthCoordinate(lat.Median, lon.Median, alt.Median);
                        te.cor_pos.ec_corrected = ec;
                        polar p = new polar(hp.ec, ec);
                        corrected_map.Add(p);
                    }
                }
            }
        }
        /// <summary>
        /// Writes one diagnostic line of "(prn range)" pairs for a calculation epoch. It pairs
        /// satno[i] with ranges[i], so both lists must share the same order.
        /// </summary>
        private void output_pseudranges(timeepoch te)
        {
            string ranges = "";
            if (!te.calculation_epoch) return;
            if (te.prange == null || te.sats == null) return;
            for (int i = 0; i < te.prange.ranges.Count; i++)
            {
                int prn = te.sats.satno[i];
                double r = te.prange.ranges[i];
                ranges += " (" + prn.ToString() + " " + r.ToString("F1") + ")";
            }
            local.diagnostic(ranges);
        }
        /// <summary>
        /// Opens dlg.corfile through the shared binary writer and saves every rover epoch's record
        /// in list order, so epochs without a correction are written too. It reports success or
        /// failure in a message box and returns false when the file cannot be opened.
        /// </summary>
        private bool save_corrections_to_file()
        {
            string filename = dlg.corfile;
            GISRecorder2.global.bw = new GISRecorder2.binwriter(filename);
            if (!GISRecorder2.global.bw.open())
            {
                MessageBox.Show("Unable to create correction file: " + filename);
                return false;
            }
            else
            {
                foreach (timeepoch te in rov_epochs)
                {
                    if (te != null)
                        if (te.pos != null)
                        {
                        }
                    te.save_record(GISRecorder2.global.bw);
                }
                GISRecorder2.global.bw.close();
                MessageBox.Show("Correction file " + filename + " has been successfully saved!");
                return true;
            }
        }
        /// <summary>
        /// Reference-only correction. It walks the reference epochs in time order, updating the
        /// ephemeris tables and ionosphere model from each epoch before solving it, and solves
        /// every calculation epoch with a standalone_solution. It builds maps centred on the median
        /// of all rover and corrected points and writes summary statistics to the diagnostic
        /// channel. It returns false if ephemeris loading throws or no ionosphere model is
        /// available.
        /// </summary>
        private bool correct_epochs_for_standalone()
        {
            int count = 0;
            gpsionospheric io = null;
            corrected_map.Clear();
            rover_map.Clear();
            GISRecorder2.global.Opendiag();
            mdifcal = new stats();
            mdifrov = new stats();
            mdifref = new stats();
            mcallat = new stats(); mcallon = new stats(); mcalalt = new stats();
            mrovlat = new stats(); mrovlon = new stats(); mrovalt = new stats();
            mreflat = new stats(); mreflon = new stats(); mrefalt = new stats();
            List<EarthCoordinate> refs = new List<EarthCoordinate>();
            List<EarthCoordinate> rovs = new List<EarthCoordinate>();
            List<EarthCoordinate> cors = new List<EarthCoordinate>();
            List<EarthCoordinate> cors2 = new List<EarthCoordinate>();
            stats_earthcoord allstat = new stats_earthcoord();
            // These locals, not the class fields with the same names, collect the standalone
            // statistics, so the rovstat and corstat fields are not changed by this run.
            stats_earthcoord rovstat = new stats_earthcoord();
            stats_earthcoord corstat = new stats_earthcoord();
            global_cor.diag_glonass.Clear();
            global_cor.diag_gps.Clear();
            hatchlist = new hatch_list(global_cor.satdim);
            avelist = new ave_list(global_cor.satdim);
            // With the default allowed, a file without an ionospheric message still gets a model,
            // and a warning is shown.
            io = find_ionosphere(true);
            if (io == null)
            {
                MessageBox.Show("Unfortunately there is no Ionosphere profile defined in this database. You need this for calculating standalone solutions.","Critical data missing");
                return false;
            }
            if (dlg.filter == filter_method.meandiff)
            {
                global_cor.pr_refs = smooth_pseudoranges_past_future(ref_epochs);
                // rov_epochs is null in standalone runs, so this returns an empty change list for
                // the rover side.
                global_cor.pr_rovs = smooth_pseudoranges_past_future(rov_epochs);
                global_cor.pr_refs.calculate_smoothed_pseudoranges();
                global_cor.pr_rovs.calculate_smoothed_pseudoranges();
            }
            else
            {
                global_cor.pr_rovs = null;
                global_cor.pr_refs = null;            
            }

            link_cors_to_rovs.Clear();
            //foreach rover epoch calculate a position estimate.
            //using the ionosphere model...
            foreach (timeepoch te in ref_epochs)
            {
                try
                {
                    // Each epoch's own ephemeris overwrites the table slot, so later ephemerides
                    // replace those seeded by get_initial_ephemerides as time advances.
                    gpsephemeris gme = te.ephemeris_epoch;
                    if (gme != null)
                    {
                        int index_of_gme = gme.sv;
                        svn[index_of_gme] = gme;
                    }
                    show_active_ephemerides(true);
                    // An ionosphere model carried by an epoch replaces the current one for this
                    // and all later epochs.
                    gpsionospheric lio = te.ionosphere;
                    if (lio != null)
                    {
                        io = lio;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Exception building the ephemeris database e: " + e.Message);
                    return false;
                }
                try
                {
                    gloephemeris gloem = te.gloephemeris_epoch;
                    if (gloem != null)
                    {
                        int index_of_gloem = gloem.index;
                        svn_glo[index_of_gloem] = gloem;
                    }
                    show_active_ephemerides(true);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Exception building the ephemeris database e: " + e.Message);
                    return false;
                }

                // Every epoch with a receiver position enters the rover map and the all-points
                // statistics, whether or not it is solved below.
                if (te.pos != null)
                {
                    te.pos.ec.KMLpoint = te.pos.soltype >= 100;
                    rovs.Add(te.pos.ec);
                    allstat.add(te.pos.ec);
                }
                if (te.calculation_epoch)
                {
                    standalone_solution ss;
                    // hp is passed by ref, so the solution can replace the home position used for
                    // later epochs.
                    ss = new standalone_solution(dlg, ref hp, svn, svn_glo, io, te, hatchlist, avelist);
                    add("self contained solution valid!!!!");
                    if (ss.calculate_solution())
                    {
                        if (te.pos != null)
                            te.pos.ec.KMLpoint = te.pos.soltype >= 100;
                        try
                        {
                            mcallat.add(ss.Corrected.latdeg);
                            mcallon.add(ss.Corrected.londeg);
                            mcalalt.add(ss.Corrected.altdeg);
                            mreflat.add(ss.Reference.latdeg);
                            mreflon.add(ss.Reference.londeg);
                            mrefalt.add(ss.Reference.altdeg);
                            mdifcal.add(ss.diffcor);
                            mdifref.add(ss.diffref);
                        }
                        catch
                        {
                        }

                        // This index refers to the epoch's entry in rovs, or is -1 when the epoch
                        // had no receiver position, which keeps each corrected point linked to its
                        // rover point.
                        if (ss.Rover != null && ss.corrected != null)
                        {
                            rovstat.add(ss.rover);
                            corstat.add(ss.corrected);
                            cors.Add(ss.corrected);
                            int ind = te.pos == null ? -1 : rovs.Count - 1;
                            link_cors_to_rovs.Add(ind);
                            allstat.add(ss.corrected);
                        }
                    }
                    else
                    {
                        add("standard solution invalid");
                    }
                }
            }
            // All maps are centred on the median of both rover and corrected points, so neither
            // set alone fixes the origin.
            foreach (EarthCoordinate ll in rovs)
            {
                polar p = new polar(allstat.median, ll);
                rover_map.Add(p);
            }
            foreach (EarthCoordinate ll in cors)
            {
                polar p = new polar(allstat.median, ll);
                corrected_map.Add(p);
            }
            foreach (EarthCoordinate ll in dlg.fixed_points)
            {
                polar p = new polar(allstat.median, ll);
                actual_map.Add(p);
            }
            double sigma=0;
            double seq=0; 
            // Distances between the rover and corrected centres, as mean and as median. sigma and
            // seq are unused out values.
            double diffmean = GISRecorder2.global_gps.distVincenty(rovstat.mean, corstat.mean, false, ref sigma, ref seq);
            double diffmed = GISRecorder2.global_gps.distVincenty(rovstat.median, corstat.median, false, ref sigma, ref seq);
            // alpha turns a coordinate difference into distance by dividing the mean offset by its
            // latitude component. Example: diffmean 2.0 m over a latitude difference of 0.00002
            // gives alpha 100000, so a longitude sd of 0.00001 becomes 1.0 m. If both means have
            // the same latitude the division gives infinity, or NaN when diffmean is also zero.
            double alpha = Math.Abs(diffmean / (rovstat.mean.lat - corstat.mean.lat));
            double xsd = rovstat.sd.lon * alpha;
            double ssd = corstat.sd.lon * alpha;
            global.diagnostic("Topcon   epoch count             : " + rovstat.Count.ToString());
            global.diagnostic("Topcon   value (mean)position    : " + rovstat.mean.CSVoutputDMS);
            global.diagnostic("Topcon   value (sd) position     : " + rovstat.sd.CSVoutputDMS);
            global.diagnostic("Topcon   value (median) position : " + rovstat.median.CSVoutputDMS);
            global.diagnostic("Topcon   value (MAD) position    : " + rovstat.mad.CSVoutputDMS);
            global.diagnostic("MivaZo epoch count             : " + corstat.Count.ToString());
            global.diagnostic("Mivazo value (mean)position    : " + corstat.mean.CSVoutputDMS);
            global.diagnostic("Mivazo value (mean)pos (dec)   : " + corstat.mean.CSVoutput);
            global.diagnostic("Mivazo value (sd) position     : " + corstat.sd.CSVoutputDMS); 
            global.diagnostic("Mivazo value (median) position : " + corstat.median.CSVoutputDMS);
            global.diagnostic("Mivazo value (median) pos (dec): " + corstat.median.CSVoutput);
            global.diagnostic("MivaZo value (MAD) position    : " + corstat.mad.CSVoutputDMS);
            global.diagnostic("Topcon/MivaZo xy mean   difference (m): " + diffmean.ToString("F3"));
            global.diagnostic("Topcon/MivaZo xy median difference (m): " + diffmed.ToString("F3"));
            global.diagnostic("Topcon   value (sd) position (m) : " + xsd.ToString("F3"));
            global.diagnostic("MivaZo value (sd) position (m) : " + ssd.ToString("F3"));
            global_cor.Save_string_list("glonass.txt", global_cor.diag_glonass);
            global_cor.Save_string_list("gps.txt", global_cor.diag_gps);
            GISRecorder2.global.Closediag();
            //write out the number of records
            dlg.label_rover_corrected.Text = corstat.Count.ToString();
            missed_epochs(ref_epochs, "Missed Ref Epochs");
            return true;
        }
        /// <summary>
        /// Builds a label listing the satellite numbers seen by both epochs, sorted, with their
        /// count: for example "Com sats: 3 -&gt; 5,12,17". Each reference satellite is added once,
        /// at its first match in the rover list.
        /// </summary>
        private string get_common_sats_from_concurrent_epochs(timeepoch epoch_ref,timeepoch epoch_rov)
        {
            gpssatellites g_epoch = epoch_ref.sats;
            gpssatellites g_rov = epoch_rov.sats;
            SortedIntList ints = new SortedIntList();
            foreach (int sat_epoch in g_epoch.satno)
            {
                foreach (int sat_rov in g_rov.satno)
                {
                    if (sat_epoch == sat_rov)
                    {
                        ints.Add(sat_epoch);
                        break;
                    }
                }
            }
            string str = ints.sortincreasingCSV;
            string strr = "Com  sats: " + ((List<int>)ints).Count.ToString() + " -> " + str;
            return strr;
        }
        /// <summary>
        /// Builds a label listing the sorted satellite numbers that currently have a GPS ephemeris,
        /// with their count.
        /// </summary>
        private string get_ephemeris_sats()
        {
            SortedIntList ints = new SortedIntList();
            foreach (gpsephemeris ge in svn)
            {
                if (ge != null)
                {
                    ints.Add((int)ge.sv);
                }
            }
            string str = ints.sortincreasingCSV;
            str = "Eph sats: "+((List<int>)ints).Count.ToString().Trim()+" -> " + str;
            return str;
        }
        /// <summary>
        /// Solves one matched epoch pair with the solver class chosen by dlg.mod_selector: 3
        /// selects solution3, 2 selects solution2, and any other value the base solution. All
        /// solvers receive the full epoch lists plus indices, so they can read neighbouring epochs.
        /// It returns true whenever the solver succeeds, even if some of its positions are null.
        /// Statistics take only the non-null positions, and cor_pos is set only when both rover and
        /// corrected positions exist.
        /// </summary>
        private bool calculate_correction(int index_ref, int index_rov, gpsionospheric IO, int count)
        {
            timeepoch rte = ref_epochs[index_ref];
            timeepoch rov_te = rov_epochs[index_rov];
            solution correct;
            switch (dlg.mod_selector)
            {
                case 3:
                    correct = new solution3(dlg, ref hp, svn,svn_glo, IO, ref_epochs, rov_epochs, index_ref,index_rov,count,hatchlist,avelist);
                    break;
                case 2:
                    correct = new solution2(dlg,ref hp,svn,svn_glo,IO,ref_epochs,rov_epochs,index_ref,index_rov,count,hatchlist,avelist);
                    break;
                default:
                    correct = new solution(dlg,ref hp,svn,svn_glo,IO,ref_epochs,rov_epochs,index_ref,index_rov,count,hatchlist,avelist);
                    break;
            }
            if (correct.calculate_solution())
            {
                if (correct.Corrected == null || (correct.Rover == null && !correct.replace_with_standalone) || correct.Reference == null)
                {
                }
                //set up a gpsdiffrential and gpscorrected_position to carry this data about.
                if (correct.Corrected != null)
                {
                    mcallat.add(correct.Corrected.latdeg);
                    mcallon.add(correct.Corrected.londeg);
                    mcalalt.add(correct.Corrected.altdeg);
                }
                if (correct.Rover != null)
                {
                    mrovlat.add(correct.Rover.latdeg);
                    mrovlon.add(correct.Rover.londeg);
                    mrovalt.add(correct.Rover.altdeg);
                }
                if (correct.Reference != null)
                {
                    mreflat.add(correct.Reference.latdeg);
                    mreflon.add(correct.Reference.londeg);
                    mrefalt.add(correct.Reference.altdeg);
                }
                // The rover epoch's cor_pos is what consolidation, mapping and the saved
                // correction file later read.
                if (correct.Rover != null && correct.Corrected != null)
                {
                    gpscorrected_position cor_pos = new gpscorrected_position(correct.Rover, correct.Corrected);
                    rov_te.cor_pos = cor_pos;
                    if (dlg.output_text)
                    {
                        double x, y;
                        x = y = 0.0;
                        // x and y are unused out values; d is the distance between the rover and
                        // corrected positions that is written to the text file.
                        double d = global_gps.distVincenty(correct.Rover, correct.Corrected, false, ref x, ref y);
                        global_cor.diagnostic(correct.Rover.CSVoutputDMS + "    " + correct.Corrected.CSVoutputDMS + "   " + d.ToString("F3"));
                        count_cor++;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Solves the rover epoch at index_rov with a sequential double-difference solver that
        /// works over dlg.span epochs of both lists. A non-null result array means success; the
        /// per-position statistics and cor_pos are then filled as in calculate_correction. A
        /// corrected latitude or longitude of NaN is stored anyway and flagged in the diagnostic
        /// log.
        /// </summary>
        private bool calculate_correction_double_diff(timeepoch epoch_ref,timeepoch epoch_rov, gpsionospheric IO,int index_ref, int index_rov)
        {
            //only a single equation is evaluated and we retrieve the 5 epoch (index_rov) which sets up the sequentical blocks.
            double_diff_solution ddsol = new double_diff_sequential_solution(dlg, ref hp, svn,svn_glo, ref_epochs, rov_epochs, dlg.span, index_rov, hatchlist);
            // Success is judged by this array alone, independently of which positions the solver
            // filled.
            double[] epoch_ref_b;
            epoch_ref_b = ddsol.calculated_solution();
            //localisation of the target epoch (they're all about the rover.)
            if (epoch_ref_b != null)
            {
                if (ddsol.Corrected != null)
                {
                    mcallat.add(ddsol.Corrected.latdeg);
                    mcallon.add(ddsol.Corrected.londeg);
                    mcalalt.add(ddsol.Corrected.altdeg);
                }
                if (ddsol.Rover != null)
                {
                    mrovlat.add(ddsol.Rover.latdeg);
                    mrovlon.add(ddsol.Rover.londeg);
                    mrovalt.add(ddsol.Rover.altdeg);
                }
                if (ddsol.Reference != null)
                {
                    mreflat.add(ddsol.Reference.latdeg);
                    mreflon.add(ddsol.Reference.londeg);
                    mrefalt.add(ddsol.Reference.altdeg);
                }
                if (ddsol.Rover != null && ddsol.Corrected != null)
                {
                    gpscorrected_position cor_pos = new gpscorrected_position(ddsol.Rover, ddsol.Corrected);
                    epoch_rov.cor_pos = cor_pos;
                    if (double.IsNaN(ddsol.Corrected.lat) || double.IsNaN(ddsol.Corrected.lon))
                    {
                        global_cor.diagnostic("THE ROVER LLA: " + ddsol.Rover.CSVoutputDMS + " IS CORRECTED TO AN UNDEFINED VALUE!!!!!!");
                    }
                }
                return true;
            }
            return false;
        }
        private void add(string line)
        {
        }
        private void add(string label, double d)
        {
        }
        private void add(string label, int i)
        {
        }
        //Method for hatch filters...
        private double find_pseudorange_at_prn(timeepoch te, int prn)
        {
            // Returns the pseudorange stored at the same position as prn in the epoch's satellite
            // list, or NaN when the satellite is absent or the range list is too short. Example:
            // satno [3,7,12] with ranges [r0,r1,r2] gives r1 for prn 7 and NaN for prn 5.
            foreach (int sn in te.sats.satno)
            {
                if (sn == prn)
                {
                    int index = te.sats.satno.IndexOf(sn);
                    if (index >= 0 && index < te.prange.ranges.Count)
                    {
                        return te.prange.ranges[index];
                    }
                }
            }
            return double.NaN;
        }
        private bool set_pseudorange_at_prn(timeepoch te, int prn,double psr)
        {
            // Writes psr at the position matching prn in the satellite list. Returns false when
            // the satellite is absent or has no range entry.
            foreach (int sn in te.sats.satno)
            {
                if (sn == prn)
                {
                    int index = te.sats.satno.IndexOf(sn);
                    if (index >= 0 && index < te.prange.ranges.Count)
                    {
                        te.prange.ranges[index] = psr;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Builds time-stamped pseudorange vectors for every matched pair of calculation epochs,
        /// slot i holding prn i+1 and 0.0 standing for a missing satellite. It then hands the rover
        /// and reference series to process_pseudoranges separately.
        /// </summary>
        private void smooth_pseudoranges()
        {
            List<pr_state> pr_rovs = new List<pr_state>();
            List<pr_state> pr_refs = new List<pr_state>();
            //this is the null reference
            foreach (timeepoch te in rov_epochs)
            {
                int index = te.find_epoch_with_same_time(ref_epochs);
                if (index >= 0)
                {
                    timeepoch re = ref_epochs[index];
                    if (re.calculation_epoch && te.calculation_epoch)
                    {
                        //vacant graph data pairs
                        double sel = te.rec_time.tow;
                        double[] rov_vals = new double[global_cor.satdim];
                        double[] ref_vals = new double[global_cor.satdim];
                        for (int i = 0; i < global_cor.satdim; i++)
                        {
                            int prn = i + 1;
                            double vrov = find_pseudorange_at_prn(te, prn);
                            double vref = find_pseudorange_at_prn(re, prn);
                            if (!double.IsNaN(vrov))
                            {
                                rov_vals[i] = vrov;
                            }
                            else
                            {
                                rov_vals[i] = 0.0;
                            }
                            if (!double.IsNaN(vref))
                            {
                                ref_vals[i] = vref;
                            }
                            else
                            {
                                ref_vals[i] = 0.0;
                            }
                        }
                        pr_state intervals_rov = new pr_state(sel, rov_vals,te);
                        pr_rovs.Add(intervals_rov);
                        pr_state intervals_ref = new pr_state(sel, ref_vals, re);
                        pr_refs.Add(intervals_ref);
                    }
                }
            }
            process_pseudoranges(pr_rovs,true);
            process_pseudoranges(pr_refs, false);
        }
        /// <summary>
        /// Single-list form: builds the same vectors from each calculation epoch of one list and
        /// processes them as rover data.
        /// </summary>
        private void smooth_pseudoranges(List<timeepoch> epochs)
        {
            List<pr_state> pr = new List<pr_state>();
            foreach (timeepoch te in epochs)
            {
                if (te.calculation_epoch)
                {
                    double sel = te.rec_time.tow;
                    double[] vals = new double[global_cor.satdim];
                    for (int i = 0; i < global_cor.satdim; i++)
                    {
                        int prn = i + 1;
                        double val = find_pseudorange_at_prn(te, prn);
                        if (!double.IsNaN(val))
                        {
                            vals[i] = val;
                        }
                        else
                        {
                            vals[i] = 0.0;
                        }
                    }
                    pr_state res = new pr_state(sel, vals, te);
                    pr.Add(res);
                }
            }
            process_pseudoranges(pr, true);
        }
        /// <summary>
        /// For each satellite number from 1 to satdim, walks the calculation epochs in order and
        /// records how far the pseudorange and the carrier range changed since the previous epoch
        /// where both were present, along with the current values. The first usable epoch only
        /// primes the previous values, and epochs missing either value are skipped, so a change
        /// spans the gap. Example: pseudoranges 20000000.0 then 20000150.0 give change_pr 150. An
        /// empty list is returned for null input.
        /// </summary>
        private pseudo_change_list smooth_pseudoranges_past_future(List<timeepoch> epochs)
        {
            pseudo_change_list pcl = new pseudo_change_list();
            if (epochs == null) return pcl;
            for (int i = 0; i < global_cor.satdim; i++)
            {
                int prn = i + 1;
                double last_pr = 0.0;
                double last_cr = 0.0;
                bool first = true;
                foreach (timeepoch te in epochs)
                {
                    if (te.calculation_epoch)
                    {
                        //vacant graph data pairs
                        int tod_secs = (int)te.ET.tod;
                        // Time of day converted from milliseconds to whole seconds, the key under
                        // which changes are stored.
                        tod_secs /= 1000;
                        double pr = find_pseudorange_at_prn(te, prn);
                        double cr = find_carrierrange_at_prn(te, prn);
                        if (!double.IsNaN(pr) && !double.IsNaN(cr))
                        {
                            if (!first)
                            {
                                double change_pr = pr - last_pr;
                                double change_cr = cr - last_cr;
                                pcl.add(tod_secs, prn, change_pr, change_cr, pr, cr);
                                last_pr = pr;
                                last_cr = cr;
                            }
                            else
                            {
                                first = false;
                                last_pr = pr;
                                last_cr = cr;
                            }
                        }
                    }
                }
                pcl.calculate_smoothed_pseudoranges();
            }
            return pcl;

        }
        /// <summary>
        /// For each satellite slot, builds a range_plot from every state after the first that has
        /// that slot, and writes z (0.0) back into the epoch's pseudorange for that satellite
        /// through change_pseudorange_in_timeepoch. The plot takes the slot number plus one as its
        /// PRN. Its points have time in seconds, the original value and 0.0. A plot is kept only if
        /// it received points.
        /// </summary>
        private void process_pseudoranges(List<pr_state> prs,bool isrover)
        {
            if (isrover)
                prangeplots_rov.Clear();
            else
                prangeplots_ref.Clear();
            //set maximum ranges for normalisation
            double t_min = double.PositiveInfinity;
            // The time and value bounds are not reset per satellite, so each plot carries the
            // extent of its own and all lower slots processed so far.
            double t_max = double.NegativeInfinity;
            double p_min = double.PositiveInfinity;
            double p_max = double.NegativeInfinity;
            bool causes_graph_prns = false;
            for (int prn = 0; prn < global_cor.satdim; prn++)
            {
                causes_graph_prns = false;
                int this_prn = prn + 1;
                List<double> xyz_x = new List<double>();
                List<double> xyz_y = new List<double>();
                List<double> xyz_z = new List<double>();
                double xyz_max = double.NegativeInfinity;
                double xyz_min = double.PositiveInfinity;
                int count = 0;
                int quartile = 0;
                //construct a range plot for these parameters
                range_plot r = new range_plot(this_prn);
                //get all values of this GPS.
                foreach (pr_state prr in prs)
                {
                    // The first state in the list is excluded for every satellite. IndexOf makes
                    // this check a scan of the list.
                    if (prr.has_prn(prn))
                    {
                        if (prs.IndexOf(prr) != 0)
                        {
                            xyz_x.Add(prr.Time);
                            xyz_y.Add(prr.get_value(prn));
                            xyz_z.Add(1.0);
                            if (prr.Time < xyz_min) xyz_min = prr.Time;
                            if (prr.Time > xyz_max) xyz_max = prr.Time;
                            if (prr.Time < t_min) t_min = prr.Time;
                            if (prr.Time > t_max) t_max = prr.Time;
                        }
                    }
                }
                if (xyz_x.Count > 0)
                {
                    count = xyz_x.Count;
                    quartile = count >> 2;
                    double[] xs = xyz_x.ToArray();
                    double[] ys = xyz_y.ToArray();
                    double[] wts = xyz_z.ToArray();
                    double[] outcome = null;
                    foreach (pr_state prr in prs)
                    {
                        if (prr.has_prn(prn))
                        {
                            if (prs.IndexOf(prr) != 0)
                            {
                                causes_graph_prns = true;
                                double x = prr.Time;
                                double y = prr.get_value(prn);
                                double z = 0.0;
                                double diff = z - y;  //opposite of usual as we are keeping our measurements not smoothing them
                                if (y < p_min) p_min = y;
                                if (y > p_max) p_max = y;
                                if (z < p_min) p_min = z;
                                if (z > p_max) p_max = z;
                                double ms = x / 1000.0; //change the x scale from milliseconds to seconds
                                //place the difference back in the timeepoch object which has the sorted prns in its sats member.
                                prr.change_pseudorange_in_timeepoch(z, prn);   //was "diff" however we don't need double differences here as the calculations are applied at a base and rover individually
                                range_data rd = new range_data(ms, y, z);
                                r.Add(rd);
                                //we could also note these changes in pseudorange for the double_difference_sequential (where we maintain a history of 5 epochs anyway.)
                            }
                        }
                    }
                        
                }
                if (causes_graph_prns)
                {
                    // Bounds were gathered in milliseconds and are stored in seconds, matching the
                    // point times.
                    r.Tmax = t_max / 1000.0;
                    r.Tmin = t_min / 1000.0;
                    r.Pmax = p_max;
                    r.Pmin = p_min;
                    if (isrover)
                        prangeplots_rov.Add(r);
                    else
                        prangeplots_ref.Add(r);
                }
            }
        }
        //Method for hatch filters...
        private double find_carrierrange_at_prn(timeepoch te, int prn)
        {
            // Converts the stored carrier phase for prn into a range by multiplying by that
            // satellite's L1 wavelength; N cycles at wavelength w give N·w. Returns NaN when the
            // satellite is absent or has no phase entry.
            foreach (int sn in te.sats.satno)
            {
                if (sn == prn)
                {
                    int index = te.sats.satno.IndexOf(sn);
                    if (index >= 0 && index < te.carrierphase.phases.Count)
                    {
                        return te.carrierphase.phases[index]*global_cor.L1_wavelength(prn);
                    }
                }
            }
            return double.NaN;
        }
        /// <summary>
        /// Inverse of find_carrierrange_at_prn: divides the range by the wavelength and stores the
        /// result as cycles at the satellite's position.
        /// </summary>
        private bool set_carrierrange_at_prn(timeepoch te, int prn, double csr)
        {
            foreach (int sn in te.sats.satno)
            {
                if (sn == prn)
                {
                    int index = te.sats.satno.IndexOf(sn);
                    if (index >= 0 && index < te.carrierphase.phases.Count)
                    {
                        te.carrierphase.phases[index] = csr/global_cor.L1_wavelength(prn);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Carrier-range counterpart of smooth_pseudoranges: matched calculation epochs become
        /// per-slot vectors with 0.0 for missing satellites, and rover and reference series are
        /// processed separately.
        /// </summary>
        private void smooth_carrierranges()
        {
            List<cr_state> cr_rovs = new List<cr_state>();
            List<cr_state> cr_refs = new List<cr_state>();
            //this is the null reference
            foreach (timeepoch te in rov_epochs)
            {
                int index = te.find_epoch_with_same_time(ref_epochs);
                if (index >= 0)
                {
                    timeepoch re = ref_epochs[index];
                    if (re.calculation_epoch && te.calculation_epoch)
                    {
                        //vacant graph data pairs
                        double sel = te.rec_time.tow;
                        double[] rov_vals = new double[global_cor.satdim];
                        double[] ref_vals = new double[global_cor.satdim];
                        for (int i = 0; i < global_cor.satdim; i++)
                        {
                            int prn = i + 1;
                            double vrov = find_carrierrange_at_prn(te, prn);
                            double vref = find_carrierrange_at_prn(re, prn);
                            if (!double.IsNaN(vrov))
                            {
                                rov_vals[i] = vrov;
                            }
                            else
                            {
                                rov_vals[i] = 0.0;
                            }
                            if (!double.IsNaN(vref))
                            {
                                ref_vals[i] = vref;
                            }
                            else
                            {
                                ref_vals[i] = 0.0;
                            }
                        }
                        cr_state intervals_rov = new cr_state(sel, rov_vals,te);
                        cr_rovs.Add(intervals_rov);
                        cr_state intervals_ref = new cr_state(sel, ref_vals, re);
                        cr_refs.Add(intervals_ref);
                    }
                }
            }
            process_carrierranges(cr_rovs,true);
            process_carrierranges(cr_refs, false);
        }
        /// <summary>
        /// Single-list carrier-range form, processed as rover data.
        /// </summary>
        private void smooth_carrierranges(List<timeepoch> epochs)
        {
            List<cr_state> cr = new List<cr_state>();
            foreach (timeepoch te in epochs)
            {
                if (te.calculation_epoch)
                {
                    double sel = te.rec_time.tow;
                    double[] vals = new double[global_cor.satdim];
                    for (int i = 0; i < global_cor.satdim; i++)
                    {
                        int prn = i + 1;
                        double val = find_carrierrange_at_prn(te, prn);
                        if (!double.IsNaN(val))
                        {
                            vals[i] = val;
                        }
                        else
                        {
                            vals[i] = 0.0;
                        }
                    }
                    cr_state res = new cr_state(sel, vals, te);
                    cr.Add(res);
                }
            }
            process_carrierranges(cr, true);
        }
        /// <summary>
        /// Carrier-range counterpart of process_pseudoranges. It builds a plot per satellite slot
        /// from all states after the first and writes z (0.0) back through
        /// change_carrierrange_in_timeepoch. The bounds likewise accumulate across slots.
        /// </summary>
        private void process_carrierranges(List<cr_state> crs, bool isrover)
        {
            if (isrover)
                crangeplots_rov.Clear();
            else
                crangeplots_ref.Clear();
            //set maximum ranges for normalisation
            double t_min = double.PositiveInfinity;
            double t_max = double.NegativeInfinity;
            double p_min = double.PositiveInfinity;
            double p_max = double.NegativeInfinity;
            bool causes_graph_prns = false;
            for (int prn = 0; prn < global_cor.satdim; prn++)
            {
                causes_graph_prns = false;
                int this_prn = prn + 1;
                List<double> xyz_x = new List<double>();
                List<double> xyz_y = new List<double>();
                List<double> xyz_z = new List<double>();
                double xyz_max = double.NegativeInfinity;
                double xyz_min = double.PositiveInfinity;
                int count = 0;
                int quartile = 0;
                //construct a range plot for these parameters
                range_plot r = new range_plot(this_prn);
                //get all values of this GPS.
                foreach (cr_state crr in crs)
                {
                    if (crr.has_prn(prn))
                    {
                        if (crs.IndexOf(crr) != 0)
                        {
                            xyz_x.Add(crr.Time);
                            xyz_y.Add(crr.get_value(prn));
                            xyz_z.Add(1.0);
                            if (crr.Time < xyz_min) xyz_min = crr.Time;
                            if (crr.Time > xyz_max) xyz_max = crr.Time;
                            if (crr.Time < t_min) t_min = crr.Time;
                            if (crr.Time > t_max) t_max = crr.Time;
                        }
                    }
                }
                if (xyz_x.Count > 0)
                {
                    count = xyz_x.Count;
                    quartile = count >> 2;
                    double[] xs = xyz_x.ToArray();
                    double[] ys = xyz_y.ToArray();
                    double[] wts = xyz_z.ToArray();
                    double[] outcome = null;
                    foreach (cr_state crr in crs)
                    {
                        if (crr.has_prn(prn))
                        {
                            if (crs.IndexOf(crr) != 0)
                            {
                                causes_graph_prns = true;
                                double x = crr.Time;
                                double y = crr.get_value(prn);
                                double z = 0.0;
                                double diff = z - y;  //opposite of usual as we are keeping our measurements not smoothing them
                                if (y < p_min) p_min = y;
                                if (y > p_max) p_max = y;
                                if (z < p_min) p_min = z;
                                if (z > p_max) p_max = z;
                                double ms = x / 1000.0; //change the x scale from milliseconds to seconds
                                //place the difference back in the timeepoch object which has the sorted prns in its sats member.
                                crr.change_carrierrange_in_timeepoch(z, prn);   //was "diff" however we don't need double differences here as the calculations are applied at a base and rover individually
                                range_data rd = new range_data(ms, y, z);
                                r.Add(rd);
                                //we could also note these changes in pseudorange for the double_difference_sequential (where we maintain a history of 5 epochs anyway.)
                            }
                        }
                    }
                }
                if (causes_graph_prns)
                {
                    r.Tmax = t_max / 1000.0;
                    r.Tmin = t_min / 1000.0;
                    r.Pmax = p_max;
                    r.Pmin = p_min;
                    if (isrover)
                        crangeplots_rov.Add(r);
                    else
                        crangeplots_ref.Add(r);
                }
            }
        }
        /// <summary>
        /// Averages corrections over static occupations. A rover position with solution type 100 or
        /// more opens a window lasting gps_wait_seconds[soltype-100] seconds. Corrected positions
        /// of that epoch and of later non-KML epochs inside the window are collected. The first
        /// non-KML epoch at or after the window end closes it and replaces the starting epoch's
        /// cor_pos with the series mean. Example: soltype 102 with a table value of 10 at tod 50000
        /// ms collects epochs up to 59999 and closes at the first epoch at 60000 or later.
        /// </summary>
        private bool consolidate_corrections()
        {
            stats_earthcoord series = null;
            bool capturing = false;
            uint epoch_start = 0;
            timeepoch te_start = null;
            foreach (timeepoch te in rov_epochs)
            {
                if (te.pos != null)
                {
                    te.pos.ec.KMLpoint = te.pos.soltype >= 100;
                    //if we are currently busy with a valid set of points and there is a pause in the stream
                    //then consolidate the points in the stream.
                    if (te.pos.ec.KMLpoint)
                    {
                        // A new KML point arriving while a window is still open closes the old
                        // window at once, using the series median instead of the mean.
                        if (capturing && series!=null)
                        {
                            coord offset = global_cor.coord_offset(series.mean, series.sd);
                            te_start.cor_pos = new gpscorrected_position(te_start.pos.ec, series.median, offset, series.Count);
                            te_start = null;
                            capturing = false;
                        }
                        int index = te.pos.soltype-100;
                        // A solution type whose offset lies outside the table starts no window.
                        if (index >= 0 && index < global.gps_wait_seconds.Length)
                        {
                            int secs = 1000*global.gps_wait_seconds[index];
                            // A wait of zero seconds means the point is not averaged at all.
                            if (secs == 0)
                            {
                                capturing = false;
                            }
                            else
                            {
                                te_start = te;
                                uint te_time = te.ET.tod;
                                // Times are milliseconds of day, so the window end is the start
                                // time plus the wait in milliseconds.
                                epoch_start = te_time + (uint)secs;
                                series = new stats_earthcoord();
                                capturing = true;
                                if (te.cor_pos != null) series.add(te.cor_pos.ec_corrected);
                                capturing = true;
                            }
                        }
                    }
                    else if (capturing)
                    {
                        uint te_time = te.ET.tod;
                        if (te_time < epoch_start)
                        {
                            if (te.cor_pos != null) series.add(te.cor_pos.ec_corrected);
                        }
                        else
                        {
                            capturing = false;
                            if (te_start.cor_pos != null)
                            {
                                coord offset = global_cor.coord_offset(series.mean, series.sd);
                                // The averaged positions take the start epoch's tow so the
                                // consolidated point keeps the time of the occupation start.
                                series.mean.tow = te_start.cor_pos.ec_corrected.tow;
                                series.median.tow = te_start.cor_pos.ec_corrected.tow;
                                // Shift between the start epoch's own correction and the window
                                // mean, reported in the diagnostic line below.
                                coord diff = global_cor.coord_difference(te_start.cor_pos.ec_corrected, series.mean);
                                te_start.cor_pos = new gpscorrected_position(te_start.pos.ec, series.mean, offset, series.Count);
                                // Window length in whole seconds, from the start epoch to the
                                // epoch that closed it.
                                uint seconds = (te_time - te_start.ET.tod)/1000;
                                global.diagnostic("Start time of average observations used: " + te_start.ET.tod.ToString() + " End time of average observations used: " + te_time.ToString()+" interval (s): "+seconds.ToString());
                                global.diagnostic("MivaZo KML point original position: " + te_start.cor_pos.ec_original.CSVoutputDMS+ " corrected position (m) : " + te_start.cor_pos.ec_corrected.CSVoutputDMS + " standard deviations E: "+te_start.cor_pos.sd.x.ToString("F3")+" N: "+te_start.cor_pos.sd.y.ToString("F3") +" change in correction E: " + diff.x.ToString("F3") + " N: " +diff.y.ToString("F3"));

                                te_start = null;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Reports gaps in an epoch list. Epochs with ET are taken in order at whole-second
        /// resolution, and a step of more than one second counts as a missed event of step-1
        /// seconds. Example: epochs at 100 and 104 give one event of 3 seconds. The summary line is
        /// inserted first and the file is named after name. Returns false only for a null list.
        /// </summary>
        private bool missed_epochs(List<timeepoch> epochs,string name)
        {
            int first = -1;
            int last = -1;
            int missed_epochs = 0;
            int start_epoch = -1;
            int end_epoch = -1;
            int missed_event = 0;
            if (epochs == null) return false;
            List<string> times = new List<string>();
            foreach (timeepoch te in epochs)
            {
                if (te.ET != null)
                {
                    if (start_epoch < 0)
                    {
                        start_epoch = (int)te.ET.tod;
                        start_epoch /= 1000;
                        first = start_epoch;
                        continue;

                    }
                    else
                    {
                        end_epoch = (int)te.ET.tod;
                        end_epoch /= 1000;
                        last = end_epoch;
                        int diff = end_epoch - start_epoch;
                        if (diff > 1)
                        {
                            diff--;
                            missed_event++;
                            string ss = "Epochs missed for " + diff.ToString() + " seconds from: " + start_epoch.ToString() + " to: " + end_epoch.ToString();
                            times.Add(ss);
                            missed_epochs += diff;
                        }
                        start_epoch = end_epoch;
                    }
                }
            }
            int total_time = last - first;
            double total_missed = missed_epochs;
            // Done in double arithmetic, so when first and last fall in the same second the result
            // is NaN instead of an exception.
            double percentage = 100.0 * missed_epochs / total_time;
            string result = "Total missed epoch events: " + missed_event.ToString() + " missed seconds: " + total_missed.ToString() + " from a total of: " + total_time.ToString() + " percentage: " + percentage.ToString("F2");
            times.Insert(0, result);
            global_cor.Save_string_list(name, times);
            return true;
        }
        //populate lists for graphics
        private void populate_lists_for_graphics()
        {
            // Takes every rover epoch that has both a receiver position and a correction, stamps
            // the position with the epoch's time of day, and feeds rovstat, corstat and mapstat.
            // It then adds rover, corrected and fixed points to the maps relative to
            // mapstat.median. Because pos is non-null here, each link index is the position of the
            // matching rover point.
            List<EarthCoordinate> rov_ecs = new List<EarthCoordinate>();
            List<EarthCoordinate> cor_ecs = new List<EarthCoordinate>();
            List<EarthCoordinate> all_ecs = new List<EarthCoordinate>();
            corstat = new stats_earthcoord();
            rovstat = new stats_earthcoord();
            foreach (timeepoch te in rov_epochs)
            {
                if (te.pos != null && te.cor_pos != null)
                {
                    te.pos.ec.tow = te.ET.tod;
                    rov_ecs.Add(te.pos.ec);
                    mapstat.add(te.pos.ec);
                    rovstat.add(te.pos.ec);
                    cor_ecs.Add(te.cor_pos.ec_corrected);
                    corstat.add(te.cor_pos.ec_corrected);
                    int ind = te.pos == null ? -1 : rov_ecs.Count - 1;
                    link_cors_to_rovs.Add(ind);
                    mapstat.add(te.cor_pos.ec_corrected);
                }
            }
            foreach (EarthCoordinate ll in rov_ecs)
            {
                polar p = new polar(mapstat.median, ll);
                rover_map.Add(p);
            }
            foreach (EarthCoordinate ll in cor_ecs)
            {
                polar p = new polar(mapstat.median, ll);
                corrected_map.Add(p);
            }
            foreach (EarthCoordinate ll in dlg.fixed_points)
            {
                polar p = new polar(mapstat.median, ll);
                actual_map.Add(p);
            }

        }
        private string calculate_KMLpoint_comparison_with_fixed_point_list(timeepoch te,int index)
        {
            if (te.cor_pos == null) return "";
            //score effectiveness of correction for this point wrt the KML fixed list
            string line = index.ToString() + ",";
            // Scores one corrected point. It finds the fixed point nearest to the corrected
            // position and reports that fixed point's distance to the original position and to the
            // corrected position, as "index,original,corrected" with four decimals. The fixed list
            // is reloaded from dlg.fixedfilename on every call. An empty list leaves both
            // distances at double.MaxValue, and a point with no correction gives an empty string.
            List<EarthCoordinate> ecs = new List<EarthCoordinate>();
            //base this is the fixed KML points
            ecs = global_cor.fixed_points(dlg.fixedfilename);
            EarthCoordinate te_ec_orig = te.cor_pos.ec_original;
            EarthCoordinate te_ec_corr = te.cor_pos.ec_corrected;
            double closest = double.MaxValue;
            double dist_correcteds = double.MaxValue;
            foreach (EarthCoordinate ec in ecs)
            {
                //find the closest point...
                double test_dist = global_cor.distancexy_between(ec, te_ec_corr);
                // The original distance is measured to the fixed point nearest the corrected
                // position, so both figures refer to the same target.
                if (test_dist < closest)
                {
                    closest = test_dist;
                    dist_correcteds = global_cor.distancexy_between(ec, te_ec_orig);
                }
            }
            line += dist_correcteds.ToString("F4") + "," + closest.ToString("F4");
            return line;
        }
        private List<string> calculate_KMLpoint_list_comparison_with_fixed_point_list()
        {
            List<string> res = new List<string>();

            //for deciding on whether outside the known range at first we take all Errors <0.1, II 0.1 <= Err <= 0.2 T>0.2
            res.Add("Index,Topcon error(m),MivaZo error(m)");
            // Numbers KML points from 1 in list order. Points without a correction still take a
            // number and produce an empty line.
            int index = 0;
            foreach (timeepoch te in rov_epochs)
            {
                if (te.pos != null)
                {
                    if (te.pos.ec.KMLpoint)
                    {
                        index++;
                        string s = calculate_KMLpoint_comparison_with_fixed_point_list(te, index);
                        res.Add(s);
                    }
                }
            }
            return res;
        }
        
    }
}
