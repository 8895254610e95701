namespace PC_calvetraPLOTSTreeIndex
{
    /// <summary>
    /// Signature for handlers deciding cell enablement through DataGridEnableEventArgs.
    /// </summary>
    public delegate void CheckCellEventHandler(object sender, DataGridEnableEventArgs e);
}
