/*
 * Lets the Windows Forms designer serialize an ImageComboBoxItem as code by turning it into an
 * InstanceDescriptor that calls the item's parameterless constructor. Other target types are
 * handled by ExpandableObjectConverter, which also keeps the item expandable in the property grid.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace ImageComboBox
{
    public sealed class ImageComboItemConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
          object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                Type type = value.GetType();
                ConstructorInfo constructorInfo = type.GetConstructor(Type.EmptyTypes);
                ImageComboBoxItem i = (ImageComboBoxItem)value;
                // Passing isComplete as false tells the serializer that the constructor alone
                // doesn't rebuild the item, so it also writes out the item's properties.
                return new InstanceDescriptor(constructorInfo, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
