/*
 * Holds one BLSolletorIni instance in a static field, shared across the process through a
 * read/write property.
 */
using Shared.BL.Common;
using Shared.DA.DataFactory;
using Shared.DA.Evviren;

namespace Shared.BL.SOLLETOR {
    public class BLSolletor {
        private static BLSolletorIni racsysIni;
        public static BLSolletorIni RacSysIni {
            get {
                return racsysIni;
            }
            set {
                racsysIni = value;
            }
        }
    }
}
