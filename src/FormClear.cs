/*
 * Lists the item entries of the loaded map and sacrifices the selected ones into the ring.
 * LoadItems scans Map.map.lines for "I " lines, records each line's index in itemLines and shows
 * the line after it, so list position k and itemLines[k] always describe the same entry.
 * buttonClear_Click maps the selection back through itemLines, gives each item line to
 * SpaceRing.ring.add_offerings and cuts its two lines out, then backs up and saves the map, saves
 * the ring and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CCDASpaceRing {
    class FormClear : Form {
        private ListBox listBoxItems;
        private Button buttonClear;
        // The index in Map.map.lines of each entry's "I x y" line.
        private List<int> itemLines = new List<int>();

        /// <summary>
        /// The list is filled from Map.map at construction, so the map must load before this form
        /// is made.
        /// </summary>
        public FormClear() {
            InitializeComponent();
            LoadItems();
        }

        private void InitializeComponent() {
            this.listBoxItems = new System.Windows.Forms.ListBox();
            this.buttonClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxItems
            // 
            this.listBoxItems.FormattingEnabled = true;
            this.listBoxItems.HorizontalScrollbar = true;
            this.listBoxItems.ItemHeight = 12;
            this.listBoxItems.Location = new System.Drawing.Point(0, 0);
            this.listBoxItems.Name = "listBoxItems";
            this.listBoxItems.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxItems.Size = new System.Drawing.Size(364, 400);
            this.listBoxItems.TabIndex = 0;
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(139, 406);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(87, 23);
            this.buttonClear.TabIndex = 1;
            this.buttonClear.Text = "祭献";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // FormClear
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 435);
            this.Controls.Add(this.listBoxItems);
            this.Controls.Add(this.buttonClear);
            this.Name = "FormClear";
            this.Text = "祭献地图物品";
            this.ResumeLayout(false);
        }

        // Each line "I x y" with the item line after it is one entry, shown as the item line.
        private void LoadItems() {
            List<string> lines = Map.map.lines;
            listBoxItems.Items.Clear();
            itemLines.Clear();
            // The bound Count - 1 keeps lines[i + 1] in range; an "I " line that is the file's
            // last line is never listed.
            for (int i = 0; i < lines.Count - 1; i++) {
                if (lines[i].StartsWith("I ")) {
                    itemLines.Add(i);
                    listBoxItems.Items.Add(lines[i + 1]);
                }
            }
        }

        private void buttonClear_Click(object sender, EventArgs e) {
            // The last selected entry goes first, so the line indices of the others stay right.
            for (int i = listBoxItems.SelectedIndices.Count - 1; i >= 0; i--) {
                int index = itemLines[listBoxItems.SelectedIndices[i]];
                SpaceRing.ring.add_offerings(Map.map.lines[index + 1]);
                Map.map.lines.RemoveRange(index, 2);
            }
            // The name carries the time to the millisecond, so each click gets its own backup; it
            // is made before Save overwrites maps.txt with the edited lines.
            Map.map.BakMove("save/maps" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt");
            Map.map.Save();
            SpaceRing.ring.ToSave();
            // The removals left itemLines pointing at wrong lines, so the list is rebuilt from the
            // edited map.
            LoadItems();
        }
    }
}
