/*
 * Runs the game end to end through a text console: Scene.Build makes a fresh scene, and
 * Scene.Command sends "tap <object> <method> [arg]", "wait <seconds>" and "look [name]" strings to
 * it. Each test then checks UI objects and the static CommonDefine and PlayerPrefs state. The
 * constructor runs before every fact, resetting the language, ad switch and save, then building
 * the scene. Run, Look, PlayRound and Buy wrap the common command sequences. Parallel runs are
 * turned off because every test shares that static state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game lives in static state (GameManager.gameManagerInstace, CommonDefine, the frame loop).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, run from a new save through the scene and the console's commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Some tests rebuild the scene and must store the new GameManager here, or later asserts would
    /// read the old objects.
    /// </summary>
    GameManager game;

    /// <summary>
    /// xUnit makes a new instance for each fact, so this is the per-test reset. LANG must be set
    /// before Scene.Build, because the Chinese test only sees Chinese texts after it rebuilds.
    /// PlayerPrefs is cleared so one test's save can't be loaded by the next build.
    /// </summary>
    public JobTests()
    {
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        AdController.adControllerInsta.noAds = false;
        PlayerPrefs.DeleteAll();
        game = Scene.Build();
    }

    /// <summary>
    /// A command that replies with any text fails the test, so Run is only for commands expected to
    /// succeed without a reply.
    /// </summary>
    static void Run(string command) => Assert.Equal("", Scene.Command(command));

    /// <summary>
    /// The reply is a text dump of the scene or the named object, with texts quoted and colors as
    /// hex; tests search it for substrings.
    /// </summary>
    static string Look(string name = "") => Scene.Command("look " + name);

    /// <summary>
    /// Every non-digit is dropped, including commas, currency signs and a minus sign, so
    /// "Price：3,150" gives 3150. Text with no digits makes long.Parse throw.
    /// </summary>
    static long Digits(string text) => long.Parse(new string(text.Where(char.IsDigit).ToArray()));

    /// <summary>
    /// Stake option 0 puts 2500 of the starting 10000 into the chart round. The 16-second wait lets
    /// the round settle, which ends the day and shows the gameover panel.
    /// </summary>
    void PlayRound()
    {
        Run("tap gamePanel ShowGamePanel");
        Run("tap computer ShowComputer");
        Run("tap computer OnChoseTouZiBiLiButtonClick 0");
        Run("wait 16");
    }

    /// <summary>
    /// The store item is tapped by its object name, which is its index, and then bought at full
    /// price.
    /// </summary>
    void Buy(int index)
    {
        Run("tap storePanel ShowStorePanel");
        Run("tap " + index + " OnShangPinButtonClick");
        Run("tap gouMaiPanel OnTotalPriceButtonClick");
    }

    [Fact]
    public void StartOpensTheGamePanelAndTheSaveOutlivesARestart()
    {
        Assert.True(game.startPanel.gameObject.activeSelf);
        Assert.False(game.gamePanel.gameObject.activeSelf);
        Run("tap gamePanel ShowGamePanel");
        Assert.False(game.startPanel.gameObject.activeSelf);
        Assert.Equal("10,000", game.moneyPanel.currentMoneyText.text);
        Assert.Equal(1, CommonDefine.currentDayIndex);
        Assert.Equal("Happiness", game.gamePanel.listShuXing[0].shuXingNameText.text);
        Assert.All(game.gamePanel.listShuXing, bar => Assert.Equal("100%", bar.shuXingCountText.text));

        // Buying item 0 and playing a round gives the save an owned property and advances the day
        // to 2.
        Buy(0);
        PlayRound();
        Run("tap gameoverPanel OnHomeButtonClick");
        // These totals and the rent index are set by hand and saved, so the restore check also
        // covers fields that a round leaves unchanged.
        CommonDefine.totalShouRu_MaiMai = 2;
        CommonDefine.totalShouRu_LiCai = 3;
        CommonDefine.SaveMoneyCount();
        CommonDefine.SaveGetZuJinIndex(7);
        var saved = (CommonDefine.moneyCount, CommonDefine.currentDayIndex, CommonDefine.totalShouRu_GuPiao, CommonDefine.totalShouRu_MaiMai, CommonDefine.totalShouRu_LiCai, CommonDefine.getZuJinIndex);

        // PlayerPrefs is not cleared here, so the new scene loads what was just saved.
        game = Scene.Build();
        Assert.Equal(saved, (CommonDefine.moneyCount, CommonDefine.currentDayIndex, CommonDefine.totalShouRu_GuPiao, CommonDefine.totalShouRu_MaiMai, CommonDefine.totalShouRu_LiCai, CommonDefine.getZuJinIndex));
        Assert.Equal(2, saved.currentDayIndex);
        Run("tap gamePanel ShowGamePanel");
        // The restored owned list holds exactly the item object named "0".
        Assert.Equal("0", game.gamePanel.listMyShangPin.Single().gameObject.name);
    }

    [Fact]
    public void StatusBarsAreRedUnder20OrangeUnder80AndGreenAbove()
    {
        // These values sit on both sides of each threshold. 19 is red, 20 and 79 are orange, and
        // 80 is green, so each boundary value belongs to the higher band.
        CommonDefine.happinessCount = 19;
        CommonDefine.healthCount = 20;
        CommonDefine.safeCount = 79;
        CommonDefine.reputationCount = 80;
        Run("tap gamePanel ShowGamePanel");
        // The fourth line of each bar's look output names the fill image and its color.
        string[] fills = game.gamePanel.listShuXing.Select(bar => Look(bar.gameObject.name).Split('\n')[3].Trim()).ToArray();
        Assert.Equal(new[] { "sliderFillImage #AA2318", "sliderFillImage #FB7000", "sliderFillImage #FB7000", "sliderFillImage #279B39" }, fills);
        Assert.Equal("19%", game.gamePanel.listShuXing[0].shuXingCountText.text);
        Assert.Equal(Color.black, game.gamePanel.listShuXing[0].shuXingCountText.color);
    }

    [Fact]
    public void ChartRoundTradesOnThePointerAndSettlesAfter16Seconds()
    {
        Run("tap gamePanel ShowGamePanel");
        Run("tap computer ShowComputer");
        float start = Time.time;
        Run("tap computer OnChoseTouZiBiLiButtonClick 0");
        ComputerPrefab computer = game.gamePanel.computer;
        // Option 0 takes a quarter of 10000, which leaves 7,500 shown as cash.
        Assert.Equal(2500, computer.touRuMoneyCount);
        Assert.Equal("7,500", game.moneyPanel.currentMoneyText.text);

        float buyY = computer.zhiZhen.transform.localPosition.y;
        Run("tap computer OnBuyButtonClick");
        Run("wait 1");
        // A 515-unit move of the pointer equals a 10% change. For example, a rise of 103 units
        // gives 0.02, so selling returns (long)(1.02 × 2500) = 2550.
        float change = (computer.zhiZhen.transform.localPosition.y - buyY) / 515f * 0.1f;
        Run("tap computer OnSellButtonClick");
        Assert.Equal((long)((1 + change) * 2500L), computer.currentGuPiaoMoney);
        // The shown percentage is truncated to an int. It is green for zero or a gain and red for
        // a loss.
        Assert.Contains("\"" + (int)(change * 100) + "%\" " + (change >= 0 ? "#00FF00" : "#FF0000"), Look());

        // A position is left open here so the settlement has to value it.
        Run("tap computer OnBuyButtonClick");
        // Frames run until just 16 seconds after the stake; the round is still on, and one more
        // frame ends it.
        PlayerLoop.Run(start + 16 - Time.time);
        Assert.Equal(enGameStatus.Game, game.gameState);
        PlayerLoop.Frame();
        Assert.Equal(enGameStatus.GameEnd, game.gameState);
        Assert.False(computer.buyPiontLineTra.gameObject.activeSelf);
        Assert.True(game.gameoverPanel.gameObject.activeSelf);
        // The day's money is the 7500 kept back plus whatever the chart holdings are worth at the
        // end.
        Assert.Equal(7500 + computer.currentGuPiaoMoney, CommonDefine.moneyCount);
        // The round counts as a win when the holdings are at least the 2500 staked.
        Assert.Equal(computer.currentGuPiaoMoney >= 2500, game.isWin);
        Assert.Equal(CommonDefine.moneyCount.ToString(), PlayerPrefs.GetString("moneyCount"));
    }

    [Fact]
    public void StakeIsHalfOrAllAfterTheAd()
    {
        ComputerPrefab computer = game.gamePanel.computer;
        Run("tap gamePanel ShowGamePanel");
        Run("tap computer ShowComputer");
        // Option 1 stakes half of 10000.
        Run("tap computer OnChoseTouZiBiLiButtonClick 1");
        Assert.Equal(5000, computer.touRuMoneyCount);

        Run("tap gamePanel ShowGamePanel");
        Run("tap computer ShowComputer");
        // With noAds set, the all-in option shows a red failure message and the round's group
        // stays hidden.
        AdController.adControllerInsta.noAds = true;
        Run("tap computer OnChoseTouZiBiLiButtonClick 2");
        Assert.Contains("\"Failed to get advertisement！\" #FF0000", Look());
        Assert.False(computer.computerGameGroupGo.activeSelf);

        AdController.adControllerInsta.noAds = false;
        // Once the ad succeeds, option 2 stakes the whole 10000 and the round starts.
        Run("tap computer OnChoseTouZiBiLiButtonClick 2");
        Assert.Equal(10000, computer.touRuMoneyCount);
        Assert.True(computer.computerGameGroupGo.activeSelf);
    }

    [Fact]
    public void DayEndShowsTheDayPaysTheRewardOnceAndStartsTheNextDay()
    {
        PlayRound();
        GameoverPanel gameover = game.gameoverPanel;
        Assert.Equal("Day 1", gameover.dayText.text);
        Assert.Equal("¥ 2,500", gameover.touRuMoneyText.text);
        Assert.Equal("¥ 0", gameover.shouYiMoneyText.text);
        Assert.Equal("¥ 10,000", gameover.totalMoneyText.text);
        // With 10,000 in total and zero gain, the reward button offers 833.
        Assert.Equal("Gain¥ 833", gameover.rewardButtonText.text);

        Run("tap gameoverPanel OnRewardButtonClick");
        Assert.Equal(10833, CommonDefine.moneyCount);
        // The button's parent is hidden after paying, so the reward can't be claimed a second
        // time.
        Assert.False(gameover.rewardButtonText.transform.parent.gameObject.activeSelf);

        Run("tap gameoverPanel OnHomeButtonClick");
        // Going home advances the day and saves it, so day 1 becomes 2 in PlayerPrefs.
        Assert.Equal(2, PlayerPrefs.GetInt("currentDayIndex"));
        Assert.False(gameover.gameObject.activeSelf);
        Assert.True(game.gamePanel.gameObject.activeSelf);
        Assert.Equal(enGameStatus.Game, game.gameState);
        Run("tap computer ShowComputer");
        Assert.True(game.gamePanel.computer.computerStartGroupGo.activeSelf);
    }

    [Fact]
    public void EndingsForTheBrokeAndTheTrillionaireAndRestartClearsTheSave()
    {
        // At 1000 cash, a round ends the game with the broke ending instead of a normal day end.
        CommonDefine.moneyCount = 1000;
        PlayRound();
        Assert.True(game.gameoverPanel.finishiGroupGo.activeSelf);
        Assert.False(game.gameoverPanel.playingGroupGo.activeSelf);
        Assert.Equal("I'm broke", game.gameoverPanel.finishTitleText.text);

        Run("tap gameoverPanel OnRestartButtonClick");
        Assert.Equal((10000, 1), (CommonDefine.moneyCount, CommonDefine.currentDayIndex));
        // A missing PlayerPrefs key reads back as the default "", which shows that restart deletes
        // the saved money.
        Assert.Equal("", PlayerPrefs.GetString("moneyCount"));
        Assert.True(game.gamePanel.gameObject.activeSelf);

        // Cash set to exactly finishiMoneyCount reaches the rich ending.
        CommonDefine.moneyCount = CommonDefine.finishiMoneyCount;
        PlayRound();
        Assert.Equal("I'm a multimillionaire! ", game.gameoverPanel.finishTitleText.text);

        // A property, not money, carries the total assets to the finish.
        Run("tap gameoverPanel OnRestartButtonClick");
        // The title is cleared so the final assert proves the ending sets it again.
        game.gameoverPanel.finishTitleText.text = "";
        CommonDefine.moneyCount = CommonDefine.finishiMoneyCount;
        // Buying item 7 drops cash below the threshold. The ending is still reached, so the
        // property's value counts toward total assets.
        Buy(7);
        PlayRound();
        Assert.True(CommonDefine.moneyCount < CommonDefine.finishiMoneyCount);
        Assert.Equal("I'm a multimillionaire! ", game.gameoverPanel.finishTitleText.text);
    }

    [Fact]
    public void StoreSellsAtFullPriceOrNinetyPercentAfterTheAdAndRefusesWithoutMoney()
    {
        Run("tap gamePanel ShowGamePanel");
        Run("tap storePanel ShowStorePanel");
        StorePanel store = game.storePanel;
        // With no items owned, the store content is expected at 6920 by 6080.
        Assert.Equal(new Vector2(8000 - 1080, 8000 - 1920), store.contentRectTransform.sizeDelta);
        // Unowned items are drawn black with their warning image shown.
        Assert.All(store.listShangPin, shangPin => Assert.Equal(Color.black, shangPin.thisImage.color));
        Assert.All(store.listShangPin, shangPin => Assert.True(shangPin.worningImage.gameObject.activeSelf));

        // Item 2 costs more than the 10000 held, so money is unchanged and a red message appears.
        Run("tap 2 OnShangPinButtonClick");
        Run("tap gouMaiPanel OnTotalPriceButtonClick");
        Assert.Equal(10000, CommonDefine.moneyCount);
        Assert.Contains("\"Not enough money！\" #FF0000", Look());

        // Item 0 costs 3000 and pays 100 rent a week.
        Run("tap 0 OnShangPinButtonClick");
        Assert.Equal("Price：3,000", store.gouMaiPanel.priceText.text);
        Assert.Equal("Get rent：100/week", store.gouMaiPanel.zuJinText.text);
        // A purchase turns the item white, hides its warning, marks it owned, adds it to the game
        // panel's list and closes the buy panel.
        Run("tap gouMaiPanel OnTotalPriceButtonClick");
        Assert.Equal(7000, CommonDefine.moneyCount);
        Assert.Equal(Color.white, store.listShangPin[0].thisImage.color);
        Assert.False(store.listShangPin[0].worningImage.gameObject.activeSelf);
        Assert.False(CommonDefine.ShangPinNeedBuy(0));
        Assert.Contains(store.listShangPin[0], game.gamePanel.listMyShangPin);
        Assert.False(store.gouMaiPanel.gameObject.activeSelf);

        Run("tap 1 OnShangPinButtonClick");
        // The discounted button takes 7000 down to 1600, a cost of 5400, which is 90% of 6000.
        Run("tap gouMaiPanel OnOffPriceButtonClick");
        Assert.Equal(1600, CommonDefine.moneyCount);
        Assert.False(CommonDefine.ShangPinNeedBuy(1));

        Run("tap storePanel OnReturnButtonClick");
        Assert.False(store.gameObject.activeSelf);
        Assert.True(game.gamePanel.gameObject.activeSelf);
    }

    [Fact]
    public void SellingCreditsThePriceShownOnTheDriftingBar()
    {
        Run("tap gamePanel ShowGamePanel");
        Buy(0);
        Run("tap 0 OnShangPinButtonClick");
        GouMaiPanel gouMai = game.storePanel.gouMaiPanel;
        // Tapping an owned item opens the sell group instead of the buy controls.
        Assert.True(gouMai.maiChuGroupGo.activeSelf);
        // The wait lets the bar drift so the sell price moves away from 3000.
        Run("wait 0.7");
        long price = Digits(gouMai.maiChuPriceText.text);
        Assert.InRange(price, 2700, 3300);
        // A bar value from 0 to 1 maps to ±10% of the 3000 cost. For example, 0.75 gives 1 + 0.25
        // × 0.2 = 1.05, so the price is 3150.
        Assert.Equal((long)((1 + (gouMai.bar.value - 0.5f) * 0.1f / 0.5f) * 3000), price);

        Run("tap gouMaiPanel OnQueDingMaiChuButtonClick");
        // Trading income records profit or loss against the 3000 paid. The item goes back to
        // unowned: black, needing purchase again, and out of the owned list.
        Assert.Equal(7000 + price, CommonDefine.moneyCount);
        Assert.Equal(price - 3000, CommonDefine.totalShouRu_MaiMai);
        Assert.True(CommonDefine.ShangPinNeedBuy(0));
        Assert.Equal(Color.black, game.storePanel.listShangPin[0].thisImage.color);
        Assert.Empty(game.gamePanel.listMyShangPin);
    }

    [Fact]
    public void RentOpensEverySeventhDayAndPaysOnce()
    {
        Run("tap gamePanel ShowGamePanel");
        Buy(0);
        // Day 8 is not a rent day, so returning from the store leaves the rent panel hidden.
        CommonDefine.currentDayIndex = 8;
        Run("tap storePanel OnReturnButtonClick");
        ShouZuPanel shouZu = game.gamePanel.shouZuPanel;
        Assert.False(shouZu.gameObject.activeSelf);

        // On day 7 the rent panel opens when the game panel is shown, for the one owned property
        // with its 100 estimate.
        CommonDefine.currentDayIndex = 7;
        Run("tap gamePanel ShowGamePanel");
        Assert.True(shouZu.gameObject.activeSelf);
        Assert.Equal("Owned fixed assets：1", shouZu.shangPinCountText.text);
        Assert.Equal("Estimated rent：¥100", shouZu.yuGuZuJinText.text);
        // The rent drifts while the panel is open and stays within ±50% of the estimate.
        Run("wait 0.7");
        long rent = Digits(shouZu.currentZuJinText.text);
        Assert.InRange(rent, 50, 150);

        // Collecting pays the drifting amount, saves day 7 as the last rent day and hides the
        // confirm button.
        Run("tap shouZuPanel OnQueDingButtonClick");
        Assert.Equal(7000 + rent, CommonDefine.moneyCount);
        Assert.Equal(7, PlayerPrefs.GetInt("getZuJinIndex"));
        Assert.False(shouZu.queDingButtonGo.activeSelf);
        // The panel stays open for 2 seconds after collecting: still open at 1.9 and closed at
        // 2.0.
        Run("wait 1.9");
        Assert.True(shouZu.gameObject.activeSelf);
        Run("wait 0.1");
        Assert.False(shouZu.gameObject.activeSelf);
        // With day 7 already saved as paid, showing the game panel again on that day doesn't
        // reopen the panel.
        Run("tap gamePanel ShowGamePanel");
        Assert.False(shouZu.gameObject.activeSelf);
    }

    [Fact]
    public void PuzzleMovesByTheRulesAndPaysTheBonusOnAPass()
    {
        Run("tap gamePanel ShowGamePanel");
        Run("tap puzzlePanel ShowPuzzlePanel");
        PuzzlePanel puzzle = game.puzzlePanel;
        // At 10000 money the puzzle deals three boxes, holding 3, 3 and 0 blocks.
        Assert.Equal(new[] { 3, 3, 0 }, puzzle.listRongQi.Select(box => box.listThisRongQiZhuanKuai.Count));
        // Sorting by kind puts kind 0 in blocks 0–2 and kind 1 in blocks 3–5, so the indexes below
        // pick blocks by kind.
        var blocks = puzzle.listRongQi.SelectMany(box => box.listThisRongQiZhuanKuai).OrderBy(block => block.zhuanKuaiIndex).ToArray();
        Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, blocks.Select(block => block.zhuanKuaiIndex));

        // Boxes A A B | B B | A: one move of B and one of A pass.
        foreach (var box in puzzle.listRongQi) box.listThisRongQiZhuanKuai.Clear();
        // Box 0 gets kinds 0,0,1 with the kind-1 block on top, box 1 gets 1,1 and box 2 gets one
        // kind-0 block.
        foreach (int i in new[] { 0, 1, 3 }) puzzle.listRongQi[0].AddZhuanKuai(blocks[i]);
        foreach (int i in new[] { 4, 5 }) puzzle.listRongQi[1].AddZhuanKuai(blocks[i]);
        puzzle.listRongQi[2].AddZhuanKuai(blocks[2]);

        // The first tap lifts the box's top block into its temporary slot, but the block still
        // counts as the box's own.
        Run("tap RongQi 0 OnRongQiButtonClick");
        Assert.Equal(puzzle.listRongQi[0].tempGeZi.transform, blocks[3].transform.parent);
        // Tapping the same box again puts the block back in its third slot and clears the
        // selection.
        Run("tap RongQi 0 OnRongQiButtonClick");
        Assert.Null(puzzle.lastClickRongQi);
        Assert.Equal(puzzle.listRongQi[0].listRongQiGeZi[2].transform, blocks[3].transform.parent);
        // Box 2's top block is of the other kind, so these taps move nothing and the counts stay
        // 3, 2, 1.
        Run("tap RongQi 0 OnRongQiButtonClick");
        Run("tap RongQi 2 OnRongQiButtonClick");
        Assert.Equal(new[] { 3, 2, 1 }, puzzle.listRongQi.Select(box => box.listThisRongQiZhuanKuai.Count));
        Run("tap RongQi 1 OnRongQiButtonClick");
        Run("tap RongQi 2 OnRongQiButtonClick");
        // No pass yet, because box 0 still lacks its third kind-0 block.
        Assert.False(puzzle.passGroupGo.activeSelf);
        Run("tap RongQi 0 OnRongQiButtonClick");
        Assert.Equal(new[] { 3, 3, 0 }, puzzle.listRongQi.Select(box => box.listThisRongQiZhuanKuai.Count));

        Assert.True(puzzle.passGroupGo.activeSelf);
        // The bonus is jiangLiBiLi times the 10000 held, and falls between 8% and 12%.
        long bonus = (long)(puzzle.jiangLiBiLi * 10000);
        Assert.InRange(bonus, 800, 1200);
        Assert.Equal("Get money：¥ " + CommonDefine.NumberToString(bonus), puzzle.jiangLiText.text);
        Run("tap puzzlePanel OnQueDingButtonClick");
        Assert.Equal(10000 + bonus, CommonDefine.moneyCount);
        // The whole bonus is recorded in totalShouRu_LiCai as well as added to cash.
        Assert.Equal(bonus, CommonDefine.totalShouRu_LiCai);
        Assert.False(puzzle.gameObject.activeSelf);
        Assert.True(game.gamePanel.gameObject.activeSelf);
    }

    [Fact]
    public void PuzzleDealsByTierAndItsAdButtonsGuideAndReturnWork()
    {
        // At 15000 the deal moves up a tier: five boxes, holding 4, 4, 4, 0 and 0 blocks.
        CommonDefine.moneyCount = 15000;
        Run("tap gamePanel ShowGamePanel");
        Run("tap puzzlePanel ShowPuzzlePanel");
        PuzzlePanel puzzle = game.puzzlePanel;
        Assert.Equal(new[] { 4, 4, 4, 0, 0 }, puzzle.listRongQi.Select(box => box.listThisRongQiZhuanKuai.Count));

        // Any top block may move onto an empty box.
        Run("tap RongQi 0 OnRongQiButtonClick");
        Run("tap RongQi 3 OnRongQiButtonClick");
        Assert.Equal(new[] { 3, 4, 4, 1, 0 }, puzzle.listRongQi.Select(box => box.listThisRongQiZhuanKuai.Count));
        // A block may move onto a non-empty box only if it matches that box's top block, so
        // whether the move succeeds depends on the random deal.
        bool sameKind = puzzle.listRongQi[0].listThisRongQiZhuanKuai[2].zhuanKuaiIndex == puzzle.listRongQi[1].listThisRongQiZhuanKuai[3].zhuanKuaiIndex;
        Run("tap RongQi 1 OnRongQiButtonClick");
        Run("tap RongQi 0 OnRongQiButtonClick");
        Assert.Equal(sameKind ? 4 : 3, puzzle.listRongQi[0].listThisRongQiZhuanKuai.Count);

        // The ad button adds a sixth box, named "RongQi 5", and then hides itself.
        Run("tap puzzlePanel OnAddRongQiButtonClick");
        Assert.Equal(6, puzzle.listRongQi.Count);
        Assert.NotNull(Scene.Find("RongQi 5"));
        Assert.False(puzzle.addRongQiButtonGo.activeSelf);

        Run("tap puzzlePanel OnShowGuidButtonClick");
        Assert.True(puzzle.guidGroupGo.activeSelf);
        Assert.StartsWith("1.Tap a pile of cash", puzzle.guidText.text);
        Run("tap puzzlePanel OnHideGuidGroupButtonClick");
        Assert.False(puzzle.guidGroupGo.activeSelf);

        // The pass is forced here, because the random deal can't be solved in a fixed script; the
        // reward button then pays twice the bonus.
        puzzle.DoPuzzlePass();
        long bonus = (long)(puzzle.jiangLiBiLi * 15000);
        Run("tap puzzlePanel OnRewardButtonClick");
        Assert.Equal(15000 + 2 * bonus, CommonDefine.moneyCount);
        Assert.False(puzzle.gameObject.activeSelf);

        // Reopening deals again with five boxes, and the grid holds five children, so the added
        // box is removed.
        Run("tap puzzlePanel ShowPuzzlePanel");
        Assert.Equal(5, puzzle.listRongQi.Count);
        Assert.Equal(5, puzzle.RongQiGridGroupTra.childCount);
        Run("tap puzzlePanel OnReturnButtonClick");
        Assert.False(puzzle.gameObject.activeSelf);
    }

    [Fact]
    public void MoneyChangesShowARisingMessageAndAnEffectThatRemoveThemselves()
    {
        Run("tap gamePanel ShowGamePanel");
        Buy(0);
        // Spending shows a red negative amount and a spend effect.
        Assert.Contains("thisText \"-3,000\" #FF0000", Look());
        Assert.Contains("useMoneyTeXiaoPrefab(Clone)", Look());
        float startY = Scene.Find("promptMessagePrefab(Clone)").transform.position.y;
        Run("wait 0.5");
        // The message rises one unit per second, compared to two decimals, and is removed after
        // one second. The effect is gone by 5.5 seconds.
        Assert.Equal(startY + 0.5f, Scene.Find("promptMessagePrefab(Clone)").transform.position.y, 2);
        Run("wait 0.5");
        Assert.Null(Scene.Find("promptMessagePrefab(Clone)"));
        Run("wait 4.5");
        Assert.Null(Scene.Find("useMoneyTeXiaoPrefab(Clone)"));

        Run("tap 0 OnShangPinButtonClick");
        Run("tap gouMaiPanel OnQueDingMaiChuButtonClick");
        // Selling shows a green plus amount and a gain effect.
        Assert.Matches("thisText \"\\+[0-9,]+\" #00FF00", Look());
        Assert.Contains("getMoneyTeXiaoPrefab(Clone)", Look());
    }

    [Fact]
    public void TextsAreChineseUnderAChineseLang()
    {
        // The language is read when the scene is built, so the build must follow the LANG change.
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        game = Scene.Build();
        Run("tap gamePanel ShowGamePanel");
        Run("tap computer ShowComputer");
        Assert.Equal("心情", game.gamePanel.listShuXing[0].shuXingNameText.text);
        Assert.Equal("满仓", game.gamePanel.computer.allInText.text);
    }

    [Fact]
    public void MoneyRulesFormatHoldOverflowAndCountProperties()
    {
        // Amounts are grouped by thousands with commas, and the sign is kept.
        Assert.Equal("1,234,567", CommonDefine.NumberToString(1234567));
        Assert.Equal("-2,500", CommonDefine.NumberToString(-2500));
        // The sum wraps past long.MaxValue, and TryLong gives back long.MaxValue for it, while an
        // ordinary value passes through unchanged.
        Assert.Equal(long.MaxValue, CommonDefine.TryLong(unchecked(long.MaxValue + 10)));
        Assert.Equal(5, CommonDefine.TryLong(5));
        // The upper bound is inclusive: 300 draws from 0 to 2 yield all three values.
        var draws = Enumerable.Range(0, 300).Select(i => CommonDefine.RandomInt(0, 2)).Distinct().OrderBy(n => n);
        Assert.Equal(new[] { 0, 1, 2 }, draws);

        // Owning item 2 adds its 20000 value to the 10000 cash in the total assets.
        CommonDefine.SetBuyShangPinIndex(2);
        CommonDefine.RefreshTotalZiChanCount();
        Assert.Equal(10000 + 20000, CommonDefine.totalZiChanCount);
    }
}
