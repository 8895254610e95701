namespace PC_calvetraPLOTSTreeIndex
{
    /// <summary>
    /// Signature for handlers deciding cell enablement through DataGridEnableEventArgs.
    /// </summary>
    public delegate void CheckCellEventHandler(object sender, DataGridEnableEventArgs e);

    /// <summary>
    /// What a CheckCellEventHandler is asked about a grid cell (the grid that raised it is not
    /// shipped, so nothing reads or writes it yet).
    /// </summary>
    public class DataGridEnableEventArgs : System.EventArgs
    {
    }
}
