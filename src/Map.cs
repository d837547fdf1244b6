/*
 * Keeps the whole maps.txt save as one in-memory list of lines, shared through a lazily created
 * singleton, and edits it by index. Map finds a submap by its header line, MapUnit turns that
 * header into an insert point, and nothing reaches disk until Save is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace CCDASpaceRing {
    class MapUnit {

        public int x;
        public int y;
        public int z;
        public int start_index;
        public int StartLineIndex {
            get {
                if (start_index == 0) {
                    start_index = Map.map.GetLineIndex(x, y, z);
                }
                return start_index;
            }
        }
        /// <summary>
        /// New lines go in 15 lines below the header, ahead of whatever sits there.
        /// </summary>
        public int ItemLineIndex {
            get {
                return StartLineIndex + 15;
            }
        }

        public MapUnit(int x, int y, int z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public void Add(Car car) {
            Map.map.lines.InsertRange(ItemLineIndex, car.ToLines());
        }

        public void Add(String[] lines) {
            Map.map.lines.InsertRange(ItemLineIndex, lines);
        }

        public void Add(String line,bool isLines = false) {
            if (isLines) {
                string[] lines = line.Split(Helper.回车,StringSplitOptions.RemoveEmptyEntries);
                Add(lines);
            } else {
                Map.map.lines.Insert(ItemLineIndex, line);
            }
        }
    }


    class Map {
        static Map _map;
        public static Map map {
            get {
                if (_map == null) {
                    _map = new Map();
                }
                return _map;
            }
        }
        public List<string> lines = new List<string>();
        string filename = @"save/maps.txt";
        public Map() {
            // With no file the list stays empty and every later lookup returns -1.
            if (!File.Exists(filename)) {
                MessageBox.Show(@"没找到save\maps.txt文件");
                return;
            }
            lines.AddRange(File.ReadAllLines(filename, Helper.GBK));            
        }

        public MapUnit this[int x,int y,int z] {
            get {
                return new MapUnit(x, y, z);
            }
        }

        /// <summary>
        /// Matches the exact header text, such as 3 -1 0 for (3, -1, 0), and returns the first
        /// match.
        /// </summary>
        public int GetLineIndex(int x,int y,int z) {
            var title = x+" "+y+" "+z;
            int count = lines.Count;
            for (int i = 0; i < count; i++) {
                if (title == lines[i]) {
                    return i;
                }
            }
            return -1;
        }

        public bool addItem(int x, int y, int z, int x2, int y2, String[] line) {
            if (GetLineIndex(x, y, z) < 0) {
                return false;
            }
            this[x, y, z].Add(line);
            return true;
        }

        public void Save() {
            File.WriteAllLines(filename, lines.ToArray(),Helper.GBK);
        }

        /// <summary>
        /// After the move no file exists at the original path until Save writes one.
        /// </summary>
        public void BakMove(string filename) {
            File.Move(this.filename, filename);
        }
    }
}
