/*
 * Caches one engineering-materials id string per material Id, chosen from the array that
 * MaterialApi.Definitions returns for that material. One static lock guards the shared static
 * dictionary, so concurrent callers run one at a time. Once a value is stored, including the "-1"
 * fallback, it is returned without calling the API again.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using System.Windows.Forms;

namespace LormeNix.Utilities.Defaults
{
    public class MaterialUtils
    {
        static Dictionary<Guid, string> EngineeringMaterialIdMap = new Dictionary<Guid, string>();
        static object thisLock = new object();
      
        public MaterialUtils()
        {
        }

        /// <summary>
        /// Returns the EMI of the material, cached by material id.
        /// </summary>

        public static string GetEngineeringMaterialsId(IMaterial material)
        {
            lock (thisLock)
            {
                if (EngineeringMaterialIdMap.ContainsKey(material.Id))
                {
                    return EngineeringMaterialIdMap[material.Id];
                }
                
                string[] emiArray = MaterialApi.Definitions.GetEngineeringMaterialsId(material);
                int len = (emiArray != null) ? emiArray.Length : 0;
                // A null or empty array yields "-1", and the loop below then runs zero times.
                string emi = (len > 0) ? emiArray[0] : "-1";

                for (int i = 0; i < len; i++)
                {
                    string[] parts = emiArray[i].Split('-');
                    // Guid.Empty.ToString() has 36 characters. The loop picks the first entry that
                    // is not 36 characters long with five dash-separated parts. For ["1111-…",
                    // "A12"], where the first entry is Guid-shaped, "A12" is chosen; if every
                    // entry is Guid-shaped, emiArray[0] is kept.
                    if (Guid.Empty.ToString().Length != emiArray[i].Length || parts.Length != 5)
                    {
                        emi = emiArray[i];
                        break;
                    }
                }
                EngineeringMaterialIdMap.Add(material.Id, emi);
                return emi;
            }
        }
    }
}
