/*
 * Returns two fixed strings from a property: a name and its lowercase, dot-terminated form.
 */
namespace DevExpress.UserSkins {
    public class LormeNixSkins {
        public LormeNixSkins() { }
        public string[] SkinInfo1 {
            get {
                // Built anew on each read, so changes a caller makes to the array never carry
                // over.
                string[] x = new string[2];
                x[0] = "StructureAccordionSkin";
                x[1] = "structureaccordionskin.";
                return (x);
            }
        }
    }
}
