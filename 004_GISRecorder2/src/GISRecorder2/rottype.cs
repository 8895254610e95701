namespace GISRecorder2
{
    /// <summary>
    /// How a datum's rotations are read (the datum table's "Rotation type" column): 1, the
    /// coordinate-frame rotation; 2, the position-vector rotation, whose angles turn the other
    /// way, so a transformation runs with its direction reversed.
    /// </summary>
    public enum rottype
    {
        CoordinateFrame = 1,
        PositionVector = 2
    }
}
