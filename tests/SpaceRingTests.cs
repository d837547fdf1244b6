/*
 * Drives the SpaceRing form as a user would, through GameFolder's helpers, with lisi chosen unless
 * a test switches player. Items go to the ring one per click, are taken back by the 1, 10, 100 and
 * all buttons, and are saved to the player's .sav and mods.json; the tests also cover the type
 * filter, sacrificing ring items and switching player. Each test reads results only from list
 * texts, labels, the static SpaceRing.ring and the saved files.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static CCDASpaceRing.Tests.GameFolder;

namespace CCDASpaceRing.Tests {
    public class SpaceRingTests {
        [Fact]
        public void LoadsThePlayersBackpackAndRing() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                // The backpack list shows counts in brackets and a liquid together with its
                // container in one entry.
                Assert.Equal(new[] { "9毫米子弹(120)", "锤子(2)", "2净水 在 塑料瓶", "电池系统CBM", "鹿的尸体" }, Texts(form, "listbox_me"));
                // A fresh folder has nothing in the ring.
                Assert.Empty(Texts(form, "listbox_ring"));
                Assert.Contains("重量：12", Find<Label>(form, "labelMeWeight").Text);
                Assert.Contains("空间：1000", Find<Label>(form, "labelRing").Text);
            }
        }

        [Fact]
        public void PutsTheSelectedItemsIntoTheRing() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                // One item per click, as ToRing does, to keep away from the selection shift under
                // Mono.
                ToRing(form, "锤子(2)", "2净水 在 塑料瓶");
                Assert.Equal(new[] { "9毫米子弹(120)", "电池系统CBM", "鹿的尸体" }, Texts(form, "listbox_me"));
                // In the ring the bottle entry splits into its liquid and the empty container.
                Assert.Equal(new[] { "锤子(2)", "净水(2)", "塑料瓶" }, Texts(form, "listbox_ring"));
                // The ring label shows the carried weight as 10 after the move.
                Assert.Contains("重量：10", Find<Label>(form, "labelRingWeight").Text);
            }
        }

        [Fact]
        public void TakesOneTenHundredAndAllOut() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                ToRing(form, "9毫米子弹(120)");
                string[] buttons = { "buttonToMe", "buttonToMe10", "buttonToMe100", "buttonToAll" };
                // Starting with 120 in the ring: one leaves 119 and puts 1 in the backpack (shown
                // without a count), ten leave 109 and make 11, a hundred leave 9 and make 111, and
                // all empties the ring and makes 120; null stands for an empty ring list.
                string[] inRing = { "9毫米子弹(119)", "9毫米子弹(109)", "9毫米子弹(9)", null };
                string[] inMe = { "9毫米子弹", "9毫米子弹(11)", "9毫米子弹(111)", "9毫米子弹(120)" };
                for (int i = 0; i < buttons.Length; i++) {
                    // The whole ring list is selected again before each click, since each click
                    // rebuilds the list.
                    Select(form, "listbox_ring", Texts(form, "listbox_ring"));
                    Click(form, buttons[i]);
                    Assert.Equal(inRing[i] == null ? new string[0] : new[] { inRing[i] }, Texts(form, "listbox_ring"));
                    Assert.Contains(inMe[i], Texts(form, "listbox_me"));
                }
            }
        }

        [Fact]
        public void SaveKeepsTheItemsWhereTheyWerePut() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                ToRing(form, "锤子(2)", "2净水 在 塑料瓶");
                Click(form, "buttonSave");
                // Closing and opening a new form makes the second look read only what was saved to
                // the files.
                form.Close();

                var again = game.ShowRing();
                Assert.Equal(new[] { "9毫米子弹(120)", "电池系统CBM", "鹿的尸体" }, Texts(again, "listbox_me"));
                // After reloading, the ring lists the bottle before the hammer and the water.
                Assert.Equal(new[] { "塑料瓶", "锤子(2)", "净水(2)" }, Texts(again, "listbox_ring"));
                string[] sav = game.Lines("save/lisi.sav");
                Assert.Contains("W 33 SpaceRing -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''", sav);
                Assert.Contains("W  33 leather_ring -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''", sav);
                // The hammer left the player's save when it went into the ring.
                Assert.DoesNotContain(sav, line => line.Contains("hammer"));
                string[] mods = game.Lines("data/raw/items/mods.json");
                // mods.json ends with the SpaceRing ARMOR entry on its third line and the closing
                // "]" on its fourth.
                Assert.Equal(4, mods.Length);
                Assert.StartsWith(",{\"type\" : \"ARMOR\",\"id\" : \"SpaceRing\"", mods[2]);
                Assert.Equal("]", mods[3]);
            }
        }

        [Fact]
        public void SavingAnEmptiedBackpackKeepsTheRestOfTheSave() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                Find<ComboBox>(form, "comboBoxUser").SelectedItem = "zhangsan";
                string[] before = game.Lines("save/zhangsan.sav");
                ToRing(form, "格洛克19");
                Click(form, "buttonSave");
                Select(form, "listbox_ring", "格洛克19");
                Click(form, "buttonToMe");
                Click(form, "buttonSave");

                string[] sav = game.Lines("save/zhangsan.sav");
                // The first six lines of the save are untouched by both saves.
                Assert.Equal(before.Take(6), sav.Take(6));
                Assert.Equal(new[] { "I  97 glock_19 -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''", "", "W 33 SpaceRing -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''" }, sav.Skip(7).Take(3));
                // Everything from the eighth line on follows unchanged, three lines further down.
                Assert.Equal(before.Skip(7), sav.Skip(10));
            }
        }

        [Fact]
        public void FilterShowsOneTypeOrAll() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                ToRing(form, "9毫米子弹(120)", "锤子(2)");
                var filter = Find<ComboBox>(form, "comboBoxFilter");
                filter.SelectedItem = "弹药";
                // The 弹药 filter leaves only the 9mm entry; 全部 shows both again.
                Assert.Equal(new[] { "9毫米子弹(120)" }, Texts(form, "listbox_ring"));
                filter.SelectedItem = "全部";
                Assert.Equal(2, Texts(form, "listbox_ring").Length);
            }
        }

        [Fact]
        public void SacrificingRingItemsGrowsTheRing() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                ToRing(form, "9毫米子弹(120)", "电池系统CBM", "鹿的尸体");
                Select(form, "listbox_ring", Texts(form, "listbox_ring"));
                Click(form, "buttonClearRing");
                Assert.Empty(Texts(form, "listbox_ring"));
                // 9mm: price 1000, so 1000^0.3 = 7; the bionic: 500^0.3 = 6; the corpse, no item: 1.
                Assert.Equal(1014, SpaceRing.ring.volume);
                Assert.Equal(1, SpaceRing.ring.corpses[3]);
                Assert.Equal(1, SpaceRing.ring.bio[1]);
                // The bionic raised the backpack size by one; the corpse lowered the weight by
                // one.
                Assert.Equal(1, SpaceRing.ring.me_storage);
                Assert.Equal(-1, SpaceRing.ring.me_weight);
                // The offerings record the full 120 of ammo, though the volume grew by 7 just
                // once.
                Assert.Equal(120, SpaceRing.ring.offerings["9mm"]);
            }
        }

        [Fact]
        public void SwitchingPlayerLoadsTheirBackpack() {
            using (var game = new GameFolder()) {
                var form = game.ShowRing();
                Find<ComboBox>(form, "comboBoxUser").SelectedItem = "zhangsan";
                // Choosing another player in the combo box reloads the backpack list for that
                // player.
                Assert.Equal(new[] { "格洛克19" }, Texts(form, "listbox_me"));
            }
        }
    }
}
