using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using PC_calvetraPLOTSTreeIndex;

namespace PC_ExtDemoPointPartDataIndex
{
    public partial class FormMain : Form
    {
        //these 2 need to be here, and public
        public Int32 mymessmaster;
        /// <summary>
        /// The host matches wParam against this ID to tell helper instances apart, so it must stay
        /// the value passed as args[0].
        /// </summary>
        public Int32 mymessslave;

        /// <summary>
        /// 998 is used when no argument is given or the argument does not parse as an int.
        /// </summary>
        int myID = 998;
        public Timer oneshot;

        string AppDir = "";
        private DataTable dtForm = null;

        List<string> ExtInfoList = new List<string>();
        ExtInfo extinfo = null;

        public FormMain(string[] args)
        {
            // ExtInfo.txt, DataIn.dat and dataout.dat are all resolved against the exe's own
            // folder, not the working directory.
            AppDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            if (args.Length > 0)
            {
                try
                {
                    myID = int.Parse(args[0]);
                }
                catch
                {
                    myID = 998;
                }
            }
            InitializeComponent();

            string title = "PC_ExtDemoPointPartDataIndex";
            this.Text = title;

            //get the master and slave messages
            mymessmaster = PlatformAPIs.RegWindowMessage("GIS360master");
            // Both names must match the host's strings exactly, since RegisterWindowMessage gives
            // the same ID only for the same string.
            mymessslave = PlatformAPIs.RegWindowMessage("GIS360slave");

            //tell GIS360 this exe is running
            try { PlatformAPIs.SendWindowsMessage("GIS360", mymessslave, myID, (int)SlaveToMasterCodes.Hello); } catch (Exception) { }

            // Picks the image set by the rendered button height, so the hi images are used once
            // scaling pushes it past 70 pixels.
            if (this.pictureBoxCancel.Height > 70)
            {
                this.pictureBoxOK.Image = this.imageList_hi.Images[0];
                this.pictureBoxCancel.Image = this.imageList_hi.Images[1];
            }
            else
            {
                this.pictureBoxOK.Image = this.imageList_lo.Images[0];
                this.pictureBoxCancel.Image = this.imageList_lo.Images[1];
            }

            // Loading is put off until the form has shown, so the wait label is painted before the
            // blocking file reads start.
            oneshot = new Timer();
            oneshot.Enabled = false;
            oneshot.Interval = 500;
            oneshot.Tick += new System.EventHandler(this.oneshot_Tick);
            oneshot.Enabled = true;
        } //end of initialize form

        private void oneshot_Tick(object sender, EventArgs e)
        {
            // Disabled first so the load runs once; otherwise it would repeat every 500 ms.
            oneshot.Enabled = false;
                        
            TopMost = true;

            //display formnow
            this.Refresh(); //updates screen

            PrepareDataInitially();
            return;
        }

        public void ShowWait(bool show, bool loading)
        {
            if(show)
            {
                //show please wait label
                //bring to front
                if (loading)
                {
                    this.label_wait.Text = "Loading data, please wait...";
                }
                else
                {
                    this.label_wait.Text = "Saving data, please wait...";
                }
                this.label_wait.Show();
                this.label_wait.BringToFront();
                return;
            }

            //send to back
            //hide
            this.label_wait.SendToBack();
            this.label_wait.Hide();
        }

        /// <summary>
        /// Rows of dtForm are expected to have at least four columns: name, value, edit type, data
        /// type.
        /// </summary>
        public void UpdateListview()
        {
            this.listView1.Items.Clear();

            string[] sa;
            foreach (DataRow dr in dtForm.Rows)
            {
                if (dr == null)
                    continue;

                sa = new string[4];

                sa[0] = dr[0].ToString();
                sa[1] = dr[1].ToString();
                sa[2] = dr[2].ToString();
                sa[3] = dr[3].ToString();

                ListViewItem lvi = new ListViewItem(sa);

                this.listView1.Items.Add(lvi);
            }
		} //end of updatelistview

