/*
 * Loads a character's position and stats from save/<name>.sav and lists the names of the save
 * files present. The constructor reads the whole file at once and throws if the file is missing or
 * a field does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace CCDASpaceRing {
    class User {
        public string name;
        string filename => "save/" + name + ".sav";
        public int 力量;
        public int 敏捷;
        public int 智力;
        public int 感知;
        public int 能量;
        public int[] HP = new int[6];
        public int[] current_HP = new int[6];
        public int current_力量;
        public int current_敏捷;
        public int current_智力;
        public int current_感知;
        public int current_能量;
        public int x;
        public int y;
        public int z;
        public int x2;
        public int y2;
        public DateTime time;

        public User(string name) {
            this.name = name;
            time = File.GetLastWriteTime(filename);
            var lines = File.ReadAllLines(filename, Helper.GBK);
            var user = lines[0].Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
            // Position comes from the fifth, fourth and third tokens counted from the end of the
            // first line.
            x = int.Parse(user[user.Length - 5]);
            y = int.Parse(user[user.Length - 4]);
            z = int.Parse(user[user.Length - 3]);

            // lines[2] holds a number n, and lines[n + 3] is split into the space-separated tokens
            // read below at fixed positions.
            var hp = lines[int.Parse(lines[2]) + 3].Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
            x2 = int.Parse(hp[118]);
            y2 = int.Parse(hp[119]);
            // Carries whole 12-unit steps into the coarse coordinate: x2 = 30 adds 2 to x and
            // leaves 6. A negative x2 above -12 stays negative, since C# division truncates toward
            // zero.
            x += x2 / 12;
            x2 %= 12;
            y += y2 / 12;
            y2 %= 12;
            力量 = int.Parse(hp[120]);
            敏捷 = int.Parse(hp[122]);
            智力 = int.Parse(hp[124]);
            感知 = int.Parse(hp[126]);
            能量 = int.Parse(hp[128]);
            HP[0] = int.Parse(hp[568]);
            HP[1] = int.Parse(hp[570]);
            HP[2] = int.Parse(hp[572]);
            HP[3] = int.Parse(hp[574]);
            HP[4] = int.Parse(hp[576]);
            HP[5] = int.Parse(hp[578]);
        }

        public static User LoadUser(string name) {
            return new User(name);
        }

        public static string[] UsernameList {
            get {
                var dirs = Directory.GetFiles("save", "*.sav");
                List<string> names = new List<string>();
                foreach (string dir in dirs) {
                    // Replace drops every occurrence of .sav in the file name, not just the
                    // extension.
                    names.Add(Path.GetFileName(dir).Replace(".sav", ""));
                }
                if(names.Count == 0) {
                    MessageBox.Show("没找到存档");
                }
                return names.ToArray();
            }
        }
    }
}
