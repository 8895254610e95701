/*
 * Holds one shared ButtonBitmapStore, which is null until assigned.
 */
namespace PC_calvetraPLOTSTreeIndex
{
    public static class STORES
    {
        public static ButtonBitmapStore BITMAP = null;
    }
}
