/*
 * Drives the example scene through the typed commands of Example.Run and checks UI texts, script
 * fields, positions and the captured console output that Debug writes to. Each test's constructor
 * empties Engine.objects and builds a fresh scene. Time.time is never reset and keeps running
 * across tests, so the constructor plays frames until the clock sits half a second past a whole
 * second.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs of ../shared/JOBS.md played on the example's scene through its commands.
// The scene and the clock are the engine's own, so the tests of this one class run one at a time.
public class GameTests
{
    private readonly StringWriter _log = new StringWriter();

    public GameTests()
    {
        // Debug.Log, LogWarning and LogError write to Console, so the log assertions read this
        // writer.
        System.Console.SetOut(_log);
        Engine.objects.Clear();
        Example.Build();
        // Half a second past a whole one, so that the dwarfs' once-a-second tick falls where a test expects it.
        do
        {
            Engine.PlayFrame(Example.FrameSeconds);
        }
        while (Time.time % 1f != 0.5f);
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Example.Run(line);
        }
    }

    private static void Repeat(string line, int times) => Play(Enumerable.Repeat(line, times).ToArray());
    /// <summary>
    /// Only active objects are found; a missing name throws a NullReferenceException rather than
    /// failing an assertion.
    /// </summary>
    private static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();
    private static string TextOf(string name) => Get<Text>(name).text;
    private static string Money() => TextOf("MoneyText");
    private static CrystalClicker Crystal() => Get<CrystalClicker>("Crystal");
    private static Vector3 At(string name) => GameObject.Find(name).transform.position;
    /// <summary>
    /// Counts active objects by exact name, so it includes every clone named Dwarf(Clone) or
    /// CrystalPrefab(Clone).
    /// </summary>
    private static GameObject[] All(string name) => Engine.objects.Where(o => o.activeSelf && o.name == name).ToArray();
    private static float[] CameraXs() => new[] { At("CameraController").x, At("CameraCtrl").x, At("CameraMover").x };
    private static float[] ZoneDepths() => Enumerable.Range(0, 4).Select(i => At("Zone" + i).z).ToArray();

    [Fact]
    public void ClickingTheCrystalAddsTheUpgradedClickValue()
    {
        // At click level 0 a click adds 1; at level 2 it adds 2, taking money from 1 to 3.
        Play("click Crystal");
        Assert.Equal("Money: 1", Money());
        Crystal().clickUpgradeLevel = 2;
        Play("click Crystal");
        Assert.Equal("Money: 3", Money());
    }

    [Fact]
    public void BoughtDwarfPaysTheUpgradedIncomeEachSecondUntilStopped()
    {
        Crystal().money = 10;
        Crystal().incomeUpgradeLevel = 4;
        Play("click BuyDwarf", "wait 2");
        Assert.Equal("Money: 4", Money());
        Play("send Crystal StopAllIncome", "wait 2");
        Assert.Equal("Money: 4", Money());
    }

    [Fact]
    public void UpgradeClickIsPaidOnceMoneyCoversTheGrowingCost()
    {
        // Ten clicks give exactly the first cost of 10. At 0 money the button is no longer
        // interactable, and after 15 more clicks the second purchase raises the shown cost from 15
        // to 22.
        Repeat("click Crystal", 10);
        Play("click UpgradeClick");
        Assert.Equal("Money: 0", Money());
        Assert.Equal("Upgrade Click (15$)", TextOf("UpgradeClick"));
        Assert.False(Get<Button>("UpgradeClick").interactable);
        Repeat("click Crystal", 15);
        Play("click UpgradeClick");
        Assert.Equal("Upgrade Click (22$)", TextOf("UpgradeClick"));
    }

    [Fact]
    public void UpgradeIncomeIsPaidOnceMoneyCoversTheCost()
    {
        // Twenty clicks pay the first income upgrade of 20, after which the button shows 24.
        Repeat("click Crystal", 20);
        Play("click UpgradeIncome");
        Assert.Equal("Money: 0", Money());
        Assert.Equal("Upgrade Income (24$)", TextOf("UpgradeIncome"));
    }

    [Fact]
    public void ClicksWithTooLittleMoneyChangeNothing()
    {
        // Nine is one below the 10 that the first hire costs; wait 2 also checks that nothing
        // bought starts paying income.
        Crystal().money = 9;
        Play("click BuyDwarf", "click UpgradeClick", "click UpgradeIncome", "click Dig", "click Hire", "wait 2");
        Assert.Equal(9, Crystal().money);
        Assert.Equal("Dig New Zone (50$)", TextOf("Dig"));
        Assert.Equal("Hire Dwarf (10$)", TextOf("Hire"));
        Assert.Equal(0, Crystal().clickUpgradeLevel + Crystal().incomeUpgradeLevel);
    }

    [Fact]
    public void DiggingShowsTheNextZoneAndSpawnsACrystal()
    {
        Crystal().money = 50;
        Play("click Dig");
        Assert.Equal("Money: 1", Money());
        Assert.Equal("Dig New Zone (125$)", TextOf("Dig"));
        Assert.Equal(1, Get<ZoneManager>("ZoneManager").currentBackgroundIndex);
        // The x and y equal those of CrystalPoint0, (-2, -1); the z of 1 differs from the point's
        // 0.
        Assert.Equal(new Vector3(-2f, -1f, 1f), At("CrystalPrefab(Clone)"));
        Assert.Equal("Crystal", Get<SpriteRenderer>("CrystalPrefab(Clone)").sortingLayerName);
    }

    [Fact]
    public void DiggingPastTheLastZoneSetsMaxAndKeepsTheMoney()
    {
        Crystal().money = 1000;
        // Three zones follow the first, so only three digs are paid and spawn a crystal; the
        // fourth finds no next zone.
        Repeat("click Dig", 4);
        Assert.Equal("Money: 516", Money());
        Assert.Equal("Max", TextOf("Dig"));
        Assert.Equal(3, All("CrystalPrefab(Clone)").Length);
        Assert.Contains("Вы достигли последнего фона", _log.ToString());
    }

    [Fact]
    public void ZonesAreLaidInDepthAndMoveWithTheIndex()
    {
        // Each step of the index adds 1 to every zone's z.
        Assert.Equal(new[] { -1f, -2f, -3f, -4f }, ZoneDepths());
        Play("send ZoneManager ShowNextBackground");
        Assert.Equal(new[] { 0f, -1f, -2f, -3f }, ZoneDepths());
        Play("send ZoneManager ShowPreviousBackground");
        Assert.Equal(new[] { -1f, -2f, -3f, -4f }, ZoneDepths());
    }

    [Fact]
    public void ZonesOnlyLogAtEitherEnd()
    {
        Play("send ZoneManager ShowPreviousBackground");
        Assert.Contains("Вы находитесь в первом фоне", _log.ToString());
        // From index 0 only three steps fit, so the fourth logs and the depths end three steps up.
        Repeat("send ZoneManager ShowNextBackground", 4);
        Assert.Contains("Вы достигли последнего фона", _log.ToString());
        Assert.Equal(new[] { 2f, 1f, 0f, -1f }, ZoneDepths());
    }

    [Fact]
    public void SpawnerLogsWithoutPrefabOrPointsAndStopsAtEight()
    {
        CrystalSpawner spawner = Get<CrystalSpawner>("CrystalSpawner");
        GameObject prefab = spawner.crystalPrefab;
        spawner.crystalPrefab = null;
        Play("send CrystalSpawner AddCrystal");
        Assert.Contains("Error: Префаб кристалла не назначен", _log.ToString());
        spawner.crystalPrefab = prefab;
        // With three points, the fourth add finds none left and logs instead of spawning.
        Repeat("send CrystalSpawner AddCrystal", 4);
        Assert.Equal(3, All("CrystalPrefab(Clone)").Length);
        Assert.Contains("Error: Нет точек спавна для кристалла", _log.ToString());
        // Ten new points remove the point limit. Six more adds then make nine in all, so the cap
        // of eight is reached and the last add is refused.
        spawner.crystalSpawnPoints = Enumerable.Range(0, 10).Select(i => new GameObject("Point").transform).ToArray();
        Repeat("send CrystalSpawner AddCrystal", 6);
        Assert.Equal(8, All("CrystalPrefab(Clone)").Length);
        Assert.Contains("Достигнуто максимальное количество кристаллов", _log.ToString());
    }

    [Fact]
    public void HiredDwarfStandsAtAFreePointAndMinesEachSecond()
    {
        Crystal().money = 10;
        Play("click Hire");
        Assert.Equal("Money: 0", Money());
        Assert.Equal("Hire Dwarf (15$)", TextOf("Hire"));
        Vector3 dwarf = At("Dwarf(Clone)");
        Assert.Equal(-10f, dwarf.z);
        Assert.Contains(Get<HireManager>("HireManager").spawnPoints, point => point.position.x == dwarf.x && point.position.y == dwarf.y);
        // The constructor's half-second alignment puts exactly one dwarf tick inside this second,
        // adding 1.
        Play("wait 1");
        Assert.Equal("Money: 1", Money());
    }

    [Fact]
    public void HiringStopsAtSixDwarfsEachOnItsOwnPoint()
    {
        Crystal().money = 1000;
        // Six spawn points allow six hires, each at a distinct x. The seventh is refused and
        // logged, and 202 is the sum of the six prices.
        Repeat("click Hire", 7);
        Assert.Equal(6, All("Dwarf(Clone)").Select(dwarf => dwarf.transform.position.x).Distinct().Count());
        Assert.Equal("Money: 798", Money());
        Assert.Contains("Достигнут лимит дворфов в этой зоне!", _log.ToString());
    }

    [Fact]
    public void QteClickedInTimeRewardsAndHides()
    {
        Play("send QTEManager StartQTE", "wait 1");
        // One second into the QTE, the timer text reads 2.
        Assert.Equal("2", TextOf("QTE"));
        Play("click QTE");
        Assert.Equal("Money: 20", Money());
        Assert.Null(GameObject.Find("QTE"));
    }

    [Fact]
    public void QteFailsAndHidesWhenTheTimeRunsOut()
    {
        // After 3 seconds the panel is already hidden, so click QTE finds no active object and
        // pays nothing; the failure log comes from the timeout.
        Play("send QTEManager StartQTE", "wait 3", "click QTE");
        Assert.Contains("QTE Failed!", _log.ToString());
        Assert.Null(GameObject.Find("QTE"));
        Assert.Equal(0, Crystal().money);
    }

    [Fact]
    public void ShopButtonTogglesThePanel()
    {
        Play("click Shop");
        Assert.NotNull(GameObject.Find("ShopPanel"));
        Play("click Shop");
        Assert.Null(GameObject.Find("ShopPanel"));
    }

    [Fact]
    public void CamerasScrollAtTheEdgeAndRestAwayFromIt()
    {
        // wait 0.25 is 16 frames with the pointer at the left edge. Moves of 1.25, 2 and 2.5 are
        // 5, 8 and 10 units a second, and with the pointer at the centre no camera moves.
        Play("mouse 0 300", "wait 0.25");
        Assert.Equal(new[] { -1.25f, -2f, -2.5f }, CameraXs());
        Play("mouse 400 300", "wait 1");
        Assert.Equal(new[] { -1.25f, -2f, -2.5f }, CameraXs());
    }

    [Fact]
    public void CameraRulesForTheBandTheClampAndTheTopEdge()
    {
        // At x 37.5, 0.047 of the 800-pixel width, CameraCtrl scrolls but CameraController does
        // not, so their edge bands differ. A further second at the edge stops CameraMover at -5,
        // and y 595, near the top, moves CameraController up by 1.25.
        Play("mouse 37.5 300", "wait 0.25");
        Assert.Equal(0f, At("CameraController").x);
        Assert.Equal(-1f, At("CameraCtrl").x);
        Play("mouse 0 300", "wait 1");
        Assert.Equal(-5f, At("CameraMover").x);
        Play("mouse 400 595", "wait 0.25");
        Assert.Equal(1.25f, At("CameraController").y);
    }

    [Fact]
    public void GameManagerDisablesItselfWithoutItsFields()
    {
        GameManager noCrystal = new GameObject("NoCrystal").AddComponent<GameManager>();
        GameManager noQte = new GameObject("NoQte").AddComponent<GameManager>();
        noQte.crystalClicker = Crystal();
        // One frame of 1/64 s plays each new script's Start and Update, after which the two
        // incomplete managers are disabled and have logged their errors.
        Play("wait 0.015625");
        Assert.True(Get<GameManager>("GameManager").enabled);
        Assert.False(noCrystal.enabled || noQte.enabled);
        Assert.Contains("Error: GameManager: crystalClicker not assigned!", _log.ToString());
        Assert.Contains("Error: GameManager: qteManager not assigned!", _log.ToString());
    }
}
