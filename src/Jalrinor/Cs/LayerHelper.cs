/*
 * Builds a mask with every bit set except each given layer's bit; passing no layers gives -1.
 */
namespace Jalrinor.Cs
{
    public static class LayerHelper
    {
        public static int ExceptLayer(params int[] layers)
        {
            int mask = -1;
            foreach (int layer in layers)
            {
                mask &= ~(1 << layer);
            }
            return mask;
        }
    }
}
