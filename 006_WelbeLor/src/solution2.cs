using System.Collections.Generic;

namespace WelbeLor
{
    /// <summary>
    /// The solution variants that calculate_correction offers for mod_selector 2 and 3. The first
    /// commit holds no code of their own, so each solves as the base solution does.
    /// </summary>
    public class solution2 : solution
    {
        public solution2(mivazo_corrections dlg, ref gpshome_position hp,
            SVN svn, SVN_glo svnglo, gpsionospheric io,
            List<timeepoch> ref_epochs, List<timeepoch> rov_epochs, int index_ref, int index_rov,
            int count, hatch_list hatchlist, ave_list avelist)
            : base(dlg, ref hp, svn, svnglo, io, ref_epochs, rov_epochs, index_ref, index_rov, count, hatchlist, avelist)
        {
        }
    }

    public class solution3 : solution
    {
        public solution3(mivazo_corrections dlg, ref gpshome_position hp,
            SVN svn, SVN_glo svnglo, gpsionospheric io,
            List<timeepoch> ref_epochs, List<timeepoch> rov_epochs, int index_ref, int index_rov,
            int count, hatch_list hatchlist, ave_list avelist)
            : base(dlg, ref hp, svn, svnglo, io, ref_epochs, rov_epochs, index_ref, index_rov, count, hatchlist, avelist)
        {
        }
    }
}
