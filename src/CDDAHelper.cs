/*
 * Holds an empty class with a no-argument constructor that does nothing.
 */
using System.Windows.Forms;

namespace CCDASpaceRing {
    class CDDAHelper {
        public CDDAHelper() {
        }
    }
}
