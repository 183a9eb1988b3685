/*
 * Round-trips an OutsideClass instance through Settings. The same object is written under the
 * section "SettingsTestHarness" for all four setting types, and each file is read back into a
 * fresh instance. Every field, including the nested ic fields, is logged as a pass or fail
 * comparison. The test then doubles the values, rewrites only the Global file and reads it again,
 * which runs the branch of Write that replaces a section in a file that by then exists.
 */
using System;
using Daldaren.ComponentTestHarness;
#region Using Directives
#endregion
namespace Daldaren.SettingsManagement
{

	[Serializable]
	public class SettingsTestHarness: ITestHarness 
	{
		#region ITestHarness Members

        public SettingsTestHarness()
        {
        }

		public void RunComponentTest(TestLog log)
		{
			log.StartComponentTest("SettingsManager") ;

			OutsideClass outObj = new OutsideClass();  

			//Test written values
			float outfValue = 500;
			int outiValue = 250;
			float infValue = 50;
			int iniValue = 25;

			outObj.fOutValue = outfValue;
			outObj.iOutValue = outiValue;
			outObj.ic.fInValue = infValue;
			outObj.ic.iInValue = iniValue;

			log.LogTestDetail("Testing Setting write and read", true) ;

			// Settings builds the file name from obj.ToString(). OutsideClass keeps the default
			// type-name ToString, so every instance maps to one file per setting type, and that is
			// what lets fresh objects read these values back.
			Settings.Write(outObj, "SettingsTestHarness", Settings.SettingTypeID.Global);
			// Write catches its own exceptions and shows a message box, so this detail is logged
			// as passed whenever the call returns.
			log.LogTestDetail("write Global", true) ;

			Settings.Write(outObj, "SettingsTestHarness", Settings.SettingTypeID.Job);
			log.LogTestDetail("write Job", true) ;

			Settings.Write(outObj, "SettingsTestHarness", Settings.SettingTypeID.Level);
			log.LogTestDetail("write Level", true) ;

			Settings.Write(outObj, "SettingsTestHarness", Settings.SettingTypeID.User);
			log.LogTestDetail("write User", true) ;

			//Test User read
			OutsideClass outObjTest1 = new OutsideClass();
			// Read leaves a field unchanged if the file, section or element is missing or cannot
			// be parsed, so the fresh object keeps its defaults in those cases.
			Settings.Read(outObjTest1, "SettingsTestHarness", Settings.SettingTypeID.User);
			log.LogTestDetail("read User:fOutValue", (outfValue == outObjTest1.fOutValue)) ;
			log.LogTestDetail("read User:iOutValue", (outiValue == outObjTest1.iOutValue)) ;
			log.LogTestDetail("read User:fInValue", (infValue == outObjTest1.ic.fInValue)) ;
			log.LogTestDetail("read User:iInValue", (iniValue == outObjTest1.ic.iInValue)) ;

			//Test Level read
		
			OutsideClass outObjTest2 = new OutsideClass();
			Settings.Read(outObjTest2, "SettingsTestHarness", Settings.SettingTypeID.Level);
			log.LogTestDetail("read Level:fOutValue", (outfValue == outObjTest2.fOutValue)) ;
			log.LogTestDetail("read Level:iOutValue", (outiValue == outObjTest2.iOutValue)) ;
			log.LogTestDetail("read Level:fInValue", (infValue == outObjTest2.ic.fInValue)) ;
			log.LogTestDetail("read Level:iInValue", (iniValue == outObjTest2.ic.iInValue)) ;

			//Test Job read
		
			OutsideClass outObjTest3 = new OutsideClass();
			Settings.Read(outObjTest3, "SettingsTestHarness", Settings.SettingTypeID.Job);
			log.LogTestDetail("read Job:fOutValue", (outfValue == outObjTest3.fOutValue)) ;
			log.LogTestDetail("read Job:iOutValue", (outiValue == outObjTest3.iOutValue)) ;
			log.LogTestDetail("read Job:fInValue", (infValue == outObjTest3.ic.fInValue)) ;
			log.LogTestDetail("read Job:iInValue", (iniValue == outObjTest3.ic.iInValue)) ;

			//Test Global read
		
			OutsideClass outObjTest4 = new OutsideClass();
			Settings.Read(outObjTest4, "SettingsTestHarness", Settings.SettingTypeID.Global);
			log.LogTestDetail("read Global:fOutValue", (outfValue == outObjTest4.fOutValue)) ;
			log.LogTestDetail("read Global:iOutValue", (outiValue == outObjTest4.iOutValue)) ;
			log.LogTestDetail("read Global:fInValue", (infValue == outObjTest4.ic.fInValue)) ;
			log.LogTestDetail("read Global:iInValue", (iniValue == outObjTest4.ic.iInValue)) ;

			//Test Changed Values
			outfValue *= 2;
			outiValue *= 2;
			infValue *= 2;
			iniValue *= 2;
		
			outObjTest4.fOutValue = outfValue;
			outObjTest4.iOutValue = outiValue;
			outObjTest4.ic.fInValue = infValue;
			outObjTest4.ic.iInValue = iniValue;

			Settings.Write(outObjTest4, "SettingsTestHarness", Settings.SettingTypeID.Global);
			log.LogTestDetail("change values and write", true) ;
		
			//Test Global read

			OutsideClass outObjTest5 = new OutsideClass();
			Settings.Read(outObjTest5, "SettingsTestHarness", Settings.SettingTypeID.Global);
			log.LogTestDetail("read Global:fOutValue", (outfValue == outObjTest5.fOutValue)) ;
			log.LogTestDetail("read Global:iOutValue", (outiValue == outObjTest5.iOutValue)) ;
			log.LogTestDetail("read Global:fInValue", (infValue == outObjTest5.ic.fInValue)) ;
			log.LogTestDetail("read Global:iInValue", (iniValue == outObjTest5.ic.iInValue)) ;

			log.EndComponentTest () ;
		}

        /// <summary>
        /// Settings writes each primitive field as an element named after the field and recurses
        /// into ic, which becomes a nested element named ic.
        /// </summary>
        internal class OutsideClass
        {
            public float fOutValue = 100;
            public int iOutValue = 50;
            /// <summary>
            /// ic must be non-null, since Settings calls GetType on the nested value before writing
            /// or reading its fields.
            /// </summary>
            public InsideClass ic = new InsideClass();
        }

        internal class InsideClass
        {
            public float fInValue = 10;
            public int iInValue = 5;
		}

		#endregion
	}
}
