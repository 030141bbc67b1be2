/*
 * Drives the game only through Program.Do, with the same commands a console player types, so every
 * click, key, mouse move and wait also runs at least one 0.1 s frame before the asserts look.
 * xUnit builds a fresh instance for each test. The constructor writes a one-entry score file into
 * that test's own temp folder, points streamingAssetsPath there, captures console output and boots
 * the load scene, and Dispose deletes the folder. Sounds are counted from the captured output, and
 * the helpers at the end find active objects by name and turn positions into commands.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game through the example's scenes and the stand-in's frames. The engine's state is
/// static, so the tests share one class and run one at a time.
/// </summary>
public class GameTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        File.WriteAllText(Path.Combine(folder, "scores.json"), "{\"Items\":[{\"ID\":\"Ann\",\"score\":40}]}");
        Application.streamingAssetsPath = folder;
        Console.SetOut(output);
        Program.Start();
    }

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public void LoadScreenLeadsToTheMenuAfterThreeSeconds()
    {
        // Start's frame, 28 waited frames and Do's closing frame make 30 frames, or 3.0 s, and the
        // scene is still load; the next command's two frames bring the menu.
        Program.Do("wait 2.8");
        Assert.Equal("load", Engine.scene);
        // Ann can only have come from the score file written in the constructor.
        Assert.Equal("Ann", GameController.control.scoreList.Single().ID);
        Program.Do("wait 0.1");
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void MenuOpensTheTableTheScoreScreenOrQuits()
    {
        Play();
        Assert.Equal("game", Engine.scene);
        // Start reboots to the load scene, and wait 3 with its closing frame gets past the load
        // screen, so one test can try each menu button in turn.
        Program.Start();
        Program.Do("wait 3");
        Click(Find("Scores"));
        Program.Do("wait 0.1");
        Assert.Null(Find("enter screen"));
        Assert.Equal("Ann : \t40\n", Text("scores"));
        Program.Start();
        Program.Do("wait 3");
        Click(Find("Quit"));
        // The click itself sets Engine.quit, so no frame is needed, and Do then skips its own.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PaydayPaysTheEarningsInMoneyAndRaisesThem()
    {
        Play();
        Program.Do("wait 1.5");
        Assert.Equal(10, MoneyOnTable());
        Assert.Equal(1, Sounds("coin"));
        // One payday within 1.5 s pays the earnings of 10 as money and raises them to 11.1,
        // checked to three decimals. Ten more seconds, the paydayFrequency set in Program.Game,
        // pay the next 11.
        Assert.Equal(11.1f, Table.earnings, 3);
        Program.Do("wait 10");
        Assert.Equal(10 + 11, MoneyOnTable());
    }

    [Fact]
    public void ClickPicksUpAnItemThatFollowsTheMouseAndDropsIt()
    {
        Play();
        Program.Do("wait 1.5");
        GameObject money = Table.stuffOnTable[0];
        Click(money);
        Program.Do("mouse 2 1");
        Assert.Equal((2f, 1f), (money.transform.position.x, money.transform.position.y));
        Click(money);
        Program.Do("mouse 0 0");
        // The second click dropped the money, so the later move to (0, 0) leaves it at (2, 1).
        Assert.Equal((2f, 1f), (money.transform.position.x, money.transform.position.y));
    }

    [Fact]
    public void MoneyReleasedOverTheBagOfItsValueIsBanked()
    {
        Play();
        Program.Do("wait 2.5");
        GameObject money = Table.stuffOnTable.Single();
        Drop(money, Find("bag 5").transform.position);
        Click(money);
        Program.Do(Mouse(Find("bag 10").transform.position));
        // Dropped on bag 5 the money is not banked, and while it is held over bag 10 the score
        // stays 10; the release click then adds its value.
        Assert.Equal(10, Score);
        Click(money);
        Assert.Equal(20, Score);
        Assert.Empty(Table.stuffOnTable);
        Assert.Equal(1, Sounds("coin drop"));
    }

    [Fact]
    public void BagsShowForTheMoneyOnTheTable()
    {
        Play();
        Assert.Equal(new[] { "bag 1" }, Bags());
        Program.Do("wait 2.5");
        Assert.Equal(new[] { "bag 1", "bag 5", "bag 10" }, Bags());
        Find("bags").GetComponent<BagController>().EnableBagsUpTo(5);
        // EnableBagsUpTo(5) shows the first five bags at once, with no frame run.
        Assert.Equal(new[] { "bag 1", "bag 5", "bag 10", "bag 50", "bag 100" }, Bags());
    }

    [Fact]
    public void ScoresUnlockPenAndMailboxMagnifierAndPhone()
    {
        Play();
        // For each unlock, one point below leaves the item out of Find, which sees only active
        // objects, and reaching the score shows it after one frame.
        foreach ((float score, string unlocked) in new[] { (20f, "mailbox"), (200f, "magnifier"), (500f, "phone") })
        {
            GameController.control.score = score - 1;
            Program.Do("wait 0.1");
            Assert.Null(Find(unlocked));
            GameController.control.score = score;
            Program.Do("wait 0.1");
            Assert.NotNull(Find(unlocked));
        }
        Assert.NotNull(Find("pen"));
        Assert.True(Table.smallContracts);
    }

    [Fact]
    public void ContractsComeWithTheirTermsAndSmallPrint()
    {
        Play();
        GameController.control.score = 200;
        Table.amountOfContracts = 20;
        // Twenty contracts per batch and a 12 s wait, the largest interval set in Program.Game,
        // bring one batch; the single paper sound bears that out.
        Program.Do("wait 12");
        OnContract[] contracts = Contracts();
        Assert.Equal(20, contracts.Length);
        Assert.Equal(1, Sounds("paper"));
        Assert.Contains(contracts, c => !c.hasSmallText);
        // Trailing spaces and asterisks are trimmed from the pay text before it is compared with
        // the terms.
        Assert.All(contracts, c => Assert.Equal(c.payInIncome ? c.percentToPay + "% income" : c.amountToPay.ToString(), c.payText.text.TrimEnd(' ', '*')));
        Assert.All(contracts, c => Assert.Equal(c.gainInIncome ? c.percentToGain + "% income" : c.amountToGain.ToString(), c.gainText.text));
        OnContract[] smallPrint = contracts.Where(c => c.hasSmallText).ToArray();
        Assert.NotEmpty(smallPrint);
        Assert.All(smallPrint, c => Assert.True(c.percentToPay <= (c.payInIncome ? 2 : 10) && c.percentToGain >= (c.gainInIncome ? 5 : 10)));
        Assert.All(smallPrint, c => Assert.StartsWith("*Pay up front as an additional fee", c.smallText.text));
    }

    [Fact]
    public void HeldPenSignsAContractOnce()
    {
        Play();
        // Key O lifts the score from 10 to 110, past the 20 that shows the mailbox; the pen is
        // found here too.
        Program.Do("key O");
        Program.Do("wait 12");
        OnContract contract = Contracts().Single();
        Click(Find("pen"));
        Program.Do(Mouse(contract.transform.position));
        Program.Do("wait 0.5");
        Assert.True(contract.isSigned);
        Assert.True(contract.signature.activeInHierarchy);
        Assert.Equal(1, Sounds("sign"));
    }

    [Fact]
    public void MailedContractsSettleTheirTerms()
    {
        Play();
        Program.Do("key O");
        Table.amountOfContracts = 3;
        Program.Do("wait 12");
        OnContract[] contracts = Contracts();
        // Set overwrites the random terms. Contract 0 is signed, pays 2 from income, gains 11 in
        // money and has a flat fee of 5. Contract 1 pays 5 flat, gains 3 of income and has a fee
        // of 1 from income. Contract 2 is unsigned.
        Set(contracts[0], true, true, 2, false, 11, true, false, 5);
        Set(contracts[1], true, false, 5, true, 3, true, true, 1);
        Set(contracts[2], false, true, 2, true, 3, false, false, 0);
        float earnings = Table.earnings;
        int money = MoneyOnTable();
        Vector3 mailbox = Find("mailbox").transform.position;

        Drop(contracts[0].gameObject, mailbox);
        Assert.Equal((earnings - 2, 110 - 5, money + 11), (Table.earnings, Score, MoneyOnTable()));
        Drop(contracts[1].gameObject, mailbox);
        // Contract 1 moves earnings by +3 - 1 and takes its 5 from the score, and the unsigned
        // contract 2 then leaves the score 10 lower.
        Assert.Equal((earnings - 2 + 3 - 1, 105 - 5), (Table.earnings, Score));
        Drop(contracts[2].gameObject, mailbox);
        Assert.Equal(100 - 10, Score);
        Assert.Empty(Contracts());
        Assert.Equal(1 + 3, Sounds("paper"));
    }

    [Fact]
    public void PhoneAnsweredGivesAFifthAndMissedCostsATenth()
    {
        Play();
        GameController.control.score = 500;
        Program.Do("wait 0.1");
        OnPhone phone = Find("phone").GetComponent<OnPhone>();
        // Phonecall is called directly rather than waiting the 15 to 25 s set in Program.Game.
        phone.Phonecall();
        Program.Do("wait 2");
        Assert.True(Sounds("ring") > 0);
        Assert.True(Table.stress >= Table.stuffOnTable.Count + 2);
        Click(phone.gameObject);
        // Answering raises 500 by a fifth to 600. A call left past callDurMax of 10 s drops 600 by
        // a tenth to 540, and two calls placed back to back take one tenth, 540 to 486.
        Assert.Equal(600, Score);
        phone.Phonecall();
        Program.Do("wait 10.5");
        Assert.Equal(540, Score);
        phone.Phonecall();
        phone.Phonecall();
        Assert.Equal(486, Score);
    }

    [Fact]
    public void TrashcanThrowsItemsAwayButThePenAndClearsTheTable()
    {
        Play();
        Program.Do("key O");
        Program.Do("wait 12");
        Vector3 trashcan = Find("trashcan").transform.position;
        GameObject money = Table.stuffOnTable[0];
        Drop(money, trashcan);
        Assert.DoesNotContain(money, Engine.objects);
        Assert.Equal(1, Sounds("trash"));
        GameObject spared = Table.stuffOnTable[0];
        // Type 7 matches no type set in Program.Game. Like the pen, it survives a drop and a click
        // on the trashcan, and each is then moved off to (0, 4).
        spared.GetComponent<Dragable>().type = 7;
        foreach (GameObject item in new[] { Find("pen"), spared })
        {
            Drop(item, trashcan);
            Click(Find("trashcan"));
            Assert.Contains(item, Engine.objects);
            Drop(item, new Vector3(0, 4, 0));
        }
        Assert.NotEmpty(Table.stuffOnTable);
        Click(Find("trashcan"));
        Assert.Empty(Table.stuffOnTable);
        Assert.Equal(2, Sounds("trash"));
    }

    [Fact]
    public void MagnifierFollowsTheMouse()
    {
        Play();
        GameController.control.score = 200;
        Program.Do("mouse 3 -2");
        Program.Do("wait 0.1");
        Assert.Equal(new Vector3(3, -2, 0), Find("magnifier").transform.position);
    }

    [Fact]
    public void HudShowsScoreWholeIncomeAndStressPercent()
    {
        Play();
        Program.Do("wait 1.5");
        Assert.Equal(("10", "11", "1%"), (Text("score"), Text("income"), Text("stress")));
    }

    [Fact]
    public void EscapeOrFullStressEndsTheRoundWithScoreTimesEarnings()
    {
        Play();
        Program.Do("wait 1.5");
        Program.Do("key Escape");
        Program.Do("wait 0.1");
        // Score 10 times earnings 11.1 gives the final 111.
        Assert.Equal(111, Score);
        Assert.Equal("111", Text("final score"));
        Assert.NotNull(Find("name"));
        Program.Start();
        Play();
        GameController.control.score = 20;
        // A hundred contracts arriving at once end the round without Escape.
        Table.amountOfContracts = 100;
        Program.Do("wait 12.5");
        Assert.Equal("scoreboard", Engine.scene);
    }

    [Fact]
    public void KeyOAddsAHundred()
    {
        Play();
        Program.Do("key O");
        Program.Do("wait 0.1");
        Assert.Equal(110, Score);
    }

    [Fact]
    public void NameEntrySavesTheScoreAndAnEmptyNameOnlyResetsIt()
    {
        string scores = Path.Combine(folder, "scores.json");
        string before = File.ReadAllText(scores);
        // EndRound stops at 10 times earnings of 10, so Bo saves 100.
        EndRound();
        Program.Do("type Bo");
        Click(Find("Submit"));
        Program.Do("wait 0.1");
        Assert.Equal(10, Score);
        // The old file is first copied to scores.last.json and Bo is then appended, so the file
        // keeps the order of entry while the board shows the highest first.
        Assert.Equal(before, File.ReadAllText(Path.Combine(folder, "scores.last.json")));
        Assert.Equal(new[] { ("Ann", 40), ("Bo", 100) }, JsonHelper.FromJson<ScoreHolder>(File.ReadAllText(scores)).Select(s => (s.ID, s.score)));
        Assert.Equal("Bo : \t100\nAnn : \t40\n", Text("scores"));
        string saved = File.ReadAllText(scores);
        Program.Start();
        EndRound();
        // An empty name resets the score to 10 and leaves the file as it was.
        Click(Find("Submit"));
        Assert.Equal(10, Score);
        Assert.Equal(saved, File.ReadAllText(scores));
    }

    [Fact]
    public void ScoreboardListsTheTopTenHighestFirstAndReturnsToTheMenu()
    {
        // Twelve scores, p0 to p11 with score i; the board shows the top ten, p11 down to p2.
        File.WriteAllText(Path.Combine(folder, "scores.json"), JsonHelper.ToJson(Enumerable.Range(0, 12).Select(i => new ScoreHolder { ID = "p" + i, score = i }).ToArray()));
        Program.Start();
        Program.Do("wait 3");
        Click(Find("Scores"));
        Program.Do("wait 0.1");
        Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(i => "p" + i + " : \t" + i), Text("scores").Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Click(Find("Menu"));
        Assert.Equal("menu", Engine.scene);
    }

    static SceneController Table => SceneController.control;

    static float Score => GameController.control.score;

    static void Play()
    {
        Program.Do("wait 3");
        Click(Find("Start"));
    }

    static void EndRound()
    {
        Play();
        Program.Do("key Escape");
        Program.Do("wait 0.1");
    }

    /// <summary>
    /// Only active objects count, and the first in creation order wins when names repeat.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

    static string Text(string name) => Find(name).GetComponent<Text>().text;

    static void Click(GameObject target) => Program.Do("click " + target.GetInstanceID());

    /// <summary>
    /// Invariant formatting keeps a decimal point, which Program.Do parses with the invariant
    /// culture.
    /// </summary>
    static string Mouse(Vector3 position) => FormattableString.Invariant($"mouse {position.x} {position.y}");

    /// <summary>
    /// Each of the three commands runs a frame, so the item has taken the new position before the
    /// release click.
    /// </summary>
    static void Drop(GameObject item, Vector3 position)
    {
        Click(item);
        Program.Do(Mouse(position));
        Click(item);
    }

    static int MoneyOnTable() => Table.stuffOnTable.Where(o => o.name.StartsWith("money")).Sum(o => o.GetComponent<Dragable>().type);

    static OnContract[] Contracts() => Table.stuffOnTable.Select(o => o.GetComponent<OnContract>()).Where(c => c != null).ToArray();

    static string[] Bags() => Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<OnBag>() != null).Select(o => o.name).ToArray();

    /// <summary>
    /// AudioSource.Play in the stub prints "sound: " and the object's name, so the counts come from
    /// this test's own captured output.
    /// </summary>
    int Sounds(string name) => output.ToString().Split('\n').Count(line => line == "sound: " + name);

    static void Set(OnContract contract, bool isSigned, bool payInIncome, int amountToPay, bool gainInIncome, int amountToGain, bool hasSmallText, bool feeInIncome, int amountFee)
    {
        (contract.isSigned, contract.payInIncome, contract.amountToPay, contract.gainInIncome) = (isSigned, payInIncome, amountToPay, gainInIncome);
        (contract.amountToGain, contract.hasSmallText, contract.feeInIncome, contract.amountFee) = (amountToGain, hasSmallText, feeInIncome, amountFee);
    }
}
