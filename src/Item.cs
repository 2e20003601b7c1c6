/*
 * Writes new items straight into the database named by Main.SQLInformation. Create inserts the
 * base tItem row, and the Insert...Stats and InsertAmountValue methods then attach numbered values
 * to the same item key through SQL.InsertDataValue. The armor, shield and weapon blocks share one
 * layout offset by hundreds, while jewels use their own order.
 */
using System;
using System.Data.SqlClient;

namespace Item_Creator
{
    class Item
    {
        public static void Create(string ItemKey, int CharacterNumber, int Slot, int StorageType, int ItemID)
        {
            // A new connection is opened for each item and disposed by the using block;
            // Main.SQLInformation must already be set by Files.SetupConfig.
            using (SqlConnection con = new SqlConnection(Main.SQLInformation))
            {
                con.Open();
                // Values are passed as parameters, not concatenated into the SQL text; the
                // character number goes to nOwner, the slot to nStorage, and nFlags is always 0.
                SqlCommand main = new SqlCommand("INSERT INTO tItem (nItemKey, nStorageType, nOwner, nStorage, nItemID, nFlags) " +
                    "VALUES (@ItemKey, @StorageType, @Owner, @Slot, @ItemID, @Flags)", con);

                main.Parameters.AddWithValue("@ItemKey", ItemKey);
                main.Parameters.AddWithValue("@StorageType", StorageType);
                main.Parameters.AddWithValue("@Owner", CharacterNumber);
                main.Parameters.AddWithValue("@Slot", Slot);
                main.Parameters.AddWithValue("@ItemID", ItemID);
                main.Parameters.AddWithValue("@Flags", 0);
                main.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Writes sixteen values: keys 800 to 813 in order, then 820 and 821. The five stats sit at
        /// odd keys 805 to 813, and each one follows a fixed value at the key below it, so 804 gets
        /// 0, 806 gets 1, and so on up to 812, which gets 4. Every value is a separate call, so a
        /// throw partway stops the remaining calls.
        /// </summary>
        public static void InsertArmorStats(string ItemKey, int UpEffect, int STR, int END, int DEX, int INT, int SPR)
        {
            SQL.InsertDataValue(ItemKey, 800, UpEffect);
            SQL.InsertDataValue(ItemKey, 801, 0);
            SQL.InsertDataValue(ItemKey, 802, 0);
            SQL.InsertDataValue(ItemKey, 803, 11);
            SQL.InsertDataValue(ItemKey, 804, 0);
            SQL.InsertDataValue(ItemKey, 805, STR);
            SQL.InsertDataValue(ItemKey, 806, 1);
            SQL.InsertDataValue(ItemKey, 807, END);
            SQL.InsertDataValue(ItemKey, 808, 2);
            SQL.InsertDataValue(ItemKey, 809, DEX);
            SQL.InsertDataValue(ItemKey, 810, 3);
            SQL.InsertDataValue(ItemKey, 811, INT);
            SQL.InsertDataValue(ItemKey, 812, 4);
            SQL.InsertDataValue(ItemKey, 813, SPR);
            SQL.InsertDataValue(ItemKey, 820, 0);
            SQL.InsertDataValue(ItemKey, 821, 0);
        }
        /// <summary>
        /// The amount is stored under key 1, apart from the stat blocks.
        /// </summary>
        public static void InsertAmountValue(string ItemKey, int Amount)
        {
            SQL.InsertDataValue(ItemKey, 1, Amount);
        }

        /// <summary>
        /// Jewels use a different order: the fixed 11 comes first at 400, and the stats sit at even
        /// keys 402 to 410 after the markers 0 to 4. UpEffect goes to 418 rather than the first
        /// key. Keys 411 to 416 are skipped, and zeros fill 417 and 419 to 425.
        /// </summary>
        public static void InsertJewelStats(string ItemKey, int UpEffect, int STR, int END, int DEX, int INT, int SPR)
        {
            SQL.InsertDataValue(ItemKey, 400, 11);
            SQL.InsertDataValue(ItemKey, 401, 0);
            SQL.InsertDataValue(ItemKey, 402, STR);
            SQL.InsertDataValue(ItemKey, 403, 1);
            SQL.InsertDataValue(ItemKey, 404, END);
            SQL.InsertDataValue(ItemKey, 405, 2);
            SQL.InsertDataValue(ItemKey, 406, DEX);
            SQL.InsertDataValue(ItemKey, 407, 3);
            SQL.InsertDataValue(ItemKey, 408, INT);
            SQL.InsertDataValue(ItemKey, 409, 4);
            SQL.InsertDataValue(ItemKey, 410, SPR);
            SQL.InsertDataValue(ItemKey, 417, 0);
            SQL.InsertDataValue(ItemKey, 418, UpEffect);
            SQL.InsertDataValue(ItemKey, 419, 0);
            SQL.InsertDataValue(ItemKey, 420, 0);
            SQL.InsertDataValue(ItemKey, 421, 0);
            SQL.InsertDataValue(ItemKey, 422, 0);
            SQL.InsertDataValue(ItemKey, 423, 0);
            SQL.InsertDataValue(ItemKey, 424, 0);
            SQL.InsertDataValue(ItemKey, 425, 0);
        }

        /// <summary>
        /// Same sequence as InsertArmorStats, shifted to the 700 block: STR goes to 705 here and to
        /// 805 for armor.
        /// </summary>
        public static void InsertShieldStats(string ItemKey, int UpEffect, int STR, int END, int DEX, int INT, int SPR)
        {
            SQL.InsertDataValue(ItemKey, 700, UpEffect);
            SQL.InsertDataValue(ItemKey, 701, 0);
            SQL.InsertDataValue(ItemKey, 702, 0);
            SQL.InsertDataValue(ItemKey, 703, 11);
            SQL.InsertDataValue(ItemKey, 704, 0);
            SQL.InsertDataValue(ItemKey, 705, STR);
            SQL.InsertDataValue(ItemKey, 706, 1);
            SQL.InsertDataValue(ItemKey, 707, END);
            SQL.InsertDataValue(ItemKey, 708, 2);
            SQL.InsertDataValue(ItemKey, 709, DEX);
            SQL.InsertDataValue(ItemKey, 710, 3);
            SQL.InsertDataValue(ItemKey, 711, INT);
            SQL.InsertDataValue(ItemKey, 712, 4);
            SQL.InsertDataValue(ItemKey, 713, SPR);
            SQL.InsertDataValue(ItemKey, 720, 0);
            SQL.InsertDataValue(ItemKey, 721, 0);
        }

        /// <summary>
        /// Same layout in the 500 block, except that 520 receives 65535 where armor and shields
        /// write 0.
        /// </summary>
        public static void InsertWeaponStats(string ItemKey, int UpEffect, int STR, int END, int DEX, int INT, int SPR)
        {
            SQL.InsertDataValue(ItemKey, 500, UpEffect);
            SQL.InsertDataValue(ItemKey, 501, 0);
            SQL.InsertDataValue(ItemKey, 502, 0);
            SQL.InsertDataValue(ItemKey, 503, 11);
            SQL.InsertDataValue(ItemKey, 504, 0);
            SQL.InsertDataValue(ItemKey, 505, STR);
            SQL.InsertDataValue(ItemKey, 506, 1);
            SQL.InsertDataValue(ItemKey, 507, END);
            SQL.InsertDataValue(ItemKey, 508, 2);
            SQL.InsertDataValue(ItemKey, 509, DEX);
            SQL.InsertDataValue(ItemKey, 510, 3);
            SQL.InsertDataValue(ItemKey, 511, INT);
            SQL.InsertDataValue(ItemKey, 512, 4);
            SQL.InsertDataValue(ItemKey, 513, SPR);
            SQL.InsertDataValue(ItemKey, 520, 65535);
            SQL.InsertDataValue(ItemKey, 521, 0);
        }
    }
}
