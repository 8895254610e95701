/*
 * Outcome codes for a DBF fill: ok, error, or end of file.
 */
namespace Shapes
{
    public enum DBFfillcode
    {
        unknown,
        fillok, fillerror, filleof
    }
}
