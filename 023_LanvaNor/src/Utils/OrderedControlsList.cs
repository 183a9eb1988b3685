/*
 * Wraps a set of compliance control results so that enumeration returns them in a fixed order of
 * compliance types. Controls whose type is not in that order follow at the end. Each control is
 * wrapped in an OrderedControl, whose HasBeenYielded flag marks the controls already returned by
 * the ordered pass. The final pass uses that flag to pick up the rest in their original order. The
 * flags live on the wrappers, so they are shared by every enumeration of the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using RenteVio;
using static RenteVio.ControlValueDO;

namespace LanvaNor.Utils
{
    public class OrderedControlsList : IEnumerable<ControlValueDO> {
        /// <summary>
        /// Materialized once in the constructor, so the wrappers and their flags persist between
        /// enumerations.
        /// </summary>
        private IEnumerable<OrderedControl> Controls { get; set; }
        /// <summary>
        /// The report order of compliance types. Within one type, controls keep their input order.
        /// </summary>
        private ComplianceTypeEnum[] _controlsOrder = {
            ComplianceTypeEnum.C_Z_REPARTITION,
            ComplianceTypeEnum.C_Z_RENFORT_PROF_FAIBLE,
            ComplianceTypeEnum.C_Z_RENFORT_PROF_PLEIN,
            ComplianceTypeEnum.C_Z_RENFORT_CUMUL,
            ComplianceTypeEnum.C_Z_RENFORT_PLAQUE_SEULE,
            ComplianceTypeEnum.C_X_AILE_SUP,
            ComplianceTypeEnum.C_X_AILE_INF,
            ComplianceTypeEnum.C_X_AME_SUP,
            ComplianceTypeEnum.C_X_AME_INF,
            ComplianceTypeEnum.C_X_BASE,
            ComplianceTypeEnum.C_X_RACCOURCI_CONN_INC,
            ComplianceTypeEnum.C_X_RACCOURCI_CONN_INT,
            ComplianceTypeEnum.C_X_RACCOURCI_CONN_EXT,
            ComplianceTypeEnum.C_X_RACCOURCI_AME_INC,
            ComplianceTypeEnum.C_X_RACCOURCI_AME_INT,
            ComplianceTypeEnum.C_X_RACCOURCI_AME_EXT,
            ComplianceTypeEnum.C_X_EXTREMITE_NO_CONN,
            ComplianceTypeEnum.C_X_EXTREMITE_CONN_EXCENTREE,
            ComplianceTypeEnum.C_X_EXTREMITE_CONN_CENTREE,
            ComplianceTypeEnum.C_X_EXTREMITE_COMPRIMEE,
            ComplianceTypeEnum.C_X_CONNECTION_EXCENTREE,
            ComplianceTypeEnum.C_CONNEXION_AME_PATIN,
            ComplianceTypeEnum.C_INTERSECTION_X_EN_U,
            ComplianceTypeEnum.C_AILE_INTERPOSEE,
            ComplianceTypeEnum.C_X_INTERRUPTION_TOP,
            ComplianceTypeEnum.C_X_INTERRUPTION_PATIN,
            ComplianceTypeEnum.C_PERCEMENT_AME,
            ComplianceTypeEnum.C_DIST_MIN_PERCEMENT_CONNEXION,
            ComplianceTypeEnum.C_X_DIST_MIN_PERCEMENT,
            ComplianceTypeEnum.C_X_DIST_PERCEMENT_APPUI_GUIDAGE,
            ComplianceTypeEnum.C_X_DIST_PERCEMENT_EXTREMITE_INF,
            ComplianceTypeEnum.C_X_DIST_PERCEMENT_EXTREMITE_SUP,
            ComplianceTypeEnum.C_X_DIST_MIN_PERCEMENT_APPUI,
            ComplianceTypeEnum.C_X_DIST_MIN_PERCEMENT_X,
            ComplianceTypeEnum.C_X_DIST_MIN_PERCEMENT_UPN,
            ComplianceTypeEnum.C_X_DIST_MIN_PERCEMENT_DOUBLE,
            ComplianceTypeEnum.C_X_DIST_MIN_PERCEMENT_LAT,
            ComplianceTypeEnum.C_X_PERCEMENT_DIAMETRE_MAX,
            ComplianceTypeEnum.C_X_PERCEMENT_HAUTEUR_MAX,
            ComplianceTypeEnum.C_X_PERCEMENT_LONGUEUR_MAX,
            ComplianceTypeEnum.C_X_PERCEMENT_ZONE_INTERDITE,
            ComplianceTypeEnum.C_ENTRAXE_MIN_ENT_OUV,
            ComplianceTypeEnum.C_DIST_MIN_PERCEMENT_DOUBLE_100mm,
            ComplianceTypeEnum.C_RAIDEUR
        };

        public OrderedControlsList(IEnumerable<ControlValueDO> controls) {
            // ConvertAll uses the implicit conversion below, which gives each control a fresh
            // wrapper with its flag cleared.
            Controls = controls.ToList().ConvertAll(x => (OrderedControl) x);
        }
        
        /// <summary>
        /// Runs lazily: nothing here, including the empty check, executes until the first MoveNext.
        /// </summary>
        public IEnumerator<ControlValueDO> GetEnumerator() {
            if (!HasControls()) yield break;

            Controls.All(c => c.HasBeenYielded = false);
            
            foreach (var type in _controlsOrder) {
                ComplianceTypeEnum tempType = type;
                foreach (var controlValueDo in Controls.Where(x => x.Control.complianceType == tempType)) {
                    yield return controlValueDo.Control;
                    // The flag is set only when the consumer asks for the next element, after this
                    // control has already been handed out.
                    controlValueDo.HasBeenYielded = true;
                }
            }
            
            // Controls of types absent from _controlsOrder come last, in the order they were
            // passed in.
            foreach (var controlValueDo in Controls.Where(x => !x.HasBeenYielded)) {
                yield return controlValueDo.Control;
            }
        }

        /// <summary>
        /// Non-generic IEnumerable support delegates to the ordered generic enumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () {
            return GetEnumerator();
        }

        public bool HasControls () {
            return Controls.Any();
        }
    }

    /// <summary>
    /// Pairs a control with the flag that GetEnumerator uses to tell ordered-pass items from
    /// leftovers.
    /// </summary>
    class OrderedControl {
        public ControlValueDO Control { get; set; }
        public bool HasBeenYielded { get; set; }

        public static implicit operator OrderedControl(ControlValueDO control) {
            return new OrderedControl {
                Control = control,
                HasBeenYielded = false
            };
        }
    }
}
