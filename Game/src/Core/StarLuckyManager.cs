/*
 * Sets up four lucky boxes from the star lucky config and runs a draw from one of them. The
 * constructor reads each box's price, two star chances and two equipment chances, each with its
 * own list of ids. It then doubles the fourth chance. GetLuckyResult charges gold or diamonds and
 * rolls the four chances on their own. Each win updates the item manager's stars or package, and
 * player data is saved once at the end.
 */
using BTool;

namespace Core
{
    public class StarLuckyManager
    {
        static StarLuckyManager self;
        CsvData starLuckyConfig;

        internal class Lucky
        {
            //幸运钻石 有各种概率获得
            internal int[] ratios = new int[4];
            internal string[] equipsArr1;
            internal string[] equipsArr2;
            internal int pay;

            internal void SetContent(CsvData starLuckyConfig, int row1, int row2, int row3, int row4, int col)
            {
                // The price always comes from config row 1 in the box's column.
                pay = int.Parse(starLuckyConfig.GetDataByIndex(1, col));
                ratios[0] = int.Parse(starLuckyConfig.GetDataByIndex(row1, col));
                ratios[1] = int.Parse(starLuckyConfig.GetDataByIndex(row2, col));

                // The equipment cells are "percent|id/id/...". For example "30|a/b" gives 30 and
                // ids a and b.
                string[] contentArr = starLuckyConfig.GetDataByIndex(row3, col).Trim().Split('|');
                ratios[2] = int.Parse(contentArr[0]);
                equipsArr1 = contentArr[1].Split('/');

                contentArr = starLuckyConfig.GetDataByIndex(row4, col).Trim().Split('|');
                ratios[3] = int.Parse(contentArr[0]);
                equipsArr2 = contentArr[1].Split('/');
            }
        }
        Lucky[] luckyBoxes = new Lucky[4];

        StarLuckyManager()
        {
            starLuckyConfig = Global.Self.GameConfig.ReadStarLuckyConfig();

            luckyBoxes[0] = new Lucky();
            // Box k uses column k + 1. Its rows shift by one per box, so box k's second star row
            // is box k + 1's first.
            luckyBoxes[0].SetContent(starLuckyConfig,2,3,7,8,1);
            luckyBoxes[1] = new Lucky();
            luckyBoxes[1].SetContent(starLuckyConfig, 3, 4, 8, 9, 2);
            luckyBoxes[2] = new Lucky();
            luckyBoxes[2].SetContent(starLuckyConfig, 4, 5, 9, 10, 3);
            luckyBoxes[3] = new Lucky();
            luckyBoxes[3].SetContent(starLuckyConfig, 5, 6, 10, 11, 4);

            // The second equipment chance is doubled after reading. A value of 15 becomes 30.
            luckyBoxes[0].ratios[3] *= 2;
            luckyBoxes[1].ratios[3] *= 2;
            luckyBoxes[2].ratios[3] *= 2;
            luckyBoxes[3].ratios[3] *= 2;
        }

        internal Lucky[] LuckyBoxes
        {
            get
            {
                return luckyBoxes;
            }
        }

        internal static StarLuckyManager Create()
        {
            if(self == null)
            {
                self = new StarLuckyManager();
            }

            return self;
        }

        internal Item[] GetLuckyResult(int index)
        {

            // Boxes 0 and 1 cost gold, boxes 2 and 3 cost diamonds. The index must be 0 to 3.
            if (index <= 1)//大部分使用金币
            {
                Global.Self.ItemManager.PaySomeGold(LuckyBoxes[index].pay);
            }
            else//大部分使用钻石
            {
                Global.Self.ItemManager.PaySomeDiamond(LuckyBoxes[index].pay);
            }

            Item[] result = new Item[4];
            // Random.Range(0, 100) returns 0 to 99, so a ratio of 30 wins 30 times in 100. Values
            // of 100 or more always win, and 0 or less never does.
            result[0] = UnityEngine.Random.Range(0,100) < LuckyBoxes[index].ratios[0] ? new Item_Star(index):null;
            if(result[0] != null)
                Global.Self.ItemManager.Stars[result[0].ColorQuality]++;

            // The second star roll gives a star one step above the box index.
            result[1] = UnityEngine.Random.Range(0, 100) < LuckyBoxes[index].ratios[1] ? new Item_Star(index+1) : null;
            if (result[1] != null)
                Global.Self.ItemManager.Stars[result[1].ColorQuality]++;


            if (UnityEngine.Random.Range(0, 100) < LuckyBoxes[index].ratios[2])
            {
                // Picks one id at random from the box's first equipment list.
                string equipId = LuckyBoxes[index].equipsArr1[UnityEngine.Random.Range(0, LuckyBoxes[index].equipsArr1.Length)];
                result[2] = ItemManager.GetALuckyEquip(equipId);
                Global.Self.ItemManager.PutEquipInPackageAtFirstNullIndex(result[2] as Item_Equip);
            }

            if (UnityEngine.Random.Range(0, 100) < LuckyBoxes[index].ratios[3])
            {

                string equipId = LuckyBoxes[index].equipsArr2[UnityEngine.Random.Range(0, LuckyBoxes[index].equipsArr2.Length)];
                result[3] = ItemManager.GetALuckyEquip(equipId);
                Global.Self.ItemManager.PutEquipInPackageAtFirstNullIndex(result[3] as Item_Equip);

            }

            // Saved once after all four rolls. Result slots whose roll failed stay null.
            Global.Self. SavePlayerData();

            return result;
        }

    }
}
