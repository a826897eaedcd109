/*
 * Plain holder for a menu entry: title, icon text and a System.Type.
 */
using System;

namespace DairyDevelopmentApp.ManuItems
{
    public class MasterPageItems
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
