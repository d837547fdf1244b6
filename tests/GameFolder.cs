using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CCDASpaceRing.Tests {
    // A fresh copy of stubs/game as the current folder, with the program's statics let go.
    class GameFolder : IDisposable {
        public readonly string Path;
        readonly string before = Environment.CurrentDirectory;

        public GameFolder() {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ccda-" + Guid.NewGuid().ToString("N"));
            string stub = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game");
            foreach (string file in Directory.GetFiles(stub, "*", SearchOption.AllDirectories)) {
                string to = Path + file.Substring(stub.Length);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            Environment.CurrentDirectory = Path;
            typeof(Map).GetField("_map", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            SpaceRing.Goods.goods.Clear();
        }

        public string[] Lines(string file) {
            return File.ReadAllLines(System.IO.Path.Combine(Path, file), Helper.GBK);
        }

        public void Dispose() {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) {
                form.Close();
            }
            Environment.CurrentDirectory = before;
            Directory.Delete(Path, true);
        }

        // A SpaceRing shown as the program shows it, with lisi, the stand-in's fuller backpack, chosen.
        public SpaceRing ShowRing() {
            var ring = new SpaceRing();
            ring.Show();
            Application.DoEvents();
            Find<ComboBox>(ring, "comboBoxUser").SelectedItem = "lisi";
            return ring;
        }

        public static string[] Texts(Control form, string listBox) {
            return Find<ListBox>(form, listBox).Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        public static void Select(Control form, string listBox, params string[] texts) {
            var box = Find<ListBox>(form, listBox);
            box.ClearSelected();
            for (int i = 0; i < box.Items.Count; i++) {
                if (texts.Contains(box.Items[i].ToString())) {
                    box.SetSelected(i, true);
                }
            }
        }

        // One item a click: under Mono, a ListBox keeps the numbers of the other selected items
        // when one is removed, so a multiple selection would move the wrong ones.
        public static void ToRing(Control form, params string[] texts) {
            foreach (string text in texts) {
                Select(form, "listbox_me", text);
                Click(form, "buttonToRing");
            }
        }

        public static T Find<T>(Control form, string name) where T : Control {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static void Click(Control form, string name) {
            Find<Button>(form, name).PerformClick();
            Application.DoEvents();
        }
    }
}
