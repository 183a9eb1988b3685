/*
 * Names the live load case for one span pattern and direction sign: the getters return fixed names
 * and LoadCase.Live, each marked XmlElement, while pattern, direction and content comparison come
 * from the base class.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.LoadingDefinitions{
    [Serializable]
    [XmlRepresentable]
    public class LiveLoadCaseIdentifier : PatternedLoadCaseIdentifier{
        public LiveLoadCaseIdentifier(LoadSpanPattern pattern, LoadDirectionSign direction)
            : base(pattern, direction){
        }

        /// <summary>
        /// Builds an instance without a pattern or direction; only code in the same assembly can
        /// call it.
        /// </summary>
        internal LiveLoadCaseIdentifier()
        {
        }

        public override string NameAbbreviated{
            [XmlElement]
            get{
                return "L";
            }
        }

        public override String NameGeneral{
            [XmlElement]
            get{
                return "Live";
            }
        }

        public override LoadCase LoadCase{
            [XmlElement]
            get{
                return LoadCase.Live;
            }
        }

        /// <summary>
        /// Always false here; derived classes may override it.
        /// </summary>
        public virtual Boolean IsOfficeSafeLoad {
			get {
				return false;
			}
		}

		/// <summary>
		/// Compares only what the base class compares, since this class adds no fields.
		/// </summary>
		public override bool SameContents(LoadCaseIdentifier other) {
			return base.SameContents(other);
		}
        
    }
}