        /// <summary>
        /// The first load also hides the initial-load notice; a recall load leaves it alone.
        /// </summary>
        public void PrepareDataInitially()
        {
            ShowWait(true,true);
            //add GIS360 data
            LoadDataFromGIS360();
            //bring stuff in from external dB
            LoadExternalDatabase();

            this.label_Initial.SendToBack();
            this.label_Initial.Hide();

            ShowWait(false,true);
        }

        public void PrepareDataOnRecall()
        {
            ShowWait(true, true);
            //add GIS360 data
            LoadDataFromGIS360();
            //bring stuff in from external dB
            LoadExternalDatabase();

            ShowWait(false,true);
		}

        /// <summary>
        /// Returns an empty list when the file is missing, and keeps the lines read so far if
        /// reading fails partway; each line is trimmed.
        /// </summary>
        public List<string> ReadTextListFromFile_NoCRadded(string fname)
        {
            List<string> oslist = new List<string>();
            oslist.Clear();

            string fullfilename = fname;
            if (!File.Exists(fullfilename))
            {
                return oslist;
            }

            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fullfilename))
                {
                    string line = "";
                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.Trim();
                        oslist.Add(line);
                        
                    } //while not EOF

                    sr.Close();

                } //using the stream reader
            }
            catch (Exception)
            {
            }

            return oslist;
        } //end of read listbox data from file

        
        /// <summary>
        /// Rebuilds extinfo every time, so with no ExtInfo.txt it falls back to the default values.
        /// </summary>
        public void LoadDataFromGIS360()
        {
            ExtInfoList.Clear();

            //fill in table with 4 string columns
            if (File.Exists(AppDir + "\\ExtInfo.txt"))
            {
                ExtInfoList = ReadTextListFromFile_NoCRadded(AppDir + "\\ExtInfo.txt");
            }

            //fill class with info from arg
            extinfo = new ExtInfo(ExtInfoList);

            //and here's how we can read from GIS360
            if (File.Exists(AppDir + "\\DataIn.dat"))
            {
                //do not check for filename = GIS360 file name...no way to get it from here
                //so just read it and see

                dtForm = new DataTable();

                //read data back in from xml
                DataSet ds = new DataSet();
                // The first table in the XML is taken as the field list; a file with no tables
                // throws here.
                ds.ReadXml(AppDir + "\\DataIn.dat");
                dtForm = ds.Tables[0];

                //and put it in the listview
                if (ds.Tables[0] != null)
                {
                    UpdateListview();
                }
            }
        } //end of LoadDataFromGIS360

        private void LoadExternalDatabase()
        {
        }

        private bool SaveExternalDatabase()
        {
            return true;
        } //end of SaveExternalDatabase

        public void SaveDataNow()
        {
            //if external database needs to save, do it now
            if (SaveExternalDatabase())
            {
                //send message to GIS360       
                try { PlatformAPIs.SendWindowsMessage("GIS360", mymessslave, myID, (int)SlaveToMasterCodes.DataSaved); }
                catch (Exception) { }
            }
        } //end of saving data

        private int GetSomeInt(string ss, int defaultint)
        {
            try
            {
                int myval = int.Parse(ss);
                return myval;
            }
            catch
            {
                return defaultint;
            }
        } //end of get some int

        private void Infobutton_Click(object sender, EventArgs e)
        {
            TopMost = false;
            FormExtInfo fei = new FormExtInfo(extinfo);
            fei.ShowDialog();
            TopMost = true;
        }

        private void listView1_Click(object sender, EventArgs e)
        {
            if(this.listView1.SelectedIndices.Count>0)
            {
                ListViewItem lvi = this.listView1.Items[this.listView1.SelectedIndices[0]];
                // Matching ignores case, so "PointID" and "pointid" both open the editor.
                string sdat = lvi.SubItems[0].Text.ToLower();
                //find this name in the formdtable
                switch (sdat)
                {
                    case "pointid":
                    case "dataindex":
                        string editstring = "";
                        int editint = -1;
                        // No break, so if a name appears twice the last matching row is the one
                        // edited.
                        for (int i = 0; i < dtForm.Rows.Count; i++)
                        {
                            DataRow wrkdr = dtForm.Rows[i];
                            if (wrkdr == null)
                                continue;
                            if(wrkdr[0].ToString().ToLower()== sdat)
                            {
                                editstring = wrkdr[1].ToString();
                                editint = i;
                                
                            }
                        }
                        if (editint >= 0)
                        {
                            // TopMost is dropped while the dialog is open so it is not hidden
                            // behind this form.
                            TopMost = false;
                            FormEnterNumber fen = new FormEnterNumber(editstring);
                            if (fen.ShowDialog() == DialogResult.OK)
                            {
                                //put string int dtform dt, refresh listview
                                DataRow wrkdr = dtForm.Rows[editint];
                                wrkdr[1] = fen.outstring;
                                // Accepting right away keeps the edit as the row's current value
                                // for WriteXml.
                                dtForm.AcceptChanges();
                                UpdateListview();
                            }
                            TopMost = true;
                        }
                        break;
                    default:
                        //not valid in this example, GIS360 may have updated values to read
                        MessageBox.Show("Not editable in this example");
                        break;
                }
            }
		} //end of click on listview

        private void pictureBoxOK_Click(object sender, EventArgs e)
        {
            //save data when out button pressed
            if (SaveExternalDatabase())
            {
                //and also save data here to dt file
                string fout = AppDir + "\\dataout.dat";
                //remove the old if there
                try
                {
                    // The old file is deleted first so the host never reads an earlier save.
                    if (File.Exists(fout))
                    {
                        File.Delete(fout);
                    }
                    //save and remove rejected changes
                    dtForm.AcceptChanges();
                    //write the xml file
                    dtForm.WriteXml(fout);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Data not saved: " + ex.Message);
                    return;
                }

                //send message that data is in file now
                try { PlatformAPIs.SendWindowsMessage("GIS360", mymessslave, myID, (int)SlaveToMasterCodes.OK); }
                catch (Exception ex) { MessageBox.Show("OK event: " + ex.Message); }
                // Closes even when sending the message failed, after that error has been shown.
                this.Close();
                return;
            }
            MessageBox.Show("Data not saved");
        } //end of OK button

        private void pictureBoxCancel_Click(object sender, EventArgs e)
        {
            //quit without saving, but tell GIS360
            try { PlatformAPIs.SendWindowsMessage("GIS360", mymessslave, myID, (int)SlaveToMasterCodes.Cancel); }
            catch (Exception ex) { MessageBox.Show("[[2] " + ex.Message); }            
            this.Close();
        }

        /// <summary>
        /// Host commands arrive as the registered master message, with wParam = target ID and
        /// lParam = command code.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            //are these valid
            if (mymessmaster > 0 && mymessslave > 0 && m.Msg == mymessmaster)
            {
                IntPtr wParam = m.WParam;
                if (wParam.ToInt32() == myID)
                {
                    IntPtr lParam = m.LParam;

                    switch (lParam.ToInt32())
                    {
                        // Display shows the form again and reloads DataIn.dat for the point that is
                        // now selected.
                        case (int)MasterToSlaveCodes.Display:   //show
                            Show();
                            this.BringToFront();

                            //data for point already set in here
                            PrepareDataOnRecall();
                            break;
                        case (int)MasterToSlaveCodes.Terminate://close
                            this.Close();
                            break;
                        case (int)MasterToSlaveCodes.SaveDataNow:   //should be save data
                            SaveDataNow();
                            break;
                    }
                }
            }

            // Always passed on so normal window messages are still handled.
            base.WndProc(ref m);
        } //end of wndproc override for custom messages
    }
}
