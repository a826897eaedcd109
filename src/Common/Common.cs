using System;
using System.Collections.Generic;

namespace DairyDevelopmentApp.Common
{
    public class Common
    {
        /// <summary>
        /// Picker items for an enum: "-Select-" at index 0, then the member names in value order,
        /// so index n is the member whose value is n.
        /// </summary>
        public List<PickerDTO> PickerDataBind(Type enumType)
        {
            List<PickerDTO> pickerDTO = new List<PickerDTO> { new PickerDTO { Text = "-Select-" } };
            foreach (int value in Enum.GetValues(enumType))
            {
                pickerDTO.Add(new PickerDTO { Text = Enum.GetName(enumType, value) });
            }
            return pickerDTO;
        }
    }
}
