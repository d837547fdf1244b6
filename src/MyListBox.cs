using System.Windows.Forms;

namespace CCDASpaceRing {
    class MyListBox : ListBox {
        // Redraws every item's text after its Storage changed; ListBox.RefreshItems is protected.
        public void RefreshAllItems() {
            RefreshItems();
        }
    }
}
