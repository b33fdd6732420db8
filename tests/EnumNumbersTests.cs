using System;
using PublicClass;
using Xunit;

namespace Tests
{
    // Enum numbers that the game compares with table, server or layout values.
    public class EnumNumbersTests
    {
        [Theory]
        [InlineData(COMBATRESULT.CRIT, 2)]
        [InlineData(COMBATRLUES.PEOPLE, 9)]
        [InlineData(HeroExpandTypes.GETCOMBAT, 0)]
        [InlineData(COMBATROLEPOSITION.POS_ZHONGJIAN, 0)]
        [InlineData(COMBATROLEPOSITION.POS_6, 6)]
        [InlineData(COMBATSIDE.SIDE_BODY, 1)]
        [InlineData(COMBATSIDE.SIDE_TOP, 2)]
        [InlineData(COMBATSKILLTYPE.BIGSKILL, 4)]
        [InlineData(COMBATSTATE.IS_LIVE, 1)]
        [InlineData(COMBATCARDSTATUS.NORMAL, 0)]
        [InlineData(SEXIMAGEID.BOY, 99999)]
        [InlineData(SEXIMAGEID.GIRL, 99998)]
        [InlineData(ROLESEXTYPE.Girl, 0)]
        [InlineData(ROLESEXTYPE.Boy, 1)]
        [InlineData(EMAILTYPE.EMAILTYPE_ADDALLY, 20)]
        [InlineData(EMAILTYPE.EMAILTYPE_SUBGOODS, 25)]
        [InlineData(EMAILTYPE.EMAILTYPE_ACTIVITY, 26)]
        [InlineData(GIFTTYPE.CanNotGet, 0)]
        [InlineData(GIFTTYPE.Geted, 1)]
        [InlineData(GIFTTYPE.CanGet, 2)]
        [InlineData(GOODPLACETYPE.TG_P_HUMAN, 1)]
        [InlineData(GOODPLACETYPE.TG_P_BAG, 5)]
        [InlineData(HR_MAINUI_TOPMENUTYPE.TOP_MENU_COUNTRY, 1)]
        [InlineData(HR_MAINUI_TOPMENUTYPE.TOP_MENU_ALLPICTURELOOK, 2)]
        [InlineData(HR_MAINUI_TOPMENUTYPE.TOP_MENU_SYSTEM, 3)]
        [InlineData(ICONTYPE.General, 3)]
        [InlineData(ICONTYPE.Hero, 9)]
        [InlineData(ICONTYPE.Monster, 10)]
        [InlineData(MAINUITYPE.GENERAL, 3)]
        [InlineData(MAINUITYPE.MENGJIANG, 9)]
        [InlineData(MAINUITYPE.MONSTER, 10)]
        [InlineData(MONSTERORPLAYER.MONSTER, 1)]
        [InlineData(EMilitaryGeneralForce.Strong_Boss, 1)]
        [InlineData(EquipMentPlaceType.Fine, 4)]
        [InlineData(TipsPreIconType.Icon1, 11)]
        [InlineData(TipsPreIconType.Icon4, 14)]
        [InlineData(EquipSuitStatus.EquipSuitNot, 0)]
        [InlineData(DUPLICATEDIFFICULTY.EASY, 1)]
        [InlineData(DUPLICATEWAVE.ONE, 1)]
        [InlineData(DUPLICATEPASSPLCE.MAX, 3)]
        [InlineData(FIGHTTYPEENUM.CLEAR, 0)]
        [InlineData(OPERATERESULTENUM.SUCCEED, 0)]
        [InlineData(RESULTTYPE.SUCCESS, 0)]
        [InlineData(NOVICEGUIDEENUM.ID1123, 1123)]
        [InlineData(ARMYCORPBULID.TEMPLE, 3)]
        [InlineData(PROPTYPE.EQUIPMENT, 2)]
        [InlineData(GoodsType.GoodsTypeGeneral, 2)]
        [InlineData(PublicStarLevel.PublicStarLevel1, 0)]
        [InlineData(PublicIconType.PublicIconTypeWuqi, 11)]
        public void NumbersMatchTheData(object value, int expected)
        {
            Assert.Equal(expected, Convert.ToInt32(value));
        }
    }
}
