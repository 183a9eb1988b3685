using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;


namespace Daldaren.Shared.DisplayProperties
    
{
    /// <summary>
    /// Reads load-case variable overrides from a text file; any read or parse failure leaves
    /// Variables holding whatever was read before the failure.
    /// </summary>
    internal class TMod
    {
        private List<ModVariable> modVariables;


        private TMod()
        {
            
        }

        public TMod(string file)
        {
            modVariables = new List<ModVariable>();
            // A null or empty path yields an empty list rather than an error.
            if (file != null && file != "" && file != string.Empty)
            {

                char[] equalSplit = new char[]{'='};


                // the mod file must contain :
                // a comma seperated string with no spaces
                // the start of the definitions is ALWAYS the line after the header '*LOADCASE VARIABLE VALUE'


                //page header has one line starting with '*LOADCASE VARIABLE VALUE'
                //varible has 7 entries:    0.VAR     1.Model    2.Crit Combo    3.Load Case   4.Variable   5.Value 1    6.Value 2


                try
                {
                    using (StreamReader sr = File.OpenText(file))
                    {
                        // read to the start of the definitions
                        string s = null;
                        // Skips up to and including the first line containing '*', taken as the
                        // header.
                        do
                        {
                            s = sr.ReadLine();
                        }
                        while (!s.Contains("*"));

                        // Reading stops at the next line containing '*'; reaching the end of the
                        // file first gives a null line and the exception is swallowed below.
                        while(!(s = sr.ReadLine()).Contains("*"))
                        {
                            string[] loadCase = s.Split(equalSplit);
                            if (loadCase[0].Contains("VAR"))
                            {

                                string[] tokens = loadCase[1].Split(',');
                                // Uses fields 0, 3, 4 and 5 after the '='; only field 0 has spaces
                                // removed, and a line with fewer than six fields ends all reading.
                                ModVariable modVariable = new ModVariable(tokens[0].Replace(" ", ""),tokens[3],tokens[4],tokens[5]);
                                modVariables.Add(modVariable);
                            }
                          
                        }
                    }
                }
                catch
                {
                }
            }
        }


        public List<ModVariable> Variables
        { get {
            return modVariables;
        } }



    }

}
