/*
 * Drives the client's chat, staff feedback, voice messages, mall, mail, friends and tavern
 * screens, and checks each action against the server's data. The helpers OpenChat, OpenShopProps
 * and OpenFriends log in and bring up a screen, and ClickTab picks a top tab by its text. The
 * tests then click or type through s.Run and compare the role's JSON, or the server root's
 * collections (worldChat, legionChat, privateChat, voices), with "dump" text. Some also read
 * client singletons (HRLogicChat, HRLogicEquipment, HRLogicBag), which shows that a server change
 * reached the client's own state and not only the screen. tester01 plays role 100001 (赵子龙) and
 * tester02 plays role 100002 (貂蝉), as the chat lines show.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Chat, friends and mail.
    public class SocialTests
    {
        /// <summary>
        /// Paths of the main UI group, the shared top tab bar, the chat panel, the system mail list
        /// and the mail reading panel.
        /// </summary>
        const string MainUI = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupMainUI";
        const string Public = "GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup/GroupPublicScene";
        const string Chat = "GameRoot/UIParent/HRSceneChat/PanelChat";
        const string MailList = "GameRoot/UIParent/HRSceneMailMailSystem/PanelMailVit/PanelMove/Items";
        const string MailRead = "GameRoot/UIParent/HRSceneMailMessageAll/PanelMailMeaagesAll";

        /// <summary>Logs in and opens the chat from the home screen, until the object at path (below the chat's panel) shows.</summary>
        static void OpenChat(GameSession s, string account, string password, string path)
        {
            // The caller's path is appended to Chat, so each test waits for the very control it
            // clicks next.
            Assert.True(s.EnterHome(account, password));
            Assert.True(s.WaitFor(MainUI + "/GroupChat/MoveGroupChat/BtnChat", 10));
            s.Run("click " + MainUI + "/GroupChat/MoveGroupChat/BtnChat");
            Assert.True(s.WaitFor(Chat + path, 10));
        }

        /// <summary>Clicks the top tab with that text (the tabs are clones of one button, all named alike).</summary>
        static void ClickTab(GameSession s, string text)
        {
            // The tab bar is found in the live scene by its path, outside the command interface.
            Transform bar = GamePlayer.FindPath(Public).transform;
            for (int i = 0; i < bar.childCount; i++)
            {
                GameObject tab = bar.GetChild(i).gameObject;
                // The true argument also searches inactive children, so a tab whose label object
                // is hidden still reports its text.
                UILabel label = tab.GetComponentInChildren<UILabel>(true);
                // Only active tabs named like the shared button count; the first one whose label
                // matches is used.
                if (tab.activeSelf && tab.name.StartsWith("TopButton") && label != null && label.text == text)
                {
                    // Renaming the clone to TopButton plus its index gives it a unique path,
                    // because a path through several siblings of the same name would be ambiguous
                    // for the click command.
                    tab.name = "TopButton" + i;
                    s.Run("click " + Public + "/" + tab.name);
                    return;
                }
            }
            // Reached only when no active tab shows the text; the message names it.
            Assert.Fail("no tab " + text);
        }

        [Fact]
        public void AWorldMessageSentShowsInTheWorldChannel()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.EnterHome("tester01", "123456"));
                // On failure the message carries a dump of the main UI group.
                bool ok = s.WaitFor(MainUI + "/GroupChat/MoveGroupChat/BtnChat", 10);
                Assert.True(ok, s.Run("dump GameRoot/UIParent/HRSceneMainUI/PanelMainUIGroup"));
                s.Run("click " + MainUI + "/GroupChat/MoveGroupChat/BtnChat");
                Assert.True(s.WaitFor(Chat + "/AnchorTop0/Message/BtnChatYes", 10));
                // "type" fills the input field with the text, which is sent by the next click.
                s.Run("type " + Chat + "/AnchorTop0/Message/InputMessage 大家好");
                s.Run("click " + Chat + "/AnchorTop0/Message/BtnChatYes");
                // S1(Clone) is the first message row built in the channel's grid.
                Assert.True(s.WaitFor(Chat + "/PanelMove/Grid/S1(Clone)", 5));
                string line = s.Run("dump " + Chat + "/PanelMove/Grid");
                // The sender's button is named after role 100001 and shows its level and name.
                Assert.Contains("BtnRole_100001 label=\"Lv.12 赵子龙\"", line);
                Assert.Contains("LabelContent label=\"大家好\"", line);
                // Single() also shows that exactly one world message was stored.
                Assert.Equal("大家好", s.Server.State.Root.Objs("worldChat").Single().S("content"));
                s.Game.Wait(1);
            }
        }

        [Fact]
        public void FeedbackSentToTheStaffIsListedAwaitingItsAnswer()
        {
            using (GameSession s = new GameSession())
            {
                // The staff-contact panel sits inside the chat's top anchor; Button4 opens it.
                const string GM = Chat + "/AnchorTop0/ContactGM";
                OpenChat(s, "tester01", "123456", "/AnchorTop0/Button4");
                s.Run("click " + Chat + "/AnchorTop0/Button4");
                s.Game.Wait(0.5f);
                // GMType2 picks the question type, which is stored as type 2.
                s.Run("click " + GM + "/ConsultingList/GMType2");
                s.Run("type " + GM + "/ConsultingList/InputMessageGM 体力没有恢复");
                s.Game.Wait(0.5f);
                s.Run("click " + GM + "/GMYes");
                s.Game.Wait(1);
                // The role holds exactly one feedback entry, with the typed text and the chosen
                // type.
                JsonObject sent = s.Role.Objs("feedback").Single();
                Assert.Equal("体力没有恢复", sent.S("text"));
                Assert.Equal(2, sent.I("type"));

                // GMButton2 switches to the list of questions sent, where an unanswered one shows
                // the waiting text.
                s.Run("click " + GM + "/GMButton2");
                s.Game.Wait(1);
                string list = s.Run("dump " + Chat);
                Assert.True(list.Contains("label=\"体力没有恢复\"") && list.Contains("label=\"您的问题已提交，请耐心等待回复。\""), list);
            }
        }

        [Fact]
        public void AVoiceMessageHeldInTheWorldChannelPlaysBackAndTheCorpsChannelRefusesOneWithoutACorps()
        {
            using (GameSession s = new GameSession())
            {
                // The talk button exists only after the message bar is switched to voice with
                // BtnHoldDown.
                const string Speak = Chat + "/AnchorTop0/Radio/BtnHoldDownSpeak";
                s.Role["level"] = 15;
                OpenChat(s, "tester01", "123456", "/AnchorTop0/Message/BtnHoldDown");
                s.Run("click " + Chat + "/AnchorTop0/Message/BtnHoldDown");
                // The talk button held three seconds, as a finger would: in the corps channel (no corps), then the world's.
                foreach (string tab in new[] { "Button3", "Button1" })
                {
                    s.Game.Wait(0.5f);
                    s.Run("click " + Chat + "/AnchorTop0/" + tab);
                    s.Game.Wait(0.5f);
                    // "hold" keeps the button pressed for 3.5 seconds.
                    s.Run("hold " + Speak + " 3.5");
                    s.Game.Wait(1);
                }
                // No corps: nothing is stored for the corps channel.
                Assert.Empty(s.Server.State.Root.Objs("legionChat"));
                JsonObject sent = s.Server.State.Root.Objs("worldChat").Single();
                // 3.5 seconds held is stored as 3 whole seconds.
                Assert.Equal(3, sent.I("seconds"));
                // The voice row's play button is named Radio_ followed by the stored voice id.
                s.Run("click " + Chat + "/PanelMove/Grid/S1(Clone)/Radio_" + sent.I("voice"));
                s.Game.Wait(1);
                // The bytes the client holds after playback equal the stored clip decoded from
                // base64.
                Assert.Equal(System.Convert.FromBase64String(s.Server.State.Root.Objs("voices").Single().S("clip")), HRLogicChat.GetInstance().mNowRecordingData);
                // Rules out equality of two empty arrays.
                Assert.NotEmpty(HRLogicChat.GetInstance().mNowRecordingData);
            }
        }

        /// <summary>
        /// Mall rows are named after the goods id; Gold is the top bar's gold label.
        /// </summary>
        const string ShopList = "GameRoot/UIParent/HRSceneShop/PanelMall/PanelMove/Items";
        const string Gold = MainUI + "/AnchorTop/MoveTopGroup/LabelGold";

        /// <summary>Opens the shop's props tab; the rows are named after the goods id.</summary>
        static void OpenShopProps(GameSession s)
        {
            Assert.True(s.WaitFor(MainUI + "/AnchorBottom/BottomBtnGroup/BtnShop", 10));
            s.Run("click " + MainUI + "/AnchorBottom/BottomBtnGroup/BtnShop");
            Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneShop/PanelMall/PanelTavern", 10));
            // The shop opens on the tavern; the 商城 tab switches to the props list.
            ClickTab(s, "商城");
            // On failure both the shop scene and the tab bar are dumped, showing whether the tab
            // or the list is missing.
            Assert.True(s.WaitFor(ShopList + "/20001/BtnBuy", 10), s.Run("dump GameRoot/UIParent/HRSceneShop") + s.Run("dump " + Public));
        }

        [Fact]
        public void BuyingAPropTakesGoldAndFillsTheBag()
        {
            using (GameSession s = new GameSession())
            {
                Assert.True(s.EnterHome("tester01", "123456"));
                OpenShopProps(s);
                string row = s.Run("dump " + ShopList + "/20002");
                // The list shows the price of 50 and a daily allowance of 5.
                Assert.True(row.Contains("LabelPrice label=\"50\"") && row.Contains("LabelProp label=\"今日可购买：5\""), row);
                s.Run("click " + ShopList + "/20002/BtnBuy");
                const string Buy = "GameRoot/UIParent/HRSceneShopping/PanelBuyProps";
                Assert.True(s.WaitFor(Buy + "/BtnEnter", 10));
                // One press of BtnUp raises the amount above the default.
                s.Run("click " + Buy + "/BtnUp");
                s.Game.Wait(0.5f);
                string dialog = s.Run("dump " + Buy);
                // With the raised amount the dialog reads 100 on its price label and 10 owned.
                Assert.True(dialog.Contains("LabelPrice label=\"单价：100\"") && dialog.Contains("LabelHave label=\"拥有：10\""), dialog);
                s.Run("click " + Buy + "/BtnEnter");
                s.Game.Wait(2);
                // The dialog closes on a successful purchase.
                Assert.Null(GamePlayer.FindPath(Buy));
                Assert.Contains("label=\"400\"", s.Run("dump " + Gold));
                // The allowance falls from 5 to 3, so two were bought, and the bar's gold has
                // dropped to 400.
                Assert.Contains("LabelProp label=\"今日可购买：3\"", s.Run("dump " + ShopList + "/20002"));
                // The list rebuilt after the purchase still ends with the copper box's row.
                Assert.True(s.WaitFor(ShopList + "/21001", 1));
                // The bag the dialog reads now holds the two bought.
                s.Run("click " + ShopList + "/20002/BtnBuy");
                Assert.True(s.WaitFor(Buy + "/LabelHave", 10));
                // 10 owned plus the 2 bought gives 12.
                Assert.Contains("LabelHave label=\"拥有：12\"", s.Run("dump " + Buy));
                s.Run("click " + Buy + "/BtnClose");
                // A gift pack (VIP0, 100 gold): 10 of prop 20001 and 50000 silver.
                s.Game.Wait(0.5f);
                // The 礼包 tab lists gift packs in the same Items list, again named by goods id.
                ClickTab(s, "礼包");
                Assert.True(s.WaitFor(ShopList + "/20031/BtnBuy", 10));
                s.Run("click " + ShopList + "/20031/BtnBuy");
                const string Gift = "GameRoot/UIParent/HRSceneBuyGift/PanelVipGift";
                Assert.True(s.WaitFor(Gift + "/BtnEnter", 10));
                // The dialog states the VIP level and the price in gold.
                Assert.Contains("LabelPrice label=\"VIP0可购买，价格100元宝\"", s.Run("dump " + Gift));
                s.Run("click " + Gift + "/BtnEnter");
                s.Game.Wait(2);
                Assert.Contains("label=\"300\"", s.Run("dump " + Gold));
                // Prop 20001 goes from 5 to 15 with the pack's 10; silver reaches 82000 with the
                // pack's 50000 in it; gold drops from 400 to 300.
                Assert.Equal(15, s.Role.Objs("props").Single(p => p.I("id") == 20001).I("num"));
                Assert.Equal(82000, s.Role.I("silver"));
                // The props bought earlier are untouched by the pack.
                Assert.Equal(12, s.Role.Objs("props").Single(p => p.I("id") == 20002).I("num"));
                Assert.Equal(300, s.Role.I("gold"));
                s.Game.Wait(1);
            }
        }

        [Fact]
        public void WithTooLittleGoldTheShopAsksForARechargeAndBuysNothing()
        {
            using (GameSession s = new GameSession())
            {
                // 30 gold is below the row's price of 50, so the purchase cannot be paid.
                s.Role["gold"] = 30;
                Assert.True(s.EnterHome("tester01", "123456"));
                OpenShopProps(s);
                s.Run("click " + ShopList + "/20002/BtnBuy");
                const string Buy = "GameRoot/UIParent/HRSceneShopping/PanelBuyProps";
                Assert.True(s.WaitFor(Buy + "/BtnEnter", 10));
                s.Run("click " + Buy + "/BtnEnter");
                // The recharge box opening is the refusal; the buy dialog stays open beneath it.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneVipRward", 5));
                Assert.NotNull(GamePlayer.FindPath(Buy));
                // Gold and the prop stack keep their values: nothing was sent as a purchase.
                Assert.Equal(30, s.Role.I("gold"));
                Assert.Equal(10, s.Role.Objs("props").Single(p => p.I("id") == 20002).I("num"));
                s.Game.Wait(1);
            }
        }

        [Fact]
        public void TakingAMailAttachmentPutsItInTheBag()
        {
            using (GameSession s = new GameSession())
            {
                // Mail 2's attachments are replaced before login with '_'-separated id-count
                // pairs; the dialog later names each attachment row by its pair, such as 20001-5.
                s.Role.Objs("mails").Single(m => m.I("id") == 2)["props"] = "20001-5_11003-1_24001-15000_24002-30_14002-1";
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(MainUI + "/GroupMail/MoveGroupMail/BtnMail", 10));
                s.Run("click " + MainUI + "/GroupMail/MoveGroupMail/BtnMail");
                // The mail button opens on the friend-mail scene; the system mail is a tab of its
                // own.
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMailFriend/PanelMailVit/PanelMove/Items/0", 10));
                ClickTab(s, "系统邮件");
                // Unread first: mail 1 (the welcome), then mail 2 (the arena reward: 5 of prop 20001, here with a spear,
                // silver, gold and a treasure).
                Assert.True(s.WaitFor(MailList + "/1/Read", 10));
                string rows = s.Run("dump " + MailList);
                // Rows are ordered unread first, so row 1 is mail 2.
                Assert.Contains("0/Read/Label label=\"未读\"", rows);
                Assert.Contains("1/RoldInfo/Label label=\"竞技场奖励\"", rows);
                s.Run("click " + MailList + "/1/Read");
                Assert.True(s.WaitFor(MailRead + "/Bottom/BtnReturn", 10));
                s.Game.Wait(1);
                string mail = s.Run("dump " + MailRead);
                Assert.Contains("Content label=\"  你在竞技场排名第15名，获得奖励。\"", mail);
                Assert.Contains("20001-5/LabelNums label=\"x5\"", mail);
                // The bottom button reads 领取 while attachments remain to be taken.
                Assert.Contains("BtnReturn/LabelText label=\"领取\"", mail);
                s.Run("click " + MailRead + "/Bottom/BtnReturn");
                s.Game.Wait(2);
                // The 5 attached are added to the 5 held: 10.
                Assert.Equal(10, s.Role.Objs("props").Single(p => p.I("id") == 20001).I("num"));
                // Taking the attachments removes mail 2 from the role.
                Assert.DoesNotContain(s.Role.Objs("mails"), m => m.I("id") == 2);
                // The spear (equipment) is pushed into the client's equipment list.
                int spear = s.Role.Objs("equipment").Single(e => e.I("id") == 11003).I("uid");
                Assert.Contains(HRLogicEquipment.GetHRLogicEquipment().GetAllListEquipmentData(), e => e.EquipID == spear && e.EquipMainId == 11003);
                // The silver and gold go to the top bar, not the bag; the treasure is pushed into the client's treasures.
                string bar = s.Run("dump " + MainUI + "/AnchorTop/MoveTopGroup");
                Assert.True(bar.Contains("LabelSilver label=\"47000\"") && bar.Contains("LabelGold label=\"530\""), bar);
                // Silver and gold never appear as bag rows.
                Assert.DoesNotContain(HRLogicBag.GetHRLogicBag().GetListBagData(), b => b.GoodsId == 24001 || b.GoodsId == 24002);
                // The newest treasure is looked up in the client by its uid; the ?. turns a
                // missing entry into null, which then fails the check.
                Assert.Equal(14002, HRLogicBag.GetHRLogicBag().GetOneBag2Data(s.Role.Objs("treasures").Last().I("uid"))?.GoodsId);
                // A friend's message (mail 3) read and deleted.
                s.Game.Wait(1);
                // The 留言 tab lists friend messages, a different scene from system mail.
                ClickTab(s, "留言");
                const string Messages = "GameRoot/UIParent/HRSceneMailMessage/PanelMailVit/PanelMove/Items";
                Assert.True(s.WaitFor(Messages + "/0/Read", 10), s.Run("dump GameRoot/UIParent"));
                s.Run("click " + Messages + "/0/Read");
                Assert.True(s.WaitFor(MailRead + "/Bottom/BtnDelete", 10));
                s.Game.Wait(1);
                Assert.Contains("一起去打黄巾吧", s.Run("dump " + MailRead));
                s.Run("click " + MailRead + "/Bottom/BtnDelete");
                s.Game.Wait(2);
                Assert.DoesNotContain(s.Role.Objs("mails"), m => m.I("id") == 3);
                // With mail 3 deleted, the empty list shows its no-messages text.
                Assert.Contains("ErrorSprite/Label label=\"暂无留言\"", s.Run("dump GameRoot/UIParent/HRSceneMailMessage"));
            }
        }

        /// <summary>
        /// Root of the friends panel; BtnFriend1, 2 and 3 in its menu switch between requests,
        /// search and the friend list.
        /// </summary>
        const string Friends = "GameRoot/UIParent/HRSceneFriend/PanelFriendList";

        static void OpenFriends(GameSession s)
        {
            Assert.True(s.EnterHome("tester01", "123456"));
            Assert.True(s.WaitFor(MainUI + "/GroupMail/MoveGroupMail/BtnMail", 10));
            s.Run("click " + MainUI + "/GroupMail/MoveGroupMail/BtnMail");
            Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMailFriend/PanelMailVit/PanelMove/Items/0", 10));
            // The 好友 tab replaces the mail scene with the friends panel.
            ClickTab(s, "好友");
            Assert.True(s.WaitFor(Friends + "/PanelMenu/AnchorTop/BtnFriend3", 10));
        }

        [Fact]
        public void AFriendDeletedCanBeFoundAndInvitedAgain()
        {
            using (GameSession s = new GameSession())
            {
                OpenFriends(s);
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/BtnFriend3");
                Assert.True(s.WaitFor(Friends + "/PanelMove/Items/0/BtnMessage", 5));
                string rows = s.Run("dump " + Friends + "/PanelMove");
                Assert.Contains("0/RoldInfo/Name label=\"貂蝉\"", rows);
                // The shared bottom bar counts friends against the limit of 100.
                Assert.Contains("LabelBottomText label=\"好友数量:1/100\"", s.Run("dump " + Public));
                // No template clone rows are left in the list.
                Assert.DoesNotContain("Item(Clone)", rows);
                s.Run("click " + Friends + "/PanelMove/Items/0/BtnMessage");
                const string Info = "GameRoot/UIParent/HRSceneChatInfo/PanelChatInfo";
                Assert.True(s.WaitFor(Info, 5), s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                // BtnDelate removes the friend.
                s.Run("click " + Info + "/BtnDelate");
                s.Game.Wait(2);
                Assert.Empty(s.Role.Arr("friends"));
                // Deleting is mutual: role 100002's list is emptied as well.
                Assert.Empty(s.Server.State.RoleById(100002).Arr("friends"));
                Assert.True(s.WaitFor(Friends + "/PanelMenu/AnchorTop/BtnFriend2", 5));
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/BtnFriend2");
                s.Game.Wait(1);
                // Nothing typed: the field shows its hint and the search is refused on the spot.
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/Search/BtnSearch");
                // The search is refused in the client, and the hint appears as a warning popup.
                Assert.Contains("PanelWarming(Clone) label=\"请输入玩家昵称\"", s.Run("dump GameRoot/UIParent"));
                // A single character is enough to find 貂蝉 by part of the name.
                s.Run("type " + Friends + "/PanelMenu/AnchorTop/Search/InputMessage 貂");
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/Search/BtnSearch");
                s.Game.Wait(1);
                string found = s.Run("dump " + Friends + "/PanelList/Items");
                Assert.True(found.Contains("0/RoldInfo/Name label=\"貂蝉\""), found);
                // BtnSmall3 on a search result sends the invitation.
                s.Run("click " + Friends + "/PanelList/Items/0/BtnSmall3");
                s.Game.Wait(1);
                // The invitation arrives at role 100002 as a mail of type 20.
                Assert.Equal(20, s.Server.State.RoleById(100002).Objs("mails").Single().I("type"));
                // The button is disabled after sending, so the same player can't be invited twice
                // from this list.
                Assert.Equal(JALTENORImageButton.BTNTYPE.Disabled, GamePlayer.FindPath(Friends + "/PanelList/Items/0/BtnSmall3").GetComponent<JALTENORImageButton>().currentType);
                s.Game.Wait(1);
            }
        }

        [Fact]
        public void AMessageToAFriendArrivesAsAMail()
        {
            using (GameSession s = new GameSession())
            {
                OpenFriends(s);
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/BtnFriend3");
                Assert.True(s.WaitFor(Friends + "/PanelMove/Items/0/BtnMessage", 5));
                s.Run("click " + Friends + "/PanelMove/Items/0/BtnMessage");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneChatInfo/PanelChatInfo", 5));
                s.Game.Wait(1);
                s.Run("click GameRoot/UIParent/HRSceneChatInfo/PanelChatInfo/BtnMessage");
                const string Write = "GameRoot/UIParent/HRSceneFriendMessage/PanelFriendMessage";
                Assert.True(s.WaitFor(Write + "/BtnFriendMessageYes", 5), s.Run("dump GameRoot/UIParent"));
                // Nothing typed: refused on the spot.
                s.Run("click " + Write + "/BtnFriendMessageYes");
                s.Game.Wait(1);
                // An empty message is refused in the client with a prompt.
                Assert.Contains("请输入内容", s.Run("dump GameRoot/UIParent"));
                s.Run("type " + Write + "/InputMessage 明天一起打副本");
                s.Run("click " + Write + "/BtnFriendMessageYes");
                s.Game.Wait(1);
                // The mail's detail is the sender's name, a full-width colon and the text.
                Assert.Equal("赵子龙：明天一起打副本", s.Server.State.RoleById(100002).Objs("mails").Single().S("detail"));
                // The writing panel closes once the message is sent.
                Assert.Null(GamePlayer.FindPath(Write));
            }
        }

        [Fact]
        public void AcceptingAnInvitationMakesFriends()
        {
            using (GameSession s = new GameSession())
            {
                // Both friend lists are emptied, so the only link between the roles is the
                // invitation mail below.
                s.Role["friends"] = new JsonArray();
                s.Server.State.RoleById(100002)["friends"] = new JsonArray();
                // A type-20 mail from 100001 with the sender's name as its detail, the same shape
                // as the mail an invitation creates.
                s.Server.State.RoleById(100002)["mails"] = new JsonArray(new JsonObject { ["id"] = 9, ["menu"] = 13, ["type"] = 20, ["detail"] = "赵子龙", ["from"] = 100001 });
                // This test plays the invited role, tester02.
                Assert.True(s.EnterHome("tester02", "654321"));
                Assert.True(s.WaitFor(MainUI + "/GroupMail/MoveGroupMail/BtnMail", 10));
                s.Run("click " + MainUI + "/GroupMail/MoveGroupMail/BtnMail");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneMailFriend", 10));
                s.Game.Wait(1);
                ClickTab(s, "好友");
                // BtnSmall1 is the accept button on a request row.
                Assert.True(s.WaitFor(Friends + "/PanelMove/Items/0/BtnSmall1", 10), s.Run("dump " + Friends));
                // The request is still there after 我的好友 and back.
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/BtnFriend3");
                s.Game.Wait(1);
                // Switching to the friend list and back to the requests rebuilds the list; the
                // request must still be shown.
                s.Run("click " + Friends + "/PanelMenu/AnchorTop/BtnFriend1");
                s.Game.Wait(1);
                Assert.Contains("0/RoldInfo/Name label=\"[b]赵子龙\"", s.Run("dump " + Friends + "/PanelMove/Items"));
                // In the requests view the bottom bar counts friend mails, not friends.
                Assert.Contains("LabelBottomText label=\"好友邮件:1/100\"", s.Run("dump " + Public));
                s.Run("click " + Friends + "/PanelMove/Items/0/BtnSmall1");
                s.Game.Wait(1);
                // Accepting adds 100001 to the role's friends.
                Assert.Equal(100001, s.Server.State.RoleById(100002).Arr("friends").Single().GetValue<long>());
                // The request mail stays but changes to type 21.
                Assert.Equal(21, s.Server.State.RoleById(100002).Objs("mails").Single().I("type"));
                string row = s.Run("dump " + Friends + "/PanelMove/Items/0");
                // The row now shows 已同意 in place of the accept button.
                Assert.True(row.Contains("BtnSmall3/Label label=\"已同意\"") && !row.Contains("BtnSmall1"), row);
                s.Game.Wait(1);
            }
        }

        [Fact]
        public void TakingAFriendsEnduranceGiftRaisesTheEndurance()
        {
            using (GameSession s = new GameSession())
            {
                const string Gifts = "GameRoot/UIParent/HRSceneMailFriend/PanelMailVit/PanelMove/Items";
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(MainUI + "/GroupMail/MoveGroupMail/BtnMail", 10));
                s.Run("click " + MainUI + "/GroupMail/MoveGroupMail/BtnMail");
                // The friend-mail scene opens on the endurance gifts, one row per gift.
                Assert.True(s.WaitFor(Gifts + "/0/BtnAll", 10));
                Assert.Contains("Name label=\"貂蝉\"", s.Run("dump " + Gifts + "/0"));
                // The daily counter starts at 0 of 30.
                Assert.Contains("LabelBottomText label=\"今日已领取：0/30\"", s.Run("dump " + Public));
                s.Run("click " + Gifts + "/0/BtnAll");
                s.Game.Wait(2);
                // Taking the gift raises pati to 31, empties staminaGifts, removes the row and
                // advances the counter to 1.
                Assert.Equal(31, s.Role.I("pati"));
                Assert.Empty(s.Role.Objs("staminaGifts"));
                Assert.DoesNotContain("Items/0", s.Run("dump " + Gifts));
                Assert.Contains("LabelBottomText label=\"今日已领取：1/30\"", s.Run("dump " + Public));
                s.Game.Wait(1);
            }
        }

        [Fact]
        public void TheFreeGeneralRecruitGivesAGeneralAndATokenRecruitTakesOneToken()
        {
            using (GameSession s = new GameSession())
            {
                const string Tavern = "GameRoot/UIParent/HRSceneShop/PanelMall/PanelTavern/Item";
                const string Merchants = "GameRoot/UIParent/HRSceneMerchants/PanelShopGeneralWill/PanelBack/BtnClose";
                // Adds a stack of 3 of prop 20012, the recruit token, before login.
                s.Role.Arr("props").Add(J.O("uid", 30, "id", 20012, "num", 3));
                Assert.True(s.EnterHome("tester01", "123456"));
                Assert.True(s.WaitFor(MainUI + "/AnchorBottom/BottomBtnGroup/BtnShop", 10));
                s.Run("click " + MainUI + "/AnchorBottom/BottomBtnGroup/BtnShop");
                Assert.True(s.WaitFor(Tavern + "/BtnGeneral", 10));
                // The tavern marks the general recruit as free this time.
                Assert.Contains("LabelGeneralTime label=\"[00ff00]本次免费\"", s.Run("dump " + Tavern));
                int generals = s.Role.Objs("generals").Count();
                s.Run("click " + Tavern + "/BtnGeneral");
                s.Game.Wait(3);
                Assert.Equal(generals + 1, s.Role.Objs("generals").Count());
                // The free recruit draws only from 60002 or 60003, and gold stays 500.
                Assert.Contains(s.Role.Objs("generals").Last().I("id"), new[] { 60002, 60003 });
                Assert.Equal(500, s.Role.I("gold"));
                // The recruit result opens the merchants scene; its close button is awaited before
                // the next step.
                Assert.True(s.WaitFor(Merchants, 5), s.Run("dump GameRoot/UIParent"));
                s.Game.Wait(1);
                // A token recruit: the client takes the token from its bag itself, 3 had.
                s.Run("click " + Merchants);
                s.Game.Wait(0.5f);
                // BtnWarrior recruits with a token.
                s.Run("click " + Tavern + "/BtnWarrior");
                Assert.True(s.WaitFor(Merchants, 5), s.Run("dump GameRoot/UIParent"));
                // Of the 3 tokens one is spent, leaving 2.
                Assert.Equal(2, s.Role.Objs("props").Single(p => p.I("id") == 20012).I("num"));
                s.Game.Wait(1);
                s.Run("click " + Merchants);
                s.Game.Wait(0.5f);
                ClickTab(s, "商城");
                Assert.True(s.WaitFor("GameRoot/UIParent/HRSceneShop/PanelMall/PanelMove/Items/20001", 5));
                // The mall's first row also reports the token count, which shows that the client's
                // bag holds 2 as well.
                Assert.Contains("Items/0/Props/LabelProp label=\"招募令：2\"", s.Run("dump GameRoot/UIParent/HRSceneShop/PanelMall/PanelMove"));
            }
        }

        [Fact]
        public void ACorpsMessageShowsInTheCorpsChannel()
        {
            using (GameSession s = new GameSession())
            {
                // tester02's role belongs to corps 1, so the corps tab accepts its message.
                OpenChat(s, "tester02", "654321", "/AnchorTop0/Button3");
                s.Run("click " + Chat + "/AnchorTop0/Button3");
                s.Game.Wait(1);
                s.Run("type " + Chat + "/AnchorTop0/Message/InputMessage 今晚攻城");
                s.Run("click " + Chat + "/AnchorTop0/Message/BtnChatYes");
                s.Game.Wait(2);
                JsonObject sent = s.Server.State.Root.Objs("legionChat").Single();
                // The message is stored under corps 1 and not in the world channel.
                Assert.True(sent.S("content") == "今晚攻城" && sent.L("legion") == 1);
                Assert.Empty(s.Server.State.Root.Objs("worldChat"));
                string line = s.Run("dump " + Chat + "/PanelMove/Grid");
                // The line shows role 100002 at level 20 with the text sent.
                Assert.True(line.Contains("BtnRole_100002 label=\"Lv.20 貂蝉\"") && line.Contains("LabelContent label=\"今晚攻城\""), line);
            }
        }

        [Fact]
        public void APrivateMessageToAPlayerWhoIsOfflineIsRefused()
        {
            using (GameSession s = new GameSession())
            {
                // Button2 is the private channel, which adds a name field for the recipient.
                OpenChat(s, "tester02", "654321", "/AnchorTop0/Button2");
                s.Run("click " + Chat + "/AnchorTop0/Button2");
                Assert.True(s.WaitFor(Chat + "/AnchorTop0/Private/InputName", 5));
                // 赵子龙 is tester01's role, which is not logged in during this test.
                s.Run("type " + Chat + "/AnchorTop0/Private/InputName 赵子龙");
                s.Run("type " + Chat + "/AnchorTop0/Message/InputMessage 在吗");
                s.Game.Wait(0.5f);
                s.Run("click " + Chat + "/AnchorTop0/Message/BtnChatYes");
                s.Game.Wait(2);
                string shown = s.Run("dump GameRoot/UIParent");
                // The refusal text appears and no private message is stored.
                Assert.True(shown.Contains("该玩家不在线"), shown);
                Assert.Empty(s.Server.State.Root.Objs("privateChat"));
                s.Game.Wait(1);
            }
        }
    }
}
