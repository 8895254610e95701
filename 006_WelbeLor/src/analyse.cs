/*
 * Counts the receiver-time epochs that a rover message group shares with a reference message
 * group. Both groups are walked in stored order, with a single cursor into the reference group
 * that only moves forward. Messages of any other type in either group are skipped.
 */
using GISRecorder2;

namespace WelbeLor
{
    public class analyse 
    {
        private gpsgroup ref_group = null;
        private gpsgroup rov_group = null;
        public analyse(gpsgroup ref_group, gpsgroup rov_group)
        {
            this.ref_group = ref_group;
            this.rov_group = rov_group;
        }



        public bool inclusive
        {
            get
            {
                return true;
            }
        }
        
        
         
        public int total_common_epochs
        {
            get
            {
                int v = 0;

                // Because iref never moves backward, each reference epoch can match at most once,
                // and matches must appear in the same order in both groups. For example, rover
                // times A,B against reference times B,A: A matches at index 1, then the search for
                // B starts at index 2 and finds nothing, so the count is 1.
                int iref = 0;
                // search forward a mimimum amount between reference point and rover point
                foreach (gpsmessage gt in rov_group)
                {
                    if (gt.gtype == gpstype.receiver_time)
                    {
                        for(int i = iref;i < ref_group.Count;i++)
                        {
                            if (ref_group[i].gtype == gpstype.receiver_time)
                            {
                                


                                // After a match, the search resumes just past it. After a miss, it
                                // resumes where this search started.
                                if (gt.same_receiver_time(ref_group[i]))
                                {
                                    v++;
                                    iref = i+1;
                                    break;
                                }
                                else
                                    continue;
                            }
                        }
                    }

                }

                return v; 
            }
        }
    }
}
