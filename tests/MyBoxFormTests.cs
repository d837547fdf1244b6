/*
 * Each test runs on its own fresh GameFolder. The tests cover MoveCar on failure and success, the
 * ring button, how far Car.GetCar's block reaches, and how User.LoadUser carries whole twelves of
 * the position.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static CCDASpaceRing.Tests.GameFolder;

namespace CCDASpaceRing.Tests {
    public class MyBoxFormTests {
        [Fact]
        public void BringsTheVehicleToThePlayer() {
            using (var game = new GameFolder()) {
                string[] before = game.Lines("save/maps.txt");
                var form = new MyBoxForm();
                form.Show();
                // zhangsan moved to a submap that maps.txt doesn't hold: the map stays as it was.
                string zhangsan = Path.Combine(game.Path, "save/zhangsan.sav");
                // The save is rewritten in GBK, as the program reads it, with zhangsan's position
                // changed to 9 9, so no submap in maps.txt matches.
                File.WriteAllText(zhangsan, File.ReadAllText(zhangsan, Helper.GBK).Replace("zhangsan 0 5 5 0", "zhangsan 0 9 9 0"), Helper.GBK);
                Assert.False(form.MoveCar("小货车", "zhangsan"));
                Assert.Equal(before, game.Lines("save/maps.txt"));

                // lisi's submap exists, so the move succeeds and the map is saved.
                Assert.True(form.MoveCar("小货车", "lisi"));

                List<string> map = game.Lines("save/maps.txt").ToList();
                // "5 4 0" is the header of the submap matching lisi's x, y and z (5, 4, 0, as
                // checked below); the vehicle is written 15 lines past it.
                int header = map.IndexOf("5 4 0");
                // lisi stands at x2 30, y2 5: 2 whole 12s carry into x, 6 is left.
                Assert.Equal("V 0 6 5 0 90 0", map[header + 15]);
                Assert.Equal("小货车", map[header + 16]);
                // The block is gone from its old place; the "I 2 2" line that followed it now sits
                // 15 lines past the "5 5 0" header.
                Assert.Equal(map.IndexOf("5 5 0") + 15, map.IndexOf("I 2 2"));
                Assert.Single(map, line => line.StartsWith("V "));
                // Apart from the V line, the map holds the same lines as before; sorting allows
                // for the block having moved.
                Assert.Equal(before.Where(line => !line.StartsWith("V ")).OrderBy(line => line), map.Where(line => !line.StartsWith("V ")).OrderBy(line => line));
                // Exactly one backup was made, and it holds the map as it was before the move.
                string backup = Directory.GetFiles(Path.Combine(game.Path, "save"), "maps2*.txt").Single();
                Assert.Equal(before, File.ReadAllLines(backup, Helper.GBK));
            }
        }

        [Fact]
        public void SpaceRingButtonOpensTheRing() {
            using (var game = new GameFolder()) {
                var form = new MyBoxForm();
                form.Show();
                Click(form, "buttonRing");
                // The button stores the new ring form in Program.mainForm and shows it, with the
                // first player's backpack loaded.
                Assert.True(Program.mainForm.Visible);
                Assert.NotEmpty(Texts(Program.mainForm, "listbox_me"));
            }
        }

        [Fact]
        public void GetCarTakesTheBlockUpToALetterOrADash() {
            using (var game = new GameFolder()) {
                var lines = Map.map.lines;
                Car car = Car.GetCar("小货车");
                // The block runs from the V line through the name, a count and the part lines,
                // five lines in all.
                Assert.Equal(new[] { "V 0 7 8 0 90 0", "小货车", "2", " 0 0 frame 100 0", " 1 0 wheel 50 0" }, car.lines);
                Assert.Equal("I 2 2", lines[car.end + 1]);

                // With the "I 2 2" entry cut out, the block is followed by "----", and GetCar
                // still ends it there.
                lines.RemoveRange(car.end + 1, 2);
                Assert.Equal("----", lines[Car.GetCar("小货车").end + 1]);
                Assert.Null(Car.GetCar("大卡车"));
            }
        }

        [Fact]
        public void WholeTwelvesOfThePositionCarry() {
            using (var game = new GameFolder()) {
                User user = User.LoadUser("lisi");
                // Per the comment above, an x2 of 30 reads back as 30 - 2 × 12 = 6, with the 2
                // carried into x.
                Assert.Equal(new[] { 5, 4, 0, 6, 5 }, new[] { user.x, user.y, user.z, user.x2, user.y2 });
                Assert.Equal(new[] { 8, 9, 10, 11, 12 }, new[] { user.力量, user.敏捷, user.智力, user.感知, user.能量 });
            }
        }
    }
}
