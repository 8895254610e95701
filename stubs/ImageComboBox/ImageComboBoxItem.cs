// Stand-in for the item class of a published ImageComboBox control (a third-party control, not
// served), whose designer converter 012 ships (ImageComboItemConverter): the converter needs only
// the item's parameterless constructor, which it hands to the designer.
using System.ComponentModel;

namespace ImageComboBox
{
    [TypeConverter(typeof(ImageComboItemConverter))]
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem()
        {
        }
    }
}
