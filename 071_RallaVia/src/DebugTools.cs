/*
 * Diagnostic helpers. One writes XML text to a time-stamped file under c:\temp in debug builds.
 * Another shows a hole's shape, position and size in a message box. Two serializability checks
 * test an object's interfaces and its type's Serializable flag.
 */
using Lormenix.Design;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;

namespace RallaVia
{
    internal static class DebugTools
    {
        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from builds where DEBUG is
        /// not defined, including the evaluation of their arguments.
        /// </summary>
        [Conditional("DEBUG")]
        internal static void OutputXmlFile(string fileContent)
        {
            string directory = @"c:\temp\";
            DateTime currentDate = DateTime.Now;

            if (Directory.Exists(directory) == false)
            {
                // If creating the directory fails, the failure is ignored here. The StreamWriter
                // below then throws when the folder is absent.
                try
                {
                    Directory.CreateDirectory(directory);
                }
                catch (Exception)
                {
                    //Just ignore - we weren't able to create the directory.
                    //This will happen if we are in end user mode and doing a debug build
                }
            }

            // The name joins local month, day, year, hour, minute, second and millisecond with
            // underscores and no zero padding. Two calls in the same millisecond write the same
            // path, and the later call overwrites the earlier file.
            using (StreamWriter bxml = new StreamWriter(directory +
                currentDate.Month.ToString() + "_" +
                currentDate.Day.ToString() + "_" +
                currentDate.Year.ToString() + "_" +
                currentDate.Hour.ToString() + "_" +
                currentDate.Minute.ToString() + "_" +
                currentDate.Second.ToString() + "_" +
                currentDate.Millisecond.ToString() +
                ".xml"))
            {
                bxml.Write(fileContent);
            }
        }

        internal static void DisplayReport(HorizontalSpanningSolution solution)
        {
        }

        internal static void DisplayHole(IHole hole)
        {
            string name = "Hole Data:" + Environment.NewLine;
            name += "Shape: " + hole.Shape.ToString() + Environment.NewLine;
            // Position is reported in feet and size in inches.
            name += "X = " + hole.X(LormeNix.Foundation.Units.LengthMeasurementUnit.Foot).ToString() + " feet" + Environment.NewLine;
            name += "Y = " + hole.Y(LormeNix.Foundation.Units.LengthMeasurementUnit.Foot).ToString() + " feet" + Environment.NewLine;
            name += "Height = " + hole.Height(LormeNix.Foundation.Units.LengthMeasurementUnit.Inch).ToString() + " Inches" + Environment.NewLine;
            name += "Width = " + hole.Width(LormeNix.Foundation.Units.LengthMeasurementUnit.Inch).ToString() + " Inches" + Environment.NewLine;

            // MessageBox.Show blocks the calling thread until the user closes the box.
            MessageBox.Show(name);
        }

        private static bool IsXmlSerializableObject(object obj)
        {
            // True for a non-null object that implements IXmlSerializable or whose type is marked
            // Serializable.
            return ((obj!=null) && (obj is IXmlSerializable || obj.GetType().IsSerializable));
        }
        private static bool IsBinarySerializableObject(object obj)
        {
            // True for a non-null object that implements ISerializable or whose type is marked
            // Serializable.
            return ((obj != null) && (obj is ISerializable || obj.GetType().IsSerializable));
        }
    }
}
