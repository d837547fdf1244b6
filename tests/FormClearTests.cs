/*
 * Runs the map sacrifice end to end: it opens the ring for lisi, clicks buttonClearMap, picks two
 * of the three map items in the FormClear that opens, and checks the list, maps.txt and space.ring
 * afterwards.
 */
using System.Linq;
using Xunit;
using static CCDASpaceRing.Tests.GameFolder;

namespace CCDASpaceRing.Tests {
    public class FormClearTests {
        [Fact]
        public void SacrificesTheSelectedMapItems() {
            using (var game = new GameFolder()) {
                string[] before = game.Lines("save/maps.txt");
                var ring = game.ShowRing();
                Click(ring, "buttonClearMap");
                // The button hands the new form back nowhere, so it is found among the open forms;
                // Single also checks that exactly one opened.
                var form = System.Windows.Forms.Application.OpenForms.OfType<FormClear>().Single();
                string corpse = " 97 corpse -1 0 0 0 0 null -1 0 NULL 0 3 -1 -1 ''";
                string hammer = " 99 hammer -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''";
                Assert.Equal(new[] { corpse, " 98 9mm 30 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''", hammer }, Texts(form, "listBoxItems"));
                Select(form, "listBoxItems", corpse, hammer);
                Click(form, "buttonClear");

                Assert.Equal(new[] { " 98 9mm 30 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''" }, Texts(form, "listBoxItems"));
                string[] gone = { "I 3 4", corpse, "I 2 2", hammer };
                // Every other line of the map survives, in its old order.
                Assert.Equal(before.Where(line => !gone.Contains(line)), game.Lines("save/maps.txt"));
                string[] saved = game.Lines("save/space.ring");
                // The hammer, price 100: 100^0.3 = 3; the corpse, no item: 1; and it lightens by one.
                Assert.Equal("1 0 0 1004 0 -1", saved[0]);
                Assert.Equal("0 0 0 1", string.Join(" ", saved[1].Split(' ').Take(4)));
                Assert.Equal(new[] { "hammer 1", "corpse 1" }, saved[4].Split(',').OrderByDescending(s => s));
            }
        }
    }
}
