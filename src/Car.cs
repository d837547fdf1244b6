/*
 * Cuts a named block of lines out of the shared map list, rewrites its position fields, and
 * inserts it under a submap header. GetCar records the block's start and end indices and
 * RemoveFromMap relies on them, so the list must not change between those calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CCDASpaceRing {
    class Car {
        public int start;
        public int end;
        public int x;
        public int y;
        public int z;
        public int x2;
        public int y2;
        public List<string> lines = new List<string>();

        public Car() {

        }

        public static Car GetCar(string name) {
            List<string> lines = Map.map.lines;
            Car car = new Car();
            int maxIndex = lines.Count();
            while (car.start < maxIndex) {
                if (lines[car.start] == name) {
                    break;
                }
                car.start++;
            }
            if (car.start == maxIndex) {
                return null;
            }
            car.end = car.start-- + 3;
            int firstByte = 0;
            while ((firstByte != 0x2d) && (firstByte < 0x3a && car.end < maxIndex)) {
                firstByte = Encoding.ASCII.GetBytes(lines[car.end++].Substring(0, 1))[0];
            }
            car.end -= 2;
            for (int i = car.start; i <= car.end; i++) {
                car.lines.Add(lines[i]);
            }
            return car;
        }

        public List<string> ToLines() {
            // Edits the stored lines in place. The first line needs at least four space-separated
            // tokens, and tokens 2 and 3 become x2 and y2.
            string[] strs = lines[0].Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
            strs[2] = x2.ToString();
            strs[3] = y2.ToString();
            lines[0] = string.Join(" ", strs);
            return lines;
        }

        public void RemoveFromMap() {
            Map.map.lines.RemoveRange(start, end - start + 1);
        }

        public bool MoveTo(User user) {
            return MoveTo(user.x, user.y, user.z, user.x2, user.y2);
        }

        public bool MoveTo(int x, int y, int z, int x2, int y2) {
            // False, and the map left alone, when it has no submap x y z. Removal must come first,
            // because the insert point is looked up afterwards in the shortened list.
            if (Map.map.GetLineIndex(x, y, z) < 0) {
                return false;
            }
            RemoveFromMap();
            this.x2 = x2;
            this.y2 = y2;
            Map.map[x, y, z].Add(this);
            return true;
        }

    }
}
