/*
 * Builds a Windows Forms window that collects an item's key, owner, placement, ID, type and stats,
 * then writes the item through Item and logs the result through Files. The constructor fills a
 * two-column table with label and control pairs and keeps every numeric box in Numbers in creation
 * order, so CreateItem can reach fields by index. Choosing another world sets the static World and
 * reruns Files.SetupConfig before the next item is written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Item_Creator
{
    class Main : Form
    {
        /// <summary>
        /// Connection string set by Files.SetupConfig; the tests parse it with
        /// SqlConnectionStringBuilder and open connections with it.
        /// </summary>
        public static string SQLInformation;
        /// <summary>
        /// Config.txt key of the chosen world, whose database Files.SetupConfig connects to.
        /// </summary>
        public static string World = "Teva";
        TableLayoutPanel Panel = new TableLayoutPanel { AutoSize = true, ColumnCount = 2 };
        TextBox Key;
        List<TextBox> Numbers = new List<TextBox>();
        ComboBox Types;

        public Main()
        {
            Text = "Item Creator";
            AutoSize = true;
            // Exist runs before SetupConfig so Config.txt and Log.txt are in place when the config
            // is read.
            Files.Exist();
            Files.SetupConfig();
            ComboBox Worlds = List("World", "Teva", "Apoline");
            // List sets SelectedIndex before this handler is attached, so the handler fires only
            // on later changes, and the first entry, Teva, must match World's starting value.
            Worlds.SelectedIndexChanged += (Sender, Arguments) => { World = Worlds.Text; Files.SetupConfig(); };
            Key = (TextBox)Add("Item key", new TextBox());
            foreach (string Label in new[] { "Character", "Slot", "Storage type", "Item ID" }) Field(Label);
            Types = List("Item type", "Armor", "Shield", "Weapon", "Jewel", "Stack");
            foreach (string Label in new[] { "Up effect", "STR", "END", "DEX", "INT", "SPR", "Amount" }) Field(Label);
            Add("", new Button { Text = "Create" }).Click += CreateItem;
            Controls.Add(Panel);
        }

        Control Add(string Label, Control Box)
        {
            Panel.Controls.Add(new Label { Text = Label, AutoSize = true });
            Panel.Controls.Add(Box);
            return Box;
        }

        void Field(string Label) => Numbers.Add((TextBox)Add(Label, new TextBox { Text = "0" }));

        ComboBox List(string Label, params string[] Values)
        {
            ComboBox Box = (ComboBox)Add(Label, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            Box.Items.AddRange(Values);
            Box.SelectedIndex = 0;
            return Box;
        }

        /// <summary>
        /// Reads every number first, so a bad field stops the item before any row is written.
        /// </summary>
        void CreateItem(object Sender, EventArgs Arguments)
        {
            try
            {
                // Indexes follow creation order: 0 Character, 1 Slot, 2 Storage type, 3 Item ID, 4
                // Up effect, 5 to 9 STR through SPR, 10 Amount; Amount is parsed even for armor,
                // so a non-numeric Amount stops an armor item too.
                List<int> N = Numbers.ConvertAll(Box => int.Parse(Box.Text));
                Item.Create(Key.Text, N[0], N[1], N[2], N[3]);
                switch (Types.Text)
                {
                    case "Armor": Item.InsertArmorStats(Key.Text, N[4], N[5], N[6], N[7], N[8], N[9]); break;
                    case "Shield": Item.InsertShieldStats(Key.Text, N[4], N[5], N[6], N[7], N[8], N[9]); break;
                    case "Weapon": Item.InsertWeaponStats(Key.Text, N[4], N[5], N[6], N[7], N[8], N[9]); break;
                    case "Jewel": Item.InsertJewelStats(Key.Text, N[4], N[5], N[6], N[7], N[8], N[9]); break;
                    // Stack, and any type not matched above, writes only the amount.
                    default: Item.InsertAmountValue(Key.Text, N[10]); break;
                }
                Files.Log("Created " + Types.Text + " item " + Key.Text + " (ID " + N[3] + ") for character " + N[0] + " in " + World);
                MessageBox.Show("Item created.");
            }
            catch (Exception Error)
            {
                Files.Log("Error: " + Error.Message);
                MessageBox.Show(Error.Message, "Item Creator");
            }
        }
    }
}
