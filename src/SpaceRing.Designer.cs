using System;
using System.Collections.Generic;

namespace CCDASpaceRing
{
	public class SpaceRing : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelRing = new System.Windows.Forms.Label();
            this.comboBoxFilter = new System.Windows.Forms.ComboBox();
            this.comboBoxUser = new System.Windows.Forms.ComboBox();
            this.labelRingWeight = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonClearMap = new System.Windows.Forms.Button();
            this.buttonClearRing = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonToAll = new System.Windows.Forms.Button();
            this.buttonToMe100 = new System.Windows.Forms.Button();
            this.buttonToMe10 = new System.Windows.Forms.Button();
            this.buttonToMe = new System.Windows.Forms.Button();
            this.buttonToRing = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelMeWeight = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.listbox_ring = new CCDASpaceRing.MyListBox();
            this.listbox_me = new CCDASpaceRing.MyListBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelRing);
            this.panel1.Controls.Add(this.comboBoxFilter);
            this.panel1.Controls.Add(this.comboBoxUser);
            this.panel1.Controls.Add(this.labelRingWeight);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.buttonUpdate);
            this.panel1.Controls.Add(this.buttonClearMap);
            this.panel1.Controls.Add(this.buttonClearRing);
            this.panel1.Controls.Add(this.buttonSave);
            this.panel1.Controls.Add(this.buttonToAll);
            this.panel1.Controls.Add(this.buttonToMe100);
            this.panel1.Controls.Add(this.buttonToMe10);
            this.panel1.Controls.Add(this.buttonToMe);
            this.panel1.Controls.Add(this.buttonToRing);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.labelMeWeight);
            this.panel1.Controls.Add(this.listbox_ring);
            this.panel1.Controls.Add(this.listbox_me);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(364, 612);
            this.panel1.TabIndex = 3;
            // 
            // labelRing
            // 
            this.labelRing.AutoSize = true;
            this.labelRing.Location = new System.Drawing.Point(143, 332);
            this.labelRing.Name = "labelRing";
            this.labelRing.Size = new System.Drawing.Size(41, 12);
            this.labelRing.TabIndex = 8;
            this.labelRing.Text = "======";
            // 
            // comboBoxFilter
            // 
            this.comboBoxFilter.FormattingEnabled = true;
            this.comboBoxFilter.Items.AddRange(new object[] {
            "弹药",
            "武器",
            "工具",
            "食物",
            "衣物",
            "书籍",
            "容器",
            "杂物",
            "全部"});
            this.comboBoxFilter.Location = new System.Drawing.Point(235, 2);
            this.comboBoxFilter.Name = "comboBoxFilter";
            this.comboBoxFilter.Size = new System.Drawing.Size(129, 20);
            this.comboBoxFilter.TabIndex = 7;
            this.comboBoxFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxFilter_TextUpdate);
            this.comboBoxFilter.TextUpdate += new System.EventHandler(this.comboBoxFilter_TextUpdate);
            // 
            // comboBoxUser
            // 
            this.comboBoxUser.FormattingEnabled = true;
            this.comboBoxUser.Location = new System.Drawing.Point(145, 4);
            this.comboBoxUser.Name = "comboBoxUser";
            this.comboBoxUser.Size = new System.Drawing.Size(84, 20);
            this.comboBoxUser.TabIndex = 7;
            this.comboBoxUser.SelectedIndexChanged += new System.EventHandler(this.comboBoxUser_SelectedIndexChanged);
            // 
            // labelRingWeight
            // 
            this.labelRingWeight.AutoSize = true;
            this.labelRingWeight.Location = new System.Drawing.Point(143, 219);
            this.labelRingWeight.Name = "labelRingWeight";
            this.labelRingWeight.Size = new System.Drawing.Size(41, 12);
            this.labelRingWeight.TabIndex = 6;
            this.labelRingWeight.Text = "======";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(143, 548);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(87, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "说明";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(143, 519);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(87, 23);
            this.buttonUpdate.TabIndex = 5;
            this.buttonUpdate.Text = "升级";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            // 
            // buttonClearMap
            // 
            this.buttonClearMap.Location = new System.Drawing.Point(143, 490);
            this.buttonClearMap.Name = "buttonClearMap";
            this.buttonClearMap.Size = new System.Drawing.Size(87, 23);
            this.buttonClearMap.TabIndex = 5;
            this.buttonClearMap.Text = "祭献地图物品";
            this.buttonClearMap.UseVisualStyleBackColor = true;
            this.buttonClearMap.Click += new System.EventHandler(this.buttonClearMap_Click);
            // 
            // buttonClearRing
            // 
            this.buttonClearRing.Location = new System.Drawing.Point(143, 461);
            this.buttonClearRing.Name = "buttonClearRing";
            this.buttonClearRing.Size = new System.Drawing.Size(87, 23);
            this.buttonClearRing.TabIndex = 5;
            this.buttonClearRing.Text = "祭献戒指物品";
            this.buttonClearRing.UseVisualStyleBackColor = true;
            this.buttonClearRing.Click += new System.EventHandler(this.buttonClearRing_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(143, 577);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(87, 23);
            this.buttonSave.TabIndex = 5;
            this.buttonSave.Text = "保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonToAll
            // 
            this.buttonToAll.Location = new System.Drawing.Point(143, 188);
            this.buttonToAll.Name = "buttonToAll";
            this.buttonToAll.Size = new System.Drawing.Size(87, 23);
            this.buttonToAll.TabIndex = 5;
            this.buttonToAll.Text = "<<取出9999";
            this.buttonToAll.UseVisualStyleBackColor = true;
            this.buttonToAll.Click += new System.EventHandler(this.buttonToAll_Click);
            // 
            // buttonToMe100
            // 
            this.buttonToMe100.Location = new System.Drawing.Point(143, 161);
            this.buttonToMe100.Name = "buttonToMe100";
            this.buttonToMe100.Size = new System.Drawing.Size(87, 23);
            this.buttonToMe100.TabIndex = 5;
            this.buttonToMe100.Text = "<<取出100个";
            this.buttonToMe100.UseVisualStyleBackColor = true;
            this.buttonToMe100.Click += new System.EventHandler(this.buttonToMe100_Click);
            // 
            // buttonToMe10
            // 
            this.buttonToMe10.Location = new System.Drawing.Point(143, 132);
            this.buttonToMe10.Name = "buttonToMe10";
            this.buttonToMe10.Size = new System.Drawing.Size(87, 23);
            this.buttonToMe10.TabIndex = 5;
            this.buttonToMe10.Text = "<<取出10个";
            this.buttonToMe10.UseVisualStyleBackColor = true;
            this.buttonToMe10.Click += new System.EventHandler(this.buttonToMe10_Click);
            // 
            // buttonToMe
            // 
            this.buttonToMe.Location = new System.Drawing.Point(143, 103);
            this.buttonToMe.Name = "buttonToMe";
            this.buttonToMe.Size = new System.Drawing.Size(87, 23);
            this.buttonToMe.TabIndex = 5;
            this.buttonToMe.Text = "<<取出 1个";
            this.buttonToMe.UseVisualStyleBackColor = true;
            this.buttonToMe.Click += new System.EventHandler(this.buttonToMe_Click);
            // 
            // buttonToRing
            // 
            this.buttonToRing.Location = new System.Drawing.Point(143, 76);
            this.buttonToRing.Name = "buttonToRing";
            this.buttonToRing.Size = new System.Drawing.Size(87, 23);
            this.buttonToRing.TabIndex = 5;
            this.buttonToRing.Text = "全部放入>>";
            this.buttonToRing.UseVisualStyleBackColor = true;
            this.buttonToRing.Click += new System.EventHandler(this.buttonToRing_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(143, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 36);
            this.label1.TabIndex = 3;
            this.label1.Text = "<<--我的背包\r\n\r\n空间戒指-->>";
            // 
            // labelMeWeight
            // 
            this.labelMeWeight.AutoSize = true;
            this.labelMeWeight.Location = new System.Drawing.Point(143, 263);
            this.labelMeWeight.Name = "labelMeWeight";
            this.labelMeWeight.Size = new System.Drawing.Size(41, 12);
            this.labelMeWeight.TabIndex = 6;
            this.labelMeWeight.Text = "======";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listBox1);
            this.panel2.Controls.Add(this.treeView1);
            this.panel2.Location = new System.Drawing.Point(569, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(226, 612);
            this.panel2.TabIndex = 4;
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(88, 265);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(120, 88);
            this.listBox1.TabIndex = 1;
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(0, 23);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(223, 158);
            this.treeView1.TabIndex = 0;
            // 
            // listbox_ring
            // 
            this.listbox_ring.FormattingEnabled = true;
            this.listbox_ring.ItemHeight = 12;
            this.listbox_ring.Location = new System.Drawing.Point(235, 23);
            this.listbox_ring.Name = "listbox_ring";
            this.listbox_ring.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listbox_ring.Size = new System.Drawing.Size(129, 592);
            this.listbox_ring.TabIndex = 4;
            // 
            // listbox_me
            // 
            this.listbox_me.Dock = System.Windows.Forms.DockStyle.Left;
            this.listbox_me.FormattingEnabled = true;
            this.listbox_me.ItemHeight = 12;
            this.listbox_me.Location = new System.Drawing.Point(0, 0);
            this.listbox_me.Name = "listbox_me";
            this.listbox_me.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listbox_me.Size = new System.Drawing.Size(137, 612);
            this.listbox_me.TabIndex = 1;
            // 
            // SpaceRing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(366, 612);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "SpaceRing";
            this.Text = "CCDA空间戒指";
            this.Activated += new System.EventHandler(this.SpaceRing_Activated);
            this.Load += new System.EventHandler(this.SpaceRing_Load);
            this.ResizeEnd += new System.EventHandler(this.SpaceRing_ResizeEnd);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        public static void clear(string id, int count = 1)
        {

        }
		
		#endregion
		
		private System.Windows.Forms.Panel panel1;
		private Dictionary<string, Storage> meStorage = new Dictionary<string, Storage>();
		private SortedDictionary<string, Storage> ringStorage = new SortedDictionary<string, Storage>();
		private System.Windows.Forms.Button buttonToMe100;
		private System.Windows.Forms.Button buttonToMe10;
		private System.Windows.Forms.Button buttonToMe;
		private System.Windows.Forms.Button buttonToRing;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button buttonToAll;
		private System.Windows.Forms.Label labelRingWeight;
		private System.Windows.Forms.Label labelMeWeight;
        private System.Windows.Forms.ComboBox comboBoxUser;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelRing;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonClearMap;
        private System.Windows.Forms.Button buttonClearRing;
		private MyListBox listbox_ring;
		private MyListBox listbox_me;
        private int storageLine = 0;
        private string currentUser = "";
        private System.Windows.Forms.ComboBox comboBoxFilter;
        private System.Windows.Forms.Button button1;
        public static Ring ring = new Ring();
        public static string version = "1";
        private DateTime filetime;
		
		public class Ring
		{
			public int me_volume;
            public int me_weight;
            public int me_storage;
            public int level;
            public int volume = 1000;
            public Dictionary<string, int> offerings = new Dictionary<string, int>();
            public int[] corpses = new int[Storage.corpse_name.Length];
            public int[] bio = new int[Storage.bio_id.Length];
            private string filename = "save/space.ring";
            public string items_string="";
            public string version = "1";
            public Ring()
            {
                if (System.IO.File.Exists(filename))
                {
                    string[] ss = System.IO.File.ReadAllLines(filename, Helper.GBK);
                    string[] cell = ss[0].Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
                    version = cell[0];
                    level = int.Parse(cell[1]);
                    me_storage = int.Parse(cell[2]);
                    volume = int.Parse(cell[3]);
                    me_volume = int.Parse(cell[4]);
                    me_weight = int.Parse(cell[5]);
                    cell = ss[1].Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < cell.Length; i++)
                    {
                        corpses[i] = int.Parse(cell[i]);
                    }
                    cell = ss[2].Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < cell.Length; i++)
                    {
                        bio[i] = int.Parse(cell[i]);
                    }
                    items_string = ss[3];
                    cell = ss[4].Split(Helper.逗号, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in cell)
                    {
                        offerings.Add(Helper.CutString(s, "", " "), int.Parse(Helper.CutString(s, " ")));
                    }
                }
            }
            public void add_offerings(string line)
            {
                line = line.Trim();
                string id = Helper.CutString(line, " ", " ");
                int count = int.Parse(Helper.CutString(line, id + " ", " "));
                if( count == -1 ) count = 1;
                if (id == "corpse")
                {
                    string corpses_sort = Helper.CutString(line, "NULL 0 ", " ");
                    if (corpses_sort.Length == 0)
                    {
                        corpses_sort = Helper.CutString(line, "NULL 1 ", " ");
                    }
                    add_offerings(id, count, int.Parse(corpses_sort));
                }
                else
                {
                    add_offerings(id, count);
                }
            }
            public void add_offerings(string id,int count = 1, int corpses_sort=0)
            {
                if (id == "corpse")
                {
                    corpses[corpses_sort]++;
                    me_weight -= count;
                }
                if (id.StartsWith("bio_"))
                {
                    for (int i = 0; i < Storage.bio_id.Length; i++)
                    {
                        if (id == Storage.bio_id[i])
                        {
                            bio[i]++;
                        }
                    }
                    if (me_storage < 255)
                    {
                        me_storage = Math.Min(me_storage + count, 255);
                    }
                }
                if(!offerings.ContainsKey(id)){
                    offerings[id] = 0;
                }
                offerings[id] += count;

                Goods goods;
                if (!Goods.goods.ContainsKey(id))
                {
                    volume += 1;
                }
                else
                {
                    goods = Goods.goods[id];
                    if ("AMMO" == goods.type || !id.StartsWith("water") )
                    {
                        volume += goods.price_ring;
                    }
                    else
                    {
                        volume += ((count-1) / goods.count +1) * goods.price_ring;
                    }
                }
            }
            public void add_offerings(Storage s)
            {
                add_offerings(s.id, s.count, s.sort);
            }
            public void ToSave()
            {
                ToItemJsonSave();
                ToSpaceRingSave();
            }
            private void ToSpaceRingSave()
            {
                List<string> temp = new List<string>();
                int i;
                string[] ss = new string[5];
                ss[0] = SpaceRing.version+" "+level + " " + me_storage + " " + volume + " " + me_volume + " " + me_weight;
                for (i = 0; i < corpses.Length; i++)
                {
                    temp.Add(corpses[i].ToString());
                }
                ss[1] = string.Join(" ", temp.ToArray());
                temp.Clear();
                for (i = 0; i < bio.Length; i++)
                {
                    temp.Add(bio[i].ToString());
                }
                ss[2] = string.Join(" ", temp.ToArray());
                ss[3] = items_string;
                temp.Clear();
                foreach (string s in offerings.Keys)
                {
                    temp.Add(s+" "+offerings[s]);
                }
                ss[4] = string.Join(",", temp.ToArray());
                System.IO.File.WriteAllLines(filename, ss, Helper.GBK);
            }
            private void ToItemJsonSave()
            {
                string saveString = ",{\"type\" : \"ARMOR\",\"id\" : \"SpaceRing\",\"name\" : \"空间戒指\",\"volume\" : 0,\"weight\" : " + me_weight + ",\"storage\" : " + me_storage + ",\"material_thickness\" : 0,\"description\" : \"这是什么，空间戒指？哈哈俺果然是穿越来当主\\n角的，如果里面还有一个老爷爷就更好了。\\n这是一个黑灰色不起眼的戒指\",\"to_hit\" : 0,\"color\" : \"light_green\",\"encumberance\" : 0,\"price\" : 999999,\"material\" : [\"SILVER\", \"NULL\"],\"coverage\" : 0,\"rarity\" : 12,\"symbol\" : \"[\",\"bashing\" : 0,\"cutting\" : 0,\"warmth\" : 0,\"enviromental_protection\" : 0,\"phase\" : \"solid\"}";
                int i = 0;
                int cell = 0;
                string[] ss = System.IO.File.ReadAllLines("data/raw/items/mods.json", Helper.GBK);
                for (i = 0; i < ss.Length; i++)
                {
                    if (ss[i].IndexOf("SpaceRing") > -1)
                    {
                        cell = i;
                        break;
                    }
                }
                if (cell == 0)
                {
                    for (i = ss.Length - 1; i > 0; i--)
                    {
                        if(ss[i].IndexOf("]") > -1 )
                        {
                            cell = i;
                            break;
                        }
                    }
                    List<string> list = new List<string>();
                    list.AddRange(ss);
                    list.Insert(cell, "");
                    ss = list.ToArray();
                    cell = i;
                }
                ss[cell] = saveString;
                System.IO.File.WriteAllLines("data/raw/items/mods.json", ss, Helper.GBK);
            }
        }


        public SpaceRing()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        private void showWeight()
        {
            int weight = 0;
            int volume = 0;
            foreach (Storage s in ringStorage.Values)
            {
                weight += s.weight;
                volume += s.volume;
            }
            labelRingWeight.Text = "戒指内物品：\n　重量：" + weight + "\n　体积：" + volume;
            weight = 0;
            volume = 0;
            foreach (Storage s in meStorage.Values)
            {
                weight += s.weight;
                volume += s.volume;
            }
            int me_container = 0,me_liquid=0;

            foreach (Storage s in meStorage.Values)
            {
                if (s.goods == null) continue;
                if (s.goods.phase == "liquid")
                {
                    me_liquid += s.volume;
                }
                else if (s.goods.phase == "container")
                {
                    me_container += ((Container)s.goods).contain * s.count;
                }
            }
            labelMeWeight.Text = "背包内物品：\n　重量：" + weight +"\n　体积："+volume +"\n　液体："+me_liquid +"\n　容积："+me_container;
            labelRing.Text  = "戒指属性：\n　空间："+ring.volume +"\n　背包："+ring.me_storage +"\n　减重："+ring.me_weight;
        }

        private void addContainer(string id, string name_en, string name, int contain,int volume,int weight)
        {
            Container c = new Container(id, name_en, name, contain, volume, weight);
            if (!Goods.goods.ContainsKey(c.id))
            {//原版桶特殊处理
                Goods.goods.Add(c.id, c);
            }
        }

		void SpaceRing_Load(object sender, EventArgs e)
        {
            foreach (string file in System.IO.Directory.GetFiles("data/raw/items", "*.json"))
            {
                string s = System.IO.File.ReadAllText(file, Helper.GBK).Replace(" ", "");
                string[] ss = s.Split(new string[] { "}," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ss1 in ss)
                {
                    if (ss1.Length < 50) continue;
                    Goods goods = new Goods(ss1 + ",");
                    if (!Goods.goods.ContainsKey(goods.id))
                    {//原版桶特殊处理
                        Goods.goods.Add(goods.id, goods);
                    }
                }
            }
            addContainer("keg", "aluminum keg", "铝桶", 200, 200, 12);
            addContainer("jerrycan_big", "steel jerrycan", "钢制油罐", 100, 100, 7);
            addContainer("waterskin", "waterskin", "皮质水袋", 6, 6, 4);
            addContainer("flask_glass", "glass flask", "玻璃烧瓶", 1, 1,0);
            addContainer("jug_plastic", "gallon jug", "水桶", 10, 10,2);
            addContainer("jerrycan", "plastic jerrycan", "塑料油罐", 40, 40,4);
            addContainer("canteen", "plastic canteen", "塑料水壶", 6, 6,2);
            addContainer("box_small", "sm. cardboard box", "小型纸板箱", 4, 4,1);
            addContainer("can_food", "tin can", "锡罐", 1, 1, 0);
            addContainer("can_drink", "aluminum can", "铝罐", 1, 1, 0);
            addContainer("bottle_glass", "glass bottle", "玻璃瓶", 3, 3, 2);
            addContainer("bottle_plastic", "plastic bottle", "塑料瓶", 2, 2, 0);
            addContainer("bag_plastic", "plastic bag", "塑料袋", 0, 1, 0);
            addContainer("jar_glass", "glass jar", "玻璃广口瓶", 1, 1, 1);
            LoadUserList();
            SpaceRing_ResizeEnd(null, null);
		}
        private void LoadUserList()
        {
            foreach (string file in System.IO.Directory.GetFiles("save", "*.sav"))
            {
                string name = System.IO.Path.GetFileName(file).Replace(".sav", "");
                comboBoxUser.Items.Add(name);
            }
            if( comboBoxUser.Items.Count == 0 ){
                System.Windows.Forms.MessageBox.Show("没找到存档");
            }
            else
            {
                    comboBoxUser.SelectedIndex = 0;
            }
            
        }
        public string filename_save
        {
            get { return "save/" + currentUser + ".sav"; }
        }
        private void LoadSave()
        {
            if (!System.IO.File.Exists(filename_save))
            {
                System.Windows.Forms.MessageBox.Show("大侠请节哀");
                return;
            }
            filetime = System.IO.File.GetLastWriteTime(filename_save);
            ring = new SpaceRing.Ring();
            listbox_me.Items.Clear();
            listbox_ring.Items.Clear();
            meStorage.Clear();
            ringStorage.Clear();
            storageLine = 0;
            if (currentUser.Length < 1) return;
            string[] ss = System.IO.File.ReadAllLines(filename_save, Helper.GBK);
            if (ss.Length < 8) return;
			for(;storageLine < ss.Length && !ss[storageLine].StartsWith("I");storageLine++);//jump wield_contents
            for (int i = storageLine; i < ss.Length; i++)
            {
                if (ss[i].StartsWith("I") && ss[i].Length>=20 && ss[i].Length <=100)
                {
                    Storage s = new Storage(ss[i],false);
                    if (s.id == "SpaceRing") continue;
                    if (i < ss.Length - 1 && ss[i + 1].StartsWith("C"))
                    {
                        s.AddLiquid(ss[i + 1]);
                        i++;
                    }
                    if (meStorage.ContainsKey(s.key))
                    {
                        meStorage[s.key].Add(s);
                    }
                    else
                    {
                        meStorage.Add(s.key, s);
                    }
                }
            }
            foreach (Storage s in meStorage.Values)
            {
                listbox_me.Items.Add(s);
            }
            if (ring.items_string.Length > 0)
            {
                ss = ring.items_string.Split(Helper.逗号, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in ss)
                {
                    Storage st = new Storage(s,true);
                    if (ringStorage.ContainsKey(st.key))
                    {
                        ringStorage[st.key].Add(st);
                    }
                    else
                    {
                        ringStorage.Add(st.key, st);
                    }
                }
            }
            foreach (Storage s in ringStorage.Values)
            {
                listbox_ring.Items.Add(s);
            }
            showWeight();
        }
		/// <summary>
		/// 砍掉原wield_contexts和后面没用的属性，留下背包和戒指属性。
		/// </summary>
		public void Save()
        {
            if (!System.IO.File.Exists(filename_save))
            {
                System.Windows.Forms.MessageBox.Show("大侠请节哀");
                return;
            }
            int start = 0; int end = 0;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            List<string> list = new List<string>();
            
            bool found=false;
            list.AddRange(System.IO.File.ReadAllLines(filename_save,Helper.GBK));
            for (int i = 0; i < list.Count; i++)
            {
                if (start == 0 && list[i].StartsWith("I"))
                {
                    start = i;
                }
                else if (start > 0)
                {
                    if (end == 0 && list[i].StartsWith("w",true,null))
                    {
                        end = i;
                    }
                    if (list[i].IndexOf("SpaceRing") > -1)
                    {
                        found = true;
                    }
                }
            }
            if (start == 0)
            {//背包为空时，放在穿戴物品之前
                start = end = list.FindIndex(l => l.StartsWith("W"));
                found = list.Exists(l => l.StartsWith("W") && l.IndexOf("SpaceRing") > -1);
            }
            if (start < 0) start = end = list.Count;
            if(end==0) end = list.Count;
            list.RemoveRange(start, end - start);
            if (!found)
            {
                list.Insert(start, "W 33 SpaceRing -1 0 0 0 0 null -1 0 NULL 0 -1 -1 -1 ''");
            }
            foreach (Storage s in meStorage.Values)
            {
                sb.AppendLine(s.toLine(false));
            }
            list.Insert(start, sb.ToString());
            System.IO.File.WriteAllLines(filename_save, list.ToArray(), Helper.GBK);
            list.Clear();
            foreach (Storage s in ringStorage.Values)
            {
                list.Add(s.toRingSave());
            }
            ring.items_string = string.Join(",", list.ToArray());
            ring.ToSave();
            filetime = System.IO.File.GetLastWriteTime(filename_save);
        }

    
		void buttonToRing_Click(object sender, EventArgs e)
        {
            if (listbox_me.SelectedItem == null)
            {
                showWeight();
                listbox_ring.RefreshAllItems();
                listbox_me.RefreshAllItems();
                return;
            }
            Storage s = (Storage)listbox_me.SelectedItem;
            meStorage.Remove(s.key);
            if (s.liquid != null)
            {
                if (ringStorage.ContainsKey(s.liquid.key))
                {
                    ringStorage[s.liquid.key].Add(s.liquid);
                }
                else
                {
                    ringStorage.Add(s.liquid.key, s.liquid);
                    listbox_ring.Items.Add(s.liquid);
                }
                s.liquid = null;
            }
            if (ringStorage.ContainsKey(s.key))
            {
                ringStorage[s.key].Add(s);
            }
            else
            {
                ringStorage[s.key] = s;
                listbox_ring.Items.Add(s);
            }
            listbox_me.Items.Remove(s);
            buttonToRing_Click(null, null);
        }
        private void SpaceToMe(int count)
        {
            List<Storage> list = new List<Storage>();
            foreach (Storage s in listbox_ring.SelectedItems)
            {
                list.Add(s);
            }
            foreach (Storage s in list)
            {
                int take = count;
                if (s.count > take)
                {
                    s.count -= take;
                }
                else
                {
                    take = s.count;
                    listbox_ring.Items.Remove(s);
                    ringStorage.Remove(s.key);
                }
                Storage s2 = s.copy(take);
                if (meStorage.ContainsKey(s2.key))
                {
                    meStorage[s2.key].Add(s2);
                    listbox_me.RefreshAllItems();
                }
                else
                {
                    meStorage[s2.key] = s2;
                    listbox_me.Items.Add(s2);
                }
            }
            listbox_me.RefreshAllItems();
            listbox_ring.RefreshAllItems();
            showWeight();
        }
		void buttonToAll_Click(object sender, EventArgs e)
        {
            SpaceToMe(9999);
        }
		void buttonToMe_Click(object sender, EventArgs e)
        {
            SpaceToMe(1);
        }
		void buttonToMe10_Click(object sender, EventArgs e)
        {
            SpaceToMe(10);
        }
		void buttonToMe100_Click(object sender, EventArgs e)
        {
            SpaceToMe(100);
        }

        private void comboBoxUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentUser = comboBoxUser.Text;
            LoadSave();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void buttonClearMap_Click(object sender, EventArgs e)
        {
            FormClear f = new FormClear();
            f.Show();
        }

        private void SpaceRing_Activated(object sender, EventArgs e)
        {
            if (System.IO.File.GetLastWriteTime(filename_save) > filetime)
                
            {
                filetime = System.IO.File.GetLastWriteTime(filename_save);
                if (System.Windows.Forms.MessageBox.Show("存档变更，是否重新载入", "系统提示", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question)
                      == System.Windows.Forms.DialogResult.OK)
                    LoadSave();
            }
        }

        private void SpaceRing_ResizeEnd(object sender, EventArgs e)
        {
            listbox_ring.Height = listbox_me.Height-23;
        }

       
        private void FilterList(string text)
        {
            
        }

        private void comboBoxFilter_TextUpdate(object sender, EventArgs e)
        {
            string type = null;
            string text = comboBoxFilter.Text;
            switch (text)
            {
                case "弹药":type = "AMMO";break;
                case "武器":type = "GUN";break;
                case "食物":type = "COMESTIBLE";break;
                case "工具":type = "TOOL";break;
                case "衣物":type = "ARMOR";break;
                case "书籍":type = "BOOK";break;
                case "容器":type = "container";break;
                case "杂物":type = "";break;
                case "尸体":text = "corpse";break;
				case "全部":text = "";break;
            }
            listbox_ring.Items.Clear();
            if (type == null)
            {

                foreach (Storage s in ringStorage.Values)
                {
                    if (s.name.IndexOf(text) > -1)
                    {
                        listbox_ring.Items.Add(s);
                    }
                }
            }
            else
            {
                foreach (Storage s in ringStorage.Values)
                {
                    if (s.goods != null && s.goods.type == type)
                    {
                        listbox_ring.Items.Add(s);
                    }
                }
            }
        }

        private void buttonClearRing_Click(object sender, EventArgs e)
        {
            List<Storage> list = new List<Storage>();
            foreach (Storage s in listbox_ring.SelectedItems)
            {
                list.Add(s);
            }
            foreach (Storage s in list)
            {
                ring.add_offerings(s);
                listbox_ring.Items.Remove(s);
                ringStorage.Remove(s.key);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("祭献物品能增加戒指空间\n祭献尸体能减轻负重\n祭献生化插件能增加背包容积，最大255\n集齐所以尸体和插件能使戒指功能升级。\n\n\t\tby author@example.com");
        }

        

        public class Storage
        {
            public string id;
            public string name;
            public string size;
            public string line;
            public int count;
            public int damage;
            public int strong;
            public int fire;
            public int FIT;
            public int sort;
            public int ascii;
            public bool isCount;
            public Goods goods;
            public Storage liquid;
            public int weight { get { if (goods == null) return 0; return Convert.ToInt32(Math.Ceiling(count * 1.0 / goods.count) * goods.weight); } }
            public int volume { get { if (goods == null) return 0; return Convert.ToInt32(Math.Ceiling(count * 1.0 / goods.count) * goods.volume); } }
            private static string[] damage_name = {"","微损坏","中损坏","重损坏","损坏"};
            private static string[] strong_name = { "", "强化", "强化2", "强化3", "强化4" };
            private static string[] fire_name = { "", "烧焦", "烧焦2", "烧焦3", "烧焦4" };
            public static string[] bio_id = {"bio_null",
            	              	 "bio_batteries", "bio_metabolics", "bio_solar",
                                 "bio_torsionratchet", "bio_furnace", "bio_ethanol", "bio_memory",
                                 "bio_ears", "bio_eye_enhancer", "bio_membrane", "bio_targeting",
                                 "bio_gills", "bio_purifier", "bio_climate", "bio_storage",
                                 "bio_recycler", "bio_digestion", "bio_tools", "bio_shock",
                                 "bio_heat_absorb", "bio_carbon", "bio_armor_head", "bio_armor_torso",
            	                 "bio_armor_arms", "bio_armor_legs", "bio_flashlight", "bio_night_vision",
            	                 "bio_infrared", "bio_face_mask", "bio_ads", "bio_ods",
            	                 "bio_scent_mask", "bio_scent_vision", "bio_cloak", "bio_painkiller",
            	                 "bio_nanobots", "bio_heatsink", "bio_resonator", "bio_time_freeze",
                                 "bio_teleport", "bio_blood_anal", "bio_blood_filter", "bio_alarm",
                                 "bio_evap", "bio_lighter", "bio_claws", "bio_blaster",
                                 "bio_laser", "bio_emp", "bio_hydraulics", "bio_water_extractor",
            	                 "bio_magnet", "bio_fingerhack", "bio_lockpick", "bio_ground_sonar",
            	                 "bio_power_armor_interface", "bio_dis_shock", "bio_dis_acid", "bio_drain",
                                 "bio_noise","bio_power_weakness","bio_stiff"};

            public static string[] corpse_name = { "人类", "松鼠", "野兔", "鹿", "驼鹿", "狼", "郊狼", "黑熊", "美洲豹", "乌鸦",
        				"狗", "猫", "巨型蚂蚁幼虫", "巨型蚂蚁", "巨型兵蚁", "巨型蚁后", "真菌昆虫", "巨型苍蝇", "巨型蜜蜂", "巨型黄蜂",
            			"异型魔怪", "巨噬蠕虫", "不完整的蠕虫", "丧尸", "丧尸警察", "尖叫者", "吐酸丧尸", "放电丧尸", "烟鬼", "丧尸狗",
            			"凶暴丧尸兽", "丧尸浩克", "真菌丧尸", "呕吐者", "真菌呕吐者", "骷髅", "丧尸巫妖", "丧尸科学家", "丧尸士兵", "肉钩丧尸",
            			"丧尸领主", "伤痕累累的丧尸", "丧尸儿童", "伽卜沃奇", "三尖树", "三尖树苗", "三尖树女王", "突变匍匐植物母体", "爬行藤蔓", "碧奥兰蒂",
            			"藤蔓兽", "三尖树之心", "变异蕈", "变异蕈", "变异蕈幼苗", "孢子", "变异尖塔蕈", "真菌墙", "变形怪体", "小变形怪体",
            			"畸变人", "独眼怪", "蠕行尸团", "下水道变异鱼", "下水道变异蛇", "瘟疫之鼠", "瘟疫鼠王", "巨型蚊子", "巨型蜻蜓", "巨型蜈蚣",
            			"巨型青蛙", "巨型鼻涕虫", "达蒙提克幼虫", "达蒙提克", "狼蛛", "网蛛", "跳跳蛛", "活板门蛛", "黑寡妇", "深渊魔虫",
            			"阿弥壳之魔", "狗", "触手狗", "怪形", "人面蜗牛", "扭曲怪", "漩涡", "飞水螅", "恐怖猎手", "米戈",
            			"育革", "果决星人", "灼热之眼", "科瑞克", "格拉肯", "苍白之体", "恐怖牛头怪", "幽暗之影", "霸王之卵", "霸王之卵",
            			"幽影蛇", "眼球机器人", "飞锯", "机器昆虫", "保安机器人", "反恐排爆机器人", "巡逻机器人", "隧道掘进机器人", "三脚机器人", "比利",
            			"坦克机器人", "炮台2型", "炮台1型","丧尸","巨型蜜蜂","巨型蚂蚁","你的母亲"};
            
			public Storage() { }
            public Storage(string line, bool isRing=false)
            {
                this.line = line;
                if (line.IndexOf("FIT") > -1)
                {
                    FIT = 1;
                }
                if(isRing)
                {
                	string[] cell = line.Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
                    id = cell[0];
                    count = int.Parse(cell[1]);
                    damage = int.Parse(cell[2]);
                    strong = int.Parse(cell[3]);
                    fire = int.Parse(cell[4]);
                    size = cell[5];
                    FIT = int.Parse(cell[6]);
                    sort = int.Parse(cell[7]);
                }
                else
                {
                    string[] cell = line.Replace("FIT","").Split(Helper.空格, StringSplitOptions.RemoveEmptyEntries);
                    id = cell[2];
                    count = int.Parse(cell[3]);
                    if (count == -1) count = 1;
                    else isCount = true;
                    damage = int.Parse(cell[4]);
                    strong = int.Parse(cell[5]);
                    fire = int.Parse(cell[6]);
                    size = cell[7];
                    sort = int.Parse(cell[13]);
                    ascii = int.Parse(cell[1]);
                }
                if (Goods.goods.ContainsKey(id))
                {
                    goods = Goods.goods[id];
                    name = goods.name;
                }
                else
                {
                    name = id;
                }
                if (ascii == 0) ascii = 65;
                if (!isCount)
                {
                    if (goods != null && goods.count > 1) isCount = true;
                }
                if (id != "corpse")
                {
                    sort = -1;
                }
            }
            public string key
            {
                get
                {
                    if( liquid != null )
                    {
                        return id + "_" + damage + "_" + strong + "_" + fire + "_" + size + "_" + FIT + "_" + sort + "_" + liquid.id + "_" + liquid.count / count;
                    }
                    return id + "_" + damage + "_" + strong + "_" + fire + "_" + size + "_" + FIT + "_" + sort;
                }
            }
            bool isUse
            {
                get
                {
                    if (id.EndsWith("_on") || id == "lightstrip")
                        return true;
                    return false;
                }
            }
            bool isTime
            {
                get
                {
                    if ((goods != null && goods.type == "COMESTIBLE")
                        || isUse)
                        return true;
                    return false;
                }
            }

            public override string ToString()
            {
                string re = "";
                if (liquid != null)
                {
                    re = liquid.count + liquid.name + " 在 ";
                }
                re += name;
                if (id == "corpse")
                {
                    re = corpse_name[sort]+"的尸体";
                }
                if(size != "0") re += size;
                if( count >1) re = re + "(" + count + ")";
                List<string> list = new List<string>();
                if (damage > 0) list.Add(damage_name[damage]);
                if (strong > 0) list.Add(strong_name[strong]);
                if (fire > 0) list.Add(fire_name[fire]);
                if (FIT > 0) list.Add("合体");
                if (list.Count > 0) re = re +"("+ string.Join(",",list.ToArray())+")";
                return re;
            }
            public void Add(Storage item)
            {
                count += item.count;
                if (liquid != null)
                {
                    liquid.Add(item.liquid);
                }
            }
            public void AddLiquid(string line)
            {
                liquid = new Storage(line,false);
            }
            public string toLine(bool isLiquid = false)
            {
                string re = (isLiquid ? "C" : "I") + "  " + ascii + " " + id + " " + (isCount ? count.ToString() : "-1") + " " + damage + " " + strong + " " + (FIT == 0 ? "" : "FIT ") + fire + " " + size + " null -1 " + (isTime?"999999":"0") + " NULL " + (isUse?"1":"0") + " " + sort + " -1 -1 ''";
                if (!isCount)
                {
                    List<string> list = new List<string>();
                    if (liquid != null)
                    {
                        re +=  "\r\n" + liquid.copy(liquid.count / count).toLine(true);
                    }
                    for (int i = 0; i < count; i++)
                    {
                        list.Add(re);
                    }
                    return string.Join("\n",list.ToArray());
                }
                else
                {
                    return re;
                }
            }
            public string toRingSave()
            {
                return id + " " + count + " " + damage + " " + strong + " " + fire + " " + size + " " + FIT + " " + sort;
            }
            
            public string toRingUpdate()
            {
                return id +" "+ count;
            }
            public Storage copy(int count)
            {
                Storage s = new Storage();
                s.id = id;
                s.damage = damage;
                s.fire = fire;
                s.isCount = isCount;
                s.name = name;
                s.size = size;
                s.strong = strong;
                s.goods = goods;
                s.count = count;
                s.sort = sort;
                s.FIT = FIT;
                s.ascii = ascii;
                return s;
            }
            
        }

        public class Goods
        {
            public string id;
            public string name;
            public string phase;
            public string type;
            public int weight;
            public int volume;
            public int count;//charges
            public int charges;
            public int price;
            public int price_ring;
            public bool isLiquid;
            public Goods()
            {

            }

            public Goods(string s)
            {
                this.id = Helper.CutString(s, "\"id\":\"", "\"");
                this.name = Helper.CutString(s, "\"name\":\"", "\"");
                this.type = Helper.CutString(s, "\"type\":\"", "\"");
                this.weight = int.Parse(Helper.CutString(s, "\"weight\":", ","));
                string temp = Helper.CutString(s, "\"volume\":", ",");
                if (temp.Length == 0)
                {
                    this.volume = 0;
                }
                else
                {
                    this.volume = int.Parse(temp);
                }
                temp = Helper.CutString(s, "\"count\":", ",");
                if (temp.Length == 0)
                {
                    this.count = 1;
                }
                else
                {
                    this.count = int.Parse(temp);
                }
                temp = Helper.CutString(s, "\"max_charges\":", ",");
                if (temp.Length == 0)
                {
                    this.charges = 0;
                }
                else
                {
                    this.charges = int.Parse(temp);
                }
                temp = Helper.CutString(s, "\"price\":", ",");
                if (temp.Length == 0 || temp.Length > 5)
                {
                    price = 0;
                    price_ring = 1;
                }
                else
                {
                    price = int.Parse(temp);
                    price_ring = (int)Math.Pow(price,0.3);
                }
                if (charges == 0)
                {
                    temp = Helper.CutString(s, "\"charges\":", ",");
                    if (temp.Length == 0)
                    {
                        this.charges = 0;
                    }
                    else
                    {
                        this.charges = int.Parse(temp);
                    }
                }

                if( count==1 && charges > 1 )
                    count = charges;
                phase = Helper.CutString(s, "\"phase\":\"", "\"");
                if( phase == "liquid" ) isLiquid = true;
            }

            public override string ToString()
            {
                return name;
                
            }
            public static Dictionary<string, Goods> goods = new Dictionary<string, Goods>();
        }
        public class Container:Goods
        {
            public int contain;
            public Container(){}
            public Container(string id, string name_en, string name,int contain,int volume,int weight)
            {
                this.id = id;
                this.name = name;
                this.contain = contain;
                this.volume = volume;
                this.weight = weight;
                this.count = 1;
                this.phase = "container";
                this.isLiquid = false;
                this.type = "container";
            }
        }
    }
}
