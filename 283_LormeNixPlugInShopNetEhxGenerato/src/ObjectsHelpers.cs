/*
 * Provides XML serialization helpers over UTF-8 and geometry helpers for four-corner pads. Strings
 * and bytes convert through UTF8Encoding. The two serialize methods swallow any exception, giving
 * an empty string or no file, while deserialization lets exceptions escape. The point methods
 * either compute an axis-aligned bounding box or sort four corners by angle around their centroid
 * and emit them in a set order. For an axis-aligned rectangle, all three point methods give
 * lower-left, upper-left, upper-right, lower-right.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Daldaren.Shared;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public static class ObjectsHelpers
  {
    /// <summary>
    /// Converts an array of bytes in UTF-8 into a string
    /// </summary>
    /// <param name="characters">Array of bytes to convert</param>
    /// <returns>Resulting string</returns>
    public static string Utf8ByteArrayToString(byte[] characters)
    {
      var encoding = new UTF8Encoding();
      string constructedString = encoding.GetString(characters);
      return (constructedString);
    }

    /// <summary>                          
    /// Converts a string into an array of bytes, using UTF8 encoding            
    /// </summary>                                                                        
    /// <param name="pXmlString">
    /// XML string to be converted                        
    /// </param>                                                                          
    /// <returns>
    /// Converted byte array        
    /// </returns>                                                                        
    public static byte[] StringToUtf8ByteArray(string pXmlString)
    {
      UTF8Encoding encoding = new UTF8Encoding();
      byte[] byteArray = encoding.GetBytes(pXmlString);
      return (byteArray);
    }                            

    /// <summary>
    /// Serializes obj through XmlSerializer into an in-memory UTF-8 stream, then decodes the
    /// stream's bytes back into a string; any exception returns string.Empty instead of
    /// propagating.
    /// </summary>
    public static string SerializeObjectToString<T>(T obj)
    {
      try
      {
        string xmlString = null;
        MemoryStream memoryStream = new MemoryStream();
        var xmlSerializer = new XmlSerializer(typeof(T));
        var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xmlSerializer.Serialize(xmlTextWriter, obj);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        var outputArray = memoryStream.ToArray();
        xmlString = Utf8ByteArrayToString(outputArray);
        return xmlString;
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Re-encodes xml as UTF-8 bytes and deserializes T from that stream; a null xml or malformed
    /// XML throws, since nothing here catches.
    /// </summary>
    public static T DeserializeObjectFromString<T>(string xml)
    {
      var xmlSerializer = new XmlSerializer(typeof(T));
      MemoryStream memoryStream = new MemoryStream(StringToUtf8ByteArray(xml));
      XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
      return (T)xmlSerializer.Deserialize(memoryStream);
    }

    /// <summary>
    /// Writes Obj as XML to fileName, replacing any existing file; every exception is swallowed, so
    /// a failed write returns normally.
    /// </summary>
    public static void SerializeObjectToFile<T>(T Obj, string fileName)
    {
      try
      {
        var XmlSerializer = new XmlSerializer(typeof(T));
        TextWriter FileStream = new StreamWriter(fileName);
        XmlSerializer.Serialize(FileStream, Obj);
        FileStream.Close();
      }
      catch
      {
      }
    }

    // Bounding Box
    public static List<PointObj> ElevPointBoundingBox(List<PointObj> padbox)
    {
      // Returns the four box corners in the order (minx,miny), (minx,maxy), (maxx,maxy),
      // (maxx,miny).
      List<PointObj> returnPoints = new List<PointObj>();

      // Seeds start at the opposite extremes so the first point replaces them; for an empty padbox
      // they stay there and the corners use float.MaxValue and float.MinValue.
      float minx = float.MaxValue;
      float maxx = float.MinValue;
      float miny = float.MaxValue;
      float maxy = float.MinValue;
      foreach (PointObj point in padbox)
      {
        minx = System.Math.Min(minx, point.X);
        maxx = System.Math.Max(maxx, point.X);
        miny = System.Math.Min(miny, point.Y);
        maxy = System.Math.Max(maxy, point.Y);
      }

      returnPoints.Add(new PointObj(minx, miny));
      returnPoints.Add(new PointObj(minx, maxy));
      returnPoints.Add(new PointObj(maxx, maxy));
      returnPoints.Add(new PointObj(maxx, miny));

      return returnPoints;
    }

    public static List<PointObj> ElevPointIntegrity(List<PointObj> padbox)
    {
      // Only exactly four points are handled; any other count gives an empty list.
      List<PointObj> returnPoints = new List<PointObj>();
      if (padbox.Count != 4)
      {
        return returnPoints;
      }
      // The centroid is the origin for the angles, so corners are ordered around the pad's middle.
      float avex = 0, avey = 0;
      foreach (PointObj a in padbox)
      {
        avex += a.X;
        avey += a.Y;
      }
      avex /= padbox.Count;
      avey /= padbox.Count;
      int firstOrderCount = 0;
      float[] angles = new float[4];
      for (int i = 0; i < padbox.Count; i++)
      {
        PointObj point = padbox[i];
        float x = point.X - avex;
        float y = point.Y - avey;
        // Math.Atan returns values in (-π/2, π/2), so adding about π in the left half-plane and
        // about 2π below-right maps each corner to an approximate 0..2π sweep.
        float addition = 0;
        if (y >= 0 && x >= 0)
        {
          addition = 0;
        }
        else if (y >= 0 && x < 0)
        {
          addition = 3.14f;
        }
        else if (y < 0 && x < 0)
        {
          addition = 3.14f;
        }
        else if (y < 0 && x >= 0)
        {
          addition = 6.28f;
        }
        // When x counts as zero within the tolerance, the division is skipped and 1.57 is used
        // whatever the sign of y.
        if (x.IsZero(Units.ToleranceAngleInRadians))
        {
          angles[i] = 1.57f;
        }
        else
        {
          angles[i] = (float)System.Math.Atan(y / x) + addition;
        }
        // Counts corners in the first quadrant; this count picks the output rotation below.
        if (angles[i] <= 1.57 && angles[i] >= 0.0)
        {
          firstOrderCount++;
        }
      }
      // An exchange sort puts the corners in ascending angle, reordering the caller's padbox in
      // place along with angles.
      for (int i = 0; i < 3; i++)
      {
        for (int j = i + 1; j < 4; j++)
        {
          if (angles[i] > angles[j])
          {
            PointObj point = padbox[i];
            padbox[i] = padbox[j];
            padbox[j] = point;
            float angle = angles[i];
            angles[i] = angles[j];
            angles[j] = angle;
          }
        }
      }
      // Example: corners (0,0),(0,2),(2,2),(2,0) have centroid (1,1) and angles 3.925, 2.355,
      // 0.785, 5.495. After sorting, they become (2,2),(0,2),(0,0),(2,0), and the count is 1. Case
      // 1 then yields (0,0),(0,2),(2,2),(2,0). Counts of 3 or 4 match no case and return the empty
      // list.
      switch (firstOrderCount)
      {
        case 0:
          returnPoints.Add(padbox[1]);
          returnPoints.Add(padbox[0]);
          returnPoints.Add(padbox[3]);
          returnPoints.Add(padbox[2]);
          break;
        case 1:
          returnPoints.Add(padbox[2]);
          returnPoints.Add(padbox[1]);
          returnPoints.Add(padbox[0]);
          returnPoints.Add(padbox[3]);
          break;
        case 2:
          returnPoints.Add(padbox[3]);
          returnPoints.Add(padbox[2]);
          returnPoints.Add(padbox[1]);
          returnPoints.Add(padbox[0]);
          break;
      }

      return returnPoints;
    }

    /// <summary>
    /// Uses the same centroid-angle sort as ElevPointIntegrity, also reordering padbox in place,
    /// but always emits the fixed order 2, 1, 0, 3.
    /// </summary>
    public static List<PointObj> PlanPointIntegrity(List<PointObj> padbox)
    {
      List<PointObj> returnPoints = new List<PointObj>();
      if (padbox.Count != 4)
      {
        return returnPoints;
      }
      float avex = 0, avey = 0;
      foreach (PointObj a in padbox)
      {
        avex += a.X;
        avey += a.Y;
      }
      avex /= padbox.Count;
      avey /= padbox.Count;
      float[] angles = new float[4];
      for (int i = 0; i < padbox.Count; i++)
      {
        PointObj point = padbox[i];
        float x = point.X - avex;
        float y = point.Y - avey;
        float addition = 0;
        if (y >= 0 && x >= 0)
        {
          addition = 0;
        }
        else if (y >= 0 && x < 0)
        {
          addition = 3.14f;
        }
        else if (y < 0 && x < 0)
        {
          addition = 3.14f;
        }
        else if (y < 0 && x >= 0)
        {
          addition = 6.28f;
        }
        if (x.IsZero(Units.ToleranceAngleInRadians))
        {
          angles[i] = 1.57f;
        }
        else
        {
          angles[i] = (float)System.Math.Atan(y / x) + addition;
        }
      }
      for (int i = 0; i < 3; i++)
      {
        for (int j = i + 1; j < 4; j++)
        {
          if (angles[i] > angles[j])
          {
            PointObj point = padbox[i];
            padbox[i] = padbox[j];
            padbox[j] = point;
            float angle = angles[i];
            angles[i] = angles[j];
            angles[j] = angle;
          }
        }
      }
      // For the square (0,0),(0,2),(2,2),(2,0), this gives (0,0),(0,2),(2,2),(2,0).
      returnPoints.Add(padbox[2]);
      returnPoints.Add(padbox[1]);
      returnPoints.Add(padbox[0]);
      returnPoints.Add(padbox[3]);
      return returnPoints;
    }
  }
}
