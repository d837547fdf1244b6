/*
 * Unit checks of the parsing and counting rules: Goods fields from JSON pieces, Storage lines in
 * backpack and ring form, what toLine writes, Ring files reading back what ToSave wrote, and how
 * add_offerings grows the ring. Define registers pieces in the static Goods.goods by id, where
 * Storage looks up names and counts; GameFolder empties that table and switches to a fresh game
 * folder, so each test defines the goods it needs.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Goods = CCDASpaceRing.SpaceRing.Goods;
using Storage = CCDASpaceRing.SpaceRing.Storage;

namespace CCDASpaceRing.Tests {
    public class RuleTests {
        // Pieces as SpaceRing_Load hands them to Goods: spaces gone, a comma after.
        const string Ammo = "{\"type\":\"AMMO\",\"id\":\"9mm\",\"name\":\"9毫米子弹\",\"weight\":1,\"volume\":1,\"count\":50,\"price\":1000,\"phase\":\"solid\"},";
        const string Torch = "{\"type\":\"TOOL\",\"id\":\"torch\",\"name\":\"火把\",\"weight\":3,\"max_charges\":25,\"charges\":5,\"price\":123456,\"phase\":\"liquid\",";
        const string Water = "{\"type\":\"COMESTIBLE\",\"id\":\"water_clean\",\"name\":\"净水\",\"weight\":1,\"volume\":1,\"count\":2,\"price\":50,\"phase\":\"liquid\",";
        const string Hammer = "{\"type\":\"TOOL\",\"id\":\"hammer\",\"name\":\"锤子\",\"weight\":4,\"volume\":2,\"price\":100,\"phase\":\"solid\",";

        /// <summary>
        /// A piece whose id is already present replaces the earlier goods.
        /// </summary>
        static void Define(params string[] pieces) {
            foreach (string piece in pieces) {
                Goods goods = new Goods(piece);
                Goods.goods[goods.id] = goods;
            }
        }

        [Fact]
        public void GoodsReadsItsFields() {
            Goods ammo = new Goods(Ammo);
            // price_ring is the price to the power 0.3, kept whole: 1000^0.3 ≈ 7.94 gives 7.
            // isLiquid follows "phase".
            Assert.Equal(new object[] { "9mm", "9毫米子弹", "AMMO", 1, 1, 50, 1000, 7, false },
                new object[] { ammo.id, ammo.name, ammo.type, ammo.weight, ammo.volume, ammo.count, ammo.price, ammo.price_ring, ammo.isLiquid });
            // No volume or count; max_charges before charges gives the count; a price of six digits counts as none.
            Goods torch = new Goods(Torch);
            // With the price read as 0, price_ring still comes out as 1.
            Assert.Equal(new object[] { 0, 25, 0, 1, true }, new object[] { torch.volume, torch.count, torch.price, torch.price_ring, torch.isLiquid });
        }

        [Fact]
        public void StorageReadsBackpackAndRingLines() {
            // A GameFolder is needed for the emptied goods table and the game files in the current
            // folder.
            using (new GameFolder()) {
                Define(Ammo, Hammer);
                Storage hammer = new Storage("I  98 hammer -1 1 2 FIT 3 0 null -1 0 NULL 0 7 -1 -1 ''");
                Assert.Equal("锤子(微损坏,强化2,烧焦3,合体)", hammer.ToString());
                // The -1 in the count field reads as 1, and the hammer is not counted, since its
                // goods has no count.
                Assert.Equal(new object[] { 1, false, 98, -1 }, new object[] { hammer.count, hammer.isCount, hammer.ascii, hammer.sort });
                // The key joins the id with the condition fields, so only items that match in all
                // of them stack.
                Assert.Equal("hammer_1_2_3_0_1_-1", hammer.key);
                // A copy, as taken out of the ring, keeps FIT and the invlet.
                Assert.Equal("I  98 hammer -1 1 2 FIT 3 0 null -1 0 NULL 0 -1 -1 -1 ''", hammer.copy(1).toLine());

                // The second argument true reads the short ring form, and toRingSave writes it
                // back unchanged.
                Storage corpse = new Storage("corpse 2 0 0 0 0 0 3", true);
                Assert.Equal("鹿的尸体(2)", corpse.ToString());
                Assert.Equal("corpse 2 0 0 0 0 0 3", corpse.toRingSave());
                // A goods that comes in a count is counted even when its line says -1.
                Assert.True(new Storage("I  97 9mm -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''").isCount);
            }
        }

        [Fact]
        public void ToLineWritesOneLineForEachUncountedItem() {
            using (new GameFolder()) {
                Define(Ammo, Water, Hammer);
                Storage hammer = new Storage("I  98 hammer -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                hammer.Add(new Storage("I  99 hammer -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''"));
                string line = "I  98 hammer -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''";
                // Two uncounted hammers share one Storage, and toLine writes one full line for
                // each, joined by "\n".
                Assert.Equal(line + "\n" + line, hammer.toLine());
                // The liquid's line follows its container; food is written with time 999999.
                Storage bottle = new Storage("I  100 bottle -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                bottle.AddLiquid("C  100 water_clean 2 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                // A container and its liquid are joined by "\r\n"; only the liquid's time field is
                // rewritten, from 0 to 999999.
                Assert.Equal("I  100 bottle -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''\r\nC  100 water_clean 2 0 0 0 0 null -1 999999 NULL 0 -1 -1 -1 ''", bottle.toLine());
                // A second bottle of the same water stacks under the same key; each keeps its own 2.
                string key = bottle.key;
                Storage other = new Storage("I  100 bottle -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                other.AddLiquid("C  100 water_clean 2 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                bottle.Add(other);
                Assert.Equal(key, bottle.key);
                // The stacked liquid's count adds up, 2 + 2 = 4, though each bottle is still
                // written with its own 2.
                Assert.Equal(4, bottle.liquid.count);
                // Splitting on '\n' splits both kinds of joint; the "\r" left on a line does not
                // affect StartsWith.
                Assert.Equal(2, bottle.toLine().Split('\n').Count(text => text.StartsWith("C  100 water_clean 2 ")));
                Storage ammo = new Storage("I  97 9mm 120 0 0 FIT 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                // A counted item stays one line, keeping its 120 and its FIT flag.
                Assert.Equal("I  97 9mm 120 0 0 FIT 0 0 null -1 0 NULL 0 -1 -1 -1 ''", ammo.toLine());
            }
        }

        [Fact]
        public void RingFileReadsBackWhatItWrote() {
            using (var game = new GameFolder()) {
                var ring = new SpaceRing.Ring();
                // In a fresh folder the ring starts with a volume of 1000.
                Assert.Equal(1000, ring.volume);
                ring.level = 2;
                ring.me_storage = 3;
                ring.volume = 1234;
                ring.me_volume = 5;
                // A negative weight is written and read back as well.
                ring.me_weight = -6;
                ring.corpses[3] = 2;
                ring.bio[1] = 1;
                ring.items_string = "hammer 2 0 0 0 0 0 -1,9mm 5 0 0 0 0 0 -1";
                ring.offerings["9mm"] = 30;
                ring.offerings["corpse"] = 1;
                ring.ToSave();

                // A second Ring reads the file ToSave just wrote, so each field must survive the
                // round trip.
                var again = new SpaceRing.Ring();
                Assert.Equal(new[] { 2, 3, 1234, 5, -6 }, new[] { again.level, again.me_storage, again.volume, again.me_volume, again.me_weight });
                Assert.Equal(ring.corpses, again.corpses);
                Assert.Equal(ring.bio, again.bio);
                Assert.Equal(ring.items_string, again.items_string);
                Assert.Equal(ring.offerings, again.offerings);
            }
        }

        [Fact]
        public void OfferingsCountCorpsesBionicsAndVolume() {
            using (new GameFolder()) {
                Define(Ammo, Water);
                var ring = new SpaceRing.Ring();
                // A corpse that was used: its kind follows "NULL 1"; -1 counts one.
                ring.add_offerings(" 97 corpse -1 0 0 0 0 null -1 0 NULL 1 5 -1 -1 ''");
                // A corpse with no goods adds 1 to the volume, counts as one of kind 5 and lowers
                // me_weight by one.
                Assert.Equal(new[] { 1, 1001, -1 }, new[] { ring.corpses[5], ring.volume, ring.me_weight });
                // Ammo adds its price_ring once, whatever the count.
                ring.add_offerings(" 98 9mm 120 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
                // 1001 + 7 = 1008, as 9mm's price_ring is 7 for a price of 1000.
                Assert.Equal(1008, ring.volume);
                // Water adds its price_ring for each whole count begun: 5 of 2 a unit is 3 units of 3.
                ring.add_offerings("water_clean", 5);
                // Water's price of 50 gives 50^0.3 ≈ 3.23, kept as 3; 3 units of 3 make 9, and
                // 1008 + 9 = 1017.
                Assert.Equal(1017, ring.volume);
                // Bionics grow the backpack up to 255.
                ring.me_storage = 254;
                ring.add_offerings("bio_batteries", 1);
                ring.add_offerings("bio_batteries", 1);
                // bio[1] counts both, me_storage stops at 255 though it began at 254, and the
                // volume goes from 1017 to 1019, 1 each, since no goods is defined for
                // bio_batteries in this test.
                Assert.Equal(new[] { 2, 255, 1019 }, new[] { ring.bio[1], ring.me_storage, ring.volume });
                // offerings sums counts by id; the corpse's -1 is kept as 1.
                Assert.Equal(new Dictionary<string, int> { { "corpse", 1 }, { "9mm", 120 }, { "water_clean", 5 }, { "bio_batteries", 2 } }, ring.offerings);
            }
        }
    }
}
