using System.Data.SqlClient;

namespace Item_Creator
{
    class SQL
    {
        /// <summary>
        /// Writes one stat or amount row, linked to the item's tItem row through ItemKey.
        /// </summary>
        public static void InsertDataValue(string ItemKey, int DataID, int Value)
        {
            using (SqlConnection con = new SqlConnection(Main.SQLInformation))
            {
                con.Open();
                SqlCommand data = new SqlCommand("INSERT INTO tItemData (nItemKey, nDataID, nValue) VALUES (@ItemKey, @DataID, @Value)", con);
                data.Parameters.AddWithValue("@ItemKey", ItemKey);
                data.Parameters.AddWithValue("@DataID", DataID);
                data.Parameters.AddWithValue("@Value", Value);
                data.ExecuteNonQuery();
            }
        }
    }
}
