/*
 * Small launcher form with a player picker, filled from User.UsernameList. One button opens a new
 * SpaceRing as Program.mainForm; the other calls MoveCar with the typed vehicle name and the
 * chosen player. MoveCar finds the vehicle with Car.GetCar, moves it with
 * car.MoveTo(User.LoadUser(player)), and backs up and saves the map only when both succeed.
 */
using System;
using System.Windows.Forms;

namespace CCDASpaceRing {
    class MyBoxForm : Form {
        private ComboBox comboBoxUser;
        private Button buttonRing;
        private TextBox textBoxCar;
        private Button buttonCar;

        public MyBoxForm() {
            InitializeComponent();
            comboBoxUser.Items.AddRange(User.UsernameList);
            // Only a non-empty list gets a first selection, since index 0 does not exist in an
            // empty one.
            if (comboBoxUser.Items.Count > 0) {
                comboBoxUser.SelectedIndex = 0;
            }
        }

        private void InitializeComponent() {
            this.comboBoxUser = new System.Windows.Forms.ComboBox();
            this.buttonRing = new System.Windows.Forms.Button();
            this.textBoxCar = new System.Windows.Forms.TextBox();
            this.buttonCar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // comboBoxUser
            // 
            this.comboBoxUser.FormattingEnabled = true;
            this.comboBoxUser.Location = new System.Drawing.Point(12, 12);
            this.comboBoxUser.Name = "comboBoxUser";
            this.comboBoxUser.Size = new System.Drawing.Size(120, 20);
            this.comboBoxUser.TabIndex = 0;
            // 
            // buttonRing
            // 
            this.buttonRing.Location = new System.Drawing.Point(138, 11);
            this.buttonRing.Name = "buttonRing";
            this.buttonRing.Size = new System.Drawing.Size(87, 23);
            this.buttonRing.TabIndex = 1;
            this.buttonRing.Text = "空间戒指";
            this.buttonRing.UseVisualStyleBackColor = true;
            this.buttonRing.Click += new System.EventHandler(this.buttonRing_Click);
            // 
            // textBoxCar
            // 
            this.textBoxCar.Location = new System.Drawing.Point(12, 42);
            this.textBoxCar.Name = "textBoxCar";
            this.textBoxCar.Size = new System.Drawing.Size(120, 21);
            this.textBoxCar.TabIndex = 2;
            // 
            // buttonCar
            // 
            this.buttonCar.Location = new System.Drawing.Point(138, 41);
            this.buttonCar.Name = "buttonCar";
            this.buttonCar.Size = new System.Drawing.Size(87, 23);
            this.buttonCar.TabIndex = 3;
            this.buttonCar.Text = "召唤车辆";
            this.buttonCar.UseVisualStyleBackColor = true;
            this.buttonCar.Click += new System.EventHandler(this.buttonCar_Click);
            // 
            // MyBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(237, 76);
            this.Controls.Add(this.comboBoxUser);
            this.Controls.Add(this.buttonRing);
            this.Controls.Add(this.textBoxCar);
            this.Controls.Add(this.buttonCar);
            this.Name = "MyBoxForm";
            this.Text = "CCDA百宝箱";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void buttonRing_Click(object sender, EventArgs e) {
            // Each click builds a new ring form and replaces whatever Program.mainForm held.
            Program.mainForm = new SpaceRing();
            Program.mainForm.Show();
        }

        private void buttonCar_Click(object sender, EventArgs e) {
            MessageBox.Show(MoveCar(textBoxCar.Text, comboBoxUser.Text) ? "车辆已召唤" : "没找到车辆或玩家所在的地图");
        }

        // Brings the named vehicle to the player's submap and keeps the old map; false when the
        // map holds no such vehicle or not the submap the player stands in.
        public bool MoveCar(string name, string player) {
            Car car = Car.GetCar(name);
            // A null car stops before MoveTo; on either failure nothing is written, so maps.txt
            // keeps its contents.
            if (car == null || !car.MoveTo(User.LoadUser(player))) {
                return false;
            }
            Map.map.BakMove("save/maps" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt");
            Map.map.Save();
            return true;
        }
    }
}
