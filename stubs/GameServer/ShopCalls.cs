// Part of the server stand-in (GameCalls): the shop's calls, answered from the account and the
// shop tables. The product lists (ShopData with the account's purchases against each product's
// limit), purchases for gold and rubies (the package row's contents), random-box draws from the
// box's item pocket with the server's random, the event random box (its draw, ticket scraps and
// drawers), the cash products once the store has paid for them (the receipt names the product's
// store id; what is bought goes straight to the account, as this server keeps no mail), the
// daily-ruby subscription, and the wander merchant (its stock, the time it stays, one refresh).
using System;
using System.Collections.Generic;
using System.Linq;
using masquerade_netmodule;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed partial class GameCalls
    {
        // What a shop call refuses beyond the shared codes.
        public const int ErrPurchaseLimit = 90020;
        public const int ErrNotPaid = 90021;
        public const int ErrNotYet = 90022;

        // SELLINGTYPE RANDOMBOX, FREERANDOMBOX and DAILYRUBY, CURRENCY CASH, the merchant's
        // category (SHOPCATEGORY NONE).
        const string RandomBox = "3", FreeRandomBox = "4", DailyRuby = "5", Cash = "3", MerchantCategory = "0";
        // CURRENCY and the requests' money types: 1 ruby, 2 gold; an event box bought with ticket
        // scraps names money type 5.
        const int Ruby = 1, Gold = 2, TicketMoney = 5;
        // The event box's bulk draw: eleven boxes for ten prices (UIPopupShopRandomBox).
        const int BulkDraw = 11;
        // What a draw hands out: an item (REWARDTYPE ITEM).
        const byte RewardItem = 1;
        // The kind of an item is its index's digit at 10^8 (ITEMTYPE EQUIPMENT, JEWEL).
        const int EquipmentType = 1, JewelType = 5;

        // The server's own random, for draws and success rates.
        readonly Random _random = new Random();
        // Per event box, the accounts that drew from it, the latest first.
        readonly Dictionary<int, List<EventGachaWinUserInfo>> _eventDrawers = new Dictionary<int, List<EventGachaWinUserInfo>>();

        enum ShopKind { Cash, RandomBox, GameCurrency }

        List<Dictionary<string, string>> ShopRows(ShopKind kind)
        {
            return DataTable.Rows(_dataDir, "ShopData").FindAll(shop =>
            {
                if (IsBox(shop)) return kind == ShopKind.RandomBox;
                return kind == (shop["Currency"] == Cash ? ShopKind.Cash : ShopKind.GameCurrency);
            });
        }

        static bool IsBox(Dictionary<string, string> shop)
        {
            return shop["SellingType"] == RandomBox || shop["SellingType"] == FreeRandomBox;
        }

        // BuyCount limits how often an account may buy a product (0: no limit); a random box's
        // BuyCount is the boxes one purchase opens, so boxes have no limit.
        static short Limit(Dictionary<string, string> shop)
        {
            return IsBox(shop) ? (short)0 : short.Parse(shop["BuyCount"]);
        }

        static short CanBuy(Account a, Dictionary<string, string> shop)
        {
            int bought;
            a.Purchases.TryGetValue(int.Parse(shop["Index"]), out bought);
            return (short)Math.Max(0, Limit(shop) - bought);
        }

        static bool LimitReached(Account a, Dictionary<string, string> shop)
        {
            return Limit(shop) > 0 && CanBuy(a, shop) == 0;
        }

        static void Count(Account a, Dictionary<string, string> shop)
        {
            int id = int.Parse(shop["Index"]);
            int bought;
            a.Purchases.TryGetValue(id, out bought);
            a.Purchases[id] = bought + 1;
        }

        // Takes the price from the balance of the currency; 0, or the error code.
        static int Pay(Account a, int currency, int price)
        {
            switch (currency)
            {
                case Ruby:
                    if (a.Ruby < price) return ErrNotEnoughRuby;
                    a.Ruby -= price;
                    return 0;
                case Gold:
                    if (a.Gold < price) return ErrNotEnoughGold;
                    a.Gold -= price;
                    return 0;
                default:
                    return ErrBadRequest;
            }
        }

        // Adds an item: equipment and jewels a piece each, the others to their stack. The lists get
        // what the client adds (ItemMgr.AddListItem): the new pieces and the stack with its new
        // count. Returns the stack or the last piece.
        static ItemInfo GiveItem(Account a, int itemID, int count, List<ItemInfo> items, List<ItemInfo_Equip> equips, List<ItemInfo_Jewel> jewels)
        {
            a.ItemVersion++;
            ItemInfo given = null;
            int type = itemID / 100000000;
            for (int i = 0; i < count && (type == EquipmentType || type == JewelType); i++)
            {
                if (type == EquipmentType)
                {
                    ItemInfo_Equip equip = new ItemInfo_Equip { mID = itemID, mIdx = a.NewItemIdx(), mCnt = 1 };
                    a.Equips.Add(equip);
                    equips.Add(equip);
                    given = equip;
                }
                else
                {
                    ItemInfo_Jewel jewel = new ItemInfo_Jewel { mID = itemID, mIdx = a.NewItemIdx(), mCnt = 1 };
                    a.Jewels.Add(jewel);
                    jewels.Add(jewel);
                    given = jewel;
                }
            }
            if (given != null) return given;

            ItemInfo stack = a.Items.Find(i => i.mID == itemID);
            if (stack == null)
            {
                stack = new ItemInfo { mID = itemID, mIdx = a.NewItemIdx() };
                a.Items.Add(stack);
            }
            stack.mCnt = (short)(stack.mCnt + count);
            if (!items.Contains(stack)) items.Add(stack);
            return stack;
        }

        // The contents of a package row (ShopPackageData ProductType: 1 ruby, 2 gold, 3 an item,
        // 6 stamina, 7 a random box ticket).
        void GivePackage(Account a, int packageID, List<ItemInfo> items, List<ItemInfo_Equip> equips, List<ItemInfo_Jewel> jewels)
        {
            Dictionary<string, string> package = Row("ShopPackageData", packageID);
            List<int> groups = package != null ? DataTable.Ints(package["StructPRODUCTGROUP"]) : new List<int>();
            for (int i = 0; i + 2 < groups.Count; i += 3)
            {
                switch (groups[i])
                {
                    case 1: a.Ruby += groups[i + 2]; break;
                    case 2: a.Gold += groups[i + 2]; break;
                    case 3:
                    case 7: GiveItem(a, groups[i + 1], groups[i + 2], items, equips, jewels); break;
                    case 6: a.Stamina += groups[i + 2]; break;
                }
            }
        }

        // One draw from an item pocket (ItemPocketData groups of rate, item type, item, least and
        // most): a group by its rate, an amount between its least and most.
        int[] Draw(Dictionary<string, string> pocket)
        {
            List<int> groups = DataTable.Ints(pocket["StructITEMGROUP"]);
            int total = 0;
            for (int i = 0; i + 4 < groups.Count; i += 5) total += groups[i];
            int roll = _random.Next(total);
            for (int i = 0; i + 4 < groups.Count; i += 5)
            {
                if (roll < groups[i]) return new[] { groups[i + 2], _random.Next(groups[i + 3], groups[i + 4] + 1) };
                roll -= groups[i];
            }
            return null;
        }

        object GetPackageItemInfoMoney(Account a, JObject req)
        {
            Res_Shop_GetPackageItemInfo_Money res = new Res_Shop_GetPackageItemInfo_Money();
            foreach (Dictionary<string, string> shop in ShopRows(ShopKind.Cash))
            {
                res.mPackageList.Add(new Shop_PackageInfo { mShopID = int.Parse(shop["Index"]), mMaxStockCnt = Limit(shop), mBuyCanCnt = CanBuy(a, shop) });
            }
            return res;
        }

        // The cash offers the account may still buy: the cash products of a limited count that it
        // has not bought out (the city's list, which the offer popups look for).
        List<int> CashOffers(Account a)
        {
            return ShopRows(ShopKind.Cash).FindAll(shop => Limit(shop) > 0 && !LimitReached(a, shop)).ConvertAll(shop => int.Parse(shop["Index"]));
        }

        object GetPackageItemInfo(Account a, JObject req)
        {
            Res_Shop_GetPackageItemInfo res = new Res_Shop_GetPackageItemInfo();
            foreach (Dictionary<string, string> shop in ShopRows(ShopKind.GameCurrency))
            {
                int price = int.Parse(shop["PriceValue"]);
                res.mPackageList.Add(new ShopItemInfo
                {
                    mShopItemID = int.Parse(shop["Index"]),
                    mMoneyType = byte.Parse(shop["Currency"]),
                    mOriginalPrice = price,
                    mRealPrice = price,
                    mMaxBuyCnt = Limit(shop),
                    mCanBuyCnt = CanBuy(a, shop),
                });
            }
            return res;
        }

        // A free random box can be opened now (0); a paid one has no free timer (-1).
        object GetGachaItemInfo(Account a, JObject req)
        {
            Res_Shop_GetGachaItemInfo res = new Res_Shop_GetGachaItemInfo();
            foreach (Dictionary<string, string> shop in ShopRows(ShopKind.RandomBox))
            {
                int price = int.Parse(shop["PriceValue"]);
                res.mGachaList.Add(new GachaItemInfo
                {
                    mGachaItemID = int.Parse(shop["Index"]),
                    mMoneyType = byte.Parse(shop["Currency"]),
                    mOriginalPrice = price,
                    mRealPrice = price,
                    mRemainFreeTime = shop["SellingType"] == FreeRandomBox ? 0 : -1,
                });
            }
            return res;
        }

        // A product for gold or rubies: its table price, its package's contents, counted against
        // its limit.
        object BuyPackageItem(Account a, JObject req)
        {
            Dictionary<string, string> shop = Row("ShopData", (int?)req["mShopID"] ?? 0);
            if (shop == null || IsBox(shop) || shop["Currency"] == Cash)
            {
                return Error(ErrNoSuchItem);
            }
            if (LimitReached(a, shop))
            {
                return Error(ErrPurchaseLimit);
            }
            int error = Pay(a, int.Parse(shop["Currency"]), int.Parse(shop["PriceValue"]));
            if (error != 0)
            {
                return Error(error);
            }
            Res_Shop_BuyPackageItem res = new Res_Shop_BuyPackageItem();
            GivePackage(a, int.Parse(shop["Index_Min"]), res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
            Count(a, shop);
            res.mRemainRuby = a.Ruby;
            res.mRemainGold = a.Gold;
            res.mRemainFP = a.FriendPoint;
            res.mRemainStamina = a.Stamina;
            res.mRemainTopaz = a.Topaz;
            res.mRemainEventMoney = a.EventMoney;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // Whether the account's last draw was of these boxes, which the buy-again price is for.
        static bool DrawnAgain(Account a, Dictionary<string, string> shop, int count)
        {
            return a.DrawnBoxID == int.Parse(shop["Index"]) && a.DrawnBoxCount == count;
        }

        static void Drawn(Account a, Dictionary<string, string> shop, int count)
        {
            a.DrawnBoxID = int.Parse(shop["Index"]);
            a.DrawnBoxCount = count;
        }

        // Draws the boxes from the box's item pocket: the row's count (BuyCount) for the table
        // price or, drawn again, for the one-more price (table price times the currency's
        // OneMore_DiscountRate); a free box one for 0.
        object BuyGachaItem(Account a, JObject req)
        {
            Dictionary<string, string> shop = Row("ShopData", (int?)req["mGachaItemID"] ?? 0);
            Dictionary<string, string> pocket = shop != null && IsBox(shop) ? Row("ItemPocketData", int.Parse(shop["Index_Min"])) : null;
            if (pocket == null)
            {
                return Error(ErrNoSuchItem);
            }
            int count = (int?)req["mBuyCount"] ?? 0;
            int price = (int?)req["mPrice"] ?? -1;
            int tablePrice = int.Parse(shop["PriceValue"]);
            int currency = int.Parse(shop["Currency"]);
            float oneMore = (float)FormulaValue(currency == Ruby ? "OneMore_DiscountRate_Ruby" : "OneMore_DiscountRate_Gold");
            bool free = count == 1 && price == 0 && shop["SellingType"] == FreeRandomBox;
            bool again = DrawnAgain(a, shop, count) && price == (int)(tablePrice * oneMore);
            if (!free && !(count == int.Parse(shop["BuyCount"]) && (price == tablePrice || again)))
            {
                return Error(ErrBadRequest);
            }
            int error = Pay(a, currency, price);
            if (error != 0)
            {
                return Error(error);
            }
            Drawn(a, shop, count);
            Res_Shop_BuyGachaItem res = new Res_Shop_BuyGachaItem { mRemainFreeTime = free ? 0 : -1 };
            for (int i = 0; i < count; i++)
            {
                int[] drawn = Draw(pocket);
                GiveItem(a, drawn[0], drawn[1], res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
                res.mListGacha_Result.Add(new Gacha_Result { mItemType = RewardItem, mItemID = drawn[0], mItemCount = drawn[1] });
            }
            res.mRemainRuby = a.Ruby;
            res.mRemainGold = a.Gold;
            res.mRemainFP = a.FriendPoint;
            res.mRemainStamina = a.Stamina;
            res.mRemainTopaz = a.Topaz;
            res.mRemainEventMoney = a.EventMoney;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // The event random boxes are the random boxes, with the account's ticket scraps and who
        // drew from them.
        object GetEventGachaItemInfo(Account a, JObject req)
        {
            Res_Shop_GetEventGachaItemInfo res = new Res_Shop_GetEventGachaItemInfo { mTicketCount = a.TicketScraps };
            foreach (Dictionary<string, string> shop in ShopRows(ShopKind.RandomBox))
            {
                int id = int.Parse(shop["Index"]);
                int price = int.Parse(shop["PriceValue"]);
                List<EventGachaWinUserInfo> drawers;
                _eventDrawers.TryGetValue(id, out drawers);
                res.mGachaList.Add(new EventGachaItemInfo
                {
                    mGachaID = id,
                    mMoneyType = byte.Parse(shop["Currency"]),
                    mOriginalPrice = price,
                    mRealPrice = price,
                    mRemainFreeTime = -1,
                    mWinUserList = drawers ?? new List<EventGachaWinUserInfo>(),
                });
            }
            return res;
        }

        // Draws boxes into slots and hands their items out at once; the draw waits for
        // Shop_ReceiveEventGachaItem, which turns the slots not received into ticket scraps. Paid
        // with a ticket (ScrapofTicket_Max scraps a box), or at the table price for each box (the
        // bulk draw for one box fewer), or, drawn again, at the one-more price
        // (RandomBox_OneMore_DiscountRate).
        object BuyEventGachaItem(Account a, JObject req)
        {
            Dictionary<string, string> shop = Row("ShopData", (int?)req["mGachaID"] ?? 0);
            Dictionary<string, string> pocket = shop != null && IsBox(shop) ? Row("ItemPocketData", int.Parse(shop["Index_Min"])) : null;
            if (pocket == null)
            {
                return Error(ErrNoSuchItem);
            }
            int count = (int?)req["mBuyCount"] ?? 0;
            int price = (int?)req["mPrice"] ?? -1;
            int tablePrice = int.Parse(shop["PriceValue"]);
            if (count < 1 || count > byte.MaxValue)
            {
                return Error(ErrBadRequest);
            }
            if ((int?)req["mMoneyType"] == TicketMoney)
            {
                if (price != count * (int)(float)FormulaValue("SCRAPOFTICKET_MAX"))
                {
                    return Error(ErrBadRequest);
                }
                if (a.TicketScraps < price)
                {
                    return Error(ErrNotEnoughMaterial);
                }
                a.TicketScraps -= price;
            }
            else
            {
                bool again = DrawnAgain(a, shop, count) && price == (int)(tablePrice * count * (float)FormulaValue("RandomBox_OneMore_DiscountRate"));
                if (price != tablePrice * (count == BulkDraw ? count - 1 : count) && !again)
                {
                    return Error(ErrBadRequest);
                }
                int error = Pay(a, int.Parse(shop["Currency"]), price);
                if (error != 0)
                {
                    return Error(error);
                }
            }

            Drawn(a, shop, count);
            Res_Shop_BuyEventGachaItem res = new Res_Shop_BuyEventGachaItem();
            a.EventDraw.Clear();
            for (byte slot = 0; slot < count; slot++)
            {
                int[] drawn = Draw(pocket);
                ItemInfo given = GiveItem(a, drawn[0], drawn[1], res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
                a.EventDraw[slot] = new ItemInfo { mID = drawn[0], mIdx = given.mIdx, mCnt = (short)(given is ItemInfo_Equip || given is ItemInfo_Jewel ? 1 : drawn[1]) };
                res.mListGacha_Result.Add(new EventGacha_Result { mItemSlot = slot, mItemType = RewardItem, mItemID = drawn[0], mItemCount = drawn[1] });
            }
            List<EventGachaWinUserInfo> drawers;
            if (!_eventDrawers.TryGetValue(int.Parse(shop["Index"]), out drawers))
            {
                drawers = _eventDrawers[int.Parse(shop["Index"])] = new List<EventGachaWinUserInfo>();
            }
            CharacterInfo character = a.FindCharacter(a.SelectCharID);
            drawers.Insert(0, new EventGachaWinUserInfo { mUserIdx = a.UserIdx, mCharID = a.SelectCharID, mLevel = (short)(character != null ? character.mLevel : 1), mUserName = a.Name });

            res.mRemainRuby = a.Ruby;
            res.mRemainGold = a.Gold;
            res.mRemainFP = a.FriendPoint;
            res.mRemainTopaz = a.Topaz;
            res.mRemainEventMoney = a.EventMoney;
            res.mRemainGachaTicket = a.TicketScraps;
            res.mRemainStamina = a.Stamina;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // The slots of the last event draw that are not received become a ticket scrap each: their
        // items leave the account (mListModifyItem: what remains of them).
        object ReceiveEventGachaItem(Account a, JObject req)
        {
            List<byte> received = req.ToObject<Req_Shop_ReceiveEventGachaItem>().mRecvItemList;
            Res_Shop_ReceiveEventGachaItem res = new Res_Shop_ReceiveEventGachaItem();
            foreach (KeyValuePair<byte, ItemInfo> slot in a.EventDraw)
            {
                if (received.Contains(slot.Key)) continue;
                ItemInfo owned = (ItemInfo)a.FindEquip(slot.Value.mIdx) ?? (ItemInfo)a.FindJewel(slot.Value.mIdx) ?? a.FindItem(slot.Value.mIdx);
                if (owned == null) continue;
                owned.mCnt = (short)Math.Max(0, owned.mCnt - slot.Value.mCnt);
                if (owned.mCnt == 0)
                {
                    a.Equips.Remove(owned as ItemInfo_Equip);
                    a.Jewels.Remove(owned as ItemInfo_Jewel);
                    a.Items.Remove(owned);
                }
                a.ItemVersion++;
                a.TicketScraps++;
                res.mListModifyItem.Add(new ModifyItemInfo { mItemIdx = owned.mIdx, mItemCount = owned.mCnt });
            }
            a.EventDraw.Clear();
            res.mRemainTicketCount = a.TicketScraps;
            res.mRemainRuby = a.Ruby;
            res.mRemainGold = a.Gold;
            res.mRemainFP = a.FriendPoint;
            res.mRemainTopaz = a.Topaz;
            res.mRemainEventMoney = a.EventMoney;
            res.mRemainStamina = a.Stamina;
            res.mItemVersion = a.ItemVersion;
            return res;
        }

        // A receipt paid for is granted once: the receipts this server has granted.
        readonly HashSet<string> _grantedReceipts = new HashSet<string>();

        // A cash product is paid when the request's product id is its store id (CashData) and the
        // receipt is not empty; nothing in the receipt is read.
        bool Paid(Dictionary<string, string> shop, JObject req)
        {
            PerchaseInfo purchase = req["mPerchaseInfo"] != null ? req["mPerchaseInfo"].ToObject<PerchaseInfo>() : null;
            Dictionary<string, string> cash = Row("CashData", int.Parse(shop["PriceValue"]));
            return purchase != null && cash != null && purchase.mPID == cash["ProductID"] && !string.IsNullOrEmpty(purchase.mReceiptData);
        }

        // The first cash purchase of the account (the first-purchase offer follows it).
        byte FirstCashPurchase(Account a)
        {
            return (byte)(a.Purchases.Keys.Any(id => { Dictionary<string, string> s = Row("ShopData", id); return s != null && s["Currency"] == Cash; }) ? 0 : 1);
        }

        // A paid cash product: a package's contents, or the daily-ruby subscription's start.
        object BuyPackageItemMoney(Account a, JObject req)
        {
            Dictionary<string, string> shop = Row("ShopData", (int?)req["mBuyItemID"] ?? 0);
            if (shop == null || shop["Currency"] != Cash || IsBox(shop))
            {
                return Error(ErrNoSuchItem);
            }
            int refused = RefuseCash(a, shop, req);
            if (refused != 0)
            {
                return Error(refused);
            }
            Res_Shop_BuyPackageItem_Money res = new Res_Shop_BuyPackageItem_Money { mBuyShopID = int.Parse(shop["Index"]), mFirstInAppPurchase = FirstCashPurchase(a) };
            if (shop["SellingType"] == DailyRuby)
            {
                StartDailyRuby(a, shop);
            }
            else
            {
                GivePackage(a, int.Parse(shop["Index_Min"]), new List<ItemInfo>(), new List<ItemInfo_Equip>(), new List<ItemInfo_Jewel>());
            }
            Count(a, shop);
            res.mMaxBuyCount = Limit(shop);
            res.mBuyCanCount = CanBuy(a, shop);
            return res;
        }

        int RefuseCash(Account a, Dictionary<string, string> shop, JObject req)
        {
            if (!Paid(shop, req)) return ErrNotPaid;
            if (LimitReached(a, shop)) return ErrPurchaseLimit;
            return _grantedReceipts.Add((string)req["mPerchaseInfo"]["mReceiptData"]) ? 0 : ErrNotPaid;
        }

        // The daily-ruby subscription (ShopSubscriptionData daily_ruby): the first day's rubies at
        // once, the next from the next day (UTC) on.
        void StartDailyRuby(Account a, Dictionary<string, string> shop)
        {
            a.Ruby += DailyRubies(shop);
            a.NextDailyRuby = DateTime.UtcNow.AddSeconds(SecondsToNextDay());
        }

        int DailyRubies(Dictionary<string, string> shop)
        {
            Dictionary<string, string> subscription = Row("ShopSubscriptionData", int.Parse(shop["Index_Min"]));
            return subscription != null ? int.Parse(subscription["daily_ruby"]) : 0;
        }

        object BuyMonthlyItem(Account a, JObject req)
        {
            Dictionary<string, string> shop = Row("ShopData", (int?)req["mBuyItemID"] ?? 0);
            if (shop == null || shop["SellingType"] != DailyRuby)
            {
                return Error(ErrNoSuchItem);
            }
            int refused = RefuseCash(a, shop, req);
            if (refused != 0)
            {
                return Error(refused);
            }
            Res_Shop_BuyMonthlyItem res = new Res_Shop_BuyMonthlyItem { mShopID = int.Parse(shop["Index"]), mFirstInAppPurchase = FirstCashPurchase(a) };
            StartDailyRuby(a, shop);
            Count(a, shop);
            res.mRemainRuby = a.Ruby;
            res.mRemainNextRecvTime = SecondsToNextDay();
            return res;
        }

        object RecvMonthlyItem(Account a, JObject req)
        {
            Dictionary<string, string> shop = Row("ShopData", (int?)req["mShopID"] ?? 0);
            if (shop == null || shop["SellingType"] != DailyRuby || a.NextDailyRuby == DateTime.MinValue)
            {
                return Error(ErrNoSuchItem);
            }
            if (DateTime.UtcNow < a.NextDailyRuby)
            {
                return Error(ErrNotYet);
            }
            Res_Shop_RecvMonthlyItem res = new Res_Shop_RecvMonthlyItem { mAddRuby = DailyRubies(shop) };
            a.Ruby += res.mAddRuby;
            res.mRemainNextRecvTime = SecondsToNextDay();
            a.NextDailyRuby = DateTime.UtcNow.AddSeconds(res.mRemainNextRecvTime);
            return res;
        }

        // The wander merchant stays until the next day (UTC), then comes with fresh stock and its
        // refresh open again: one slot per product of no shop tab (ShopData Category 0) that is not
        // for cash, holding as many of its package's item as the package gives, at its price.
        void Restock(Account a)
        {
            a.WanderStock = new List<ShopItem>();
            foreach (Dictionary<string, string> shop in DataTable.Rows(_dataDir, "ShopData").FindAll(s => s["Category"] == MerchantCategory && s["Currency"] != Cash))
            {
                Dictionary<string, string> package = Row("ShopPackageData", int.Parse(shop["Index_Min"]));
                List<int> content = package != null ? DataTable.Ints(package["StructPRODUCTGROUP"]) : new List<int>();
                if (content.Count < 3) continue;
                a.WanderStock.Add(new ShopItem
                {
                    mSlotID = (byte)a.WanderStock.Count,
                    mItemID = content[1],
                    mItemCount = content[2],
                    mMoneyType = byte.Parse(shop["Currency"]),
                    mPrice = int.Parse(shop["PriceValue"]),
                });
            }
        }

        int WanderRemainTime(Account a)
        {
            if (DateTime.UtcNow >= a.WanderUntil)
            {
                Restock(a);
                a.WanderRefreshCount = 0;
                a.WanderUntil = DateTime.UtcNow.AddSeconds(SecondsToNextDay());
            }
            return (int)Math.Ceiling((a.WanderUntil - DateTime.UtcNow).TotalSeconds);
        }

        object WanderShopViewStatusInfo(Account a, JObject req)
        {
            int remain = WanderRemainTime(a);
            return new Res_WanderShop_ViewStatusInfo { mRemainTime = remain, mRefreshCount = a.WanderRefreshCount, mListShopItem = a.WanderStock };
        }

        // A refresh restocks for Merchant_RefreshRuby_1st rubies; the table prices the first one
        // only, so one refresh a visit.
        object WanderShopRefreshItemList(Account a, JObject req)
        {
            int remain = WanderRemainTime(a);
            if (a.WanderRefreshCount >= 1)
            {
                return Error(ErrPurchaseLimit);
            }
            int error = Pay(a, Ruby, (int)(float)FormulaValue("Merchant_RefreshRuby_1st"));
            if (error != 0)
            {
                return Error(error);
            }
            Restock(a);
            a.WanderRefreshCount++;
            return new Res_WanderShop_RefreshItemList { mRemainTime = remain, mRemainRuby = a.Ruby, mListShopItem = a.WanderStock };
        }

        // One of a slot's items for its price.
        object WanderShopBuyItem(Account a, JObject req)
        {
            WanderRemainTime(a);
            byte slotID = (byte?)req["mShopItemSlotID"] ?? byte.MaxValue;
            ShopItem slot = a.WanderStock.Find(s => s.mSlotID == slotID);
            if (slot == null || slot.mItemCount <= 0)
            {
                return Error(ErrNoSuchItem);
            }
            int error = Pay(a, slot.mMoneyType, slot.mPrice);
            if (error != 0)
            {
                return Error(error);
            }
            slot.mItemCount--;
            Res_WanderShop_BuyItem res = new Res_WanderShop_BuyItem { mMoneyType = slot.mMoneyType, mRemainMoney = slot.mMoneyType == Ruby ? a.Ruby : a.Gold };
            GiveItem(a, slot.mItemID, 1, res.mListAddItem, res.mListAddItem_Equip, res.mListAddItem_Jewel);
            res.mItemVersion = a.ItemVersion;
            return res;
        }
    }
}
